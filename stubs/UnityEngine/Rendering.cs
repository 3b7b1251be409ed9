// Stand-in for Unity's visual components (renderers, TextMesh, Sprite, ParticleSystem, Animator, Animation, Camera,
// Canvas, CanvasGroup): they keep the values the scripts set and read back; nothing is drawn.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    // A blank placeholder: its rect is empty.
    public class Sprite : Object
    {
        public Rect rect => default;
    }

    public class Renderer : Component
    {
        public bool enabled { get; set; } = true;
        public string sortingLayerName { get; set; } = "Default";
    }

    public class SpriteRenderer : Renderer
    {
        public Color color { get; set; } = Color.white;
        public Sprite sprite { get; set; }
    }

    public class TrailRenderer : Renderer
    {
        public void Clear()
        {
        }
    }

    public class TextMesh : Component
    {
        public string text { get; set; } = "";
        public Color color { get; set; } = Color.white;
        public int fontSize { get; set; }
    }

    public class ParticleSystem : Component
    {
        public bool enableEmission { get; set; } = true;
        internal MinMaxCurve startRotation;

        public MainModule main => new MainModule(this);

        public void Play() { }
        public void Stop() { }

        // A handle: setting through a copy writes to the particle system.
        public struct MainModule
        {
            readonly ParticleSystem system;

            internal MainModule(ParticleSystem system) { this.system = system; }

            public MinMaxCurve startRotation { get => system.startRotation; set => system.startRotation = value; }
        }

        public struct MinMaxCurve
        {
            public float constant;

            public MinMaxCurve(float constant) { this.constant = constant; }

            public static implicit operator MinMaxCurve(float constant) => new MinMaxCurve(constant);
        }
    }

    // Integer parameters only; reset when the object is deactivated, as Unity's Animator does.
    // No clip plays, save one effect the scene may give it: its object shows only in one "State".
    public class Animator : Behaviour
    {
        [NonSerialized] Dictionary<string, int> ints = new Dictionary<string, int>();

        // Set by the scene where the clips show the object in this "State" alone and hide it in the others.
        public int? showsObjectInState;

        public int GetInteger(string name) => ints.TryGetValue(name, out int v) ? v : 0;

        public void SetInteger(string name, int value)
        {
            ints[name] = value;
            if (name == "State" && showsObjectInState != null)
            {
                gameObject.SetActive(value == showsObjectInState);
            }
        }

        internal override void Deactivated() { ints.Clear(); }
    }

    public class Animation : Behaviour
    {
        public bool Play() => true;
        public void Stop() { }
    }

    public class Camera : Behaviour
    {
    }

    public class Canvas : Behaviour
    {
        public Camera worldCamera { get; set; }
    }

    public class CanvasGroup : Behaviour
    {
        public bool blocksRaycasts { get; set; } = true;
        public bool interactable { get; set; } = true;
    }
}
