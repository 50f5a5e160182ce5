/*
 * Runs the game from text commands. Start fixes the culture and random seed, routes logs to the
 * output and loads the Loading scene. Execute splits each line and dispatches it through Run to
 * frame stepping, pointer and key input, direct method calls or synthesized UI events. Frames
 * advances the engine in whole steps and calls End as soon as the game asks to quit, and End runs
 * its quit sequence once, guarded by Quit. Touch, move, release, key and drag step frames
 * themselves, while call and click act at once and need a wait before their effects over time
 * show.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// Does the engine's part for the game: the frame loop, the scenes, input and the screen as text,
/// driven by commands (see README).
/// </summary>
public class GameHost
{
    private readonly TextWriter _out;
    /// <summary>
    /// Last position set by touch or move; release sends it again with the pointer up, since
    /// release takes no coordinates.
    /// </summary>
    private Vector3 _pointer;
    /// <summary>
    /// Set only by End. Once it is true, Frames stops stepping and Program's input loop stops
    /// reading.
    /// </summary>
    public bool Quit { get; private set; }

    public GameHost(TextWriter output)
    {
        _out = output;
    }

    public void Start()
    {
        // The invariant culture for this thread and for new ones, so numbers parse and print with
        // '.' whatever the machine's locale.
        CultureInfo.DefaultThreadCurrentCulture = CultureInfo.InvariantCulture;
        CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
        Engine.Reset();
        // GAME_RANDOM_SEED makes a run repeat itself: the same commands give the same game.
        string seed = Environment.GetEnvironmentVariable("GAME_RANDOM_SEED");
        // Start has no catch, so a seed that is not an integer makes int.Parse throw and stops the
        // run before any command.
        if (!string.IsNullOrEmpty(seed)) UnityEngine.Random.InitState(int.Parse(seed));
        // Debug lines go to the same writer as command output, in the order they happen.
        Debug.Sink = line => _out.WriteLine(line);
        // Builders must be registered before LoadScene looks up "Loading" by name.
        GameScene.Register();
        UnityEngine.SceneManagement.SceneManager.LoadScene("Loading");
    }

    /// <summary>End of input or `quit`: the game hears OnApplicationQuit, every object is disabled, as Unity does at a quit, and the save is written.</summary>
    public void End()
    {
        // A second call does nothing, as when quit is followed by end of input in Program.
        if (Quit) return;
        Engine.Broadcast("OnApplicationQuit");
        // Only roots are disabled, and their children go with them; ToList takes the list before
        // any object is deactivated.
        foreach (GameObject root in Engine.AllObjects.Where(g => g.transform.parent == null).ToList()) root.SetActive(false);
        PlayerPrefs.Save();
        Quit = true;
    }

    public void Frames(float seconds)
    {
        // Rounds to whole frames with at least one: with a frame time of 0.02, wait 1 steps 50
        // frames, and wait 0.001 rounds to 0 but still steps 1.
        int frames = Math.Max(1, (int)Math.Round(seconds / Engine.FrameTime));
        for (int i = 0; i < frames && !Quit; i++)
        {
            Engine.Step();
            // A quit requested by the game ends the run at once, and the loop condition skips the
            // remaining frames.
            if (Engine.QuitRequested) End();
        }
    }

    public void Execute(string line)
    {
        // Splitting is on spaces only, so no argument can hold a space except call's trailing
        // argument, which Run joins back together.
        string[] words = line.Trim().Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
        // Blank lines and lines starting with # produce no output.
        if (words.Length == 0 || words[0].StartsWith("#")) return;
        try
        {
            // The command name is case-insensitive; the arguments keep their case.
            Run(words[0].ToLowerInvariant(), words.Skip(1).ToArray());
        }
        catch (Exception e)
        {
            // An error does not stop the run. The line is echoed after "!" with the message, plus
            // a stack trace for anything but ArgumentException, which the commands throw for bad
            // names and paths.
            _out.WriteLine("! " + line + ": " + e.Message + (e is ArgumentException ? "" : "\n" + e.StackTrace));
        }
    }

    private void Run(string command, string[] args)
    {
        switch (command)
        {
            case "wait": Frames(float.Parse(args[0], CultureInfo.InvariantCulture)); break;
            case "show": _out.Write(ScreenText.Show(args.Length > 0 ? args[0] : null)); break;
            // call PATH Component.Method [ARG...]: the words after the method are joined with
            // single spaces into one argument.
            case "call": Call(Shown(args[0]), args[1], args.Length > 2 ? string.Join(" ", args.Skip(2)) : null); break;
            case "click": Click(Shown(args[0])); break;
            case "drag": Drag(Shown(args[0]), args[1]); break;
            case "touch": Pointer(args, true); break;
            case "move": Pointer(args, true); break;
            case "release": Input.SetPointer(_pointer, false); Frames(Engine.FrameTime); break;
            // Key names parse case-insensitively, so "escape" matches KeyCode.Escape.
            case "key": Input.PressKey((KeyCode)Enum.Parse(typeof(KeyCode), args[0], true)); Frames(Engine.FrameTime); break;
            // Pause and resume each send both messages, pause first, with opposite values.
            case "pause": Engine.Broadcast("OnApplicationPause", true); Engine.Broadcast("OnApplicationFocus", false); break;
            case "resume": Engine.Broadcast("OnApplicationPause", false); Engine.Broadcast("OnApplicationFocus", true); break;
            case "quit": End(); break;
            default: throw new ArgumentException("unknown command");
        }
    }

    private void Pointer(string[] args, bool down)
    {
        _pointer = new Vector3(float.Parse(args[0], CultureInfo.InvariantCulture), float.Parse(args[1], CultureInfo.InvariantCulture), 0);
        Input.SetPointer(_pointer, down);
        Frames(Engine.FrameTime);
    }

    /// <summary>An object by its path of names; a path may start anywhere ("MergePanel/MergeGroup"). Active objects first.</summary>
    public static GameObject Find(string path)
    {
        // OrderBy is stable, so among equally active matches the first in AllObjects wins. An
        // inactive object is returned only when no active one matches.
        GameObject found = Engine.AllObjects.Where(g => Matches(g, path)).OrderBy(g => g.activeInHierarchy ? 0 : 1).FirstOrDefault();
        if (found == null) throw new ArgumentException("no object " + path);
        return found;
    }

    /// <summary>As Find, for input: the event system reaches only what is shown.</summary>
    private static GameObject Shown(string path)
    {
        GameObject found = Find(path);
        // Input commands refuse inactive objects, so a hidden button cannot be clicked by its
        // path.
        if (!found.activeInHierarchy) throw new ArgumentException(path + " is not shown");
        return found;
    }

    private static bool Matches(GameObject go, string path)
    {
        string full = ScreenText.PathOf(go.transform);
        // The suffix must follow a '/', so "MergeGroup" matches ".../MergePanel/MergeGroup" but
        // "Group" does not.
        return full == path || full.EndsWith("/" + path);
    }

    /// <summary>An inspector-wired button: calls public Component.Method on the object, with the argument converted to the method's parameter.</summary>
    private void Call(GameObject go, string target, string arg)
    {
        // target has the form Component.Method. The component is matched by its type's simple
        // name, and the first match on the object is used.
        string[] parts = target.Split('.');
        Component c = go.GetComponents<Component>().FirstOrDefault(x => x.GetType().Name == parts[0]);
        if (c == null) throw new ArgumentException("no component " + parts[0] + " on " + go.name);
        // Prefers a public method whose parameter count fits (one when an argument was given, none
        // otherwise), then falls back to any method with that name.
        MethodInfo m = c.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public)
            .FirstOrDefault(x => x.Name == parts[1] && x.GetParameters().Length == (arg == null ? 0 : 1))
            ?? c.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public).FirstOrDefault(x => x.Name == parts[1]);
        if (m == null) throw new ArgumentException("no method " + target);
        // The first parameter gets the converted argument. Every other parameter, and the first
        // one when no argument was given, gets its default value or null.
        object[] values = m.GetParameters().Select((p, i) => arg != null && i == 0 ? Convert(arg, p.ParameterType) : p.HasDefaultValue ? p.DefaultValue : null).ToArray();
        Engine.Guard(() => m.Invoke(c, values));
    }

    private static object Convert(string value, Type type)
    {
        // Enum names are case-insensitive. Other types go through ChangeType with the invariant
        // culture, so "1.5" for a float parameter gives 1.5f.
        if (type.IsEnum) return Enum.Parse(type, value, true);
        if (type == typeof(string)) return value;
        return System.Convert.ChangeType(value, type, CultureInfo.InvariantCulture);
    }

    private Vector2 ScreenPoint(GameObject go)
    {
        Canvas canvas = go.GetComponentInParent<Canvas>();
        // Uses the canvas's camera if it has one, else Camera.main. With no camera at all the
        // point is (0, 0).
        Camera cam = canvas != null && canvas.worldCamera != null ? canvas.worldCamera : Camera.main;
        return cam != null ? (Vector2)cam.WorldToScreenPoint(go.transform.position) : Vector2.zero;
    }

    private void Click(GameObject go)
    {
        PointerEventData data = new PointerEventData { position = ScreenPoint(go), pointerPress = go };
        Engine.Guard(() =>
        {
            // Handlers run in a real click's order: down, up, click. The Button's onClick comes
            // last and only when the button is interactable, while these handlers run either way.
            foreach (IPointerDownHandler h in go.GetComponents<IPointerDownHandler>()) h.OnPointerDown(data);
            foreach (IPointerUpHandler h in go.GetComponents<IPointerUpHandler>()) h.OnPointerUp(data);
            foreach (IPointerClickHandler h in go.GetComponents<IPointerClickHandler>()) h.OnPointerClick(data);
            Button button = go.GetComponent<Button>();
            if (button != null && button.interactable) button.onClick.Invoke();
        });
    }

    private void Drag(GameObject from, string toPath)
    {
        // The target is looked up before anything is sent, so a bad path fails before any handler
        // runs.
        GameObject to = Find(toPath);
        PointerEventData data = new PointerEventData { position = ScreenPoint(from), pointerDrag = from, pointerPress = from };
        Engine.Guard(() => { foreach (IPointerDownHandler h in from.GetComponents<IPointerDownHandler>()) h.OnPointerDown(data); });
        Engine.Guard(() => { foreach (IBeginDragHandler h in from.GetComponents<IBeginDragHandler>()) h.OnBeginDrag(data); });
        // A frame after the begin and another after the drag let the game follow the pointer as it
        // would during a real drag.
        Frames(Engine.FrameTime);
        data.position = ScreenPoint(to);
        Engine.Guard(() => { foreach (IDragHandler h in from.GetComponents<IDragHandler>()) h.OnDrag(data); });
        Frames(Engine.FrameTime);
        // Looked up again, since the frames may have changed what is active or which object the
        // path finds.
        to = Find(toPath);
        bool shown = to.activeInHierarchy;
        data.pointerEnter = shown ? to : null;
        // The drop goes only to a shown target; otherwise pointerEnter stays null, as when a drag
        // ends over nothing.
        if (shown) Engine.Guard(() => { foreach (IDropHandler h in to.GetComponents<IDropHandler>()) h.OnDrop(data); });
        // End-drag and pointer-up are sent even without a drop, so the dragged object always
        // finishes its drag.
        Engine.Guard(() => { foreach (IEndDragHandler h in from.GetComponents<IEndDragHandler>()) h.OnEndDrag(data); });
        Engine.Guard(() => { foreach (IPointerUpHandler h in from.GetComponents<IPointerUpHandler>()) h.OnPointerUp(data); });
        Frames(Engine.FrameTime);
        // The error is raised only after the drag has ended and a frame has run, so the game is
        // left settled.
        if (!shown) throw new ArgumentException(toPath + " is not shown");
    }
}
