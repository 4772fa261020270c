/*
 * Removes its GameObject once the AudioSource stops playing.
 */
using UnityEngine;

public class AutoDestroySound : MonoBehaviour
{
    public AudioSource se;
    private bool canDestroy;

    void OnEnable()
    {
        canDestroy = true;
    }

    void Update()
    {
        // The sound must already be playing by the first Update, or the object goes at once.
        if(canDestroy)
        {
            if (!se.isPlaying)
                Destroy(this.gameObject);
        }
    }
}
