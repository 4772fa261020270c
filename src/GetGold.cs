/*
 * Writes the database's gold amount into this object's text once at Start and does not update it
 * afterwards.
 */
using UnityEngine;
using TMPro;

public class GetGold : MonoBehaviour
{
    TMP_Text goldTMP;
    GameDatabase db;

    void Awake()
    {
        goldTMP = GetComponent<TMP_Text>();
        db = GameObject.FindWithTag("Database").GetComponent<GameDatabase>();
    }

    private void Start()
    {
        goldTMP.text = db.gold.ToString();
    }
}
