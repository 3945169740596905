/*
 * Runs the game from the console. Start resets Host, points Application's storage folder and
 * platform at the given values, registers the two scenes built by Scenes, loads scene 0 and runs
 * one frame. Main then passes each line of standard input to Command. Command turns touch, key,
 * click and typing commands into Host state and runs one frame after each of them. wait runs time
 * through Host.Run, and show prints an object's state without running a frame. Coin totals from
 * the currency and purchase events are printed as they arrive.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// The host's part: registers both scenes, loads scene 0, then runs frames for the commands typed
/// on standard input. PlayerPrefs and saved slimes go to the folder given as the first argument,
/// slime-data by default; the second names the platform, Android by default.
/// </summary>
public static class Program
{
    public static void Main(string[] args)
    {
        // The path is made absolute once, so later reads and writes use the same folder.
        // Enum.Parse throws on a platform name it does not know, and nothing here catches that.
        Start(Path.GetFullPath(args.Length > 0 ? args[0] : "slime-data"),
            args.Length > 1 ? Enum.Parse<RuntimePlatform>(args[1]) : RuntimePlatform.Android);
        // These handlers are added after Start has run its first frame, so coin events raised
        // during that frame are not printed.
        EarnCurrencyController.OnEarnCurrency += coins => Console.WriteLine("Coins: " + coins);
        TransactionController.OnTransactionSuccessed += coins => Console.WriteLine("Coins: " + coins);
        string line;
        // ReadLine gives null at the end of input, which ends the loop and the program.
        while ((line = Console.ReadLine()) != null)
            Command(line);
    }

    public static void Start(string dataPath, RuntimePlatform platform = RuntimePlatform.Android)
    {
        Host.Reset();
        Application.platform = platform;
        Application.persistentDataPath = dataPath;
        Scenes.Register();
        SceneManager.LoadSceneAsync(0);
        Host.Frame();
    }

    public static void Command(string line)
    {
        // Empty entries are removed, so repeated spaces do not shift argument positions, and a
        // blank line does nothing.
        string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0) return;
        try
        {
            switch (words[0])
            {
                case "down":
                case "move":
                    // The arguments are a finger id, then x and y in screen pixels. For example,
                    // "down 0 540 960" starts finger 0 at the centre of the 1080 by 1920 screen,
                    // and "move 0 600 960" then drags it 60 pixels right.
                    Host.SetTouch(int.Parse(words[1]), words[0] == "down" ? TouchPhase.Began : TouchPhase.Moved,
                        new Vector2(Number(words[2]), Number(words[3])));
                    break;
                case "up":
                    Host.ReleaseTouch(int.Parse(words[1]));
                    break;
                case "click":
                    // Control has already printed why it found nothing, so a null result only
                    // skips the Invoke.
                    Control<Button>(words[1])?.onClick.Invoke();
                    break;
                case "type":
                    var field = Control<InputField>(words[1]);
                    // The text is every word after the name, joined by single spaces. Because of
                    // the split, "type NameField my   slime" sets "my slime".
                    if (field != null) field.text = string.Join(" ", words.Skip(2));
                    break;
                case "key":
                case "keyup":
                    // "key A" holds the key down until "keyup A" releases it.
                    Host.SetKey(Enum.Parse<KeyCode>(words[1]), words[0] == "key");
                    break;
                case "wait":
                    // This returns before the single Host.Frame below, so wait advances time only
                    // through Host.Run.
                    Host.Run(Number(words[1]));
                    return;
                case "show":
                    // Inspecting an object returns without running a frame, so show never changes
                    // game time.
                    Show(words[1]);
                    return;
                default:
                    Console.WriteLine("Unknown command: " + line);
                    return;
            }
            // Every input command is followed by exactly one frame, so the next command sees its
            // effect.
            Host.Frame();
        }
        catch (Exception e) when (e is IndexOutOfRangeException || e is FormatException || e is ArgumentException)
        {
            // A missing argument raises IndexOutOfRangeException, a bad number raises
            // FormatException, and an unknown key name raises ArgumentException. Exceptions of any
            // other kind thrown by game code are not caught here.
            Console.WriteLine("Cannot read: " + line);
        }
    }

    /// <summary>
    /// The invariant culture makes "0.5" parse the same way under any system locale.
    /// </summary>
    private static float Number(string word) => float.Parse(word, CultureInfo.InvariantCulture);

    /// <summary>
    /// The component of the active object of that name; when there is none, says so.
    /// </summary>
    private static T Control<T>(string name) where T : Component
    {
        var found = Host.Find(name);
        // An inactive object counts as not found, so a hidden button cannot be clicked or typed
        // into.
        var control = found != null && found.activeInHierarchy ? found.GetComponent<T>() : null;
        if (control == null) Console.WriteLine("No active " + typeof(T).Name + " named " + name);
        return control;
    }

    private static void Show(string name)
    {
        var found = Host.Find(name);
        if (found == null)
        {
            Console.WriteLine("No object named " + name);
            return;
        }
        // The output is the name, whether the object is active, and its local position, followed
        // by one part for each component type recognised below.
        string shown = name + ": " + (found.activeInHierarchy ? "active" : "inactive") + ", at " + found.transform.localPosition;
        foreach (var component in found.GetComponents<Component>())
        {
            if (component is Text text) shown += ", text \"" + text.text + "\", alpha " + text.color.a.ToString("F2", CultureInfo.InvariantCulture);
            else if (component is Image image) shown += ", sprite " + (image.sprite == null ? "none" : image.sprite.name ?? "picture " + image.sprite.texture.width + "x" + image.sprite.texture.height) + ", colour " + image.color;
            else if (component is Slider slider) shown += ", slider " + slider.value.ToString("F3", CultureInfo.InvariantCulture);
            else if (component is CanvasGroup group) shown += ", alpha " + group.alpha.ToString("F2", CultureInfo.InvariantCulture);
            else if (component is AudioSource source) shown += ", " + (source.isPlaying ? "playing" : "not playing") + " at volume " + source.volume;
            else if (component is Renderer renderer) shown += ", material " + renderer.material.color;
            else if (component is RectTransform rect) shown += ", size " + rect.sizeDelta;
            else if (component is SlimeDeformer deformer) shown += ", surface " + deformer.surfaceType;
            else if (component is MeshFilter filter)
            {
                // This reports the largest distance any vertex has moved from the shape recorded
                // when Scenes built the mesh. If only one vertex has risen by 0.25, it prints
                // 0.250.
                var rest = Scenes.RestShapes[filter.mesh];
                shown += ", vertices up to " + filter.mesh.vertices.Select((v, i) => (v - rest[i]).magnitude).Max().ToString("F3", CultureInfo.InvariantCulture) + " from rest";
            }
        }
        Console.WriteLine(shown);
    }
}
