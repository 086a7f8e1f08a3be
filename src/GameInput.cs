/*
 * Binds the single action ANYTHING to Space, Return and the gamepad's start and lower action
 * buttons, with no axes.
 */
using UnityEngine;
using System.Collections.Generic;

public class GameInput : InpyUnity<GameInput.Axis, GameInput.Action> {

    public enum Axis {
    }

    public enum Action {
        ANYTHING
    }

    public GameInput () {
        binaryMap = new Dictionary<Action, BinaryInput[]> () {
            {Action.ANYTHING, new BinaryInput[] {
                new BinaryInput (KeyCode.Space),
                new BinaryInput (KeyCode.Return),
                new BinaryInput (GamepadInputElement.GAMEPAD_BUTTON_START),
                new BinaryInput (GamepadInputElement.GAMEPAD_BUTTON_ACTION_DOWN)
            }}
        };
        // Axis has no members, so the axis map stays empty.
        axisMap = new Dictionary<Axis, AxisInput[]> ();
    }
}
