using System.Collections.Generic;
using UnityEngine;
using Xunit;

// The engine stand-in's frames and input are static, so no two tests run at once.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// The input library through InpyUnity on the engine stand-in's input, with the shipped
/// ProjectSettings/InputManager.asset loaded; the test calls lateUpdate after each frame, as Game does.
/// </summary>
public class InpyTests
{
    public enum Axis { MOVE, RAW, TRIGGER }
    public enum Action { JUMP, FIRE, STICK_RIGHT, PAD_START }

    /// <summary>
    /// One binding of each kind under test: a key, joystick button 3, one half of axis 0 and a
    /// gamepad layout element. RAW's second binding answers when its first reads nothing.
    /// </summary>
    class TestInput : InpyUnity<Axis, Action>
    {
        public TestInput()
        {
            binaryMap = new Dictionary<Action, BinaryInput[]>() {
                {Action.JUMP, new BinaryInput[]{new BinaryInput(KeyCode.Space)}},
                {Action.FIRE, new BinaryInput[]{new BinaryInput(3)}},
                {Action.STICK_RIGHT, new BinaryInput[]{new BinaryInput(0, true)}},
                {Action.PAD_START, new BinaryInput[]{new BinaryInput(GamepadInputElement.GAMEPAD_BUTTON_START)}}
            };
            axisMap = new Dictionary<Axis, AxisInput[]>() {
                {Axis.MOVE, new AxisInput[]{new AxisInput(new BinaryInput[]{new BinaryInput(KeyCode.A)}, new BinaryInput[]{new BinaryInput(KeyCode.Return)})}},
                {Axis.RAW, new AxisInput[]{new AxisInput(1, true), new AxisInput(new BinaryInput[0], new BinaryInput[]{new BinaryInput(KeyCode.Space)})}},
                {Axis.TRIGGER, new AxisInput[]{new AxisInput(GamepadInputElement.GAMEPAD_BUTTON_L2)}}
            };
        }
    }

    TestInput input = new TestInput();

    public InpyTests()
    {
        Engine.Start(level => { });
        // Empties the held keys, so a test's first frame reports each key as newly pressed,
        // whatever the previous test left held.
        Frame();
    }

    void Frame(params KeyCode[] held)
    {
        Engine.Frame(held, new Dictionary<int, float>());
        input.lateUpdate();
    }

    void AxisFrame(int axis, float value, System.Action query)
    {
        Engine.Frame(new KeyCode[0], new Dictionary<int, float>() { { axis, value } });
        query();
        input.lateUpdate();
    }

    [Fact]
    public void KeyIsPressedThenDownThenReleased()
    {
        Engine.Frame(new[] { KeyCode.Space }, new Dictionary<int, float>());
        Assert.True(input.justPressed(Action.JUMP));
        Assert.True(input.down(Action.JUMP));
        input.lateUpdate();

        Engine.Frame(new[] { KeyCode.Space }, new Dictionary<int, float>());
        Assert.False(input.justPressed(Action.JUMP));
        Assert.True(input.down(Action.JUMP));
        input.lateUpdate();

        // Releasing Space shows in justReleased, and down turns false in that same frame.
        Engine.Frame(new KeyCode[0], new Dictionary<int, float>());
        Assert.True(input.justReleased(Action.JUMP));
        Assert.False(input.down(Action.JUMP));
    }

    [Fact]
    public void JoystickButtonsAnswerDirectlyAndThroughTheLayoutMap()
    {
        // Button 3 answers FIRE by number, and button 9 is expected to be the layout's start
        // button, so PAD_START fires too.
        Engine.Frame(new[] { KeyCode.JoystickButton3, KeyCode.JoystickButton9 }, new Dictionary<int, float>());
        Assert.True(input.justPressed(Action.FIRE));
        Assert.True(input.justPressed(Action.PAD_START));
        Assert.False(input.justPressed(Action.JUMP));
    }

    [Fact]
    public void HalfAxisHasEdgesAcrossFramesAndIsDownOnlyAfterThePressingFrame()
    {
        // At 0.7 on axis 0 the half counts as pressed in this frame, but down holds only from the
        // next.
        AxisFrame(0, 0.7f, () => {
            Assert.True(input.justPressed(Action.STICK_RIGHT));
            Assert.False(input.down(Action.STICK_RIGHT));
        });
        AxisFrame(0, 0.7f, () => {
            Assert.False(input.justPressed(Action.STICK_RIGHT));
            Assert.True(input.down(Action.STICK_RIGHT));
        });
        // Falling to 0.5 releases it, and -0.9, on the other side, never presses it.
        AxisFrame(0, 0.5f, () => Assert.True(input.justReleased(Action.STICK_RIGHT)));
        AxisFrame(0, -0.9f, () => Assert.False(input.justPressed(Action.STICK_RIGHT)));
    }

    [Fact]
    public void BinaryPairReadsNegativesFirst()
    {
        // Return alone gives 1 and holding A too gives -1, so the negative keys win; nothing held
        // gives 0.
        Frame(KeyCode.Return);
        Assert.Equal(1, input.getAxis(Axis.MOVE));
        Frame(KeyCode.A, KeyCode.Return);
        Assert.Equal(-1, input.getAxis(Axis.MOVE));
        Frame();
        Assert.Equal(0, input.getAxis(Axis.MOVE));
    }

    [Fact]
    public void RawAxisIsInvertedAndItsDeadZoneLetsTheNextBindingAnswer()
    {
        // Axis 1 is read inverted, so 0.6 gives -0.6, while 0.1 is within the dead zone and gives
        // 0.
        AxisFrame(1, 0.6f, () => Assert.Equal(-0.6f, input.getAxis(Axis.RAW)));
        AxisFrame(1, 0.1f, () => Assert.Equal(0, input.getAxis(Axis.RAW)));

        // With axis 1 still at 0.1, the pair binding answers instead: Space, its positive side,
        // gives 1.
        Engine.Frame(new[] { KeyCode.Space }, new Dictionary<int, float>() { { 1, 0.1f } });
        Assert.Equal(1, input.getAxis(Axis.RAW));
    }

    [Fact]
    public void TriggerLayoutElementIsNormalized()
    {
        AxisFrame(3, 0, () => Assert.Equal(0.5f, input.getAxis(Axis.TRIGGER)));
        AxisFrame(3, 1, () => Assert.Equal(1, input.getAxis(Axis.TRIGGER)));
        AxisFrame(4, 1, () => Assert.Equal(0.5f, input.getAxis(Axis.TRIGGER)));
    }
}
