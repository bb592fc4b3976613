/*
 * Runs the game as a text console. Main builds the first scene through Start, then passes each
 * input line to Run. Run presses keys, clicks or sends messages, then steps the engine a set
 * number of frames with Frames, and answers with Status or a Show tree. Every command works
 * through the engine's static state (Input, Screen, AudioSource.played, SceneManager), so it only
 * takes effect when Frames calls Engine.Step. Walk advances one frame at a time, steering the
 * current lead toward a collider until it touches it.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Text;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Starts the game on PirateIsland and plays it from typed commands, one a line (see README.md).
/// Each command runs its frames, then prints one status line.
/// </summary>
public static class Host
{
    public static void Main()
    {
        // Invariant culture makes every printed or parsed number use a dot, so Status positions
        // and the "(1.00, 1.00)" scale check in Describe read the same on every machine.
        CultureInfo.DefaultThreadCurrentCulture = CultureInfo.InvariantCulture;
        Start();
        Console.WriteLine(Status());
        string line;
        // Reading stops at the end of input or as soon as Application.quitting is set, whichever
        // comes first.
        while (!Application.quitting && (line = Console.ReadLine()) != null)
        {
            // Blank lines and lines starting with # are skipped with no echo and no frames, so a
            // command script can carry its own comments.
            if (line.Trim() == "" || line.TrimStart().StartsWith("#")) continue;
            Console.WriteLine("> " + line);
            Console.WriteLine(Run(line));
        }
        // Input that ends without a quit still calls Application.Quit, but only once: the check
        // skips it when quitting is already set.
        if (!Application.quitting) Application.Quit();
    }

    /// <summary>What Unity does at launch: the prefabs, the GameController and the first scene.</summary>
    public static void Start()
    {
        Engine.Reset();
        Scenes.Register();
        Scenes.Prefabs();
        Scenes.GameController();
        SceneManager.LoadScene("PirateIsland");
        // SceneManager.Apply runs at the end of each frame, so the first frame applies the load
        // and the second lets the new scene's objects run Start and Update before the first status
        // line.
        Frames(2);
    }

    public static void Frames(int n)
    {
        // Only clips added to AudioSource.played during these frames are printed, since the count
        // taken before stepping is skipped; a hold that plays two clips prints two "sound:" lines.
        int heard = AudioSource.played.Count;
        // Stepping ends early once quitting is set, so a long wait stops at the frame that quit.
        for (int i = 0; i < n && !Application.quitting; i++) Engine.Step();
        foreach (string clip in AudioSource.played.Skip(heard)) Console.WriteLine("sound: " + clip);
    }

    /// <summary>Runs one command and gives the status line after it (or the subtree, for show).</summary>
    public static string Run(string line)
    {
        string[] w = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
        // Empty words are dropped, so "hold  D   30" gives hold, D, 30 and n = 30; n is 1 when
        // there is no third word or it is not an integer, and only hold uses it.
        int n = w.Length > 2 && int.TryParse(w[2], out int v) ? v : 1;
        switch (w[0])
        {
            case "hold":
                // Key names match KeyCode members in any case, such as "space"; a name that is no
                // member makes Enum.Parse throw.
                KeyCode key = (KeyCode)Enum.Parse(typeof(KeyCode), w[1], true);
                // The key stays down for all n frames and is released after the last one.
                Input.SetKey(key, true);
                Frames(n);
                Input.SetKey(key, false);
                break;
            case "type":
                // Everything after "type " becomes the input string for one stepped frame, inner
                // spaces included.
                Input.inputString = line.Trim().Substring(5);
                Frames(1);
                break;
            case "click":
            case "rclick":
                GameObject target = GameObject.Find(w[1]);
                // An inactive or missing target, or no main camera, returns at once with no click
                // and no frame.
                if (target == null || Camera.main == null) return "no active " + w[1] + " to click";
                // The click lands at the target's world position projected to the screen; button 0
                // for click, 1 for rclick.
                Input.Click(w[0] == "click" ? 0 : 1, Camera.main.WorldToScreenPoint(target.transform.position));
                Frames(1);
                break;
            case "walk":
                Walk(w[1]);
                break;
            case "wait":
                Frames(int.Parse(w[1]));
                break;
            case "send":
                GameObject receiver = GameObject.Find(w[1]);
                if (receiver == null) return "no active " + w[1];
                // The optional fourth word goes as a string; Engine.Call converts it to the
                // method's parameter type, so a word like 3 can reach an int parameter.
                receiver.SendMessage(w[2], w.Length > 3 ? w[3] : null);
                Frames(1);
                break;
            case "screen":
                // The player resizes the window between frames.
                Screen.width = int.Parse(w[1]);
                Screen.height = int.Parse(w[2]);
                Frames(2);
                // Only the first line of Show("cam") is used: the camera object's own position and
                // scale, without its HUD subtree.
                return Status() + " screen=" + Screen.width + "x" + Screen.height + " camera=" + Show("cam").Split('\n')[0];
            case "show":
                // Without a name, show lists the active root objects; show never steps a frame.
                return w.Length > 1 ? Show(w[1]) : string.Join(" ", Engine.Roots().Select(r => r.name));
            case "quit":
                Application.Quit();
                return "saved and quit";
            default:
                // Any unknown command returns this list and steps no frames.
                return "commands: hold KEY [N], type TEXT, click NAME, rclick NAME, walk NAME, wait N, send NAME METHOD [ARG], screen W H, show [NAME], quit";
        }
        // Every command that leaves the switch by break ends with the status line.
        return Status();
    }

    // Holds the lead's movement keys toward NAME's collider until the lead touches it (or the scene
    // changes under it).
    static void Walk(string name)
    {
        GameObject target = GameObject.Find(name);
        if (target == null) { Console.WriteLine("no active " + name); return; }
        // A target without a Collider2D leaves goal null, so the loop never runs and only the key
        // release and one frame follow.
        Collider2D goal = target.GetComponent<Collider2D>();
        string scene = SceneManager.GetActiveScene().name;
        // The lead is the object named by currentCrewmember, such as "0" for the captain; last
        // starts at its position so the first jump check has a base.
        Vector2 last = GameObject.Find(GameObject.Find("GameController").GetComponent<Inventory>().currentCrewmember.ToString()).transform.position;
        // 1500 frames is 30 seconds of game time at Engine.step 0.02; goal reads as null once
        // destroyed, because the engine's == treats destroyed objects as null.
        for (int i = 0; i < 1500 && goal != null && SceneManager.GetActiveScene().name == scene && !Application.quitting; i++)
        {
            // The lead is looked up again each frame, since currentCrewmember or its object can
            // change mid-walk.
            GameObject lead = GameObject.Find(GameObject.Find("GameController").GetComponent<Inventory>().currentCrewmember.ToString());
            // A move of more than one unit in one frame is taken as the lead being moved rather
            // than walking, so the walk stops instead of steering from the new place.
            if (lead.GetComponent<Collider2D>().IsTouching(goal) || Vector2.Distance(lead.transform.position, last) > 1) break;
            last = lead.transform.position;
            // Keys are read as up, right, down, left, the same order as the HUD's control labels.
            KeyCode[] keys = lead.GetComponent<CharacterController>().controls;
            // The aim is the collider's offset in world space: for room trigger "1-2" at (-10,
            // -10) with offset (0, 3), d points at (-10, -7).
            Vector2 d = (Vector2)goal.transform.TransformPoint(goal.offset) - (Vector2)lead.transform.position;
            // A 0.05 dead zone per axis releases a key once the lead lines up on that axis, and
            // two opposite keys are never held together.
            Input.SetKey(keys[0], d.y > 0.05f);
            Input.SetKey(keys[2], d.y < -0.05f);
            Input.SetKey(keys[1], d.x > 0.05f);
            Input.SetKey(keys[3], d.x < -0.05f);
            Frames(1);
        }
        // Every KeyCode is released, not just the four, so nothing stays down after the walk.
        foreach (KeyCode k in Enum.GetValues(typeof(KeyCode))) Input.SetKey(k, false);
        // The touch is seen by the next physics step.
        Frames(1);
    }

    public static string Status()
    {
        GameObject gc = GameObject.Find("GameController");
        // Until a GameController is active, only the scene name is given.
        if (gc == null) return "scene=" + SceneManager.GetActiveScene().name;
        CharacterBank bank = gc.GetComponent<CharacterBank>();
        StringBuilder s = new StringBuilder("scene=" + SceneManager.GetActiveScene().name + " gold=" + gc.GetComponent<GameController>().Gold + " lead=" + gc.GetComponent<Inventory>().currentCrewmember);
        // One entry per CharacterBank crewmember, found by the object named with its index; a dead
        // one with no active object reads "| 1: H/F dead at -".
        for (int i = 0; i < bank.crewmembers.Count; i++)
        {
            GameObject c = GameObject.Find(i.ToString());
            s.Append(" | " + i + ": " + gc.GetComponent<Health>().getHealth(i) + "/" + gc.GetComponent<Health>().getFullHealth(i) + (bank.crewmembers[i].Alive ? "" : " dead") + " at " + (c == null ? "-" : ((Vector2)c.transform.position).ToString()));
        }
        return s.ToString();
    }

    public static string Show(string name)
    {
        GameObject go = GameObject.Find(name);
        // Only an active object can be named here, but Describe also prints its inactive children,
        // marked (inactive).
        if (go == null) return "no active " + name;
        StringBuilder s = new StringBuilder();
        Describe(go.transform, 0, s);
        return s.ToString().TrimEnd();
    }

    static void Describe(Transform t, int depth, StringBuilder s)
    {
        GameObject go = t.gameObject;
        // Two spaces of indent per depth; the position is the world position, printed as a
        // Vector2.
        s.Append(new string(' ', depth * 2) + go.name + (go.activeSelf ? "" : " (inactive)") + " at " + (Vector2)t.position);
        if (go.tag != "Untagged") s.Append(" tag=" + go.tag);
        // A bar's height, such as the boss HUD's health_bar, is its scale.
        string scale = ((Vector2)t.localScale).ToString();
        // The scale is compared as printed text, so any scale that rounds to (1.00, 1.00) is left
        // out.
        if (scale != "(1.00, 1.00)") s.Append(" scale=" + scale);
        SpriteRenderer sr = go.GetComponent<SpriteRenderer>();
        // An empty renderer shows sprite=none, and a disabled one is marked (hidden).
        if (sr != null) s.Append(" sprite=" + (sr.sprite == null ? "none" : sr.sprite.name) + (sr.enabled ? "" : " (hidden)") + " colour=" + sr.color + (sr.material == null ? "" : " material=" + sr.material.name));
        TMP_Text text = go.GetComponent<TMP_Text>();
        if (text != null) s.Append(" text=\"" + text.text + "\"");
        UnityEngine.UI.Text uiText = go.GetComponent<UnityEngine.UI.Text>();
        if (uiText != null) s.Append(" text=\"" + uiText.text + "\"" + (uiText.enabled ? "" : " (hidden)"));
        AudioSource audio = go.GetComponent<AudioSource>();
        // The clip name appears only while the source is playing.
        if (audio != null && audio.isPlaying) s.Append(" playing=" + audio.clip.name);
        s.Append('\n');
        // Children follow in the transform's order, inactive ones included.
        for (int i = 0; i < t.childCount; i++) Describe(t.GetChild(i), depth + 1, s);
    }
}
