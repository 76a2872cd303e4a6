/*
 * The host's part: starts a scene, turns input lines into held axes, button presses and clicks,
 * runs frames at 60 a second, and reports a status line or a dump of what the screen shows.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public static class Host
{
    public const float FrameSeconds = 1f / 60f;
    private static readonly HashSet<string> axes = new HashSet<string>();

    public static bool Start(string scene)
    {
        Engine.Reset();
        axes.Clear();
        Engine.SetBuildList(Scenes.BuildList);
        if (!Scenes.BuildList.Any(s => s.name == scene))
        {
            return false;
        }
        Engine.LoadNow(scene);
        return true;
    }

    public static GameObject Find(string name) => Engine.Active().FirstOrDefault(go => go.name == name);

    // One input line: "FRAMES [AXIS=VALUE]... [BUTTON]... [click=OBJECT]", or "dump".
    public static string Run(string line)
    {
        string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0)
        {
            return "";
        }
        if (words[0] == "dump")
        {
            return Dump();
        }
        if (!int.TryParse(words[0], out int frames))
        {
            return "expected FRAMES [AXIS=VALUE]... [BUTTON]... [click=OBJECT], or dump";
        }
        var buttons = new HashSet<string>();
        string click = null;
        foreach (string axis in axes)
        {
            Input.SetAxis(axis, 0);
        }
        foreach (string word in words.Skip(1))
        {
            string[] parts = word.Split('=', 2);
            if (parts.Length == 1)
            {
                buttons.Add(word);
            }
            else if (parts[0] == "click")
            {
                click = parts[1];
            }
            else
            {
                axes.Add(parts[0]);
                Input.SetAxis(parts[0], float.Parse(parts[1], CultureInfo.InvariantCulture));
            }
        }
        foreach (string held in Input.HeldButtons.Where(b => !buttons.Contains(b)))
        {
            Input.SetButton(held, false);
        }
        foreach (string button in buttons)
        {
            Input.SetButton(button, true);
        }
        if (click != null)
        {
            Button target = Find(click)?.GetComponent<Button>();
            if (target == null)
            {
                return "no active button named " + click;
            }
            // A pointer press selects the button, then the release clicks it.
            if (EventSystem.current)
            {
                EventSystem.current.SetSelectedGameObject(target.gameObject);
            }
            target.onClick.Invoke();
        }
        for (int i = 0; i < frames && !Application.hasQuit; i++)
        {
            Engine.Frame(FrameSeconds);
        }
        return Status();
    }

    public static string Status()
    {
        var s = new StringBuilder(string.Format(CultureInfo.InvariantCulture, "frame {0} scene {1} timeScale {2:0.##}",
            Time.frameCount, UnityEngine.SceneManagement.SceneManager.GetActiveScene().name, Time.timeScale));
        GameObject player = GameObject.FindWithTag("Player");
        if (player)
        {
            ChangeObjective objective = UnityEngine.Object.FindObjectOfType<ChangeObjective>();
            s.Append($" player {player.transform.position} velocity {player.GetComponent<Rigidbody2D>().linearVelocity}");
            s.Append($" health {player.GetComponent<PlayerHealth>().getCurrentHealth()} katana {PickupKatana.hasKatana}");
            s.Append($" objective \"{(objective ? objective.objectiveText.text : "")}\"");
        }
        EventSystem events = EventSystem.current;
        GameObject selected = events ? events.currentSelectedGameObject : null;
        return s.Append(" selected " + (selected ? selected.name : "none")).ToString();
    }

    // The cursor, frame rate and sound, each active object with its position and what a screen
    // would show of it, then the gizmos.
    public static string Dump()
    {
        var s = new StringBuilder($"cursor {(Cursor.visible ? "shown" : "hidden")} {(Cursor.lockState == CursorLockMode.Locked ? "locked" : "free")}");
        s.AppendLine($" frame rate {Application.targetFrameRate} sound {(AudioListener.pause ? "paused" : "on")}");
        foreach (GameObject go in Engine.Active())
        {
            s.Append(go.name + " " + go.transform.position);
            foreach (Component c in go.GetComponents<Component>())
            {
                s.Append(c switch
                {
                    TMP_Text t => $" text \"{t.text}\"",
                    Graphic g => $" {g.GetType().Name} {g.color}{(g.enabled ? "" : " hidden")}",
                    SpriteRenderer r => $" sprite {r.color}{(r.flipX ? " flipX" : "")} material {r.material}",
                    Slider slider => $" slider {slider.value:0.00}",
                    AudioSource a => $" audio {a.clip.name} {(!a.isPlaying ? "stopped" : AudioListener.pause ? "paused" : "playing")} volume {a.volume:0.00}",
                    Camera camera when camera.output.source != null => $" image {(camera.output.material ? camera.output.material.name : "plain copy")}",
                    _ => "",
                });
            }
            s.AppendLine();
        }
        Engine.DrawGizmos();
        s.Append("gizmos:");
        foreach (var (shape, color, a, b, radius) in Gizmos.drawn)
        {
            s.Append(shape == "line" ? $"\n  line {color} {a} to {b}" : $"\n  wire sphere {color} at {a} radius {radius:0.##}");
        }
        return s.ToString();
    }
}
