// The start: plays the engine's and the user's part. It starts the web stand-in (unless WWW_SERVER is
// set), builds StartScene, then reads commands, one a line, and runs a frame after each.
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using UnityEngine;
using UnityEngine.SceneManagement;

public static class Host
{
    /// <summary>
    /// Lets Set, Press and Walk reach private and static members as well as public instance ones,
    /// so a command can touch any field, property or method a script has.
    /// </summary>
    const BindingFlags All = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Static;
    const string Commands = "show | set Path value | press Path.Method [args] | wait seconds | land DiceSideN | back | resume | load SceneName | quit";

    /// <summary>
    /// Created only by the first Start that finds WWW_SERVER empty; its Address then goes into
    /// WWW_SERVER, so later calls to Start keep the same server.
    /// </summary>
    public static WebServer Web;

    public static void Main()
    {
        Start();
        string line;
        // Ends at the end of input, or once Do returns false: after quit, or after a command whose
        // frames left Runtime.quit set.
        while ((line = Console.ReadLine()) != null && Do(line))
        {
        }
    }

    // A new world at StartScene.
    public static void Start()
    {
        // A server from an earlier Start is kept, and a WWW_SERVER given from outside means no
        // local server is started at all.
        if (Web == null && string.IsNullOrEmpty(Environment.GetEnvironmentVariable("WWW_SERVER")))
        {
            Web = new WebServer(Path.Combine(WebServer.Folder, "geo.tsv"));
            Environment.SetEnvironmentVariable("WWW_SERVER", Web.Address);
        }
        Runtime.Reset();
        // Scenes.Build, which adds a scene's objects by scene name, is handed over before the
        // LoadScene call below.
        Runtime.Builder = Scenes.Build;
        Application.version = Scenes.Version;
        SceneManager.LoadScene("StartScene");
        // One frame at once, so the start scene's first frame has run before the first command is
        // read.
        Runtime.Step();
    }

    // Runs one command; false once the game has ended.
    public static bool Do(string line)
    {
        // Splits at the first space only: "set A.pos (1, 2, 3)" gives "set" and the rest "A.pos
        // (1, 2, 3)", so arguments may hold spaces; an empty line falls to the help text.
        string[] words = line.Trim().Split(' ', 2);
        string rest = words.Length > 1 ? words[1].Trim() : "";
        try
        {
            switch (words[0])
            {
                case "show":
                    // Showing returns without running a frame, so looking never moves the game on.
                    Console.Write(Runtime.Show());
                    return true;
                case "set":
                    Set(rest);
                    break;
                case "press":
                    Press(rest);
                    break;
                case "wait":
                    // Runs its own frames and so skips the one frame that the other commands get
                    // below; "wait 0" runs none.
                    Wait(double.Parse(rest, CultureInfo.InvariantCulture));
                    return !Runtime.quit;
                case "land":
                    Runtime.Land(rest);
                    break;
                case "back":
                    Runtime.Back();
                    break;
                case "resume":
                    Runtime.Resume();
                    break;
                case "load":
                    SceneManager.LoadScene(rest);
                    break;
                case "quit":
                    return false;
                default:
                    Console.WriteLine("Commands: " + Commands);
                    return true;
            }
        }
        catch (Exception e)
        {
            // GetBaseException looks past reflection's TargetInvocationException to the first
            // cause; the failed command runs no frame.
            Console.WriteLine("Cannot " + line + ": " + e.GetBaseException().Message);
            return true;
        }
        // Each command that may change the game gets one frame, so its effects show before the
        // next line is read.
        Wait(Runtime.FrameSeconds);
        return !Runtime.quit;
    }

    // While the game is paused the user is in another app: the game's time stands still, the wait is real.
    static void Wait(double seconds)
    {
        // Seconds are rounded to whole frames: with a frame length of 0.02, "wait 1" gives 50
        // frames, and anything under half a frame gives none.
        for (int frames = (int)Math.Round(seconds / Runtime.FrameSeconds); frames > 0 && !Runtime.quit; frames--)
        {
            // Checked before every frame, so a pause raised during the wait also stops stepping;
            // the remaining frames are slept at once and the method returns.
            if (Runtime.paused)
            {
                Thread.Sleep((int)(frames * Runtime.FrameSeconds * 1000));
                return;
            }
            Runtime.Step();
        }
    }

    /// <summary>
    /// "A.b.c 5" sets member c of the object reached through A.b, to 5 converted to c's type; the
    /// first field or property named c is used, fields and properties alike.
    /// </summary>
    static void Set(string rest)
    {
        string[] words = rest.Split(' ', 2);
        string[] path = words[0].Split('.');
        object target = Walk(path, out Type type);
        // No member of that name makes First throw, and Do reports it; a missing value gives "",
        // which most types fail to convert.
        MemberInfo member = type.GetMember(path[path.Length - 1], All).First(m => m is FieldInfo || m is PropertyInfo);
        string value = words.Length > 1 ? words[1] : "";
        if (member is FieldInfo field)
        {
            field.SetValue(target, Parse(value, field.FieldType));
        }
        else
        {
            PropertyInfo property = (PropertyInfo)member;
            property.SetValue(target, Parse(value, property.PropertyType));
        }
    }

    /// <summary>
    /// Calls the method named by the path's last part; among overloads the one whose parameter
    /// count is nearest the number of words wins, and ties keep the order GetMethods gives.
    /// </summary>
    static void Press(string rest)
    {
        string[] words = rest.Split(' ', 2);
        string[] path = words[0].Split('.');
        object target = Walk(path, out Type type);
        string[] args = words.Length > 1 ? words[1].Split(' ') : new string[0];
        MethodInfo method = type.GetMethods(All).Where(m => m.Name == path[path.Length - 1])
            .OrderBy(m => Math.Abs(m.GetParameters().Length - args.Length)).First();
        ParameterInfo[] parameters = method.GetParameters();
        // A one-parameter method gets the whole rest of the line as its single argument: "press
        // A.Say hello there" passes "hello there". With more parameters, words past the last are
        // ignored, and too few throw an exception that Do reports.
        if (parameters.Length == 1)
        {
            args = new[] { words.Length > 1 ? words[1] : "" };
        }
        try
        {
            method.Invoke(target, parameters.Select((p, i) => Parse(args[i], p.ParameterType)).ToArray());
        }
        catch (TargetInvocationException e)
        {
            // An exception from inside the called method is printed with its stack, and the
            // command still counts as done, so Do runs its frame.
            Console.WriteLine(e.InnerException);
        }
    }

    // The object that a member path's last member belongs to: a scene script or a stand-in's static
    // class, then the fields and properties that the path names.
    static object Walk(string[] path, out Type type)
    {
        // Static classes give a null target, which is what static members need. "A.b.c" reads A.b
        // and returns it, and the caller looks up c on its type.
        object target = Root(path[0], out type);
        for (int i = 1; i < path.Length - 1; i++)
        {
            MemberInfo member = type.GetMember(path[i], All).First(m => m is FieldInfo || m is PropertyInfo);
            target = member is FieldInfo field ? field.GetValue(target) : ((PropertyInfo)member).GetValue(target);
            // The runtime type is used for the next step, so members of a subclass are found; a
            // null value here throws, and Do reports it.
            type = target.GetType();
        }
        return target;
    }

    // A script of the scene, or a stand-in's static class.
    static object Root(string name, out Type type)
    {
        // Types are searched by short name across the assemblies of these three types, and the
        // first match wins.
        type = new[] { typeof(DiceController), typeof(Runtime), typeof(Host) }.SelectMany(a => a.Assembly.GetTypes()).First(t => t.Name == name);
        // The type is known only at run time, so FindObjectOfType<T> is called through reflection
        // to get the live script in the scene.
        return typeof(MonoBehaviour).IsAssignableFrom(type)
            ? typeof(UnityEngine.Object).GetMethod("FindObjectOfType").MakeGenericMethod(type).Invoke(null, null) ?? throw new Exception(name + " is not in the scene")
            : null;
    }

    /// <summary>
    /// "(1, 2, 3)" or "1,2,3" gives Vector3(1, 2, 3): brackets trimmed, split on commas, spaces
    /// allowed by float.Parse, and fewer than three numbers throw. Enums take a member name.
    /// Everything else goes through Convert.ChangeType with the invariant culture, so "0.5" parses
    /// on any locale.
    /// </summary>
    static object Parse(string value, Type type)
    {
        if (type == typeof(Vector3))
        {
            float[] xyz = value.Trim('(', ')').Split(',').Select(v => float.Parse(v, CultureInfo.InvariantCulture)).ToArray();
            return new Vector3(xyz[0], xyz[1], xyz[2]);
        }
        return type.IsEnum ? Enum.Parse(type, value) : Convert.ChangeType(value, type, CultureInfo.InvariantCulture);
    }
}
