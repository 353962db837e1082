// Plays the engine's part for the game's scripts. It loads the play scene, then reads the
// player's input from standard input, one command a line (see README.md).
using System;
using System.Globalization;
using UnityEngine;
using UnityEngine.UI;

public static class Program {

    /// <summary>
    /// The first argument is the level number, 1 if none is given. Commands run until end of input.
    /// An exception from any command is printed and the loop goes on; the inner exception is
    /// unwrapped because reflection calls such as SendMessage wrap a script's own error.
    /// </summary>
    public static void Main(string[] args) {
        Start(args.Length > 0 ? int.Parse(args[0]) : 1);
        string line;
        while ((line = Console.ReadLine()) != null) {
            try {
                Command(line);
            }
            catch (Exception e) {
                Console.WriteLine("error: " + (e.InnerException ?? e).Message);
            }
        }
    }

    // Chooses the level as the menu scene does, loads the play scene and starts the ad network.
    public static void Start(int level) {
        // Stored before the load, because LoadScene builds and wakes the scene at once.
        PlayerPrefs.SetInt("Selected_level", level);
        Engine.scenes[2] = PlayScene.Build;
        Engine.LoadScene(2);
        // The adapter type is found by name in Assembly-CSharp, and its public log method by
        // reflection. This runs outside Main's try block, so a failure here ends the program.
        var adColony = (CAS.AdNetwork)Activator.CreateInstance(Type.GetType("CAAdColony, Assembly-CSharp"));
        adColony.initialize("Gameplay", "device-0001");
        adColony.GetType().GetMethod("log").Invoke(adColony, new object[] { "AdColony: network initialized" });
    }

    public static void Command(string line) {
        // Empty entries are dropped, so a blank line does nothing.
        var word = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (word.Length == 0) return;
        switch (word[0]) {
            case "wait":
                // Runs whole frames of 1/60 s: wait 0.5 runs 30 frames, and wait 0.005 runs none.
                Engine.Run(float.Parse(word[1], CultureInfo.InvariantCulture));
                break;
            case "tap":
                // What a button's OnClick or an animation event does.
                Find(word[1])?.SendMessage(word[2], word.Length > 3 ? Argument(word[3]) : null);
                break;
            case "key" when word[1] == "escape":
                Engine.Press(KeyCode.Escape);
                break;
            case "enter":
            case "leave":
                // The body defaults to the object named Player.
                Trigger(word[0] == "enter", word[1], word.Length > 2 ? word[2] : "Player");
                break;
            case "hit":
                // Lowers the current level's player health by the given amount.
                Gameplay_Script_Handler.gsh.returnCurrentLevelViewModel().player.GetComponent<FPSPlayer>().hitPoints -= float.Parse(word[1], CultureInfo.InvariantCulture);
                break;
            case "show":
                Console.WriteLine("time scale " + Time.timeScale);
                // Starts from root objects; Show recurses into their children.
                foreach (var o in Engine.objects) {
                    if (o.transform.parent == null) Show(o, "");
                }
                break;
            default:
                Console.WriteLine("unknown command: " + line);
                break;
        }
    }

    /// <summary>
    /// Finds only objects that are active in the hierarchy, and the first one made when names
    /// repeat. Among the per-level SpawnPoints, only the active level's can be found.
    /// </summary>
    static GameObject Find(string name) {
        var o = GameObject.Find(name);
        if (o == null) Console.WriteLine("no active object named " + name);
        return o;
    }

    /// <summary>
    /// The text true or false becomes a bool; any other text must be an integer, or int.Parse
    /// throws.
    /// </summary>
    static object Argument(string text) {
        bool flag;
        if (bool.TryParse(text, out flag)) return flag;
        return int.Parse(text);
    }

    // As the physics does: only while the trigger's collider is on.
    static void Trigger(bool enter, string triggerName, string who) {
        var trigger = Find(triggerName);
        var body = Find(who);
        if (trigger == null || body == null) return;
        if (!trigger.GetComponent<Collider>().enabled) {
            Console.WriteLine(triggerName + "'s collider is off");
            return;
        }
        trigger.SendMessage(enter ? "OnTriggerEnter" : "OnTriggerExit", body.GetComponent<Collider>());
    }

    static void Show(GameObject o, string indent) {
        // Inactive objects and everything under them are left out.
        if (!o.activeSelf) return;
        var line = indent + o.name;
        foreach (var c in o.GetComponents<Component>()) {
            if (c is Text text) line += " \"" + text.text.Replace("\n", "\\n") + "\"";
            else if (c is Image image) line += " fill " + image.fillAmount + " " + image.color;
            else if (c is Animator) line += " [animator " + c + "]";
            else if (c is Behaviour b && !b.enabled && !(c is iTween)) line += " (" + c.GetType().Name + " off)";
            if (c is FPSPlayer) line += " at " + o.transform.position;
        }
        Console.WriteLine(line);
        for (int i = 0; i < o.transform.childCount; i++) Show(o.transform.GetChild(i).gameObject, indent + "  ");
    }
}
