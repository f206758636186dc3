// The start: does the engine's part. It registers the two scenes (Scenes.cs), loads scene 0, whose
// loader loads the game, and then reads commands from standard input, one a line ("#" starts a
// comment). The README lists the commands and the scene's object names.
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public static class Program
{
    public static void Main()
    {
        Scenes.Register();
        Host.Load(0);
        string line;
        while ((line = System.Console.ReadLine()) != null)
        {
            // Everything after the first "#" is dropped, and empty entries are removed so repeated
            // spaces give no empty words; a blank or comment-only line runs nothing.
            string[] words = line.Split('#')[0].Split(' ', System.StringSplitOptions.RemoveEmptyEntries);
            // A missing word, a bad number or a throw from the game is printed as one error line,
            // and the loop goes on to the next line.
            try
            {
                if (words.Length > 0)
                {
                    Run(words);
                }
            }
            catch (System.Exception e)
            {
                System.Console.WriteLine("error: " + e.Message);
            }
        }
    }

    static void Run(string[] words)
    {
        switch (words[0])
        {
            case "wait":
                // The optional third word is the step in seconds; its default of 0.02 equals
                // Time.fixedDeltaTime.
                Host.Run(Number(words[1]), words.Length > 2 ? Number(words[2]) : 0.02f);
                break;
            case "click":
                if (!Host.Press(Find(words[1]).GetComponent<Button>() ?? throw new System.ArgumentException(words[1] + " has no Button")))
                {
                    System.Console.WriteLine(words[1] + " can't be pressed: it is disabled or hidden");
                }
                break;
            case "call":
                Find(words[1]).SendMessage(words[2]);
                break;
            case "trigger":
                Host.Trigger(Choice(words[1], "enter", "exit"), Find(words[2]), Find(words[3]));
                break;
            case "collide":
                Host.Collide(Choice(words[1], "enter", "stay"), Find(words[2]), Find(words[3]));
                break;
            case "velocity":
                Find(words[1]).GetComponent<Rigidbody>().velocity = new Vector3(Number(words[2]), Number(words[3]), 0f);
                break;
            case "mouse":
                Host.Mouse(Choice(words[1], "down", "up"));
                break;
            case "drag":
                Transform content = Find(words[1]).transform;
                content.localPosition = content.localPosition + new Vector3(Number(words[2]), 0f, 0f);
                break;
            case "pref":
                // A whole number is saved as an int. Anything else is saved as text joined from
                // all the remaining words, so "pref Name a b" saves "a b".
                if (int.TryParse(words[2], out int number))
                {
                    PlayerPrefs.SetInt(words[1], number);
                }
                else
                {
                    PlayerPrefs.SetString(words[1], string.Join(" ", words.Skip(2)));
                }
                break;
            case "load":
                // The loaded scene plays its first frame (Start), as before the player sees it.
                Application.LoadLevelAsync(int.Parse(words[1]));
                Host.Step(0.02f);
                break;
            case "show":
                System.Console.WriteLine(Host.Show(Find(words[1])));
                break;
            case "screen":
                Host.Visible().ForEach(System.Console.WriteLine);
                break;
            case "prefs":
                Host.Prefs().ToList().ForEach(System.Console.WriteLine);
                break;
            default:
                System.Console.WriteLine("unknown command: " + words[0]);
                break;
        }
    }

    static GameObject Find(string path)
    {
        return Host.Find(path) ?? throw new System.ArgumentException("no object named " + path);
    }

    static float Number(string text)
    {
        // Invariant culture, so "0.5" parses the same under any system locale.
        return float.Parse(text, System.Globalization.CultureInfo.InvariantCulture);
    }

    static bool Choice(string word, string first, string second)
    {
        // The first word gives true and the second gives false; any other word throws, and Main
        // reports it.
        return word == first ? true : word == second ? false : throw new System.ArgumentException("expected " + first + " or " + second);
    }
}
