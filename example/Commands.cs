using System;
using System.Globalization;
using System.Text;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Does Unity's part for the example and the tests: the scene table, the frames and the mouse,
/// driven by the commands wait, move, down, up, click and show.
/// </summary>
public static class Commands
{
    static Vector3 pointer;
    static bool pressed;

    static void PrintScene(int index) => Console.WriteLine($"scene {index}");

    public static void Start(int scene)
    {
        Engine.Scenes[0] = MenuScene.Build;
        Engine.Scenes[1] = TutorialScene.Build;
        Engine.Scenes[2] = BossScene.Build;
        Engine.Scenes[3] = DuckScene.Build;
        Engine.Scenes[4] = PuzzleScene.Build;
        Engine.Scenes[5] = TowerScene.Build;
        Engine.Scenes[6] = SingleImageScene.Build;
        Engine.SceneLoaded -= PrintScene;
        Engine.SceneLoaded += PrintScene;
        pressed = false;
        Engine.Mouse(pointer, pressed);
        Engine.Load(scene);
    }

    static float Number(string text) => float.Parse(text, CultureInfo.InvariantCulture);

    /// <summary>Runs one command line; returns what it prints besides the scene and log lines.</summary>
    public static string Run(string line)
    {
        var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        try
        {
            switch (words.Length > 0 ? words[0] : "")
            {
                case "wait" when words.Length == 2:
                    // Frames are 1/60 s each.
                    for (int i = (int)Math.Round(Number(words[1]) * 60); i > 0; i--)
                        Engine.Frame();
                    return "";
                case "move" when words.Length == 3:
                    pointer = Camera.main.WorldToScreenPoint(new Vector3(Number(words[1]), Number(words[2]), 0));
                    return Step();
                case "down" when words.Length == 1:
                    pressed = true;
                    return Step();
                case "up" when words.Length == 1:
                    pressed = false;
                    return Step();
                case "click" when words.Length == 3:
                    return Run($"move {words[1]} {words[2]}") + Run("down") + Run("up");
                case "show" when words.Length == 1:
                    return Show();
            }
        }
        catch (FormatException)
        {
        }
        return $"unknown command: {line}\n";
    }

    static string Step()
    {
        Engine.Mouse(pointer, pressed);
        Engine.Frame();
        return "";
    }

    static string Number2(float v) => (Math.Round(v, 2) + 0.0).ToString("F2", CultureInfo.InvariantCulture);

    /// <summary>The active scene's active objects, one a line in hierarchy order.</summary>
    public static string Show()
    {
        var text = new StringBuilder();
        void Walk(GameObject go, int depth)
        {
            if (!go.activeSelf)
                return;
            var p = go.transform.position;
            text.Append(' ', depth * 2).Append($"{go.name} {Number2(p.x)} {Number2(p.y)}");
            string shown = go.GetComponent<Text>()?.text ?? go.GetComponent<TextMeshProUGUI>()?.text;
            if (shown != null)
                text.Append($" text=\"{shown}\"");
            var sprite = go.GetComponent<SpriteRenderer>();
            var graphic = go.GetComponent<Graphic>();
            var drawn = sprite?.sprite ?? (graphic as Image)?.sprite;
            if (drawn != null)
                text.Append($" sprite={drawn.name}");
            var slider = go.GetComponent<Slider>();
            if (slider != null)
                text.Append($" value={Number2(slider.value)}");
            if (sprite != null && (!sprite.enabled || sprite.color.a <= 0) || graphic != null && (!graphic.enabled || graphic.color.a <= 0))
                text.Append(" hidden");
            text.Append('\n');
            for (int i = 0; i < go.transform.childCount; i++)
                Walk(go.transform.GetChild(i).gameObject, depth + 1);
        }
        foreach (var root in SceneManager.GetActiveScene().GetRootGameObjects())
            Walk(root, 0);
        return text.ToString();
    }
}
