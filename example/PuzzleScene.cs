using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>Scene 4, the picture puzzle: nine spots in a 3x3 grid, the brain, the timer, the game-over overlay and the fade image.</summary>
public static class PuzzleScene
{
    static readonly Color Clear = new Color(1, 1, 1, 0);

    public static void Build()
    {
        var spots = new GameObject[9];
        for (int i = 0; i < 9; i++)
        {
            var spot = Parts.Renderer("Spot" + i, null, (i % 3 - 1) * 2, (1 - i / 3) * 2, null).gameObject;
            spot.tag = "Spot";
            spot.AddComponent<PolygonCollider2D>().points = new[]
            {
                new Vector2(-0.95f, -0.95f), new Vector2(0.95f, -0.95f), new Vector2(0.95f, 0.95f), new Vector2(-0.95f, 0.95f),
            };
            spots[i] = spot;
        }
        var tiles = new Sprite[27];
        string[] images = { "Castle", "Forest", "Harbour" };
        for (int i = 0; i < 27; i++)
            tiles[i] = Parts.Art(images[i / 9] + i % 9);

        var music = Parts.Object("Music").AddComponent<AudioSource>();
        music.Play();
        var brain = Parts.Object("Brain");
        brain.AddComponent<AudioSource>();
        var shuffle = brain.AddComponent<ShuffleScript>();
        Parts.Set(shuffle, "spots", spots);
        Parts.Set(shuffle, "sourceSprites", tiles);
        shuffle.backGround = music;

        var timeText = Parts.Text("Timer", null, 7, 4.5f, "");
        var timer = timeText.gameObject.AddComponent<TimerScript>();
        timer.timeText = timeText;
        timer.brain = brain;

        shuffle.GameOverImage = Parts.Image("GameOver", null, 0, 0, 19.2f, 10.8f, new Color(0, 0, 0, 0));
        shuffle.GameOverStuff = Parts.Image("GameOverPanel", null, 0, 0, 8, 5, Clear, Parts.Art("GameOverPanel"));
        shuffle.GameOverStuffText = Label("GameOverText", shuffle.GameOverStuff.transform, 1.5f, "Game over");
        shuffle.YouLost = Parts.Image("YouLost", null, 0, -0.5f, 6, 1.5f, Clear, Parts.Art("YouLost"));
        shuffle.YouLostText = Label("YouLostText", shuffle.YouLost.transform, -0.5f, "Time is up");
        shuffle.YouWon = Parts.Image("YouWon", null, 0, -0.5f, 6, 1.5f, Clear, Parts.Art("YouWon"));
        shuffle.YouWonText = Label("YouWonText", shuffle.YouWon.transform, -0.5f, "Picture complete");
        Parts.Set(shuffle, "FadeImage", Parts.Fade());
    }

    static TextMeshProUGUI Label(string name, Transform parent, float y, string text)
    {
        var label = Parts.Ui(name, parent, 0, y, 6, 1).AddComponent<TextMeshProUGUI>();
        label.text = text;
        label.color = Clear;
        return label;
    }
}
