/*
 * The host: plays Unity's part for the game's scripts. It starts the game through
 * YTDD_GameStart.Run, runs the frame loop of the engine stand-in and takes typed commands.
 */
using System;
using System.Globalization;
using System.IO;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using EvriDor;
using EvriDor.Managers;
using EvriDor.UI;

public static class Program
{
    private const float CommandTime = 0.25f;   // game time that passes after each command

    /// <summary>
    /// An optional first argument names a save folder: it is created if missing, and its full path
    /// becomes Application.persistentDataPath before any game code runs.
    /// </summary>
    public static void Main(string[] args)
    {
        if (args.Length > 0)
        {
            Directory.CreateDirectory(args[0]);
            Application.persistentDataPath = Path.GetFullPath(args[0]);
        }
        // The platform is set before YTDD_GameStart.Run, so any code that reads
        // Application.platform during start-up already sees Android.
        Application.platform = RuntimePlatform.Android;
        YTDD_GameStart.Run();
        // One command's worth of time passes before the first line is read, so the game has
        // already advanced by CommandTime when the first command arrives.
        Engine.Advance(CommandTime);

        string line;
        // The loop ends when the game asks to quit, when input runs out (ReadLine returns null),
        // or when the quit command is typed. Empty lines are skipped.
        while (!Application.quitRequested && (line = Console.ReadLine()) != null)
        {
            // The line splits into at most three words: the command, its argument, and the rest of
            // the line kept whole. For example "round 120 5 pass" gives [round, 120, "5 pass"],
            // and SetRound splits that last word again.
            string[] words = line.Trim().Split(' ', 3, StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0)
            {
                continue;
            }
            if (words[0] == "quit")
            {
                break;
            }
            try
            {
                // A failing command, such as wait with no number (float.Parse throws on null),
                // prints its message and the loop goes on to the next line.
                Run(words);
            }
            catch (Exception e)
            {
                Console.WriteLine("error: " + e.Message);
            }
            // The logo scene is not part of this code: the host shows it, and it hands on to the game
            if (SceneManager.loadedScene != null)
            {
                Console.WriteLine("[scene] " + SceneManager.loadedScene + " shown, the game starts again");
                // The scene is cleared before the restart so the same load is reported only once.
                // Run then builds the game again, and time advances as it does at start-up.
                SceneManager.loadedScene = null;
                YTDD_GameStart.Run();
                Engine.Advance(CommandTime);
            }
        }
    }

    #region Commands

    /// <summary>
    /// Each command either acts and then lets CommandTime pass at the end, or returns early. show
    /// and wait never add that extra time, and a command that is refused or finds nothing returns
    /// without advancing.
    /// </summary>
    private static void Run(string[] words)
    {
        string arg = words.Length > 1 ? words[1] : null;
        switch (words[0])
        {
            case "show":
                if (arg == null)
                {
                    // With no argument, every root of the active scene is printed together with
                    // its visible subtree.
                    foreach (GameObject root in SceneManager.GetActiveScene().GetRootGameObjects())
                    {
                        Show(root.transform, root.name);
                    }
                }
                else if (Find(arg) != null)
                {
                    // Find runs twice here. When the path is missing, the first call has already
                    // printed "no object at", so nothing more is printed.
                    Show(Find(arg).transform, arg);
                }
                return;
            case "wait":
                // Seconds are parsed with the invariant culture, so "0.5" reads the same under
                // every system locale.
                Engine.Advance(float.Parse(arg, CultureInfo.InvariantCulture));
                return;
            case "tap":
                // This presses mouse button 0. LevelUI.Update reads that same button to close the
                // skin unlock tip.
                Input.PressMouseButton(0);
                break;
            case "key":
                // Escape is the only key this host can press. Any other name is reported and no
                // time passes.
                if (arg != "escape")
                {
                    Console.WriteLine("unknown key: " + arg);
                    return;
                }
                Input.PressKey(KeyCode.Escape);
                break;
            case "round":
                SetRound(words);
                break;
            case "combine":
                YTDD_CutSceneController cutScene = YTDD_GlobalManager.Instance.resMgr.levelUIGO.GetComponent<LevelUI>().cutScene;
                // The combine cut-scene is only played while the level UI's cut-scene object is
                // active in the hierarchy.
                if (!cutScene.gameObject.activeInHierarchy)
                {
                    Console.WriteLine("no round is being played");
                    return;
                }
                cutScene.PlayCombineCutScene();
                break;
            case "click":
            case "type":
            case "slide":
            case "drag":
            case "open":
            case "close":
                GameObject target = arg == null ? null : Find(arg);
                // If the object is missing (Find has already printed why) or the action is
                // refused, the command ends without advancing time. words[2] is the value for type
                // and slide, and it is an empty string when absent.
                if (target == null || !Act(words[0], target, words.Length > 2 ? words[2] : string.Empty))
                {
                    return;
                }
                break;
            default:
                Console.WriteLine("unknown command: " + words[0]);
                return;
        }
        Engine.Advance(CommandTime);
    }

    /// <summary>
    /// Returns true once the action is applied. Run only calls it with click, type, slide, drag,
    /// open or close.
    /// </summary>
    private static bool Act(string command, GameObject target, string value)
    {
        switch (command)
        {
            case "click":
                // A Button wins over a Toggle when both are on the object. The click is sent with
                // a new PointerEventData.
                if (target.GetComponent<Button>() != null)
                {
                    target.GetComponent<Button>().OnPointerClick(new PointerEventData());
                }
                else if (target.GetComponent<Toggle>() != null)
                {
                    target.GetComponent<Toggle>().OnPointerClick(new PointerEventData());
                }
                else
                {
                    return Refuse("no button or toggle at " + target.name);
                }
                return true;
            case "type":
                if (target.GetComponent<InputField>() == null)
                {
                    return Refuse("no input field at " + target.name);
                }
                target.GetComponent<InputField>().text = value;
                return true;
            case "slide":
                if (target.GetComponent<Slider>() == null)
                {
                    return Refuse("no slider at " + target.name);
                }
                // An absent value arrives here as an empty string, which float.Parse rejects with
                // a FormatException that Main prints.
                target.GetComponent<Slider>().value = float.Parse(value, CultureInfo.InvariantCulture);
                return true;
            case "drag":
                // Only the begin and end drag calls are sent, to every component that handles
                // them, with one CommandTime in between. Run then adds another CommandTime, so a
                // drag takes 0.5 s of game time.
                foreach (Component component in target.GetComponents<Component>())
                {
                    if (component is IBeginDragHandler)
                    {
                        ((IBeginDragHandler)component).OnBeginDrag(new PointerEventData());
                    }
                }
                Engine.Advance(CommandTime);
                foreach (Component component in target.GetComponents<Component>())
                {
                    if (component is IEndDragHandler)
                    {
                        ((IEndDragHandler)component).OnEndDrag(new PointerEventData());
                    }
                }
                return true;
            default:
                // Only open and close reach this branch: open activates the object and close
                // deactivates it.
                target.SetActive(command == "open");
                return true;
        }
    }

    // round SCORE DIAMONDS pass|fail: what the round sets at its end
    private static void SetRound(string[] words)
    {
        // words[2] holds "DIAMONDS pass|fail". Without it, values is empty and the usage line is
        // printed.
        string[] values = words.Length > 2 ? words[2].Split(' ') : new string[0];
        int score, diamonds;
        // The checks short-circuit, so values[0] and values[1] are only read once values has
        // exactly two entries.
        if (values.Length != 2 || !int.TryParse(words[1], out score) || !int.TryParse(values[0], out diamonds) || (values[1] != "pass" && values[1] != "fail"))
        {
            Console.WriteLine("usage: round SCORE DIAMONDS pass|fail");
            return;
        }
        YTDD_GlobalManager glbMgr = YTDD_GlobalManager.Instance;
        // Infinite rounds score through PlayerIniScore and every other mode through PlayerScore.
        // Both setters also raise their stored high score.
        if (glbMgr.gameCtrl.CurrentGameMode == YTDD_GameController.GameMode.Infinite)
        {
            glbMgr.PlayerIniScore = score;
        }
        else
        {
            glbMgr.PlayerScore = score;
        }
        glbMgr.playerScript.CurrentCollectedDiamond = diamonds;
        glbMgr.playerScript.IsLevelPass = values[1] == "pass";
        // A passed Classic level is recorded: the highest level passed, and the next level is the current one
        if (glbMgr.gameCtrl.CurrentGameMode == YTDD_GameController.GameMode.Classic && glbMgr.playerScript.IsLevelPass)
        {
            // Because Classic equals Level, this also runs for level rounds. For example,
            // HighestLevel 3 with CurrentLevelID 4 becomes HighestLevel 4 and CurrentLevelID 5.
            PlayerPrefs.SetInt("HighestLevel", Math.Max(PlayerPrefs.GetInt("HighestLevel"), glbMgr.dataMgr.CurrentLevelID));
            glbMgr.dataMgr.CurrentLevelID++;
        }
    }

    /// <summary>
    /// Prints the reason and returns false, so Act can refuse in a single return statement.
    /// </summary>
    private static bool Refuse(string message)
    {
        Console.WriteLine(message);
        return false;
    }

    #endregion

    #region Scene

    // A path from a root object's name, e.g. MainUI/signInBtn
    private static GameObject Find(string path)
    {
        // The path splits at the first slash only: the root name, then a remainder handed to
        // Transform.Find. A root whose name matches but lacks that remainder is passed over, and
        // the next root with the same name is tried.
        string[] parts = path.Split('/', 2);
        foreach (GameObject root in SceneManager.GetActiveScene().GetRootGameObjects())
        {
            if (root.name == parts[0])
            {
                Transform found = parts.Length == 1 ? root.transform : root.transform.Find(parts[1]);
                if (found != null)
                {
                    return found.gameObject;
                }
            }
        }
        Console.WriteLine("no object at " + path);
        return null;
    }

    // The active objects under one, a line each with what a player would see of them
    private static void Show(Transform transform, string path)
    {
        GameObject go = transform.gameObject;
        // An inactive or hidden object returns before the recursion, so its whole subtree is left
        // out of the listing.
        if (!go.activeInHierarchy || (go.hideFlags & HideFlags.HideInHierarchy) != 0)
        {
            return;
        }
        // Each component found appends a tag to the path, for example "MainUI/signInBtn
        // [button]".
        string line = path;
        if (go.GetComponent<Text>() != null) line += "  text=\"" + go.GetComponent<Text>().text + "\"";
        if (go.GetComponent<Image>() != null && go.GetComponent<Image>().sprite != null) line += "  sprite=" + go.GetComponent<Image>().sprite.name;
        if (go.GetComponent<RawImage>() != null && go.GetComponent<RawImage>().texture != null) line += "  texture=" + go.GetComponent<RawImage>().texture.name;
        if (go.GetComponent<Button>() != null) line += go.GetComponent<Button>().interactable ? "  [button]" : "  [button, not interactable]";
        if (go.GetComponent<Toggle>() != null) line += "  toggle=" + go.GetComponent<Toggle>().isOn;
        if (go.GetComponent<Slider>() != null) line += "  slider=" + go.GetComponent<Slider>().value.ToString(CultureInfo.InvariantCulture);
        if (go.GetComponent<InputField>() != null) line += "  input=\"" + go.GetComponent<InputField>().text + "\"";
        Console.WriteLine(line);
        // Children are printed in index order, each with the path extended by its name, in the
        // same root/child form that Find takes.
        for (int i = 0; i < transform.childCount; i++)
        {
            Show(transform.GetChild(i), path + "/" + transform.GetChild(i).name);
        }
    }

    #endregion
}
