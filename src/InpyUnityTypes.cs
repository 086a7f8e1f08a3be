public partial class Inpy<TAxis, TAction>
{
    /// <summary>
    /// Selects which AxisInput fields getAxisValue reads; the others keep their defaults.
    /// </summary>
    public enum AxisInputKind
    {
        AxisFromBinary,
        GamepadAxis,
        GamepadInput
    }

    public class AxisInput
    {
        public AxisInputKind kind;

        /// <summary>
        /// Used only by AxisFromBinary: a held negative input gives -1, otherwise a held positive
        /// gives 1.
        /// </summary>
        public BinaryInput[] negatives;
        public BinaryInput[] positives;

        /// <summary>
        /// Used only by the GamepadAxis kind, with axisInverted negating the reading.
        /// </summary>
        public int axisIndex;
        public bool axisInverted;

        public GamepadInputElement gamepadInput;

        public AxisInput(BinaryInput[] negatives, BinaryInput[] positives)
        {
            kind = AxisInputKind.AxisFromBinary;
            this.negatives = negatives;
            this.positives = positives;
        }
        public AxisInput(int index, bool inverted)
        {
            kind = AxisInputKind.GamepadAxis;
            axisIndex = index;
            axisInverted = inverted;
        }
        public AxisInput(GamepadInputElement input)
        {
            kind = AxisInputKind.GamepadInput;
            gamepadInput = input;
        }
    }

    /// <summary>
    /// Pressed and Released mean entering or leaving the active state this frame; Down means
    /// active, and for half-axes it also requires being active last frame.
    /// </summary>
    public enum BinaryInputEvent
    {
        Pressed,
        Down,
        Released
    }

    public enum BinaryInputKind
    {
        Keyboard,
        GamepadButton,
        GamepadAxis,
        GamepadInput
    }

    /// <summary>
    /// Like AxisInput, kind decides which of the fields below testBinary uses.
    /// </summary>
    public class BinaryInput
    {
        public BinaryInputKind kind;
        /// <summary>
        /// Held as object so the base class needs no platform key type; the Unity subclass casts it
        /// to KeyCode.
        /// </summary>
        public object keycode;
        public int gamepadButtonIndex;
        public int gamepadAxisIndex;
        public bool gamepadAxisPositive;
        public GamepadInputElement gamepadInput;

        /// <summary>
        /// A KeyCode argument binds here, because an enum has no implicit conversion to int, while
        /// new BinaryInput(3) picks the button overload below.
        /// </summary>
        public BinaryInput(object keycode)
        {
            kind = BinaryInputKind.Keyboard;
            this.keycode = keycode;
        }
        public BinaryInput(int gamepadButtonIndex)
        {
            kind = BinaryInputKind.GamepadButton;
            this.gamepadButtonIndex = gamepadButtonIndex;
        }
        /// <summary>
        /// Names one direction of a raw axis, which testHalfAxis treats as a button beyond 0.5.
        /// </summary>
        public BinaryInput(int axisIndex, bool positive)
        {
            kind = BinaryInputKind.GamepadAxis;
            this.gamepadAxisIndex = axisIndex;
            this.gamepadAxisPositive = positive;
        }
        public BinaryInput(GamepadInputElement input)
        {
            kind = BinaryInputKind.GamepadInput;
            this.gamepadInput = input;
        }
    }

    /// <summary>
    /// Abstract controller elements, turned into concrete buttons or axes only through gamepadMap.
    /// </summary>
    public enum GamepadInputElement
    {
        GAMEPAD_BUTTON_L1,
        GAMEPAD_BUTTON_L2,
        GAMEPAD_BUTTON_L3,
        GAMEPAD_LJOY_H,
        GAMEPAD_LJOY_V,

        GAMEPAD_BUTTON_R1,
        GAMEPAD_BUTTON_R2,
        GAMEPAD_BUTTON_R3,
        GAMEPAD_RJOY_H,
        GAMEPAD_RJOY_V,

        GAMEPAD_BUTTON_DPAD_UP,
        GAMEPAD_BUTTON_DPAD_LEFT,
        GAMEPAD_BUTTON_DPAD_RIGHT,
        GAMEPAD_BUTTON_DPAD_DOWN,

        GAMEPAD_BUTTON_SELECT,
        GAMEPAD_BUTTON_START,

        GAMEPAD_BUTTON_ACTION_UP,
        GAMEPAD_BUTTON_ACTION_LEFT,
        GAMEPAD_BUTTON_ACTION_RIGHT,
        GAMEPAD_BUTTON_ACTION_DOWN
    }

    public enum GamepadMappingKind
    {
        GamepadMapButton,
        GamepadMapAxis
    }

    /// <summary>
    /// The single-int constructor makes a button mapping and the (int, bool, ...) one an axis
    /// mapping.
    /// </summary>
    public class GamepadMapping
    {
        public GamepadMappingKind kind;
        public int button;

        public int gamepadAxisIndex;
        public bool gamepadAxisNormalize = false;
        public bool gamepadAxisPositive = true;
        /// <summary>
        /// Read only when gamepadAxisNormalize is set, mapping min to 0 and max to 1.
        /// </summary>
        public float gamepadAxisMin = -1, gamepadAxisMax = 1;
        public GamepadMapping(int buttonIndex)
        {
            kind = GamepadMappingKind.GamepadMapButton;
            button = buttonIndex;
        }
        public GamepadMapping(int axisIndex, bool positive,
            bool gamepadAxisNormalize = false,
            float gamepadAxisMin = -1, float gamepadAxisMax = 1)
        {
            kind = GamepadMappingKind.GamepadMapAxis;
            gamepadAxisIndex = axisIndex;
            gamepadAxisPositive = positive;
            this.gamepadAxisNormalize = gamepadAxisNormalize;
            this.gamepadAxisMin = gamepadAxisMin;
            this.gamepadAxisMax = gamepadAxisMax;
        }
    }
}
