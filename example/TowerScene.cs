using System.Collections.Generic;
using TMPro;
using Unity.Mathematics;
using UnityEngine;
using UnityEngine.Splines;

/// <summary>Scene 5, tower defence: three levels (background, spots, path), the Archer, Fighter and Gnome towers below the view, the enemy prefab, progress bar, game-over screen and fade.</summary>
public static class TowerScene
{
    // Per level, as x, y pairs: the path's knots and the three spots (each 1.5 from the path).
    static readonly float[][] Paths =
    {
        new[] { -9, 3, -3, 3, -3, 0, 3, 0, 3, 3, 9, 3f },
        new[] { -9, 0, -3, 0, -3, 3, 3, 3, 3, 0, 9, 0f },
        new[] { -9, 4, 3, 4, 3, 1, -3, 1, -3, -1.5f, 9, -1.5f },
    };
    static readonly float[][] Spots =
    {
        new[] { -4.5f, 1.5f, 0, 1.5f, 4.5f, 1.5f },
        new[] { -1.5f, 1.5f, 1.5f, 1.5f, 6, 1.5f },
        new[] { 0, 2.5f, 4.5f, 2.5f, -4.5f, -0.25f },
    };

    public static void Build()
    {
        var master = Parts.Object("TDMaster").AddComponent<TDMaster>();
        var root = master.transform;
        master.AllBackgrounds = Parts.Object("AllBackgrounds", root);
        master.AllSpots = Parts.Object("AllSpots", root);
        master.AllPaths = Parts.Object("AllPaths", root);
        var paths = master.AllPaths.AddComponent<SplineContainer>();
        for (int i = 0; i < 3; i++)
        {
            Parts.Renderer("Background" + i, master.AllBackgrounds.transform, 0, 0, Parts.Art("Background" + i));
            var spots = Parts.Object("Spots" + i, master.AllSpots.transform).transform;
            for (int s = 0; s < 6; s += 2)
            {
                var spot = Parts.Renderer("Spot", spots, Spots[i][s], Spots[i][s + 1], Parts.Art("Spot")).gameObject;
                spot.AddComponent<SpotScript>();
                spot.AddComponent<CircleCollider2D>().radius = 0.5f;
            }
            var knots = new List<float3>();
            for (int k = 0; k < Paths[i].Length; k += 2)
                knots.Add(new float3(Paths[i][k], Paths[i][k + 1], 0));
            paths.AddSpline(new Spline(knots));
        }
        master.EnemyParent = Parts.Object("EnemyParent", root).transform;
        var enemy = Engine.Prefab("Enemy", typeof(EnemyScript), typeof(CircleCollider2D), typeof(SpriteRenderer), typeof(AudioSource));
        enemy.layer = 8;
        enemy.GetComponent<CircleCollider2D>().radius = 0.4f;
        enemy.GetComponent<SpriteRenderer>().sprite = Parts.Art("Enemy");
        master.EnemyPrefab = enemy;

        var bullets = Parts.Object("Bullets").transform;
        var archer = Tower<ArcherScript>("Archer", -3, 6, master, bullets);
        archer.arrowPrefab = Bullet("Arrow", typeof(ArrowScript), 0.2f);
        archer.arrowSpeed = 35;
        archer.ShotCoolDown = 0.08f;
        var fighter = Tower<FighterScript>("Fighter", 0, 2.5f, master, bullets);
        fighter.SwordAnchor = Parts.Object("SwordAnchor", fighter.transform, 0, -6.5f).transform;
        var sword = Parts.Renderer("Sword", fighter.SwordAnchor, 1.3f, -6.5f, Parts.Art("Sword"));
        sword.gameObject.layer = 9;
        sword.gameObject.AddComponent<SwordScript>().cooldown = 0.1f;
        sword.gameObject.AddComponent<CircleCollider2D>().radius = 0.5f;
        fighter.Sprites = new[] { fighter.GetComponent<SpriteRenderer>(), sword };
        fighter.rotationSpeed = 1080;
        fighter.swooshSound = fighter.gameObject.AddComponent<AudioSource>();
        var gnome = Tower<GnomeScript>("Gnome", 3, 4.5f, master, bullets);
        gnome.bulletPrefab = Bullet("Hat", typeof(KloboukScript), 0.3f);
        gnome.BulletTimeToFly = 0.1f;
        master.Towers = new TowerBase[] { archer, fighter, gnome };

        var barBg = Parts.Image("ProgressBarBg", null, 0, 5, 8, 0.4f, new Color(0.3f, 0.3f, 0.3f), Parts.Art("ProgressBarBg"));
        master.progressBarBg = (RectTransform)barBg.transform;
        master.progressBar = (RectTransform)Parts.Image("ProgressBar", barBg.transform, 0, 5, 8, 0.3f, Color.white, Parts.Art("ProgressBar")).transform;
        master.GameOverImage = Parts.Image("GameOver", null, 0, 0, 19.2f, 10.8f, new Color(0, 0, 0, 0));
        master.GameOverStuff = Label("GameOverText", 1, "Game over");
        master.YouWon = Label("YouWon", -0.5f, "You won!");
        master.YouLost = Label("YouLost", -0.5f, "You lost!");
        master.ScreenTransitionImage = Parts.Fade("ScreenTransition");
        master.bgMusic = Parts.Object("Music").AddComponent<AudioSource>();
        master.bgMusic.Play();
    }

    /// <summary>A tower on layer 10 below the view: body sprite, drag polygon, range circle and its hint.</summary>
    static T Tower<T>(string name, float x, float range, TDMaster master, Transform bullets) where T : TowerBase, new()
    {
        var go = Parts.Object(name, null, x, -6.5f);
        go.layer = 10;
        go.AddComponent<SpriteRenderer>().sprite = Parts.Art(name);
        var tower = go.AddComponent<T>();
        go.AddComponent<PolygonCollider2D>().points = new[] { new Vector2(-0.5f, -0.5f), new Vector2(0.5f, -0.5f), new Vector2(0.5f, 0.5f), new Vector2(-0.5f, 0.5f) };
        go.AddComponent<CircleCollider2D>().radius = range;
        tower.RangeHintRenderer = Parts.Renderer(name + "Range", go.transform, x, -6.5f, Parts.Art("Range"));
        tower.master = master;
        tower.BulletParent = bullets;
        tower.DragSpeed = 20;
        tower.enemiesToShootAt = new List<GameObject>();
        return tower;
    }

    /// <summary>A bullet prefab on layer 9, the layer EnemyScript counts as hits.</summary>
    static GameObject Bullet(string name, System.Type script, float radius)
    {
        var bullet = Engine.Prefab(name, script, typeof(CircleCollider2D), typeof(SpriteRenderer));
        bullet.layer = 9;
        bullet.GetComponent<CircleCollider2D>().radius = radius;
        bullet.GetComponent<SpriteRenderer>().sprite = Parts.Art(name);
        return bullet;
    }

    static TextMeshProUGUI Label(string name, float y, string text)
    {
        var label = Parts.Ui(name, null, 0, y, 0, 0).AddComponent<TextMeshProUGUI>();
        label.text = text;
        label.color = new Color(1, 1, 1, 0);
        return label;
    }
}
