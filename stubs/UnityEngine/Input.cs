// Stand-in for the Unity engine's input, which can't be had here: the host says which keys and
// joystick buttons are held in each frame and the joystick's axis values; the axis names come from
// the project's ProjectSettings/InputManager.asset.
using System.Collections.Generic;
using System.IO;
using System.Linq;
using YamlDotNet.RepresentationModel;

namespace UnityEngine
{
    /// <summary>Joystick buttons are consecutive, so JoystickButton0 + N is button N.</summary>
    public enum KeyCode
    {
        None,
        Return,
        Space,
        A,
        JoystickButton0, JoystickButton1, JoystickButton2, JoystickButton3, JoystickButton4,
        JoystickButton5, JoystickButton6, JoystickButton7, JoystickButton8, JoystickButton9,
        JoystickButton10, JoystickButton11, JoystickButton12, JoystickButton13, JoystickButton14,
        JoystickButton15, JoystickButton16, JoystickButton17, JoystickButton18, JoystickButton19
    }

    public static class Input
    {
        static HashSet<KeyCode> s_Held = new HashSet<KeyCode>();
        static HashSet<KeyCode> s_Previous = new HashSet<KeyCode>();
        static IDictionary<int, float> s_JoystickAxes = new Dictionary<int, float>();
        static Dictionary<string, int> s_AxisEntries = new Dictionary<string, int>();

        public static bool anyKeyDown { get { return s_Held.Any(key => !s_Previous.Contains(key)); } }

        public static bool GetKey(KeyCode key) { return s_Held.Contains(key); }

        public static bool GetKeyDown(KeyCode key) { return s_Held.Contains(key) && !s_Previous.Contains(key); }

        public static bool GetKeyUp(KeyCode key) { return !s_Held.Contains(key) && s_Previous.Contains(key); }

        /// <summary>The joystick axis that the named entry of the input settings reads.</summary>
        public static float GetAxis(string axisName)
        {
            int axis;
            if (!s_AxisEntries.TryGetValue(axisName, out axis))
                throw new System.ArgumentException("Input Axis " + axisName + " is not setup.");
            float value;
            return s_JoystickAxes.TryGetValue(axis, out value) ? value : 0;
        }

        internal static void SetFrame(IEnumerable<KeyCode> held, IDictionary<int, float> joystickAxes)
        {
            s_Previous = s_Held;
            s_Held = new HashSet<KeyCode>(held);
            s_JoystickAxes = joystickAxes;
        }

        /// <summary>
        /// Reads the axis entries (m_Name and the joystick axis it reads) of
        /// ProjectSettings/InputManager.asset in the nearest folder up from the program.
        /// </summary>
        internal static void LoadSettings()
        {
            DirectoryInfo project = new DirectoryInfo(System.AppContext.BaseDirectory);
            string path;
            while (!File.Exists(path = Path.Combine(project.FullName, "ProjectSettings", "InputManager.asset")))
                project = project.Parent;

            YamlStream settings = new YamlStream();
            using (StreamReader reader = File.OpenText(path))
                settings.Load(reader);

            YamlMappingNode inputManager = (YamlMappingNode)((YamlMappingNode)settings.Documents[0].RootNode)["InputManager"];
            s_AxisEntries.Clear();
            foreach (YamlMappingNode entry in (YamlSequenceNode)inputManager["m_Axes"])
                s_AxisEntries[entry["m_Name"].ToString()] = int.Parse(entry["axis"].ToString());
        }
    }
}
