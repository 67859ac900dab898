using UnityEngine;
using UnityEngine.UI;

/// <summary>Scene 2, the boss round: boss, hearts, taunt bubbles, curse icons, the hand of cards rising from below, the fade on top.</summary>
public static class BossScene
{
    static readonly string[] Bosses = { "Alan", "Bob", "Ctirad" }, Buffs = { "Time", "Damage", "Speed" };

    public static void Build()
    {
        var bgs = Parts.Object("BossBGParent").transform;
        var bosses = Parts.Object("BossParent", null, 0, 1.5f).transform;
        foreach (var name in Bosses)
        {
            Parts.Renderer(name + "BG", bgs, 0, 0, Parts.Art(name + "BG"));
            var boss = Parts.Renderer(name, bosses, 0, 1.5f, Parts.Art(name));
            Parts.Text("Health", boss.transform, 0, 4, "");
        }
        var hearts = Parts.Object("HeartParent", null, -8, 4.5f).transform;
        for (int i = 0; i < 3; i++)
            Parts.Renderer("Sprite", Parts.Object("Heart" + i, hearts, -8 + i, 4.5f).transform, -8 + i, 4.5f, Parts.Art("Heart"));
        var bubbles = Parts.Object("BubbleParent", null, 3.5f, 2.5f).transform;
        var curses = Parts.Object("DebuffParent", null, -3.5f, 2.5f).transform;
        for (int i = 0; i < 3; i++)
        {
            Parts.Renderer(Buffs[i] + "Bubble", bubbles, 3.5f, 3.5f - i, Parts.Art(Buffs[i] + "Bubble"));
            Parts.Renderer(Buffs[i] + "Curse", curses, -3.5f, 3.5f - i, Parts.Art(Buffs[i] + "Curse"));
        }
        var cards = Parts.Object("CardParent").transform;
        var audio = Parts.Object("Audio").transform;
        AudioSource Sound(string name) => Parts.Object(name, audio).AddComponent<AudioSource>();

        var script = Parts.Object("Round").AddComponent<MainSceneScript>();
        script.BossParent = bosses;
        script.BossBGParent = bgs;
        script.HeartParent = hearts;
        script.BubbleParent = bubbles;
        script.DebuffParent = curses;
        script.CardParent = cards;
        script.cardDraw = Sound("CardDraw");
        script.cardPlay = Sound("CardPlay");
        script.cursePlayed = Sound("CursePlayed");
        script.demonDialog = Sound("DemonDialog");
        script.enterDimension = Sound("EnterDimension");
        script.DeathScreen = Parts.Art("DeathScreen");
        script.KillImages = new[] { Parts.Art("KillAlan"), Parts.Art("KillBob"), Parts.Art("KillCtirad") };
        script.CardInitialYPosition = -8;
        script.CardAfterYPosition = -3;
        script.DistanceBetweenCards = 3;
        script.DamageDealImageBlinkDuration = 0.1f;
        script.DamageDealBlinkCount = 2;
        script.DimensionCardPrefabs = new[] { Dimension("DuckCard", 3, 4, 8), Dimension("PuzzleCard", 4, 6, 10), Dimension("TowerCard", 5, 8, 12) };
        script.BuffCardPrefabs = new[] { Buff("TimeCard", eBuffType.TIME), Buff("DamageCard", eBuffType.DAMAGE), Buff("SpeedCard", eBuffType.SPEED) };
        script.DamageDealImage = Parts.Image("DamageDealImage", null, 0, 0, 19.2f, 10.8f, new Color(1, 0, 0, 0));
        script.FadeImage = Parts.Fade("FadeImage");
    }

    /// <summary>A card prefab 2 x 3 units: its art and a collider for the pointer.</summary>
    static GameObject Card(string name, System.Type script)
    {
        var card = Engine.Prefab(name, typeof(SpriteRenderer), typeof(PolygonCollider2D), script);
        card.GetComponent<SpriteRenderer>().sprite = Parts.Art(name);
        card.GetComponent<PolygonCollider2D>().points = new[] { new Vector2(-1, -1.5f), new Vector2(1, -1.5f), new Vector2(1, 1.5f), new Vector2(-1, 1.5f) };
        return card;
    }

    static GameObject Dimension(string name, int scene, int min, int max)
    {
        var card = Card(name, typeof(DimensionCard));
        var script = card.GetComponent<DimensionCard>();
        script.SceneIndex = scene;
        script.MinDamage = min;
        script.MaxDamage = max;
        script.DamageText = Parts.Text("Damage", card.transform, -0.6f, 1.1f, "");
        return card;
    }

    static GameObject Buff(string name, eBuffType type)
    {
        var card = Card(name, typeof(BuffCard));
        card.GetComponent<BuffCard>().Type = type;
        return card;
    }
}
