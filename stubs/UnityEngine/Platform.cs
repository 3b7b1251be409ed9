// Stand-in for Unity's Time, Screen, Input (fed by the host), Debug, Application and the inspector attributes.
using System;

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
        Ended = 3,
        Canceled = 4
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

    // The host sets the touches (for the next frame only); no axes and no mouse.
    public static class Input
    {
        static Touch[] current = new Touch[0];

        public static Touch[] touches => current;
        public static Vector3 mousePosition => Vector3.zero;

        public static float GetAxis(string axisName) => 0f;

        public static void SetTouches(params Touch[] t) { current = t ?? new Touch[0]; }

        internal static void EndFrame() { current = new Touch[0]; }

        internal static void Clear()
        {
            current = new Touch[0];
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

    public class HeaderAttribute : Attribute
    {
        public HeaderAttribute(string header) { }
    }

    public class SpaceAttribute : Attribute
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
