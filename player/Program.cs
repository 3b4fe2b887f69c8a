// Plays the Unity player's part: loads the scenes, runs frames of 1/30 s and takes typed commands,
// one a line, until the input ends or the game quits.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;

public static class Program
{
    /// <summary>
    /// Each frame advances the game by this step, so "wait 1" runs Math.Round(1 / Step) = 30
    /// frames.
    /// </summary>
    public const float Step = 1f / 30;

    public static void Main(string[] args)
    {
        Start(args.Length > 0 ? args[0] : "playerprefs.txt");
        // The loop checks Engine.quit before it reads, so no line is read once the game has quit;
        // a null from ReadLine at the end of input also stops it.
        string line;
        while (!Engine.quit && (line = Console.ReadLine()) != null) Run(line);
    }

    // Loads "Init" with the prefs of that file; InitGame opens "Start" at the end of the first frame.
    public static void Start(string prefsFile)
    {
        // Register must run before Load, because Load("Init") looks up the builder that Register
        // puts in Engine.scenes.
        Engine.Reset(prefsFile);
        Scenes.Register();
        Engine.Load("Init");
        Frames(1);
    }

    // A scene loaded at the end of a frame gets one more frame, so that it has started.
    static void Frames(int count)
    {
        // The count can grow while the loop runs. Frames(1) with a load in its frame becomes 2
        // frames, and each further load adds one more; quitting stops at once.
        for (int i = 0; i < count && !Engine.quit; i++)
        {
            int loads = Engine.loads;
            Engine.Frame(Step);
            if (Engine.loads != loads) count++;
        }
    }

    public static void Run(string line)
    {
        // Only the first space splits, so "gui Play again" gives the command "gui" and the
        // argument "Play again". A blank line gives an empty command, which falls to the help
        // text.
        string[] words = line.Trim().Split(' ', 2);
        string arg = words.Length > 1 ? words[1].Trim() : "";
        // Every command that reaches the end runs one frame unless "wait" changes the count; loads
        // is the snapshot that tells whether a scene changed.
        int loads = Engine.loads, frames = 1;
        KeyCode key;
        switch (words[0])
        {
            case "click":
            case "press":
            case "release":
                GameObject target = Engine.Find(arg);
                UIEventListener listener = target == null ? null : target.GetComponent<UIEventListener>();
                // Without a listener nothing is invoked and no frame runs.
                if (listener == null)
                {
                    Console.WriteLine("no button " + arg);
                    return;
                }
                // This is a snapshot of every object that is active with all of its parents, taken
                // before the handler runs.
                var before = Engine.Roots.SelectMany(Active).ToList();
                // Press and release both go to onPress, with state true for press and false for
                // release; a missing handler is skipped.
                if (words[0] == "click") listener.onClick?.Invoke(target);
                else listener.onPress?.Invoke(target, words[0] == "press");
                var shown = Engine.Roots.SelectMany(Active).Except(before).ToList();
                // A newly shown object whose parent was also newly shown is left out, so showing a
                // panel prints one line for the panel and none for its children.
                foreach (var go in shown.Where(g => !shown.Contains(g.transform.parent?.gameObject))) Console.WriteLine("shown " + go.name);
                break;
            // When the key name fails to parse (case is ignored), the guard fails and the help
            // text is printed without a frame.
            case "hold" when Enum.TryParse(arg, true, out key):
                Engine.Hold(key);
                break;
            case "let" when Enum.TryParse(arg, true, out key):
                Engine.Let(key);
                break;
            case "tap" when Enum.TryParse(arg, true, out key):
                Engine.Tap(key);
                break;
            case "gui":
                Engine.guiClick = arg;
                break;
            case "platform" when Enum.TryParse(arg, true, out RuntimePlatform platform):
                Application.platform = platform;
                break;
            case "wait" when float.TryParse(arg, NumberStyles.Float, CultureInfo.InvariantCulture, out float seconds):
                // For example, 0.5 s / (1/30) = 15 frames, and 0.01 s rounds to 0 frames. The
                // invariant culture makes "0.5" parse in any locale.
                frames = (int)Math.Round(seconds / Step);
                break;
            case "show":
                Show(arg);
                // Show and the help text return before Frames, so they never advance the game.
                return;
            default:
                Console.WriteLine("commands: click|press|release NAME, hold|let|tap KEY, gui TEXT, platform NAME, wait SECONDS, show [NAME]");
                return;
        }
        Frames(frames);
        if (Engine.quit) Console.WriteLine("quit");
        else if (Engine.loads != loads) Console.WriteLine("scene " + Application.loadedLevelName);
    }

    /// <summary>
    /// An inactive object hides its whole subtree, so only objects active together with all of
    /// their parents are yielded, parents before children.
    /// </summary>
    static IEnumerable<GameObject> Active(GameObject go) =>
        go.activeSelf ? new[] { go }.Concat(Children(go).SelectMany(Active)) : Enumerable.Empty<GameObject>();

    static IEnumerable<GameObject> Children(GameObject go)
    {
        // Enumerating a Transform yields its direct children.
        foreach (Transform child in go.transform) yield return child.gameObject;
    }

    // The scene, then every active object (under NAME) with where it is and what it shows.
    static void Show(string name)
    {
        Console.WriteLine("scene " + Application.loadedLevelName);
        GameObject top = Engine.Find(name);
        // An empty NAME lists every root; a NAME that finds nothing lists only the scene line.
        foreach (GameObject root in name == "" ? Engine.Roots : top == null ? new GameObject[0] : new[] { top })
            Show(root, 0);
        if (Engine.guiLabels.Count + Engine.guiButtons.Count > 0)
            Console.WriteLine("gui " + string.Join(" ", Engine.guiLabels) + string.Concat(Engine.guiButtons.Select(b => " [" + b + "]")));
    }

    static void Show(GameObject go, int depth)
    {
        if (!go.activeSelf) return;
        // Each level of depth indents by two spaces, and the position is the world position.
        string text = new string(' ', depth * 2) + go.name + " " + go.transform.position;
        UILabel label = go.GetComponent<UILabel>();
        if (label != null) text += " \"" + label.text + "\"";
        UISprite sprite = go.GetComponent<UISprite>();
        // Values are printed with two decimals in the invariant culture, so 0.5 prints as "0.50".
        if (sprite != null) text += " fill " + sprite.fillAmount.ToString("0.00", CultureInfo.InvariantCulture);
        UISlider slider = go.GetComponent<UISlider>();
        if (slider != null) text += " value " + slider.value.ToString("0.00", CultureInfo.InvariantCulture);
        Renderer renderer = go.GetComponent<Renderer>();
        if (renderer != null) text += renderer.enabled ? " renderer on" : " renderer off";
        ParticleSystem particles = go.GetComponent<ParticleSystem>();
        if (particles != null && particles.isPlaying) text += " particles playing";
        AudioSource audio = go.GetComponent<AudioSource>();
        if (audio != null && audio.isPlaying) text += " playing " + (audio.clip == null ? "nothing" : audio.clip.name);
        Console.WriteLine(text);
        foreach (GameObject child in Children(go)) Show(child, depth + 1);
    }
}
