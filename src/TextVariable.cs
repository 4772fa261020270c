/*
 * Runs in edit mode too, writing the current screen width and height into the attached Text each
 * frame.
 */
using UnityEngine;
using UnityEngine.UI;

[ExecuteInEditMode]
public class TextVariable : MonoBehaviour {

    private Text textComp;

    void Update()
    {
        textComp = GetComponent<Text>();

        textComp.text = Screen.width + " > Ancho  " + Screen.height + " > Alto ";
    }

}
