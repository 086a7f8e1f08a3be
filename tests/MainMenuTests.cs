/*
 * Drives Game and MainMenu through Program.RunFrame and captures the sound and log lines each
 * frame writes to standard output. Each test starts from a freshly built level 0, whose behaviours
 * wake in its first frame. The intro then advances on a newly pressed Space, Return or gamepad
 * button.
 */
using System;
using System.IO;
using Xunit;

/// <summary>
/// Game and MainMenu in the example's scene, run by the engine stand-in's frames from typed lines;
/// a frame is 0.25 s.
/// </summary>
public class MainMenuTests {

    StringWriter m_Output = new StringWriter ();

    public MainMenuTests () {
        // Every Console write, AudioSource.Play's included, lands in this buffer for Run to
        // return.
        Console.SetOut (m_Output);
        UnityEngine.Engine.Start (Program.BuildScene);
    }

    string Run (string line) {
        m_Output.GetStringBuilder ().Clear ();
        Program.RunFrame (line);
        return m_Output.ToString ();
    }

    void Frames (int count) {
        for (int i = 0; i < count; i++)
            Run ("");
    }

    [Fact]
    public void IntroShowsTheTutorialThenTheGame () {
        // The first frame only wakes the scene, and A is not among the keys bound to ANYTHING, so
        // nothing prints.
        Assert.Equal ("", Run ("A"));
        Assert.True (Program.s_Menu.m_TitleScreen.gameObject.activeSelf);
        Assert.True (Program.s_Menu.m_Tutorial.gameObject.activeSelf);
        Assert.True (Program.s_Menu.IsActive ());

        Assert.Matches ("^SHOW TUTORIAL\\s+plays lift[123]\\s+$", Run ("Space"));
        Assert.False (Program.s_Menu.m_TitleScreen.gameObject.activeSelf);

        // Return one frame after the tutorial appears prints nothing. Return again two frames
        // later, after a release, starts the game.
        Assert.Equal ("", Run ("Return"));
        Assert.Equal ("", Run ("A"));
        Assert.True (Program.s_Menu.m_Tutorial.gameObject.activeSelf);

        Assert.Matches ("^SHOW GAME\\s+plays lift[123]\\s+$", Run ("Return"));
        Assert.False (Program.s_Menu.IsActive ());
    }

    [Fact]
    public void GamepadStartAndActionDownAdvanceTheIntro () {
        Frames (1);
        // JoystickButton9 and JoystickButton1 are taken as the start and lower action buttons. As
        // in the typed run, the press after the tutorial waits two frames.
        Assert.StartsWith ("SHOW TUTORIAL", Run ("JoystickButton9"));
        Frames (2);
        Assert.StartsWith ("SHOW GAME", Run ("JoystickButton1"));
    }

    [Fact]
    public void FinalMessageFollowsTheScoreBand () {
        string[] expected = {
            "BORING!!! ONLY 2 PEOPLE", "'WAS OK. I GUESS. SOME 3 PEOPLE", "COOL NIGHT! MORE THAN 9 PEOPLE",
            "AWESOME NIGHT! FRICKIN' 10 PEOPLE", "RAGNAROK! HELLISH 15 PEOPLE MERCILESSLY SURFED THE CROWD!"
        };
        int[] scores = { 2, 3, 9, 10, 15 };
        for (int i = 0; i < scores.Length; i++) {
            // Each score reaches ShowFinal in its own frame, and only the start of each message is
            // checked.
            Run ("final " + scores [i]);
            Assert.True (Program.s_Menu.m_Final.gameObject.activeSelf);
            Assert.StartsWith (expected [i], Program.s_Menu.m_FinalText.text);
        }
    }

    [Fact]
    public void FinalScreenIgnoresPressesForThreeSecondsThenLoadsLevelZero () {
        Frames (1);
        Run ("final 7");
        MainMenu menu = Program.s_Menu;
        // Ten frames after ShowFinal is 2.5 s, so the Space in the next frame, at 2.75 s, is still
        // ignored and the level stays.
        Frames (10);
        Run ("Space");
        // Releases Space so that the later Space counts as a new press.
        Run ("");
        Assert.Same (menu, Program.s_Menu);

        // At 3.25 s the press asks for level 0, which the engine builds after the frame, replacing
        // Program.s_Menu.
        Run ("Space");
        Assert.NotSame (menu, Program.s_Menu);
        Assert.False (Program.s_Menu.m_Final.gameObject.activeSelf);
        Run ("");
        // The new menu's behaviours wake in this frame, before the title screen is checked.
        Assert.True (Program.s_Menu.m_TitleScreen.gameObject.activeSelf);
    }
}
