/*
 * Drives the menu screens around play. On start, a coroutine shows the title and tutorial panels
 * together. One key press hides the title and the next hides the tutorial, each playing a random
 * clip from the game's lift sounds. IsActive reports whether any panel is still up. ShowFinal
 * picks an end message from the score, then waits for a key press and reloads the first scene.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class MainMenu : MonoBehaviour {

    public RectTransform m_TitleScreen;
    public RectTransform m_Tutorial;
    public RectTransform m_Final;
    public Text m_FinalText;
    public AudioSource m_Audio;

    private void Start () {
        StartCoroutine (Show ());
    }

    IEnumerator Show () {
        m_TitleScreen.gameObject.SetActive (true);
        m_Tutorial.gameObject.SetActive (true);

        // Yields once per frame until a frame where both checks report a press.
        while (! Game.input.justPressed (GameInput.Action.ANYTHING) || ! Input.anyKeyDown)
            yield return null;

        Debug.Log ("SHOW TUTORIAL");

        // Integer Random.Range excludes its upper bound, so the index stays inside the array.
        AudioClip clip = Game.Instance.m_LiftSounds [Random.Range (0, Game.Instance.m_LiftSounds.Length)];
        m_Audio.clip = clip;
        m_Audio.Play ();

        m_TitleScreen.gameObject.SetActive (false);

        // Keeps the tutorial up for at least 0.3 seconds before another press can hide it.
        yield return new WaitForSeconds (0.3f);

        while (! Game.input.justPressed (GameInput.Action.ANYTHING) || ! Input.anyKeyDown)
            yield return null;

        Debug.Log ("SHOW GAME");

        clip = Game.Instance.m_LiftSounds [Random.Range (0, Game.Instance.m_LiftSounds.Length)];
        m_Audio.clip = clip;
        m_Audio.Play ();

        m_Tutorial.gameObject.SetActive (false);
    }

    public bool IsActive () {
        // Stays true after ShowFinal, since the final panel counts too.
        return m_Tutorial.gameObject.activeSelf || m_TitleScreen.gameObject.activeSelf || m_Final.gameObject.activeSelf;
    }

    public void ShowFinal (int score) {
        m_Final.gameObject.SetActive (true);

        string message = string.Empty;

        // Each band excludes its upper bound, so a score of 7 fails the checks for 3 and 6 and
        // gets the under-10 message.
        if (score < 3)
            message = "BORING!!! Only " + score + " people surfed the crowd! Outrage!";
        else if (score < 6)
            message = "'Was OK. I guess. Some " + score + " people somehow surfed the crowd. Meh.";
        else if (score < 10)
            message = "Cool night! More than " + score + " people vigorously surfed the crowd. Yeah!";
        else if (score < 15)
            message = "Awesome night! Frickin' " + score + " people megasurfed the crowd!";
        else
            message = "RAGNAROK! Hellish " + score + " people mercilessly surfed the crowd!";

        m_FinalText.text = message.ToUpper ();

        StartCoroutine (ShowFinalNews ());
    }

    IEnumerator ShowFinalNews () {
        // Presses during the first three seconds are ignored, so the final text stays up at least
        // that long.
        yield return new WaitForSeconds (3);

        while (! Game.input.justPressed (GameInput.Action.ANYTHING) || ! Input.anyKeyDown)
            yield return null;

        // Loads build index 0, restarting from the first scene.
        Application.LoadLevel (0);
    }
}
