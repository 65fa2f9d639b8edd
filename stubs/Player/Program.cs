// Stand-in for the Unity player: builds the game's scenes from their root views, runs frames of the
// engine stand-in, and passes typed commands on as the player's taps, clicks and pauses.
// It holds nothing of the game's own: every rule stays in src/.
using System;
using System.Globalization;
using System.IO;
using System.Text;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

static class Program
{
    static int Main(string[] args)
    {
        Host.ResourcesPath = Environment.GetEnvironmentVariable("KITCHEN_RESOURCES") ?? FindResources();
        Host.PersistentDataPath = Path.GetFullPath(Environment.GetEnvironmentVariable("KITCHEN_SAVE") ?? "save");
        Directory.CreateDirectory(Host.PersistentDataPath);
        Host.SceneBuilder = name =>
        {
            foreach (var path in Scenes.Roots[name])
                if (APKManager.isDebug || Array.IndexOf(Scenes.DebugOnly, path) < 0) Spawn(path);
        };
        Host.LoadScene("loading");
        TextReader input = args.Length > 0 ? new StreamReader(args[0]) : Console.In;
        string line;
        while ((line = input.ReadLine()) != null)
        {
            var w = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
            if (w.Length == 0 || w[0].StartsWith("#")) continue;
            if (w[0] == "quit") break;
            try { Run(w); }
            catch (Exception e) { Console.WriteLine("error: " + e.Message); }
        }
        return 0;
    }

    static void Run(string[] w)
    {
        switch (w[0])
        {
            case "wait": Host.Run(F(w[1])); break;
            case "click": Pointer(w[1], HostPointer.Click, "click"); break;
            case "down": Pointer(w[1], HostPointer.Down, "down"); break;
            case "up": Pointer(w[1], HostPointer.Up, "up"); break;
            case "slide": Pointer(w[1], go => Slide(go, F(w[2])), "slide"); break;
            case "tap":
                Touch(new Vector3(F(w[1]), F(w[2]), 0), true);
                Touch(new Vector3(F(w[1]), F(w[2]), 0), false);
                break;
            case "swipe":
                var a = new Vector3(F(w[1]), F(w[2]), 0);
                var b = new Vector3(F(w[3]), F(w[4]), 0);
                for (int i = 0; i <= 6; i++) Touch(Vector3.Lerp(a, b, i / 6f), true);
                Touch(b, false);
                break;
            case "axis": Input.HostSetAxis(w[1], F(w[2])); break;
            case "pause": Host.Pause(true); break;
            case "resume": Host.Pause(false); Host.Frame(); break;
            case "tapad":
                Console.WriteLine(ByteDance.Union.JavaSide.TapShownAd() ? "tapped the ad" : "no ad showing");
                Host.Frame();
                break;
            case "show": Show(w.Length > 1 ? w[1] : "Canvas"); break;
            case "spawn": Spawn(w[1]); Host.Frame(); break;
            default: Console.WriteLine("unknown command: " + w[0]); break;
        }
    }

    static float F(string s) => float.Parse(s, CultureInfo.InvariantCulture);

    static void Spawn(string path)
    {
        var view = Resources.Load<GameObject>(path);
        if (view == null) throw new Exception("no view " + path);
        // Unity's Instantiate names the copy after its original with "(Clone)" appended, so
        // renaming it back gives the root the name it would have in a loaded scene, and
        // GameObject.Find with that name still reaches it.
        UnityEngine.Object.Instantiate(view).name = view.name;
    }

    static void Touch(Vector3 at, bool held)
    {
        Input.HostSetMouse(held, at);
        Host.Frame();
    }

    static void Pointer(string path, Func<GameObject, bool> act, string what)
    {
        var go = GameObject.Find(path);
        bool done = go != null && act(go);
        Console.WriteLine(done ? what + " " + path : "no " + what + " at " + path);
        Host.Frame();
    }

    /// <summary>Drags the Slider to v, as a player's drag sets its value (onValueChanged fires).</summary>
    static bool Slide(GameObject go, float v)
    {
        var slider = go.GetComponent<Slider>();
        if (slider == null || !slider.enabled || !slider.interactable) return false;
        slider.value = v;
        return true;
    }

    static void Show(string path)
    {
        var go = GameObject.Find(path);
        if (go == null) { Console.WriteLine("nothing at " + path); return; }
        var sb = new StringBuilder();
        Show(go.transform, 0, sb);
        Console.Write(sb.ToString());
    }

    static void Show(Transform t, int depth, StringBuilder sb)
    {
        if (!t.gameObject.activeSelf) return;
        sb.Append(' ', depth * 2).Append(t.name);
        var text = t.GetComponent<Text>();
        if (text != null) sb.Append(" \"").Append(text.text).Append('"');
        var tmp = t.GetComponent<TMPro.TextMeshProUGUI>();
        if (tmp != null) sb.Append(" \"").Append(tmp.text).Append('"');
        if (t is RectTransform r && t.GetComponent<Image>() != null && r.sizeDelta != Vector2.zero)
            sb.Append(string.Format(CultureInfo.InvariantCulture, " [{0:0}x{1:0}]", r.sizeDelta.x, r.sizeDelta.y));
        if (!(t is RectTransform) && Camera.main != null)
        {
            var p = Camera.main.WorldToScreenPoint(t.position);
            sb.Append(string.Format(CultureInfo.InvariantCulture, " @({0:0},{1:0})", p.x, p.y));
        }
        var renderer = t.GetComponent<Renderer>();
        if (renderer != null)
        {
            var c = renderer.material.color;
            sb.Append(string.Format(CultureInfo.InvariantCulture, " RGBA({0:F3}, {1:F3}, {2:F3}, {3:F3})", c.r, c.g, c.b, c.a));
        }
        var animator = t.GetComponent<Animator>();
        if (animator != null)
            foreach (var p in animator.parameters) sb.Append(' ').Append(p.name).Append('=').Append(animator.GetInteger(p.name));
        sb.Append('\n');
        foreach (Transform c in t) Show(c, depth + 1, sb);
    }

    static string FindResources()
    {
        for (var d = new DirectoryInfo(AppContext.BaseDirectory); d != null; d = d.Parent)
        {
            var p = Path.Combine(d.FullName, "src", "Resources");
            if (Directory.Exists(p)) return p;
        }
        return Path.GetFullPath("src/Resources");
    }
}
