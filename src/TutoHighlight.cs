using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Makes the button a tutorial hint points at pulse: it grows to 1.15 scale and back, over and
/// over, until Disable is called.
/// </summary>
public class TutoHighlight : MonoBehaviour {

    //*****************************************FUNCIONAMIENTO***************************************************
    //******************************************DESCRIPCION*****************************************************
    //*Cuando aparece un cartel de tutorial este script se activa para que se vea más animado
    //*el boton al que este ese cartel apuntando, le hace un efecto de como si se hinchara
    //**********************************************************************************************************
    private Transform T;
    public bool stop;

    void Awake() {
        T = transform;
    }

    void OnEnable() {
        StartCoroutine(Highlight());
    }

    /// <summary>
    /// Disabling the component does not stop its coroutines, so the stop flag is what ends the loop
    /// when the next pulse starts. Disable does not clear stop, so enabling again will not pulse.
    /// </summary>
    public void Disable() {
        stop = true;
        T.localScale = new Vector3(1, 1, 1);
        this.enabled = false;
    }

    IEnumerator Highlight() {

        if (!stop) {
            Vector3 initScale = new Vector3(1, 1, 1);
            Vector3 pressScale = new Vector3(1.15f, 1.15f, 1.15f);

            float i = 0;
            // Lerp clamps its factor at 1, so after about 0.25 s (i reaches 1) the scale is
            // exactly pressScale and the loop ends.
            while (T.localScale != pressScale) {
                i += Time.deltaTime * 4f;
                T.localScale = Vector3.Lerp(initScale, pressScale, i);
                
                yield return 0;
            }
        
            i = 0;
            while (T.localScale != initScale) {
                i += Time.deltaTime * 4f;
                T.localScale = Vector3.Lerp(pressScale, initScale, i);
                
                yield return 0;
            }

            // Each pulse starts a fresh coroutine, and stop is checked again at that point.
            StartCoroutine(Highlight());
        }
    }

}
