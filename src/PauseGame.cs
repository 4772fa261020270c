/*
 * Toggles a pause state. Pause swaps the clock's sprite and size and shows or hides the pause
 * screen and the first three children. Update then sets Time.timeScale from the paused flag every
 * frame. Unpause clears only the flag and the time scale.
 */
using UnityEngine;
using UnityEngine.UI;

public class PauseGame : MonoBehaviour {

	#region Variables
	public bool paused;
    Image clock;
    /// <summary>
    /// Index 0 is shown while running and index 1 while paused, so the array needs at least two
    /// entries.
    /// </summary>
    public Sprite[] pauseSprites;
    public GameObject pauseScreen;
    RectTransform rT;

    Vector2 pauseSize = new Vector2(100, 100);
    Vector2 resumeSize = new Vector2(200, 200);
	#endregion Variables

	public void Unpause () {
        paused = false;
        Time.timeScale = 1;
    }

    public void Pause () {
        if (paused) {
            clock.sprite = pauseSprites[0];
            rT.sizeDelta = pauseSize;
            pauseScreen.active = false;
            paused = false;
            // Children 0 to 2 follow the pause screen's visibility.
            transform.GetChild(0).gameObject.active = false;
            transform.GetChild(1).gameObject.active = false;
            transform.GetChild(2).gameObject.active = false;
        }
        else {
            clock.sprite = pauseSprites[1];
            rT.sizeDelta = resumeSize;
            pauseScreen.active = true;
            paused = true;
            transform.GetChild(0).gameObject.active = true;
            transform.GetChild(1).gameObject.active = true;
            transform.GetChild(2).gameObject.active = true;
        }
    }

    private void Awake () {
        clock = GetComponent<Image>();
        rT = GetComponent<RectTransform>();
    }

    /// <summary>
    /// Because this runs each frame, any timeScale set elsewhere is overridden on the next Update
    /// while this component is active.
    /// </summary>
    private void Update () {
        if (paused)
            Time.timeScale = 0;
        else
            Time.timeScale = 1;
    }
}
