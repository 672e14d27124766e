// Plays Unity's part for the game: boots it (scene 0 and the [RuntimeInitializeOnLoadMethod]s), then
// steps the player loop by the commands read from standard input, one a line:
//   wait S                   run S seconds of game time
//   call Class.Method [args] invoke that method on the newest active object of that class, as a tap would
//                            (Class[i].Method: on the i-th active one in hierarchy order, as the screen lists them)
//   screen                   print the open forms and the active texts, sliders and toggles under them
//   quit                     Application.Quit (the game saves), then exit; so does the end of input
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

StandIn.ResourcesPath = Path.Combine(AppContext.BaseDirectory, "Resources");
StandIn.Boot(3, typeof(GameMgr).Assembly);
string line;
while ((line = Console.ReadLine()) != null && line.Trim() != "quit")
{
    var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
    try
    {
        if (words.Length == 0) continue;
        else if (words[0] == "wait") StandIn.Run(float.Parse(words[1], CultureInfo.InvariantCulture));
        else if (words[0] == "call") Call(words);
        else if (words[0] == "screen") Screen();
        else Console.WriteLine("unknown command: " + line);
    }
    catch (Exception e)
    {
        Console.WriteLine("error: " + (e.InnerException ?? e).Message);
    }
}
Application.Quit();

static void Call(string[] words)
{
    var names = words[1].Split('.');
    var cls = names[0].Split('[', ']');
    var type = typeof(GameMgr).Assembly.GetType(cls[0]) ?? throw new ArgumentException("no class " + cls[0]);
    var objects = Objects(type);
    var target = (cls.Length > 1 ? objects.ElementAtOrDefault(int.Parse(cls[1])) : objects.LastOrDefault()) ?? throw new ArgumentException("no active " + names[0]);
    var method = type.GetMethod(names[1], BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance) ?? throw new ArgumentException("no method " + words[1]);
    var args = method.GetParameters().Select((p, i) => i + 2 >= words.Length ? p.DefaultValue
        : p.ParameterType.IsEnum ? Enum.Parse(p.ParameterType, words[i + 2])
        : Convert.ChangeType(words[i + 2], p.ParameterType, CultureInfo.InvariantCulture)).ToArray();
    method.Invoke(target, args);
    StandIn.Step();
}

static void Screen()
{
    foreach (Form form in Objects(typeof(Form)))
    {
        Console.WriteLine("[" + form.name + "]");
        foreach (var c in form.GetComponentsInChildren<Component>().Where(c => c is Text || c is TMP_Text || c is Slider || c is Toggle))
        {
            var path = c.name;
            for (var t = c.transform.parent; t != null && t != form.transform; t = t.parent) path = t.name + "/" + path;
            var value = c is Text text ? text.text : c is TMP_Text tmp ? tmp.text : c is Slider slider ? slider.value + "/" + slider.maxValue : ((Toggle)c).isOn.ToString();
            Console.WriteLine("  " + path + ": " + value);
        }
    }
}

// The active objects of a type in the loaded scenes, in hierarchy order: the newest form is last.
static Component[] Objects(Type type)
{
    return Enumerable.Range(0, SceneManager.sceneCount).SelectMany(i => SceneManager.GetSceneAt(i).GetRootGameObjects())
        .SelectMany(go => go.GetComponentsInChildren<Component>()).Where(type.IsInstanceOfType).ToArray();
}
