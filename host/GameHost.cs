/*
 * Runs the game without a window. The constructor resets the engine loop and the game's
 * singletons, opens the prefs and www folders, registers both scene builders and loads scene 0.
 * Run turns a text line into a call on Wait, Click, Touch, Hit, Get or Pref, and turns any
 * exception into an error line. Time advances only through Frame, which poses the tutorial hand
 * and then steps the engine loop by one fixed frame; Wait and Touch both go through it. Find and
 * Target locate scene objects by type name or by role.
 */
using System;
using System.Collections;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// The engine's part: builds the game's scenes, runs frames of 1/60 s and carries out the typed
/// commands (wait, click, touch, hit, get, pref). Tests drive the game through the same methods.
/// </summary>
public class GameHost
{
    public const string Identifier = "com.example.stickarcher";
    public const float FrameTime = 1f / 60f;
    public static readonly string Folder = AppContext.BaseDirectory;
    static readonly Assembly game = typeof(GameController).Assembly;

    /// <summary>
    /// Seconds the tutorial clip has run since animTutorial last became visible; it is reset to
    /// zero whenever the tutorial is hidden.
    /// </summary>
    float clipTime;

    public GameHost(string prefsFolder, string wwwFolder = null)
    {
        EngineLoop.Reset();
        // Each start is a new process in Unity: the game's singletons begin empty.
        foreach (Type type in game.GetTypes())
        {
            // Only a static field named instance whose type is the declaring class itself is
            // cleared.
            FieldInfo instance = type.GetField("instance", BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Static);
            if (instance != null && instance.FieldType == type)
            {
                instance.SetValue(null, null);
            }
        }
        PlayerPrefs.Open(prefsFolder);
        WWW.Root = wwwFolder ?? Path.Combine(Folder, "www");
        Application.identifier = Identifier;
        SceneManager.SetBuilder(0, Scenes.BuildLoading);
        SceneManager.SetBuilder(1, Scenes.BuildGame);
        SceneManager.LoadScene(0);
    }

    /// <summary>Carries out one command line and returns what it prints (empty for none).</summary>
    public string Run(string line)
    {
        try
        {
            return Command(line);
        }
        catch (Exception e)
        {
            // Reflection wraps errors thrown inside invoked members, so the inner message is
            // printed when there is one. A missing word, a bad number or an unknown name all end
            // here as an error line instead of stopping the input loop.
            return "error: " + (e.InnerException ?? e).Message;
        }
    }

    string Command(string line)
    {
        string[] words = line.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0)
        {
            return "";
        }
        switch (words[0])
        {
            case "wait":
                Wait(Number(words[1]));
                return "";
            case "click":
                Click(words[1], words.Length > 2 ? words[2] : null);
                return "";
            case "touch":
                // The words after the command come in triples of phase, x and y. For example,
                // "touch Began 100 200 Moved 300 400" gives two touches with fingerIds 0 and 1;
                // one or two leftover words are ignored.
                var touches = new Touch[(words.Length - 1) / 3];
                for (int i = 0; i < touches.Length; i++)
                {
                    touches[i] = new Touch
                    {
                        fingerId = i,
                        phase = (TouchPhase)Enum.Parse(typeof(TouchPhase), words[1 + i * 3]),
                        position = new Vector2(Number(words[2 + i * 3]), Number(words[3 + i * 3]))
                    };
                }
                Touch(touches);
                return "";
            case "hit":
                return Hit(words[1], words[2]);
            case "get":
                return Format(Get(words[1]));
            case "pref":
                return Pref(words[1]);
            default:
                return "unknown command: " + words[0];
        }
    }

    static float Number(string s)
    {
        return float.Parse(s, CultureInfo.InvariantCulture);
    }

    public void Wait(float seconds)
    {
        // Seconds are rounded to whole frames of 1/60 s: "wait 0.5" runs 30 frames, while 0.005 is
        // 0.3 of a frame and runs none.
        int frames = (int)Math.Round(seconds / FrameTime);
        for (int i = 0; i < frames; i++)
        {
            Frame();
        }
    }

    public void Frame()
    {
        // The hand's pose is set before the engine step, so it is in place during that frame.
        PlayTutorialClip();
        EngineLoop.Step(FrameTime);
    }

    public void Touch(params Touch[] touches)
    {
        Input.SetTouches(touches);
        Frame();
    }

    /// <summary>
    /// The tutorial hand's clip, played while animTutorial is active: tay1 shown and moved over the
    /// drag, then hidden and tay0 shown, then both hidden; it loops every two seconds.
    /// </summary>
    void PlayTutorialClip()
    {
        UIManager ui = UIManager.instance;
        if (ui == null || ui.animTutorial == null || !ui.animTutorial.gameObject.activeInHierarchy)
        {
            // Resetting here restarts the clip from its beginning each time the tutorial is shown
            // again.
            clipTime = 0;
            return;
        }
        // t is sampled before the advance, so the first visible frame shows t = 0. From 1.3 s to 2
        // s neither hand is shown. At t = 0.5, tay1 sits halfway along the drag, at (-7.5, -1.75).
        float t = clipTime % 2f;
        clipTime += FrameTime;
        ui.tay1.SetActive(t < 1f);
        ui.tay0.SetActive(t >= 1f && t < 1.3f);
        if (t < 1f)
        {
            ui.tay1.transform.position = Vector3.Lerp(Scenes.TutorialDragStart, Scenes.TutorialDragEnd, t);
        }
    }

    /// <summary>Calls a public method on the scene's component of that type, as a Button's OnClick does.</summary>
    public void Click(string typeAndMethod, string arg = null)
    {
        int dot = typeAndMethod.LastIndexOf('.');
        object target = Find(typeAndMethod.Substring(0, dot));
        string name = typeAndMethod.Substring(dot + 1);
        int count = arg == null ? 0 : 1;
        // The first public instance method with that name and with zero or one parameter is taken,
        // so overloads of equal arity can't be told apart. If none matches, First throws and Run
        // prints the error.
        MethodInfo method = target.GetType().GetMethods(BindingFlags.Public | BindingFlags.Instance)
            .First(m => m.Name == name && m.GetParameters().Length == count);
        object[] args = count == 0 ? new object[0] : new[] { Argument(arg, method.GetParameters()[0].ParameterType) };
        try
        {
            method.Invoke(target, args);
        }
        catch (TargetInvocationException e)
        {
            // An exception from inside the called method goes to EngineLoop.Report, and the
            // command prints nothing.
            EngineLoop.Report(e);
        }
    }

    // For a slot parameter (BowUI, AccessoryUI) the argument is the slot's ID.
    static object Argument(string arg, Type type)
    {
        // For example, an argument of 2 picks the first component of the parameter's type,
        // inactive ones included, whose public ID field equals 2.
        if (typeof(Component).IsAssignableFrom(type))
        {
            int id = int.Parse(arg);
            return UnityEngine.Object.FindObjectsOfType(type, true)
                .First(c => (int)type.GetField("ID").GetValue(c) == id);
        }
        if (type.IsEnum)
        {
            return Enum.Parse(type, arg);
        }
        return Convert.ChangeType(arg, type, CultureInfo.InvariantCulture);
    }

    /// <summary>
    /// The physics' part: the newest arrow in flight not shot by the target strikes the named part
    /// of the target, where it stands, through the arrow's own collision message. Like physics, it
    /// touches only active objects.
    /// </summary>
    public string Hit(string target, string part)
    {
        GameObject who = Target(target);
        if (who == null)
        {
            return "no " + target;
        }
        Type arrowType = game.GetType("Arrow");
        StickMan shooterToSkip = who.GetComponent<StickMan>();
        Component arrow = null;
        // Only active arrows are listed. The loop keeps the last match, so with several arrows in
        // flight the one enumerated last is used.
        foreach (Component a in UnityEngine.Object.FindObjectsOfType(arrowType, false))
        {
            if ((bool)arrowType.GetField("isFlying").GetValue(a) && (object)arrowType.GetField("stickMan").GetValue(a) != shooterToSkip)
            {
                arrow = a;
            }
        }
        if (arrow == null)
        {
            return "no arrow in flight";
        }
        // Parts are matched by GameObject name, and Prefabs names the archer parts Head and Body.
        // A target whose collider is on its own root, such as the gift, still answers to Body
        // through the fallback below.
        Collider2D collider = who.GetComponentsInChildren<Collider2D>().FirstOrDefault(c => c.gameObject.name == part);
        if (collider == null && part == "Body")
        {
            collider = who.GetComponent<Collider2D>();
        }
        if (collider == null)
        {
            return "no " + part + " on " + target;
        }
        arrow.transform.position = collider.transform.position;
        // The message matches whichever handler Arrow declares. A trigger handler receives the
        // collider itself, and a collision handler receives a Collision2D built around it.
        if (arrowType.GetMethod("OnTriggerEnter2D", BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic) != null)
        {
            arrow.gameObject.SendMessage("OnTriggerEnter2D", collider);
        }
        else
        {
            arrow.gameObject.SendMessage("OnCollisionEnter2D", new Collision2D(collider));
        }
        return "hit " + target + " " + part;
    }

    static GameObject Target(string target)
    {
        Component found;
        switch (target)
        {
            case "player1":
                found = Manager.instance.player1;
                break;
            case "player2":
                found = Manager.instance.player2;
                break;
            case "enemy":
                found = UnityEngine.Object.FindObjectsOfType(typeof(EnemyController), false).Cast<EnemyController>().FirstOrDefault(e => !e.isDie);
                break;
            case "boss":
                found = UnityEngine.Object.FindObjectOfType<BossController>();
                break;
            case "gift":
                found = UnityEngine.Object.FindObjectOfType<GiftNoel>();
                break;
            case "barrier":
                found = Manager.instance.barrier;
                break;
            default:
                found = null;
                break;
        }
        return found == null || !found.gameObject.activeInHierarchy ? null : found.gameObject;
    }

    /// <summary>A value by member path from a scene component, e.g. UIManager.goldTxtMainPanel.text.</summary>
    public object Get(string path)
    {
        // For example, "UIManager.gift[3].enabled" finds the UIManager, reads its gift field,
        // takes element 3 and reads enabled from it. A null anywhere along the way ends the walk
        // and returns null.
        string[] parts = path.Split('.');
        object current = Find(parts[0]);
        for (int i = 1; i < parts.Length && current != null; i++)
        {
            string name = parts[i];
            int index = -1;
            int bracket = name.IndexOf('[');
            if (bracket >= 0)
            {
                // Strips the brackets: for gift[3] the bracket is at index 4 and the length is 7,
                // so Substring(5, 1) gives "3".
                index = int.Parse(name.Substring(bracket + 1, name.Length - bracket - 2));
                name = name.Substring(0, bracket);
            }
            current = Member(current, name);
            if (index >= 0)
            {
                current = ((IList)current)[index];
            }
        }
        return current;
    }

    static object Member(object obj, string name)
    {
        const BindingFlags all = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance;
        // Each class is searched with DeclaredOnly, because a base class's private fields are not
        // returned when searching from a subclass. On the same class, a field wins over a property
        // of the same name.
        for (Type t = obj.GetType(); t != null; t = t.BaseType)
        {
            FieldInfo field = t.GetField(name, all | BindingFlags.DeclaredOnly);
            if (field != null)
            {
                return field.GetValue(obj);
            }
            PropertyInfo property = t.GetProperty(name, all | BindingFlags.DeclaredOnly);
            if (property != null)
            {
                return property.GetValue(obj);
            }
        }
        throw new MissingMemberException(obj.GetType().Name, name);
    }

    // The scene's component of that type (an active one first), else the type's singleton.
    static object Find(string typeName)
    {
        // The game's assembly is searched before UnityEngine's, and the first type with that
        // simple name wins. An unknown name makes First throw.
        Type type = game.GetTypes().Concat(typeof(GameObject).Assembly.GetTypes()).First(t => t.Name == typeName);
        UnityEngine.Object[] found = UnityEngine.Object.FindObjectsOfType(type, false);
        if (found.Length == 0)
        {
            found = UnityEngine.Object.FindObjectsOfType(type, true);
        }
        if (found.Length > 0)
        {
            return found[0];
        }
        return type.GetField("instance", BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Static)?.GetValue(null);
    }

    static string Format(object value)
    {
        if (value == null || (value is UnityEngine.Object o && o == null))
        {
            return "null";
        }
        // Transform is excluded because it enumerates its children, and string because it
        // enumerates characters. Other collections print recursively: an int array of 100 and 150
        // prints as [100, 150].
        if (value is IEnumerable list && !(value is string) && !(value is Transform))
        {
            return "[" + string.Join(", ", list.Cast<object>().Select(Format)) + "]";
        }
        return Convert.ToString(value, CultureInfo.InvariantCulture);
    }

    /// <summary>The saved PlayerPrefs value of a key, whatever its type.</summary>
    public string Pref(string key)
    {
        if (!PlayerPrefs.HasKey(key))
        {
            return "none";
        }
        // The string form is tried first. When that gives null, the int form is tried, with
        // int.MinValue marking that no int was found, and the float form comes last.
        string s = PlayerPrefs.GetString(key, null);
        if (s != null)
        {
            return s;
        }
        int i = PlayerPrefs.GetInt(key, int.MinValue);
        if (i != int.MinValue)
        {
            return i.ToString(CultureInfo.InvariantCulture);
        }
        return PlayerPrefs.GetFloat(key).ToString(CultureInfo.InvariantCulture);
    }
}
