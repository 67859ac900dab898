using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>Scene 3, duck hunt: ducks rise from the bottom of the view; click one to shoot it.</summary>
public static class DuckScene
{
    static TextMeshProUGUI Label(string name, float x, float y, string text, float alpha = 1)
    {
        var label = Parts.Ui(name, null, x, y, 4, 0.8f).AddComponent<TextMeshProUGUI>();
        label.text = text;
        label.color = new Color(1, 1, 1, alpha);
        return label;
    }

    public static void Build()
    {
        var playerObject = Parts.Object("Player");
        var player = playerObject.AddComponent<PlayerScript>();
        AudioSource Sound(string name) => Parts.Object(name, playerObject.transform).AddComponent<AudioSource>();
        player.shootSound = Sound("ShootSound");
        player.boomSound = Sound("BoomSound");
        player.backGround = Sound("BackgroundMusic");
        player.backGround.Play();

        var spawnerObject = Parts.Object("DuckSpawner");
        var spawner = spawnerObject.AddComponent<DuckSpawner>();
        Parts.Set(spawner, "leftPoint", Parts.Object("LeftPoint", spawnerObject.transform, -6, -4.5f));
        Parts.Set(spawner, "rightPoint", Parts.Object("RightPoint", spawnerObject.transform, 6, -4.5f));
        Parts.Set(spawner, "duck", Duck());
        spawner.player = playerObject;

        var ui = Parts.Object("UI").AddComponent<UIScript>();
        var shots = new GameObject[3];
        for (int i = 0; i < 3; i++)
            shots[i] = Parts.Image("Shot" + i, null, -9 + 0.6f * i, -5, 0.5f, 0.5f, Color.white, Parts.Art("ShotIcon")).gameObject;
        Parts.Set(ui, "shots", shots);
        Parts.Set(ui, "scoreText", Label("Score", 7.5f, 5, ""));
        Parts.Set(ui, "remainingDucksText", Label("RemainingDucks", -7.5f, 5, ""));
        Parts.Set(ui, "player", playerObject);
        Parts.Set(ui, "duckSpawner", spawnerObject);

        Label("StartBanner", 0, 1, "Shoot the ducks!").gameObject.AddComponent<SpawnAndLeave>();

        player.GameOverImage = Parts.Image("GameOver", null, 0, 0, 19.2f, 10.8f, new Color(0, 0, 0, 0));
        player.GameOverStuff = Label("GameOverText", 0, 1, "Game over", 0);
        player.YouWon = Label("YouWon", 0, -0.5f, "You won", 0);
        player.YouLost = Label("YouLost", 0, -0.5f, "You lost", 0);
        Parts.Set(player, "FadeImage", Parts.Fade());
    }

    /// <summary>The duck prefab: flaps in a loop and, once ShouldDie is set, plays its death and is removed.</summary>
    static GameObject Duck()
    {
        var duck = Engine.Prefab("Duck", typeof(SpriteRenderer), typeof(CircleCollider2D), typeof(AudioSource), typeof(Animator));
        duck.tag = "Duck";
        duck.GetComponent<SpriteRenderer>().sprite = Parts.Art("Duck");
        duck.GetComponent<CircleCollider2D>().radius = 0.5f;
        duck.GetComponent<Animator>().states = new List<AnimatorState>
        {
            new AnimatorState
            {
                name = "Flap", length = 0.4f, loop = true,
                events = { new AnimationEvent { time = 0.1f, functionName = "playFlap" } },
            },
            new AnimatorState { name = "Death", length = 0.5f, enterWhen = "ShouldDie", behaviours = { new DieAfterAnimation() } },
        };
        duck.AddComponent<DuckScript>().flapSound = duck.GetComponent<AudioSource>();
        return duck;
    }
}
