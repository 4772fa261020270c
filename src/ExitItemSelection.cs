/*
 * Closes item selection by destroying the objects tagged UseMenuItem and DescriptionMenuItem.
 */
using UnityEngine;

public class ExitItemSelection: MonoBehaviour
{
    public void ExitItem()
    {
        Destroy(GameObject.FindWithTag("UseMenuItem"));
        Destroy(GameObject.FindWithTag("DescriptionMenuItem"));
    }
}
