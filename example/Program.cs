/*
 * Drives the game from standard input. Main builds the first scene through Start, then passes each
 * line to Run until input ends or a trimmed line reads quit. Run lets Do carry out the command and
 * prints Do's refusal, or, when Do returns null, the scene as Print sees it. Do turns a command
 * into a menu call, a closed dialog, a trigger message sent by name, a damage call or a wait, then
 * advances PlayerLoop by the matching number of frames. Manager returns null in the main menu, and
 * that decides which commands fit the loaded scene.
 */
using System;
using System.Globalization;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

/// <summary>
/// The start: does the engine's part. It runs the frames and turns a player's typed commands into
/// button presses, triggers and time, then prints what the player would see.
/// </summary>
public static class Program
{
    public static void Main()
    {
        Start();
        string line;
        while ((line = Console.ReadLine()) != null && line.Trim() != "quit")
        {
            Run(line);
        }
    }

    public static void Start()
    {
        Scenes.Register();
        // Only records the load. The frame that follows runs the MainMenu builder and the new
        // scene's Awake and Start, so Print then has objects and a scene name to show.
        SceneManager.LoadSceneAsync("MainMenu");
        PlayerLoop.Frame();
        Print();
    }

    public static void Run(string command)
    {
        string refusal = Do(command.Trim());
        if (refusal != null)
        {
            Console.WriteLine(refusal);
            return;
        }
        Print();
    }

    /// <summary>
    /// Does the command and lets its frames pass, or says why it doesn't fit.
    /// </summary>
    static string Do(string command)
    {
        // Empty entries are dropped, so level with two spaces before 3 still gives two words. The
        // whole-string tests below compare the trimmed command as typed, so back challenge with a
        // double space ends as unknown.
        string[] words = command.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        int number = 0;
        // A command is numbered only when it has exactly two words and the second is an integer;
        // level 3 x fails here and ends as an unknown command.
        bool numbered = words.Length == 2 && int.TryParse(words[1], out number);
        GameManager manager = Manager();
        // Every accepted command lets at least one frame pass, and that frame is where a scene
        // load asked for by a menu call takes effect.
        int frames = 1;
        if (numbered && (words[0] == "level" || words[0] == "challenge") && manager != null)
        {
            return "There is no menu here.";
        }
        if (numbered && words[0] == "level")
        {
            // 0 to 9 are the indices of the ten buttons Scenes builds into levelBtns; a larger
            // number would throw instead of refusing.
            if (number < 0 || number > 9)
            {
                return "There is no level " + number + ".";
            }
            if (!Scenes.levelMenu.levelBtns[number].GetComponent<Button>().interactable)
            {
                return "Level " + number + " is locked.";
            }
            Scenes.levelMenu.OpenSelectedLevel(number);
        }
        else if (numbered && words[0] == "challenge")
        {
            if (number < 1 || number > 3)
            {
                return "There is no challenge " + number + ".";
            }
            Scenes.challengeMenu.GotoChallengeGamePlay(number);
        }
        else if (command == "back" || command == "back challenge")
        {
            if (manager != null)
            {
                return "There is no back button here.";
            }
            if (command == "back")
            {
                Scenes.levelMenu.GoBackToMainMenu();
            }
            else
            {
                Scenes.challengeMenu.GoBackToMainMenu();
            }
        }
        else if (command == "ok")
        {
            // When both dialogs are open, only the general dialog is closed by this ok.
            GameObject open = manager == null ? null : manager.uiManager.dialog.activeSelf ? manager.uiManager.dialog
                : manager.uiManager.firstLevelDialog.activeSelf ? manager.uiManager.firstLevelDialog : null;
            if (open == null)
            {
                return "No dialog is open.";
            }
            open.SetActive(false);
            manager.StartTimerNow();
        }
        else if (command == "enter" || command == "exit")
        {
            // Parking in mode 0 needs an active spot. Enter first moves the vehicle onto the spot,
            // because no physics brings them together; exit leaves the vehicle where it is.
            if (manager == null || manager.mode != 0 || !manager.activeParkingSpot.activeInHierarchy)
            {
                return "There is no parking spot to reach.";
            }
            if (command == "enter")
            {
                manager.activeVehicle.transform.position = manager.activeParkingSpot.transform.position;
            }
            // SendMessage calls the named method on every script of the spot, passing the
            // vehicle's Collider; a script without that method is passed over.
            manager.activeParkingSpot.SendMessage(command == "enter" ? "OnTriggerEnter" : "OnTriggerExit", manager.activeVehicle.GetComponent<Collider>());
        }
        else if (command == "ring")
        {
            if (manager == null || manager.mode != 1 || Rings(manager).childCount == 0)
            {
                return "There is no ring to drive through.";
            }
            // Here the vehicle's scripts receive the trigger, with the collider of the first ring
            // still under the challenge's Rings object.
            manager.activeVehicle.SendMessage("OnTriggerEnter", Rings(manager).GetChild(0).GetComponent<Collider>());
        }
        else if (command == "crash")
        {
            if (manager == null)
            {
                return "There is no vehicle to crash.";
            }
            manager.EnableDamageText();
        }
        else if (words.Length == 2 && words[0] == "wait" && float.TryParse(words[1], NumberStyles.Float, CultureInfo.InvariantCulture, out float seconds) && seconds > 0)
        {
            // With a 0.1 second frame, wait 3 gives 30 frames, and wait 0.01 rounds to 0, which
            // Max lifts to 1. Zero or negative seconds fail the test above and end as unknown.
            frames = Math.Max(1, (int)Math.Round(seconds / Time.deltaTime));
        }
        else
        {
            return "Unknown command: " + command + " (level N, challenge N, back, back challenge, ok, enter, exit, ring, crash, wait S, quit)";
        }
        for (int i = 0; i < frames; i++)
        {
            PlayerLoop.Frame();
        }
        return null;
    }

    /// <summary>
    /// The play scene's GameManager; none in the menu, where the last one stays behind.
    /// </summary>
    static GameManager Manager()
    {
        return SceneManager.sceneName == "MainMenu" ? null : GameManager.instance;
    }

    static Transform Rings(GameManager manager)
    {
        // Child challengeNo of the challenges root is that challenge, and its child 0 is the Rings
        // object. A destroyed ring leaves it at the end of its frame, so childCount counts the
        // rings left.
        return manager.challenges.transform.GetChild(manager.challengeNo).GetChild(0);
    }

    static void Print()
    {
        Console.WriteLine("== " + SceneManager.sceneName);
        // FindObjectsOfType sees only objects active in the hierarchy, so hidden dialogs and
        // screens print nothing.
        foreach (Text text in UnityEngine.Object.FindObjectsOfType<Text>())
        {
            Console.WriteLine("   " + text.name + ": " + text.text);
        }
        foreach (Button button in UnityEngine.Object.FindObjectsOfType<Button>())
        {
            Console.WriteLine("   [" + button.name + "]" + (button.interactable ? "" : " locked"));
        }
        foreach (Slider slider in UnityEngine.Object.FindObjectsOfType<Slider>())
        {
            Console.WriteLine("   " + slider.name + ": " + slider.value.ToString("0.00", CultureInfo.InvariantCulture));
        }
        GameManager manager = Manager();
        // Mode 0 is reported as parking; any other mode is reported as a ring challenge.
        if (manager != null && manager.mode == 0)
        {
            Console.WriteLine("   Driving " + manager.activeVehicle.name + " to " + manager.activeParkingSpot.name);
        }
        else if (manager != null)
        {
            Console.WriteLine("   Driving " + manager.activeVehicle.name + "; rings left: " + Rings(manager).childCount);
        }
    }
}
