// The start: builds the scene, then reads typed commands from standard input, one a line, until the input ends, and
// does Unity's part for each: button presses, stick touches, swipes, time passing, and reading the screen.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public static class Program
{
    const string Help = "commands: press TARGET.Method [args] | move X Y | aim X Y | release move|aim | swipe X Y | "
        + "drag NAME DX | wait S | screen | where NAME";

    // The sticks held down at present (a new scene has new sticks, so old entries never match).
    static readonly HashSet<VirtualJoystick> held = new HashSet<VirtualJoystick>();

    public static void Main()
    {
        Scene.Build();
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            string output = Execute(line);
            if (output.Length > 0)
            {
                Console.WriteLine(output);
            }
        }
    }

    // Runs one typed command and returns what it prints ("" for nothing).
    public static string Execute(string line)
    {
        string[] words = line.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0 || words[0].StartsWith("#"))
        {
            return "";
        }
        try
        {
            switch (words[0])
            {
                case "press":
                    return words.Length < 2 ? "press needs TARGET.Method" : Press(words[1], words.Skip(2).ToArray());
                case "move":
                    return Stick(Scene.MoveStick, "move", words);
                case "aim":
                    return Stick(Scene.AimStick, "aim", words);
                case "release":
                    return Release(words);
                case "swipe":
                    return words.Length != 3 ? "swipe needs X Y" : Swipe(Number(words[1]), Number(words[2]));
                case "drag":
                    return words.Length != 3 ? "drag needs NAME DX" : Drag(words[1], Number(words[2]));
                case "wait":
                    if (words.Length != 2)
                    {
                        return "wait needs S";
                    }
                    Engine.Run(Number(words[1]));
                    return "";
                case "screen":
                    return ReadScreen();
                case "where":
                    return words.Length != 2 ? "where needs NAME" : Where(words[1]);
                default:
                    return "unknown command '" + words[0] + "'; " + Help;
            }
        }
        catch (Exception e)
        {
            while (e is TargetInvocationException && e.InnerException != null)
            {
                e = e.InnerException;
            }
            return "failed: " + line.Trim() + ": " + e.GetType().Name + ": " + e.Message.Replace('\n', ' ');
        }
    }

    static float Number(string s)
    {
        return float.Parse(s, CultureInfo.InvariantCulture);
    }

    // press TARGET.Method [args]: clicks the scene's button that calls that method (TARGET its script's class, the
    // object it calls, or the button's own name) with those fixed arguments, if the button is on screen.
    static string Press(string target, string[] args)
    {
        int dot = target.LastIndexOf('.');
        if (dot <= 0 || dot == target.Length - 1)
        {
            return "press needs TARGET.Method, e.g. press TutorialManager.PressPlayOnWelcomeScreen";
        }
        string name = target.Substring(0, dot), method = target.Substring(dot + 1), argument = string.Join(" ", args);
        var buttons = Scene.Buttons.Where(b => b.method == method && (b.button.name == name
            || (b.target is GameObject go ? go.name : b.target.GetType().Name) == name)).ToList();
        if (buttons.Count == 0)
        {
            return "no button calls " + target;
        }
        buttons = buttons.Where(b => (b.argument ?? "") == argument).ToList();
        if (buttons.Count == 0)
        {
            return "no button calls " + target + (argument.Length == 0 ? " without an argument" : " with " + argument);
        }
        var (button, c, _, _) = buttons.FirstOrDefault(b => b.button.activeInHierarchy);
        if (button == null)
        {
            return "the button for " + target + " is not on screen";
        }
        var m = c.GetType().GetMethods(BindingFlags.Public | BindingFlags.Instance).First(x => x.Name == method && x.GetParameters().Length == args.Length);
        var parameters = m.GetParameters();
        var values = new object[args.Length];
        for (int i = 0; i < args.Length; i++)
        {
            values[i] = Convert.ChangeType(args[i], parameters[i].ParameterType, CultureInfo.InvariantCulture);
        }
        m.Invoke(c, values);
        return "";
    }

    // drag NAME DX: a finger dragged DX pixels across a list, as Unity's event system delivers it: begin-drag on the
    // list's handlers, its content moved over three frames, end-drag.
    static string Drag(string name, float dx)
    {
        var list = Engine.Objects.FirstOrDefault(o => o.name == name && o.activeInHierarchy && o.GetComponent<ScrollRect>() != null);
        if (list == null)
        {
            return "no list named " + name + " on screen";
        }
        var scroll = list.GetComponent<ScrollRect>();
        var data = new PointerEventData(EventSystem.current);
        foreach (var handler in list.GetComponents<MonoBehaviour>().OfType<IBeginDragHandler>())
        {
            handler.OnBeginDrag(data);
        }
        float start = scroll.horizontalNormalizedPosition;
        float length = scroll.content.childCount * ((RectTransform)scroll.content.GetChild(0)).sizeDelta.x;
        for (int i = 1; i <= 3; i++)
        {
            scroll.horizontalNormalizedPosition = start - dx * (i / 3f) / length;
            Engine.Frame();
        }
        foreach (var handler in list.GetComponents<MonoBehaviour>().OfType<IEndDragHandler>())
        {
            handler.OnEndDrag(data);
        }
        return "";
    }

    // move/aim X Y: touches the stick at (X, Y) in -1..1 of its size from its centre and holds it there.
    static string Stick(VirtualJoystick stick, string which, string[] words)
    {
        if (words.Length != 3)
        {
            return which + " needs X Y";
        }
        if (!stick.gameObject.activeInHierarchy)
        {
            return "the " + which + " stick is not on screen";
        }
        RectTransform rect = stick.backgroundImage.rectTransform;
        Vector3 centre = rect.position;
        var point = new Vector2(centre.x + Number(words[1]) * rect.sizeDelta.x / 2, centre.y + Number(words[2]) * rect.sizeDelta.y / 2);
        var data = new PointerEventData(EventSystem.current) { position = point };
        if (held.Add(stick))
        {
            stick.OnPointerDown(data);
        }
        else
        {
            stick.OnDrag(data);
        }
        return "";
    }

    static string Release(string[] words)
    {
        var stick = words.Length != 2 ? null : words[1] == "move" ? Scene.MoveStick : words[1] == "aim" ? Scene.AimStick : null;
        if (stick == null)
        {
            return "release needs move or aim";
        }
        if (!held.Remove(stick))
        {
            return "the " + words[1] + " stick is not held";
        }
        stick.OnPointerUp(new PointerEventData(EventSystem.current) { position = stick.backgroundImage.rectTransform.position });
        return "";
    }

    // swipe X Y: one finger from the screen's centre, moved by (X, Y) pixels over three frames, then lifted.
    static string Swipe(float x, float y)
    {
        var start = new Vector2(UnityEngine.Screen.width / 2, UnityEngine.Screen.height / 2);
        Input.SetTouches(new Touch(0, start, TouchPhase.Began));
        Engine.Frame();
        for (int i = 1; i <= 3; i++)
        {
            Input.SetTouches(new Touch(0, start + new Vector2(x, y) * (i / 3f), TouchPhase.Moved));
            Engine.Frame();
        }
        Input.SetTouches(new Touch(0, start + new Vector2(x, y), TouchPhase.Ended));
        Engine.Frame();
        Input.SetTouches();
        return "";
    }

    // The open screens (active children of the UI canvas), then every active Text and TextMesh that shows text.
    static string ReadScreen()
    {
        var lines = new List<string>();
        var open = new List<string>();
        foreach (Transform child in Scene.Ui.transform)
        {
            if (child.gameObject.activeSelf)
            {
                open.Add(child.name);
            }
        }
        lines.Add("screens: " + string.Join(", ", open));
        foreach (GameObject go in Engine.Objects)
        {
            if (!go.activeInHierarchy)
            {
                continue;
            }
            var text = go.GetComponent<Text>();
            var mesh = go.GetComponent<TextMesh>();
            string shown = text != null ? text.text : mesh != null ? mesh.text : null;
            if (!string.IsNullOrEmpty(shown))
            {
                lines.Add(go.name + ": " + shown.Replace("\r", "").Replace("\n", " / "));
            }
        }
        return string.Join(Environment.NewLine, lines);
    }

    static string Where(string name)
    {
        var lines = new List<string>();
        foreach (GameObject go in Engine.Objects)
        {
            if (go.name == name && go.activeInHierarchy)
            {
                Vector3 p = go.transform.position;
                lines.Add(name + ": " + p.x.ToString("0.##", CultureInfo.InvariantCulture) + " " + p.y.ToString("0.##", CultureInfo.InvariantCulture));
            }
        }
        return lines.Count == 0 ? "no active object named " + name : string.Join(Environment.NewLine, lines);
    }
}
