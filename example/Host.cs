// The host's part that Unity plays for the game: it builds each scene the scripts load, runs the
// frame loop, turns typed commands into the player's input and prints what the screen shows.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;

/// <summary>
/// Drives the engine from typed commands. Most commands set an input, advance some frames and then
/// clear that input, so a key, axis, touch or mouse button is held only for the frames the command
/// names.
/// </summary>
public class Host
{
    /// <summary>
    /// Receives every report the commands print, and also the engine's own output and each scene
    /// name as it loads.
    /// </summary>
    readonly TextWriter output;
    /// <summary>
    /// The object that last got OnMouseEnter from a click. It starts null, and Send skips null, so
    /// the first click sends no OnMouseExit.
    /// </summary>
    GameObject hovered;

    public Host(TextWriter output, string prefsFile = null, string scene = "Logo")
    {
        this.output = output;
        Engine.Reset();
        // The screen size is set before the first scene loads because scene building sizes its
        // black screens from Screen.width and Screen.height, plus 2.
        Screen.width = 1280;
        Screen.height = 720;
        Time.frameStep = 1f / 60f;
        // Without a file, PlayerPrefs keeps whatever storage the engine uses by default.
        if (prefsFile != null) PlayerPrefs.UseFile(prefsFile);
        Engine.Output = output.WriteLine;
        // Every level load prints "scene <name>" before its objects are built, so the output shows
        // each scene change where it happens.
        Engine.SceneBuilder = name => { output.WriteLine("scene " + name); Scenes.Build(name); };
        // Assets are built once, before the first level. Sailing scenes read prefabData and
        // dragArea, which only BuildAssets sets.
        Engine.BuildAssets(Scenes.BuildAssets);
        Engine.LoadLevelNow(scene);
    }

    public bool Quitting => Engine.QuitRequested;

    /// <summary>Reads commands until the input ends or the game quits, then quits the program.</summary>
    public void Run(TextReader input)
    {
        string line;
        while (!Quitting && (line = input.ReadLine()) != null) Execute(line);
        // Reached both when the input ends and when the game asks to quit.
        Engine.Quit();
    }

    public void Execute(string line)
    {
        // Empty entries are dropped, so runs of spaces never make empty arguments.
        var a = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
        // Blank lines and lines starting with # are skipped as comments.
        if (a.Length == 0 || a[0].StartsWith("#")) return;
        try
        {
            switch (a[0])
            {
                // "frames" with no count advances one frame.
                case "frames": Frames(Int(a, 1, 1)); break;
                // "fps 30" gives a step of 1/30 s. With no argument the step goes back to 1/60 s.
                case "fps": Time.frameStep = 1f / Num(a, 1, 60); break;
                case "key":
                    // Enum.Parse throws ArgumentException for an unknown key name, and the handler
                    // below reports it.
                    Input.SetKeys(new[] { Enum.Parse<KeyCode>(a[1]) });
                    Frames(Int(a, 2, 1));
                    Input.SetKeys(new KeyCode[0]);
                    break;
                case "button":
                    // "Mouse X" and "Mouse Y" are names of two words.
                    if (a[1] == "Mouse") a = new[] { a[0], a[1] + " " + a[2] }.Concat(a.Skip(3)).ToArray();
                    // After the join, "button Mouse X 0.5 3" reads as button, "Mouse X", 0.5, 3,
                    // so the value is at index 2 and the frame count at index 3. The value
                    // defaults to 1.
                    Input.SetAxes(new Dictionary<string, float> { [a[1]] = Num(a, 2, 1) });
                    Frames(Int(a, 3, 1));
                    Input.SetAxes(new Dictionary<string, float>());
                    break;
                case "click": Click(a[1]); break;
                case "drag": Drag(a[1], Num(a, 2, 0)); break;
                // Arguments are x, y, steps, then dy before dx. Missing offsets give a touch that
                // does not move.
                case "touch": Touch(Num(a, 1, 0), Num(a, 2, 0), Int(a, 3, 1), Num(a, 4, 0), Num(a, 5, 0)); break;
                // The tilt stays set until another tilt command changes it.
                case "tilt": Input.acceleration = new Vector3(Num(a, 1, 0), Num(a, 2, 0), Num(a, 3, 0)); break;
                case "collide": Collide(a[1], a[2], Int(a, 3, 1)); break;
                case "look": Look(); break;
                // Object names may hold spaces (Main Camera, Pilot Boat(Clone)).
                case "where": Where(string.Join(" ", a.Skip(1))); break;
                case "prefs":
                    foreach (var p in PlayerPrefs.All)
                        output.WriteLine(p.Key + " = " + Convert.ToString(p.Value, CultureInfo.InvariantCulture));
                    break;
                default: output.WriteLine("unknown command: " + a[0]); break;
            }
        }
        catch (Exception e) when (e is IndexOutOfRangeException || e is FormatException || e is ArgumentException)
        {
            // Only failures in reading arguments are caught: a missing argument, a number that
            // does not parse, or an unknown key name. Any other exception propagates out of
            // Execute.
            output.WriteLine("cannot read: " + line);
        }
    }

    /// <summary>
    /// An absent argument gives the default. A present one that does not parse throws
    /// FormatException. The invariant culture reads "0.5" the same way under any locale.
    /// </summary>
    static float Num(string[] a, int i, float def) =>
        a.Length > i ? float.Parse(a[i], CultureInfo.InvariantCulture) : def;
    /// <summary>
    /// The cast truncates toward zero, so "2.9" gives 2.
    /// </summary>
    static int Int(string[] a, int i, int def) => (int)Num(a, i, def);

    public void Frames(int n)
    {
        // Stops early once a quit is requested, so frames named after the quit never run.
        for (int i = 0; i < n && !Quitting; i++)
        {
            foreach (var t in touching.ToList())
            {
                // A pair gets OnCollisionEnter on its first frame and OnCollisionStay afterwards.
                // With n = 3 the frames send Enter, Stay, Stay, and OnCollisionExit follows the
                // third engine frame. With n = 1, Enter and Exit fall in the same frame.
                var message = t.Left == t.Total ? "OnCollisionEnter" : "OnCollisionStay";
                Touches(t, message);
                t.Left--;
            }
            // Collision messages for the frame are sent before the engine frame runs. Exits are
            // sent after it.
            Engine.Frame();
            foreach (var t in touching.Where(t => t.Left == 0).ToList())
            {
                Touches(t, "OnCollisionExit");
                touching.Remove(t);
            }
        }
    }

    GameObject Named(string name)
    {
        // "player" means the scene status's player ship when a SceneStatus-tagged object has one.
        // Otherwise the name is looked up like any other.
        if (name == "player")
        {
            var s = GameObject.FindWithTag("SceneStatus");
            var ship = s == null ? null : s.GetComponent<Ships_SceneStatus>().playerShip;
            if (ship != null) return ship.gameObject;
        }
        var go = GameObject.Find(name);
        // On failure the name is reported here and null is returned, so callers only need to
        // return.
        if (go == null) output.WriteLine("nothing named " + name);
        return go;
    }

    static Vector3 Centre(GameObject go)
    {
        // Objects without a GUIElement give the screen origin.
        var gui = go.GetComponent<GUIElement>();
        if (gui == null) return Vector3.zero;
        var r = gui.GetScreenRect();
        // The centre of the element's screen rectangle, in pixels.
        return new Vector3(r.x + r.width / 2, r.y + r.height / 2, 0);
    }

    void Send(GameObject go, string message, object arg = null)
    {
        // Skipping null lets callers pass an unset hovered object or a failed lookup.
        if (go != null) Engine.Send(go, message, arg);
    }

    void Click(string name)
    {
        var go = Named(name);
        if (go == null) return;
        Input.mousePosition = Centre(go);
        // Hover messages are sent only when the click lands on a different object from the last
        // click.
        if (hovered != go)
        {
            Send(hovered, "OnMouseExit");
            hovered = go;
            Send(go, "OnMouseEnter");
        }
        // The mouse messages arrive before the frame in which button 0 reads as held, and the
        // button is released after that one frame.
        Send(go, "OnMouseDown");
        Send(go, "OnMouseUp");
        Send(go, "OnMouseUpAsButton");
        Input.SetMouseButton(0, true);
        Frames(1);
        Input.SetMouseButton(0, false);
    }

    void Drag(string name, float dx)
    {
        var go = Named(name);
        if (go == null) return;
        // Three frames in all: press at the centre, move dx pixels to the right and drag, then
        // release.
        Input.mousePosition = Centre(go);
        Send(go, "OnMouseDown");
        Frames(1);
        Input.mousePosition += new Vector3(dx, 0, 0);
        Send(go, "OnMouseDrag");
        Frames(1);
        Send(go, "OnMouseUp");
        Frames(1);
    }

    void Touch(float x, float y, int n, float dy, float dx)
    {
        // Runs n + 1 frames: Began, then n - 1 Moved steps, then Ended.
        for (int k = 0; k <= n && !Quitting; k++)
        {
            // The fraction moved reaches 1 at step n - 1 and stays there for Ended. With n = 3 the
            // fractions are 0, 0.5, 1, 1. With n = 1 they are 0, 0, so the touch ends where it
            // began.
            float moved = (float)Math.Min(k, n - 1) / Math.Max(1, n - 1);
            var pos = new Vector2(x + dx * moved, y + dy * moved);
            var phase = k == 0 ? TouchPhase.Began : k == n ? TouchPhase.Ended : TouchPhase.Moved;
            Input.SetTouches(new[] { new UnityEngine.Touch { position = pos, phase = phase } });
            // The mouse follows the touch, and every enabled GUI element under the point gets
            // OnMouseOver each step.
            Input.mousePosition = pos;
            foreach (var gui in UnityEngine.Object.FindObjectsOfType<GUIElement>())
                if (gui.enabled && gui.HitTest(pos)) Send(gui.gameObject, "OnMouseOver");
            Frames(1);
        }
        // Touches are cleared once the gesture ends, so later frames see no finger.
        Input.SetTouches(new UnityEngine.Touch[0]);
    }

    /// <summary>
    /// The first collider found on the object or any of its children.
    /// </summary>
    static Collider ColliderOf(GameObject go) =>
        go.GetComponentsInChildren<Collider>().FirstOrDefault();

    static Collision Contact(Collider self, Collider other)
    {
        // The contact point is the spot on the other collider nearest this object's position. The
        // normal points from that spot back toward this object.
        var p = other.ClosestPoint(self.transform.position);
        return new Collision
        {
            collider = other,
            contacts = new[] { new ContactPoint { point = p, normal = (self.transform.position - p).normalized } },
        };
    }

    class Touching
    {
        /// <summary>
        /// The two colliders, the frames requested, and the frames left before the exit.
        /// </summary>
        public Collider A, B;
        public int Total, Left;
    }

    readonly List<Touching> touching = new List<Touching>();

    void Touches(Touching t, string message)
    {
        // When either collider has been destroyed nothing is sent, but the entry still counts down
        // and is removed as usual.
        if (t.A == null || t.B == null) return;
        // Each side gets a Collision that describes the other side.
        Send(t.A.gameObject, message, Contact(t.A, t.B));
        Send(t.B.gameObject, message, Contact(t.B, t.A));
    }

    /// <summary>The physics engine's part: the two objects touch during the next n frames.</summary>
    void Collide(string a, string b, int n)
    {
        // Failed lookups have already been reported by Named. The contact starts on the next
        // Frames call.
        GameObject ga = Named(a), gb = Named(b);
        if (ga == null || gb == null) return;
        Collider ca = ColliderOf(ga), cb = ColliderOf(gb);
        if (ca == null || cb == null) output.WriteLine("no collider");
        else touching.Add(new Touching { A = ca, B = cb, Total = n, Left = n });
    }

    void Look()
    {
        output.WriteLine("scene " + Engine.LoadedLevel);
        // Numbers are written in the invariant culture so the printed values do not depend on
        // locale.
        output.WriteLine(FormattableString.Invariant(
            $"fog {(RenderSettings.fog ? "on" : "off")} colour {RenderSettings.fogColor} end {RenderSettings.fogEndDistance:F0}"));
        foreach (var light in UnityEngine.Object.FindObjectsOfType<Light>())
            output.WriteLine(FormattableString.Invariant($"light {light.name} intensity {light.intensity:F2}"));
        // The sky is looked up on the main camera, found by its MainCamera tag.
        var sky = Camera.main?.GetComponent<Skybox>();
        if (sky != null) output.WriteLine("sky " + (sky.material?.name ?? "none"));
        foreach (var gui in UnityEngine.Object.FindObjectsOfType<GUIElement>())
        {
            // Disabled elements are left out, so Look lists only what the screen shows.
            if (!gui.enabled) continue;
            // Line breaks in a text become " / " so each element stays on one output line.
            if (gui is GUIText t)
                output.WriteLine($"text {t.name}: {t.text.Replace("\n", " / ")}");
            else if (gui is GUITexture x)
            {
                var r = x.GetScreenRect();
                output.WriteLine(FormattableString.Invariant(
                    $"texture {x.name} [{x.texture?.name}] colour {x.color} inset ({x.pixelInset.x:F0}, {x.pixelInset.y:F0}, {x.pixelInset.width:F0}, {x.pixelInset.height:F0}) screen ({r.x:F0}, {r.y:F0})"));
            }
        }
    }

    void Where(string name)
    {
        var go = Named(name);
        if (go == null) return;
        var t = go.transform;
        output.WriteLine(FormattableString.Invariant($"{go.name} at {t.position} angles {t.eulerAngles}"));
        // Ship status is read from the root, so the name of any child part still reports its
        // ship's speeds.
        var s = t.root.GetComponent<Wars_ShipStatus>();
        if (s != null)
            output.WriteLine(FormattableString.Invariant(
                $"speed {s.moveSpeed:F2} target {s.trueSpeed:F2} turn {s.turnAngle:F2} rudder {s.trueTurnAngle:F2} sinking {s.isSinking}"));
        // Particle systems, emitters and flares are gathered from the object and all of its
        // children.
        foreach (var p in go.GetComponentsInChildren<ParticleSystem>())
            output.WriteLine(FormattableString.Invariant($"particles {p.name} rate {p.emissionRate:F2}"));
        foreach (var e in go.GetComponentsInChildren<ParticleEmitter>())
            output.WriteLine(FormattableString.Invariant($"emitter {e.name} emit {e.emit} min {e.minEmission:F2} max {e.maxEmission:F2}"));
        foreach (var f in go.GetComponentsInChildren<LensFlare>())
            output.WriteLine(FormattableString.Invariant($"flare {f.name} enabled {f.enabled} brightness {f.brightness:F2}"));
    }
}
