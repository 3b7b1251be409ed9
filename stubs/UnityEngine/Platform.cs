// Stand-in for Unity's Time, Screen, Input (fed by the host), Debug, Application and the inspector attributes.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Time
    {
        // Scales deltaTime and WaitForSeconds (0 pauses the game); Time.time stays unscaled.
        public static float timeScale = 1;
        public static float deltaTime => Engine.FrameTime * timeScale;
        public static float time => (float)Engine.now;
    }

    public static class Screen
    {
        public static int width => 1920;
        public static int height => 1080;
    }

    public enum TouchPhase
    {
        Began = 0,
        Moved = 1,
        Ended = 3
    }

    public struct Touch
    {
        public Touch(int fingerId, Vector2 position, TouchPhase phase)
        {
            this.fingerId = fingerId;
            this.position = position;
            this.phase = phase;
        }

        public int fingerId { get; }
        public Vector2 position { get; }
        public TouchPhase phase { get; }
    }

    // The host sets axes, touches (for the next frame only) and the mouse position.
    public static class Input
    {
        static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
        static Touch[] current = new Touch[0];

        public static Touch[] touches => current;
        public static Vector3 mousePosition { get; private set; }

        public static float GetAxis(string axisName) => axes.TryGetValue(axisName, out float v) ? v : 0f;

        public static void SetAxis(string name, float v) { axes[name] = v; }
        public static void SetTouches(params Touch[] t) { current = t ?? new Touch[0]; }
        public static void SetMousePosition(Vector3 p) { mousePosition = p; }

        internal static void EndFrame() { current = new Touch[0]; }

        internal static void Clear()
        {
            axes.Clear();
            current = new Touch[0];
            mousePosition = Vector3.zero;
        }
    }

    public static class Debug
    {
        public static void Log(object message) { Console.Error.WriteLine(message); }
    }

    public enum RuntimePlatform
    {
        OSXPlayer = 1,
        IPhonePlayer = 8,
        Android = 11
    }

    public static class Application
    {
        // The game's own platform; neither iOS nor macOS.
        public static RuntimePlatform platform => RuntimePlatform.Android;
    }

    public class PropertyAttribute : Attribute
    {
    }

    public class HeaderAttribute : PropertyAttribute
    {
        public HeaderAttribute(string header) { }
    }

    public class SpaceAttribute : PropertyAttribute
    {
        public SpaceAttribute(float height) { }
    }

    public class HideInInspector : Attribute
    {
    }

    public class HelpURLAttribute : Attribute
    {
        public HelpURLAttribute(string url) { }
    }
}
