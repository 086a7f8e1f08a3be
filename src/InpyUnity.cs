/*
 * Maps game-defined axes and actions to keyboard keys, gamepad buttons and gamepad axes, and
 * answers per-frame queries about them. getAxis walks an axis's input list through getAxisValue,
 * while justPressed, justReleased and down go through testBinaryInputs and testBinary. Abstract
 * gamepad elements are resolved through gamepadMap into concrete button or axis mappings. A
 * gamepad axis used as a button compares last frame's value in previousAxisValues with this
 * frame's cached value in currentAxisValues, so lateUpdate must run once per frame after all
 * queries. The base class reads no hardware; the Unity subclass reads Input and fills gamepadMap
 * with a default controller layout.
 */
using UnityEngine;

public partial class Inpy<TAxis, TAction>
{
    /// <summary>
    /// Every queried axis and action must be a key here, because lookups use the dictionary
    /// indexer, which throws KeyNotFoundException for an absent key.
    /// </summary>
    public System.Collections.Generic.Dictionary<TAxis, AxisInput[]> axisMap;
    public System.Collections.Generic.Dictionary<TAction, BinaryInput[]> binaryMap;

    private float TIME_JUST_RELEASED = -1;
    private float TIME_JUST_PRESSED;
    /// <summary>
    /// Resolves an abstract gamepad element to one or more concrete button or axis mappings; it is
    /// empty in the base class and replaced by the subclass constructor.
    /// </summary>
    protected System.Collections.Generic.Dictionary<GamepadInputElement, GamepadMapping[]> gamepadMap;

    private System.Collections.Generic.Dictionary<TAction, float> keysPressed;
    /// <summary>
    /// Last frame's and this frame's cached axis readings; this frame's hold AXIS_UNDEFINED_VALUE
    /// until they are first read.
    /// </summary>
    private float[] previousAxisValues;
    private float[] currentAxisValues;

    /// <summary>
    /// Sentinel marking a currentAxisValues slot not yet read this frame; getAxisValueCached
    /// compares against it.
    /// </summary>
    private float AXIS_UNDEFINED_VALUE = -1000;

    /// <summary>
    /// Size of both axis arrays, so any axis index reaching testHalfAxis or getAxisValueCached must
    /// lie in 0..8.
    /// </summary>
    private int axisCount = 9;
    /// <summary>
    /// Previous values start at 0, so no half-axis counts as held before the first lateUpdate, and
    /// every current slot starts unread.
    /// </summary>
    public Inpy()
    {
        previousAxisValues = new float[axisCount];
        currentAxisValues = new float[axisCount];

        gamepadMap = new System.Collections.Generic.Dictionary<GamepadInputElement, GamepadMapping[]>();

        for (int i = 0; i < axisCount; i++)
        {
            previousAxisValues[i] = 0;
            currentAxisValues[i] = AXIS_UNDEFINED_VALUE;
        }
    }

    /// <summary>
    /// Returns the first nonzero value in list order, so inputs reading 0, -1, 1 give -1; all-zero
    /// or empty lists give 0.
    /// </summary>
    public float getAxis(TAxis a)
    {
        AxisInput[] ais = axisMap[a];
        if (ais != null)
        {
            float value = 0;
            for (int i = 0; i < ais.Length; ++i)
            {
                value = getAxisValue(ais[i]);
                if (value != 0)
                    return value;
            }
            return value;
        }
        else
            return 0;
    }

    public bool justPressed(TAction t) { return testBinaryInputs(t, BinaryInputEvent.Pressed); }

    public bool justReleased(TAction t) { return testBinaryInputs(t, BinaryInputEvent.Released); }

    public bool down(TAction t) { return testBinaryInputs(t, BinaryInputEvent.Down); }

    /// <summary>
    /// True as soon as any input bound to the action matches the event; an empty list gives false.
    /// </summary>
    private bool testBinaryInputs(TAction t, BinaryInputEvent e)
    {
        BinaryInput[] bis = binaryMap[t];
        if (bis != null)
        {
            for (int i = 0; i < bis.Length; ++i)
            {
                if (testBinary(bis[i], e))
                    return true;
            }
        }
        return false;
    }

    private bool testBinary(BinaryInput input, BinaryInputEvent e)
    {
        switch (input.kind)
        {
            case BinaryInputKind.Keyboard:
                return testKeyboard(input.keycode, e);

            case BinaryInputKind.GamepadButton:
                return testGamepadButton(input.gamepadButtonIndex, e);

            case BinaryInputKind.GamepadAxis:
                return testHalfAxis(input.gamepadAxisIndex, input.gamepadAxisPositive, e);

            // Elements absent from gamepadMap match nothing; otherwise one matching mapping is
            // enough.
            case BinaryInputKind.GamepadInput:
                if (gamepadMap.ContainsKey(input.gamepadInput))
                {
                    GamepadMapping[] mappings = gamepadMap[input.gamepadInput];
                    for (int i = 0; i < mappings.Length; ++i)
                    {
                        if (testBinaryGamepadMapping(mappings[i], e))
                            return true;
                    }
                }
                break;
        }
        return false;
    }

    /// <summary>
    /// Treats one direction of an axis as a button that is inside when beyond 0.5 that way.
    /// Positive example: previous 0.3 and current 0.7 give Pressed, 0.7 and 0.7 give Down, 0.7 and
    /// 0.2 give Released; for the negative side -0.6 is inside. Down needs both frames inside, so
    /// it is false on the crossing frame.
    /// </summary>
    private bool testHalfAxis(int axisIndex, bool positive, BinaryInputEvent e)
    {
        float threshold = 0.5f;

        float previousValue = previousAxisValues[axisIndex];
        bool isPreviouslyInside = positive ? (previousValue > threshold) : (previousValue < -threshold);
        float currentValue = getAxisValueCached(axisIndex);
        bool isCurrentlyInside = positive ? currentValue > threshold : currentValue < -threshold;

        switch (e)
        {
            case BinaryInputEvent.Pressed:
                return (!isPreviouslyInside && isCurrentlyInside);

            case BinaryInputEvent.Down:
                return isPreviouslyInside && isCurrentlyInside;

            case BinaryInputEvent.Released:
                return (isPreviouslyInside && !isCurrentlyInside);
        }

        return false;
    }

    protected virtual bool testKeyboard(object keycode, BinaryInputEvent e) { return false; }

    private float getAxisValue(AxisInput input)
    {
        switch (input.kind)
        {
            // Negatives are checked first, so holding keys on both sides gives -1.
            case AxisInputKind.AxisFromBinary:
                for (int j = 0; j < input.negatives.Length; j++)
                {
                    if (testBinary(input.negatives[j], BinaryInputEvent.Down))
                        return -1;
                }
                for (int j = 0; j < input.positives.Length; j++)
                {
                    if (testBinary(input.positives[j], BinaryInputEvent.Down))
                        return 1;
                }
                return 0;

            case AxisInputKind.GamepadAxis:
                // Reads the axis directly rather than through the per-frame cache; inverted flips
                // the sign.
                return getGamepadAxis(input.axisIndex) * (input.axisInverted ? -1 : 1);

            // Keeps the mapping with the largest magnitude, the earlier one on ties; button
            // mappings contribute 0, so an element mapped only to buttons reads 0.
            case AxisInputKind.GamepadInput:
                float retVal = 0;
                if (gamepadMap.ContainsKey(input.gamepadInput))
                {
                    GamepadMapping[] mappings = gamepadMap[input.gamepadInput];
                    for (int i = 0; i < mappings.Length; ++i)
                    {
                        float val = getAxisGamepadMapping(mappings[i]);
                        if (Mathf.Abs(val) > Mathf.Abs(retVal))
                            retVal = val;
                    }
                }
                return retVal;
        }

        return 0;
    }

    /// <summary>
    /// Stores this frame's axis values as the previous ones, reading any slot no query touched,
    /// then marks every slot unread. Without it half-axis Pressed and Released never change and the
    /// cache keeps returning old readings.
    /// </summary>
    public void lateUpdate()
    {
        // Going through the cache keeps the stored previous value equal to what this frame's
        // half-axis tests saw.
        for (int i = 0; i < axisCount; i++)
            previousAxisValues[i] = getAxisValueCached(i);

        for (int i = 0; i < axisCount; i++)
            currentAxisValues[i] = AXIS_UNDEFINED_VALUE;
    }

    /// <summary>
    /// Reads each raw axis at most once per frame, so every half-axis test in a frame compares
    /// against the same value.
    /// </summary>
    private float getAxisValueCached(int index)
    {
        float cachedValue = currentAxisValues[index];
        if (cachedValue != AXIS_UNDEFINED_VALUE)
            return cachedValue;

        cachedValue = getGamepadAxis(index);
        currentAxisValues[index] = cachedValue;
        return cachedValue;
    }

    private bool testBinaryGamepadMapping(GamepadMapping mapping, BinaryInputEvent e)
    {
        switch (mapping.kind)
        {
            case GamepadMappingKind.GamepadMapButton:
                return testGamepadButton(mapping.button, e);

            case GamepadMappingKind.GamepadMapAxis:
                return testHalfAxis(mapping.gamepadAxisIndex, mapping.gamepadAxisPositive, e);
        }
        return false;
    }

    private float getAxisGamepadMapping(GamepadMapping mapping)
    {
        switch (mapping.kind)
        {
            case GamepadMappingKind.GamepadMapButton:
                return 0;

            case GamepadMappingKind.GamepadMapAxis:
                // The sign flips for a negative-direction mapping; normalizing computes (val -
                // min) / (max - min), so with -1 and 1 a value of -1 becomes 0, 0 becomes 0.5 and
                // 1 becomes 1.
                float val = getGamepadAxis(mapping.gamepadAxisIndex) * (mapping.gamepadAxisPositive ? 1 : -1);
                if (mapping.gamepadAxisNormalize)
                    val = (val - mapping.gamepadAxisMin) / (mapping.gamepadAxisMax - mapping.gamepadAxisMin);
                return val;

        }
        return 0;
    }

    /// <summary>
    /// Platform hooks; the base versions read nothing, so without an override every input reads 0
    /// or false.
    /// </summary>
    protected virtual float getGamepadAxis(int index) { return 0; }

    protected virtual bool testGamepadButton(int index, BinaryInputEvent e) { return false; }

}

public class InpyUnity<TAxis, TAction> : Inpy<TAxis, TAction>
{
    /// <summary>
    /// Readings with magnitude below 0.2 are reported as 0, e.g. 0.15 becomes 0 while -0.3 stays.
    /// </summary>
    const float AXIS_DEADZONE = 0.2f;
    int gamepadID = 1;
    public InpyUnity()
    {
        // Replaces the empty map made by the base constructor, which runs first. Single-number
        // mappings are joystick button numbers and (index, bool) mappings are axis directions, so
        // d-pad directions are halves of axes 6 and 7, each stick's vertical axis is negated, and
        // triggers L2 and R2 read axes 3 and 4 rescaled from -1..1 to 0..1.
        gamepadMap = new System.Collections.Generic.Dictionary<GamepadInputElement, GamepadMapping[]>() {
            {GamepadInputElement.GAMEPAD_BUTTON_L1, new GamepadMapping[]{new GamepadMapping(4)}},
            {GamepadInputElement.GAMEPAD_BUTTON_L2, new GamepadMapping[]
            {
                new GamepadMapping(3, true, true,-1,1)
            }
            },
            {GamepadInputElement.GAMEPAD_BUTTON_L3, new GamepadMapping[]{new GamepadMapping(10)}},

        {GamepadInputElement.GAMEPAD_LJOY_H, new GamepadMapping[]{new GamepadMapping(0, true)}},
        {GamepadInputElement.GAMEPAD_LJOY_V, new GamepadMapping[]{new GamepadMapping(1, false)}},

        {GamepadInputElement.GAMEPAD_BUTTON_R1, new GamepadMapping[]{new GamepadMapping(5)}},
        {GamepadInputElement.GAMEPAD_BUTTON_R2, new GamepadMapping[]
        {
            new GamepadMapping(4, true, true,-1,1)
        }},

        {GamepadInputElement.GAMEPAD_BUTTON_R3, new GamepadMapping[]{new GamepadMapping(11)}},

        {GamepadInputElement.GAMEPAD_RJOY_H, new GamepadMapping[]{new GamepadMapping(2, true)}},
        {GamepadInputElement.GAMEPAD_RJOY_V, new GamepadMapping[]{new GamepadMapping(5, false)}},

        {GamepadInputElement.GAMEPAD_BUTTON_DPAD_UP, new GamepadMapping[]{new GamepadMapping(7, true)}},
        {GamepadInputElement.GAMEPAD_BUTTON_DPAD_LEFT, new GamepadMapping[]{ new GamepadMapping(6, false)}},
        {GamepadInputElement.GAMEPAD_BUTTON_DPAD_RIGHT, new GamepadMapping[]{ new GamepadMapping(6, true)}},
        {GamepadInputElement.GAMEPAD_BUTTON_DPAD_DOWN, new GamepadMapping[]{ new GamepadMapping(7, false)}},

        {GamepadInputElement.GAMEPAD_BUTTON_SELECT, new GamepadMapping[]{ new GamepadMapping(13)}},
        {GamepadInputElement.GAMEPAD_BUTTON_START, new GamepadMapping[]{new GamepadMapping(9)}},

        {GamepadInputElement.GAMEPAD_BUTTON_ACTION_UP, new GamepadMapping[]{new GamepadMapping(3)}},
        {GamepadInputElement.GAMEPAD_BUTTON_ACTION_LEFT, new GamepadMapping[]{ new GamepadMapping(0)}},
        {GamepadInputElement.GAMEPAD_BUTTON_ACTION_RIGHT, new GamepadMapping[]{ new GamepadMapping(2)}},
        {GamepadInputElement.GAMEPAD_BUTTON_ACTION_DOWN, new GamepadMapping[]{new GamepadMapping(1)}}
        };
    }

    /// <summary>
    /// keycode must hold a boxed KeyCode, since the cast throws InvalidCastException for any other
    /// type.
    /// </summary>
    protected override bool testKeyboard(object keycode, BinaryInputEvent e)
    {
        switch (e)
        {
            case BinaryInputEvent.Pressed:
                return Input.GetKeyDown((KeyCode)keycode);
            case BinaryInputEvent.Down:
                return Input.GetKey((KeyCode)keycode);
            case BinaryInputEvent.Released:
                return Input.GetKeyUp((KeyCode)keycode);
        }
        return false;
    }
    protected override float getGamepadAxis(int index)
    {
        // Builds the Unity axis name, e.g. index 3 reads "JoyAxis3", so those axes must exist in
        // the project's input settings.
        float value = Input.GetAxis("JoyAxis" + index);
        if (Mathf.Abs(value) < AXIS_DEADZONE)
            value = 0;
        return value;
    }

    /// <summary>
    /// Offsets from JoystickButton0 rely on the joystick KeyCode values being consecutive, so index
    /// 4 tests JoystickButton4.
    /// </summary>
    protected override bool testGamepadButton(int index, BinaryInputEvent e)
    {
        switch (e)
        {
            case BinaryInputEvent.Pressed:
                return Input.GetKeyDown(KeyCode.JoystickButton0 + index);
            case BinaryInputEvent.Down:
                return Input.GetKey(KeyCode.JoystickButton0 + index);
            case BinaryInputEvent.Released:
                return Input.GetKeyUp(KeyCode.JoystickButton0 + index);
        }
        return false;
    }
}
