// The host's part, which the Unity engine does in the game: it builds the menu scene, loads the
// input settings through the engine stand-in (stubs/UnityEngine) and runs one frame of
// Engine.frameTime for each line typed on standard input: the KeyCode names held in that frame,
// `axisN=value` for the joystick's axis N, and `final N` for MainMenu.ShowFinal (N).
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public static class Program {

    public static MainMenu s_Menu;

    /// <summary>Level 0, the only scene: the Game and a MainMenu wired to its screens.</summary>
    public static void BuildScene (int level) {
        Game game = new GameObject ().AddComponent<Game> ();
        // Blank placeholders for the lift sounds.
        game.m_LiftSounds = new AudioClip[] {
            new AudioClip { name = "lift1" }, new AudioClip { name = "lift2" }, new AudioClip { name = "lift3" }
        };

        s_Menu = new GameObject ().AddComponent<MainMenu> ();
        s_Menu.m_TitleScreen = new GameObject ().AddComponent<RectTransform> ();
        s_Menu.m_Tutorial = new GameObject ().AddComponent<RectTransform> ();
        s_Menu.m_Final = new GameObject ().AddComponent<RectTransform> ();
        s_Menu.m_Final.gameObject.SetActive (false);
        s_Menu.m_FinalText = s_Menu.m_Final.gameObject.AddComponent<Text> ();
        s_Menu.m_Audio = s_Menu.gameObject.AddComponent<AudioSource> ();
    }

    /// <summary>Runs the frame that one typed line describes.</summary>
    public static void RunFrame (string line) {
        List<KeyCode> held = new List<KeyCode> ();
        Dictionary<int, float> axes = new Dictionary<int, float> ();
        Action update = null;
        string[] words = line.Split (' ', StringSplitOptions.RemoveEmptyEntries);
        for (int i = 0; i < words.Length; i++) {
            string[] axis = words [i].Split ('=');
            int index, score;
            float value;
            KeyCode key;
            if (words [i] == "final" && i + 1 < words.Length && int.TryParse (words [i + 1], out score)) {
                update = () => s_Menu.ShowFinal (score);
                i++;
            }
            else if (axis.Length == 2 && axis [0].StartsWith ("axis") && int.TryParse (axis [0].Substring (4), out index)
                && float.TryParse (axis [1], System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out value))
                axes [index] = value;
            else if (Enum.TryParse (words [i], out key) && Enum.IsDefined (key))
                held.Add (key);
            else
                Console.WriteLine ("unknown word: " + words [i]);
        }
        Engine.Frame (held, axes, update);
    }

    static string Screens () {
        return "shown:" + (s_Menu.m_TitleScreen.gameObject.activeSelf ? " title" : "")
            + (s_Menu.m_Tutorial.gameObject.activeSelf ? " tutorial" : "")
            + (s_Menu.m_Final.gameObject.activeSelf ? " final" : "")
            + " | IsActive: " + s_Menu.IsActive () + " | final text: " + s_Menu.m_FinalText.text;
    }

    static void Main () {
        Engine.Start (BuildScene);
        string shown = null;
        string line;
        while ((line = Console.ReadLine ()) != null) {
            RunFrame (line);
            string screens = Screens ();
            if (screens != shown)
                Console.WriteLine (shown = screens);
        }
    }
}
