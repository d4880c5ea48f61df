// The engine's part of the game: builds each scene (Scenes.cs), starts at the logo and runs the
// frames, taking typed commands from standard input, one a line, until the input ends. What the
// engine stand-in reports is printed as it happens.
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

public static class Program
{
    public static void Main()
    {
        Start();
        string line;
        while ((line = Console.ReadLine()) != null)
            Command(line);
    }

    public static void Start()
    {
        Scenes.Register();
        Engine.Start("logo");
    }

    // A line it can't read is answered with one line saying so.
    public static void Command(string line)
    {
        string[] words = line.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
        string error = words.Length == 0 ? null : Run(words);
        if (error != null)
            Engine.Report("? " + error + ": " + line.Trim());
    }

    static string Run(string[] w)
    {
        float[] n;
        switch (w[0])
        {
            case "wait" when Numbers(w, 1, out n):
                Engine.Run(n[0]);
                return null;
            case "tap" when Numbers(w, 2, out n):
                Touch(n[0], n[1], n[0], n[1], 0);
                return null;
            case "swipe" when Numbers(w, 4, out n):
                Touch(n[0], n[1], n[2], n[3], 0);
                return null;
            case "drag" when Numbers(w, 5, out n):
                Touch(n[0], n[1], n[2], n[3], n[4]);
                return null;
            case "click" when w.Length == 2 || w.Length == 3:
                return Click(w[1], w.Length == 3 ? w[2] : null);
            case "touch" when w.Length == 3:
                return Contact(w[1], w[2], "OnTriggerEnter");
            case "leave" when w.Length == 3:
                return Contact(w[1], w[2], "OnTriggerExit");
            case "slide" when w.Length == 3 && float.TryParse(w[2], NumberStyles.Float, CultureInfo.InvariantCulture, out float value):
                Slider slider = Engine.Find(w[1])?.GetComponent<Slider>();
                if (slider == null)
                    return "no slider named " + w[1];
                slider.value = value;
                return null;
            case "pause" when w.Length == 1:
                foreach (GameObject g in Engine.Scripts().Select(b => b.gameObject).Distinct())
                    g.SendMessage("OnApplicationPause", true);
                return null;
        }
        return "cannot read";
    }

    static bool Numbers(string[] w, int count, out float[] n)
    {
        n = new float[count];
        if (w.Length != count + 1)
            return false;
        for (int i = 0; i < count; i++)
            if (!float.TryParse(w[i + 1], NumberStyles.Float, CultureInfo.InvariantCulture, out n[i]))
                return false;
        return true;
    }

    // Down at the first point for a frame, held at the second for the given seconds, then up.
    static void Touch(float x1, float y1, float x2, float y2, float hold)
    {
        Engine.Pointer(x1, y1, true);
        Engine.Frame();
        Engine.Pointer(x2, y2, true);
        Engine.Run(hold);
        Engine.Pointer(x2, y2, false);
        Engine.Frame();
    }

    // What a UI button does: the live script that has the method gets the call.
    static string Click(string method, string arg)
    {
        foreach (MonoBehaviour script in Engine.Scripts())
        {
            MethodInfo m = script.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public);
            if (m == null)
                continue;
            ParameterInfo[] p = m.GetParameters();
            if (p.Length != (arg == null ? 0 : 1))
                return method + " takes " + p.Length + " argument(s)";
            object value = p.Length == 0 ? null : Parse(p[0].ParameterType, arg);
            if (p.Length == 1 && value == null)
                return "no " + p[0].ParameterType.Name + " " + arg;
            try
            {
                m.Invoke(script, p.Length == 0 ? null : new[] { value });
            }
            catch (TargetInvocationException e)
            {
                Engine.Fail(e.InnerException);
            }
            return null;
        }
        return "no live script has " + method;
    }

    static object Parse(Type type, string arg)
    {
        int i;
        bool b;
        if (type == typeof(int))
            return int.TryParse(arg, out i) ? (object)i : null;
        if (type == typeof(bool))
            return bool.TryParse(arg, out b) ? (object)b : null;
        if (type == typeof(string))
            return arg;
        return type == typeof(GameObject) ? Engine.Find(arg) : null;
    }

    // The engine's contact report: each object gets the message with the other's collider.
    static string Contact(string a, string b, string message)
    {
        Collider first = Engine.Find(a)?.GetComponent<Collider>(), second = Engine.Find(b)?.GetComponent<Collider>();
        if (first == null || second == null || !first.enabled || !second.enabled || !first.gameObject.activeInHierarchy || !second.gameObject.activeInHierarchy)
            return "no contact between active colliders " + a + " and " + b;
        first.gameObject.SendMessage(message, second);
        second.gameObject.SendMessage(message, first);
        return null;
    }
}
