/*
 * Holds static state that outlives scene loads: the minigame result, buff states, boss round and
 * health, player health, the card hand and the tower-defence level rotation. RestartValues resets
 * most of it for a new run but leaves the card prefab lists and the level play counts. RedrawCards
 * deals a new hand only when the current one holds no dimension card. GetNextUnplayedTDLevelIndex
 * chooses among the least-played levels, so play stays spread across all three.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public static class SceneSharedData
{
    /// <summary>
    /// Scene index the single-image scene loads after its click, with the sprite it displays.
    /// </summary>
    public static int SingleImageSceneAfterIndex;
    public static Sprite SingleImageSceneSprite;

    public static readonly float ScreenTransitionFadeDuration = 0.5f;
    public static readonly float GameOverFadeDuration = 1f;

    /// <summary>
    /// Read after the minigame scene unloads; each minigame sets it to WON or LOST before loading
    /// scene 2.
    /// </summary>
    public static eMinigamePlayed LastMinigameResult = eMinigamePlayed.UNPLAYED;
    public static int MinigameDamage = 0;


    public static eBuffState TimeBuff = eBuffState.NONE;
    public static eBuffState DamageBuff = eBuffState.NONE;
    public static eBuffState SpeedBuff = eBuffState.NONE;

    public static readonly Dictionary<eBossRound, int> BossHealths = new Dictionary<eBossRound, int>()
    {
        { eBossRound.Alan, 25 },
        { eBossRound.Bob, 35 },
        { eBossRound.Ctirad, 50 }
    };

    public static eBossRound CurrentBoss = eBossRound.Alan;
    /// <summary>
    /// Starts at Int32.MinValue, and RestartValues returns it there rather than to a BossHealths
    /// entry.
    /// </summary>
    public static int CurrentBossHealth = Int32.MinValue;

    /// <summary>
    /// Gets the default chance for debuff. Still constant for clarity.
    /// </summary>
    public static readonly float DefaultChanceForDebuff = .9f;
    /// <summary>
    /// Gets or sets the current chance for debuff.
    /// Use this one for the actual value.
    /// </summary>
    public static float CurrentChanceForDebuff = DefaultChanceForDebuff;

    public static int PlayerHealth = 3;

    private static readonly int FULL_HAND_COUNT = 3;
    /// <summary>
    /// Entries with Damage &gt;= 0 are dimension cards; buff cards carry Damage -1.
    /// </summary>
    public static List<sCardHandInfo> CardsInHand = new List<sCardHandInfo>();
    public static readonly List<GameObject> AllBuffCards = new List<GameObject>();
    public static readonly List<GameObject> AllDimensionCards = new List<GameObject>();


    public static System.Random Rand = new System.Random();


    public static void RestartValues()
    {
        LastMinigameResult = eMinigamePlayed.UNPLAYED;
        MinigameDamage = 0;


        TimeBuff = eBuffState.NONE;
        DamageBuff = eBuffState.NONE;
        SpeedBuff = eBuffState.NONE;

        CurrentBoss = eBossRound.Alan;
        CurrentBossHealth = Int32.MinValue;

        CurrentChanceForDebuff = DefaultChanceForDebuff;

        PlayerHealth = 3;

        CardsInHand = new List<sCardHandInfo>();
    }

    private static void RedrawCardsInternal()
    {
        CardsInHand.Clear();

        // Rand.Next excludes its upper bound, so a hand holds 1 to 3 dimension cards and buff
        // cards fill the rest; with 2 drawn, one buff card is added. Cards are drawn with
        // replacement, so duplicates can occur, and AllDimensionCards must not be empty.
        int dimensionCardAmounts = Rand.Next(1, FULL_HAND_COUNT + 1);
        for (int i = 0; i < dimensionCardAmounts; i++)
        {
            GameObject card = AllDimensionCards[Rand.Next(AllDimensionCards.Count)];
            DimensionCard t = card.GetComponent<DimensionCard>();
            // MaxDamage + 1 makes the damage range include MaxDamage.
            CardsInHand.Add(new sCardHandInfo { Prefab = card, Damage = Rand.Next(t.MinDamage, t.MaxDamage + 1) });
        }

        for (int i = 0; i < FULL_HAND_COUNT - dimensionCardAmounts; i++)
        {
            CardsInHand.Add(new sCardHandInfo { Prefab = AllBuffCards[Rand.Next(AllBuffCards.Count)], Damage = -1 });
        }
    }

    public static sCardHandInfo[] RedrawCards()
    {
        // A hand that still holds a dimension card is returned unchanged; an empty hand or one
        // with only buff cards is redrawn.
        foreach (sCardHandInfo info in CardsInHand)
        {
            if (info.Damage >= 0)
            {
                return CardsInHand.ToArray();
            }
        }

        RedrawCardsInternal();
        return CardsInHand.ToArray();
    }

    public static void RestoreBuffs()
    {
        TimeBuff = eBuffState.NONE;
        DamageBuff = eBuffState.NONE;
        SpeedBuff = eBuffState.NONE;
    }


    private static readonly int TD_LEVEL_COUNT = 3;
    private static Dictionary<int, TDLevelInfo> TDLevels = new Dictionary<int, TDLevelInfo>();

    static SceneSharedData()
    {
        for (int i = 0; i < TD_LEVEL_COUNT; i++)
        {
            TDLevels.Add(i, new TDLevelInfo());
        }
    }

    public static int GetNextUnplayedTDLevelIndex()
    {
        // Example: play counts {0:1, 1:0, 2:0} give a minimum of 0 and candidates [1, 2]; one is
        // picked at random and its count rises to 1. Once all counts are equal, any of the three
        // can be chosen.
        int minPlayedCount = TDLevels.Values.Min(lvl => lvl.PlayedCount);

        List<int> indexesWithTheLowestPlayCount = TDLevels.Keys.Where(lvl => TDLevels[lvl].PlayedCount == minPlayedCount).ToList();
        int result = Rand.Next(indexesWithTheLowestPlayCount.Count);

        TDLevels[indexesWithTheLowestPlayCount[result]].PlayedCount++;

        return indexesWithTheLowestPlayCount[result];
    }
}
