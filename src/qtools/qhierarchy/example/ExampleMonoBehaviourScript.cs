/*
 * Declares public fields of reference, string and list types for the inspector to show, with no
 * behavior.
 */
namespace qtools.qhierarchy.example
{
    #region USING DIRECTIVES

    using System.Collections.Generic;

    using UnityEngine;

    #endregion

    public class ExampleMonoBehaviourScript : MonoBehaviour
    {
        public GameObject gameObjectProperty;
        public Transform transformProperty;
        public string stringProperty;
        public List<GameObject> listOfGameObjects;
    }
}
