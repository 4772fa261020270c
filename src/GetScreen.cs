/*
 * Empty component marked to run in edit mode; it has no behaviour.
 */
using UnityEngine;

[ExecuteInEditMode]
public class GetScreen : MonoBehaviour
{
}
