/*
 * The console player: it does the host's part that Unity's player does on a device. It loads the
 * game's first scene, then reads commands, one a line, from standard input, passes the user's
 * input in and runs the frames. It ends at the end of its input, or when the Exit scene loads.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Player
{
    public static void Main()
    {
        Scenes.Register();
        Engine.Load("Splash");
        string line;
        while (SceneManager.GetActiveScene().name != "Exit" && (line = Console.ReadLine()) != null)
        {
            Do(line);
        }
    }

    /// <summary>Carries out one command; each but wait and show is followed by a frame. A command
    /// whose key name or number can't be read is answered as unknown.</summary>
    public static void Do(string line)
    {
        string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        switch (words.FirstOrDefault())
        {
            case null:
                return;
            case "wait" when Number(words.ElementAtOrDefault(1), out float seconds):
                Engine.Run(seconds);
                return;
            case "show":
                Show();
                return;
            case "tap" when Number(words.ElementAtOrDefault(1), out float x) && Number(words.ElementAtOrDefault(2), out float y):
                Engine.Touch(new Vector2(x, y));
                break;
            case "key" when Enum.TryParse(words.ElementAtOrDefault(1), out KeyCode key):
                Engine.Key(key);
                break;
            case "click" when words.Length > 1:
                Named<IPointerClickHandler>(words[1])?.OnPointerClick(new PointerEventData { selectedObject = GameObject.Find(words[1]) });
                break;
            case "press" when words.Length > 1:
                Named<Button>(words[1])?.onClick.Invoke();
                break;
            case "slide" when Number(words.ElementAtOrDefault(2), out float value):
                Slider slider = Named<Slider>(words[1]);
                if (slider)
                {
                    slider.value = value;
                }
                break;
            default:
                Console.WriteLine("unknown command: " + line);
                return;
        }
        string scene = SceneManager.GetActiveScene().name;
        Engine.Step();
        // A scene that this frame loaded is shown only once its first frame has run, as on a device.
        if (SceneManager.GetActiveScene().name != scene)
        {
            Engine.Step();
        }
    }

    static bool Number(string word, out float number) => float.TryParse(word, NumberStyles.Float, CultureInfo.InvariantCulture, out number);

    static T Named<T>(string name) where T : class
    {
        T found = GameObject.Find(name)?.GetComponent<T>();
        if (found == null)
        {
            Console.WriteLine("no active " + typeof(T).Name + " named " + name);
        }
        return found;
    }

    static void Show()
    {
        Console.WriteLine(Invariant($"{SceneManager.GetActiveScene().name} at {Time.timeSinceLevelLoad:0.##} s"));
        foreach (GameObject g in Engine.Objects.Where(g => g.activeInHierarchy))
        {
            List<string> parts = new List<string> { g.name };
            SpriteRenderer renderer = g.GetComponent<SpriteRenderer>();
            if ((renderer || g.GetComponent<Collider2D>() || g.GetComponent<ParticleSystem>()) && Camera.main)
            {
                Vector3 point = Camera.main.WorldToScreenPoint(g.transform.position);
                parts.Add(Invariant($"at {point.x:0},{point.y:0}"));
            }
            Sprite sprite = renderer ? renderer.sprite : g.GetComponent<Image>()?.sprite;
            if (sprite)
            {
                parts.Add("sprite " + sprite.name);
            }
            if (renderer && !renderer.color.Equals(Color.white))
            {
                parts.Add("colour " + renderer.color);
            }
            Vector3 scale = g.transform.localScale;
            if (scale.x != 1 || scale.y != 1 || scale.z != 1)
            {
                parts.Add("scale " + scale);
            }
            Text text = g.GetComponent<Text>();
            if (text && text.enabled)
            {
                parts.Add("text \"" + text.text + "\"");
            }
            CanvasGroup group = g.GetComponent<CanvasGroup>();
            if (group)
            {
                parts.Add(Invariant($"alpha {group.alpha:0.##}"));
            }
            Slider slider = g.GetComponent<Slider>();
            if (slider)
            {
                parts.Add(Invariant($"value {slider.value}"));
            }
            Console.WriteLine("  " + string.Join(", ", parts));
        }
        foreach (string drawn in GUI.drawn)
        {
            Console.WriteLine("  gui " + drawn);
        }
    }

    static string Invariant(FormattableString text) => text.ToString(CultureInfo.InvariantCulture);
}
