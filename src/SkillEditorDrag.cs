using UnityEngine;

using TMPro;

public class SkillEditorDrag : MonoBehaviour
{

    public float clickOrigin;

    //Cam de la escena en la que está el skilleditor
    Camera c;

    float currPos;
    Vector3 initialPos = Vector3.zero;
    Vector3 startPos = Vector3.zero;
    Vector3 endPos = Vector3.zero;
    public float resta;

    float dragSpeed = 1.5f;

    public float rightLimit = -25;

    public bool dragged;

    void Awake()
    {
        // Records the resting local position before any drag moves this object.
        initialPos = this.transform.localPosition;
        c = Camera.main;
    }
}
