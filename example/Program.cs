/*
 * Runs the scene and drives it from standard input. Main opens the PlayerPrefs file next to the
 * executable, builds the scene, runs half a second of frames, then hands each input line to
 * Execute until input ends. Execute picks a command by its first word: click finds a public method
 * by reflection and invokes it; enter, stay and leave send trigger messages; axis sets an input
 * value; wait runs more frames; show prints what is active.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Does Unity's part: loads the scene, runs its frames and turns the commands read from standard
/// input into the clicks, physics reports and input that the scripts receive.
/// </summary>
public static class Program
{
    /// <summary>Buttons that stand on one inner screen: clickable only while it shows.</summary>
    static readonly Dictionary<string, string> screenOfButton = new Dictionary<string, string>
    {
        { "ProcessPayment", "EnoughCurrency" },
        { "CloseEnoughCurrency", "EnoughCurrency" },
        { "CloseNotEnoughCurrency", "NotEnoughCurrency" },
    };

    public static void Main()
    {
        PlayerPrefs.Open(Path.Combine(AppContext.BaseDirectory, "PlayerPrefs.txt"));
        Scene.Build();
        Engine.Run(0.5f);
        Console.WriteLine("Ready. Commands: click OBJECT METHOD [ARG], enter|stay|leave TRIGGER [OBJECT], axis NAME VALUE, wait SECONDS, show");
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            Execute(line);
        }
    }

    public static void Execute(string line)
    {
        string trimmed = line.Trim();
        // Splits into at most three pieces, so the last piece keeps its spaces: "click Shop Buy 2"
        // gives click, Shop and "Buy 2", which Click splits again into method and argument.
        string[] words = trimmed.Split(' ', 3, StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0)
        {
            return;
        }
        switch (words[0])
        {
            case "click" when words.Length >= 3:
                Click(words[1], words[2]);
                break;
            case "enter" when words.Length >= 2:
            case "stay" when words.Length >= 2:
            case "leave" when words.Length >= 2:
                // Without a third word, the touching object is the one named Player.
                Touch(words[0], words[1], words.Length > 2 ? words[2] : "Player");
                break;
            case "axis" when words.Length == 3:
                // The axis name runs from after "axis " to the last space, so names with spaces
                // survive: "axis Mouse X 0.5" sets Mouse X to 0.5.
                int last = trimmed.LastIndexOf(' ');
                Input.SetAxis(trimmed.Substring(5, last - 5).Trim(), float.Parse(trimmed.Substring(last + 1), System.Globalization.CultureInfo.InvariantCulture));
                break;
            case "wait" when words.Length == 2:
                Engine.Run(float.Parse(words[1], System.Globalization.CultureInfo.InvariantCulture));
                break;
            case "show":
                Show();
                break;
            default:
                Console.WriteLine("Unknown command: " + line);
                break;
        }
    }

    static void Click(string objectName, string rest)
    {
        GameObject obj = GameObject.Find(objectName);
        string[] parts = rest.Split(' ', 2);
        MethodInfo method = null;
        Component target = null;
        if (obj != null)
        {
            foreach (MonoBehaviour b in obj.GetComponents<MonoBehaviour>())
            {
                // The first component with a public method of that name wins. The method must take
                // zero or one parameter, matching whether the command carries an argument.
                method = b.GetType().GetMethods().FirstOrDefault(m => m.Name == parts[0] && m.GetParameters().Length == parts.Length - 1);
                if (method != null)
                {
                    target = b;
                    break;
                }
            }
        }
        // && binds tighter than ||, so a method not in screenOfButton passes this check. A method
        // in it is refused while GameObject.Find returns null for its mapped screen.
        if (method == null || screenOfButton.TryGetValue(method.Name, out string screen) && GameObject.Find(screen) == null)
        {
            Console.WriteLine("Nothing to click: " + objectName + " " + rest);
            return;
        }
        // The single text argument is converted to the parameter's type, such as "2" to an int.
        object[] args = parts.Length == 1 ? null : new[] { Convert.ChangeType(parts[1], method.GetParameters()[0].ParameterType) };
        try
        {
            method.Invoke(target, args);
        }
        catch (TargetInvocationException e)
        {
            // Exceptions from the invoked method arrive wrapped; logging the inner one keeps the
            // command loop reading.
            Debug.LogError(e.InnerException);
        }
    }

    static void Touch(string kind, string triggerName, string otherName)
    {
        GameObject trigger = GameObject.Find(triggerName);
        GameObject other = GameObject.Find(otherName);
        if (trigger == null || other == null)
        {
            Console.WriteLine("Nothing to touch: " + triggerName + " " + otherName);
            return;
        }
        // Only enter and stay are tested, so leave falls through to OnTriggerExit.
        string message = kind == "enter" ? "OnTriggerEnter" : kind == "stay" ? "OnTriggerStay" : "OnTriggerExit";
        trigger.SendMessage(message, other.GetComponent<Collider>());
    }

    static void Show()
    {
        foreach (GameObject obj in Engine.Objects().Where(o => o.activeInHierarchy))
        {
            // Screens are the objects that Scene.Screen gives a CanvasGroup. Empty labels are
            // skipped, and image fill amounts print with two decimals.
            if (obj.GetComponent<CanvasGroup>() != null)
            {
                Console.WriteLine("[screen " + obj.name + "]");
            }
            Text text = obj.GetComponent<Text>();
            if (text != null && text.text != "")
            {
                Console.WriteLine(Engine.PathOf(obj.transform) + ": " + text.text);
            }
            Image image = obj.GetComponent<Image>();
            if (image != null)
            {
                Console.WriteLine(Engine.PathOf(obj.transform) + ": " + image.fillAmount.ToString("0.00", System.Globalization.CultureInfo.InvariantCulture));
            }
        }
    }
}
