/*
 * Sets Instance, creates the shared GameInput on Awake and advances it each LateUpdate, after the
 * frame's updates.
 */
using UnityEngine;

public class Game : MonoBehaviour {

    public static Game Instance;
    public static GameInput input;

    public AudioClip[] m_LiftSounds;

    private void Awake () {
        Instance = this;
        input = new GameInput ();
    }

    private void LateUpdate () {
        input.lateUpdate ();
    }
}
