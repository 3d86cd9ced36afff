/*
 * Turns one typed line into engine actions: wait and move play frames one by one through
 * Engine.Frame, move setting a position before each frame, while click and key act as the input of
 * a single frame. Missing or bad arguments are reported, and the host carries on.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

/// <summary>The typed commands: wait, click, key, move, look, prefs and quit.</summary>
public static class Commands
{
    public static void Run(string line)
    {
        // Runs of spaces count as one separator, so an empty or all-space line gives no words and
        // the switch's null case does nothing.
        var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        try
        {
            switch (words.FirstOrDefault())
            {
                case null: break;
                case "wait": Play(Frames(words[1]), _ => { }); break;
                // The optional fourth word goes to each matching script method as a float. If no
                // active object has that name, a message is printed and the frame still plays.
                case "click": Engine.Frame(() => Find(words[1])?.SendMessage(words[2], words.Length > 3 ? Number(words[3]) : null)); break;
                case "key": var key = Enum.Parse<KeyCode>(words[1]); Engine.Frame(() => Engine.Press(key)); break;
                case "move": Move(Find(words[1]), new Vector3(Number(words[2]), Number(words[3]), Number(words[4])), Frames(words[5])); break;
                case "look": Look(); break;
                case "prefs": Console.Write(File.Exists(PlayerPrefs.path) ? File.ReadAllText(PlayerPrefs.path) : ""); break;
                case "quit": Engine.Quitting = true; break;
                default: Console.WriteLine("unknown command: " + line); break;
            }
        }
        catch (Exception e) when (e is IndexOutOfRangeException || e is FormatException || e is ArgumentException)
        {
            Console.WriteLine("cannot read: " + line);
        }
    }

    static float Number(string word) => float.Parse(word, CultureInfo.InvariantCulture);
    /// <summary>
    /// Each second becomes 50 frames, rounded, with at least one: "0.5" gives 25 frames and "0.001"
    /// gives 1.
    /// </summary>
    static int Frames(string seconds) => Math.Max(1, (int)Math.Round(Number(seconds) * 50));

    static void Play(int frames, Action<int> beforeFrame)
    {
        for (int frame = 1; frame <= frames && !Engine.Quitting; frame++)
        {
            beforeFrame(frame);
            Engine.Frame();
        }
    }

    static GameObject Find(string name)
    {
        var found = GameObject.Find(name);
        if (found == null)
            Console.WriteLine("no active object " + name);
        return found;
    }

    /// <summary>Driving or walking: a straight line to the target, frame by frame.</summary>
    static void Move(GameObject mover, Vector3 target, int frames)
    {
        if (mover == null)
            return;
        var start = mover.transform.position;
        // Before each frame the mover is set that fraction, frame/frames, of the way along. With 4
        // frames it moves a quarter each frame and ends exactly on the target.
        Play(frames, frame => mover.transform.position = start + (target - start) * ((float)frame / frames));
    }

    static void Look()
    {
        foreach (var shown in Engine.Active)
            Console.WriteLine(string.Join(" ", new[] { shown.name, shown.tag, shown.transform.position.ToString() }
                .Concat(shown.GetComponents<Component>().Select(Show).Where(text => text != null))));
    }

    /// <summary>
    /// Components with nothing to report give null, which Look drops.
    /// </summary>
    static string Show(Component component) => component switch
    {
        Text text => $"text \"{text.text}\"",
        Image image => $"fill {image.fillAmount:0.###}" + (image.sprite == null ? "" : " sprite " + image.sprite.name),
        Button button => "interactable " + button.interactable,
        Animator animator when animator.lastTrigger != null => "trigger " + animator.lastTrigger,
        AudioSource audio => (audio.enabled ? "audio on" : "audio off") + (audio.isPlaying ? " playing" : ""),
        _ => null
    };
}
