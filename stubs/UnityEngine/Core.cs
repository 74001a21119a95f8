// Stand-in for the engine's console, clock, input, yield instructions and attributes; not the engine itself.
// Host only: Input.Press, Input.SetAxis and Input.ReleaseMouse feed the input of the next frame.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Debug prints to standard output and ignores the context object, which Unity uses to
    /// highlight that object in the editor; Time and Input read a fixed frame clock and whatever
    /// the host fed in for the coming frame.
    /// </summary>
    public static class Debug
    {
        public static void Log(object message)
        {
            Console.WriteLine(message);
        }

        public static void Log(object message, Object context)
        {
            Log(message);
        }

        public static void LogError(object message)
        {
            Console.WriteLine("Error: " + message);
        }

        public static void LogError(object message, Object context)
        {
            LogError(message);
        }
    }

    public static class Time
    {
        /// <summary>
        /// Fixed at one sixtieth here, where Unity measures the length of each frame.
        /// </summary>
        public const float deltaTime = 1f / 60f;

        public static float time
        {
            get { return (float)Engine.clock; }
        }

        public static float timeSinceLevelLoad
        {
            get { return (float)(Engine.clock - Engine.levelLoadClock); }
        }
    }

    public static class Application
    {
        public static void Quit()
        {
            // Only raises a flag for the host loop, where Unity closes the running player.
            Engine.quitRequested = true;
        }
    }

    public enum KeyCode
    {
        None,
        A,
        D
    }

    public static class Input
    {
        private static readonly HashSet<string> pressed = new HashSet<string>();
        private static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
        private static bool mouseReleased;

        public static Vector3 mousePosition { get; private set; }

        public static bool GetButtonDown(string buttonName)
        {
            return pressed.Contains(buttonName);
        }

        public static bool GetKeyDown(KeyCode key)
        {
            return pressed.Contains(key.ToString());
        }

        public static float GetAxisRaw(string axisName)
        {
            return axes.TryGetValue(axisName, out float value) ? value : 0f;
        }

        public static bool GetMouseButtonUp(int button)
        {
            return button == 0 && mouseReleased;
        }

        public static string[] GetJoystickNames()
        {
            return new string[0];
        }

        // A button or key is down for the next frame only.
        public static void Press(string buttonOrKey)
        {
            pressed.Add(buttonOrKey);
        }

        // An axis stays at its value until it is set again.
        public static void SetAxis(string axisName, float value)
        {
            axes[axisName] = value;
        }

        // A left click released at a screen point during the next frame.
        public static void ReleaseMouse(float x, float y)
        {
            mousePosition = new Vector3(x, y, 0);
            mouseReleased = true;
        }

        internal static void EndFrame()
        {
            pressed.Clear();
            mouseReleased = false;
        }

        internal static void Reset()
        {
            EndFrame();
            axes.Clear();
        }
    }

    public abstract class CustomYieldInstruction
    {
        public abstract bool keepWaiting { get; }
    }

    public sealed class WaitForSeconds
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class HeaderAttribute : Attribute
    {
        public HeaderAttribute(string header)
        {
        }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class CreateAssetMenuAttribute : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class RequireComponent : Attribute
    {
        public RequireComponent(Type requiredComponent)
        {
        }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class ColorUsageAttribute : Attribute
    {
        public ColorUsageAttribute(bool showAlpha, bool hdr, float minBrightness, float maxBrightness, float minExposureValue, float maxExposureValue)
        {
        }
    }
}
