/*
 * Runs scene 2, the boss round, through the Game helper and the text Commands, and checks the
 * SceneSharedData statics it leaves behind. To fake a return from a minigame, the tests set the
 * result and damage first and then start scene 2 again. Enter keeps the other shared state between
 * calls. Game.Start resets it with RestartValues. Because those statics outlive a test, each test
 * sets its seed, its health and its buffs before it asserts.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class BossTests
{
    /// <summary>
    /// Skips RestartValues, so the boss, both healths and the buffs carry over from the previous
    /// round.
    /// </summary>
    static void Enter(eMinigamePlayed result, int damage = 0)
    {
        SceneSharedData.LastMinigameResult = result;
        SceneSharedData.MinigameDamage = damage;
        Commands.Start(2);
    }

    /// <summary>
    /// Prints each card as prefab name and damage, for example "DamageCard:-1 DuckCard:5", in hand
    /// order.
    /// </summary>
    static string Hand() => string.Join(" ", SceneSharedData.CardsInHand.Select(c => $"{c.Prefab.name}:{c.Damage}"));

    /// <summary>
    /// A damage of -1 marks a buff card. The redraw test counts only cards with Damage &gt;= 0 as
    /// dimension cards.
    /// </summary>
    static sCardHandInfo Card(GameObject prefab, int damage = -1) => new sCardHandInfo { Prefab = prefab, Damage = damage };

    [Fact]
    public void RoundPlaysABuffCardThenADimensionCard()
    {
        // Seed 9 fixes the dealt hand, so the card places and damages below repeat on every run.
        SceneSharedData.Rand = new System.Random(9);
        Game.Start(2);
        var shown = Game.Do("wait 2", "show");
        Assert.Contains("PuzzleCard(Clone) -3.00 -3.00 sprite=PuzzleCard\n    Damage -3.60 -1.90 text=\"6\"", shown);
        Assert.Contains("PuzzleCard(Clone) 0.00 -3.00 sprite=PuzzleCard\n    Damage -0.60 -1.90 text=\"7\"", shown);
        Assert.Contains("DamageCard(Clone) 3.00 -3.00 sprite=DamageCard", shown);

        // The click on the first dimension card while a buff card is still in hand leaves it at
        // its place. Moving the pointer onto the damage card lifts that card by 0.5.
        shown = Game.Do("click -3 -3", "move 3 -3", "wait 0.5", "show");
        Assert.Contains("PuzzleCard(Clone) -3.00 -3.00", shown);
        Assert.Contains("DamageCard(Clone) 3.00 -2.50", shown);

        // With the pointer still on the damage card, "down" then "up" plays it.
        Assert.Contains("DamageBubble 3.50 2.50 sprite=DamageBubble\n", Game.Do("down", "up", "wait 2.5", "show"));
        Assert.Equal(eBuffState.BUFFED, SceneSharedData.DamageBuff);
        Assert.Contains("SpeedCurse -3.50 1.50 sprite=SpeedCurse\n", Game.Do("wait 3", "show"));
        Assert.Equal(eBuffState.DEBUFFED, SceneSharedData.SpeedBuff);
        shown = Game.Do("wait 4", "show");
        // Once the buff card is gone, the two dimension cards are laid out again, 1.5 either side
        // of the middle.
        Assert.Contains("PuzzleCard(Clone) -1.50 -3.00", shown);
        Assert.Contains("PuzzleCard(Clone) 1.50 -3.00", shown);
        Assert.DoesNotContain("DamageCard(Clone)", shown);

        Game.Do("click -1.5 -3", "wait 1.5");
        Assert.True(GameObject.Find("PuzzleCard(Clone)").transform.localScale.x > 1.3f);
        Assert.Contains("FadeImage 0.00 0.00\n", Game.Do("wait 0.7", "show"));
        Game.Do("wait 0.5");
        // Playing the card that showed "6" loads the puzzle minigame with that damage.
        Assert.Equal(4, Game.Scene);
        Assert.Equal(6, SceneSharedData.MinigameDamage);
    }

    [Fact]
    public void ResultsHitTheBossOrThePlayerAndEndTheRound()
    {
        SceneSharedData.RestartValues();
        Enter(eMinigamePlayed.WON, 7);
        // A win with 7 damage takes Alan from 25 to 18. The loss after it hides the second heart.
        Assert.Contains("Alan 0.00 1.50 sprite=Alan\n    Health 0.00 4.00 text=\"18\"", Game.Do("wait 0.6", "show"));
        Enter(eMinigamePlayed.LOST);
        var shown = Game.Do("wait 0.6", "show");
        Assert.Contains("Sprite -7.00 4.50 sprite=Heart\n", shown);
        Assert.Contains("Sprite -6.00 4.50 sprite=Heart hidden", shown);

        string[] bosses = { "Alan", "Bob", "Ctirad" };
        int[] healths = { 25, 35, 50 };
        // Given int.MinValue, the scene puts in the current boss's full health, as the first pass
        // shows 25 for Alan. After the third boss dies, the state returns to Alan and this value.
        SceneSharedData.CurrentBossHealth = int.MinValue;
        Commands.Start(2);
        for (int i = 0; i < 3; i++)
        {
            Assert.Contains($"{bosses[i]} 0.00 1.50 sprite={bosses[i]}\n    Health 0.00 4.00 text=\"{healths[i]}\"", Game.Do("wait 0.1", "show"));
            // With 3 health left, 8 damage kills the boss and leads to scene 6 with that boss's
            // kill picture.
            SceneSharedData.CurrentBossHealth = 3;
            Enter(eMinigamePlayed.WON, 8);
            Game.Do("wait 1.5");
            Assert.Equal(6, Game.Scene);
            Assert.Equal("Kill" + bosses[i], SceneSharedData.SingleImageSceneSprite.name);
            Assert.Equal(i < 2 ? 2 : 0, SceneSharedData.SingleImageSceneAfterIndex);
            // Scene 6 names the next scene: 2 for the next boss, or 0 after the last one.
            Commands.Start(SceneSharedData.SingleImageSceneAfterIndex);
        }
        Assert.Equal(eBossRound.Alan, SceneSharedData.CurrentBoss);
        Assert.Equal(int.MinValue, SceneSharedData.CurrentBossHealth);

        // Losing the last heart shows DeathScreen and leads to scene 0, with PlayerHealth back to
        // 3.
        SceneSharedData.PlayerHealth = 1;
        Enter(eMinigamePlayed.LOST);
        Game.Do("wait 2");
        Assert.Equal(6, Game.Scene);
        Assert.Equal("DeathScreen", SceneSharedData.SingleImageSceneSprite.name);
        Assert.Equal(0, SceneSharedData.SingleImageSceneAfterIndex);
        Assert.Equal(3, SceneSharedData.PlayerHealth);
    }

    [Theory]
    [InlineData(eBuffState.NONE, 18)]
    [InlineData(eBuffState.DEBUFFED, 21)]
    [InlineData(eBuffState.BUFFED, 11)]
    public void DamageBuffScalesAWinRoundingUp(eBuffState buff, int health)
    {
        SceneSharedData.RestartValues();
        SceneSharedData.DamageBuff = buff;
        Enter(eMinigamePlayed.WON, 7);
        Game.Do("wait 0.6");
        Assert.Equal(health, SceneSharedData.CurrentBossHealth);
        Assert.Equal(eBuffState.NONE, SceneSharedData.DamageBuff);
    }

    [Fact]
    public void RedrawKeepsAHandWithADimensionCardElseDealsThree()
    {
        Game.Start(2);
        Game.Do("wait 0.1");
        sCardHandInfo buff = Card(SceneSharedData.AllBuffCards[0]), duck = Card(SceneSharedData.AllDimensionCards[0], 5);
        SceneSharedData.CardsInHand.AddRange(new[] { buff, duck });
        // A hand that already holds a dimension card comes back unchanged.
        Assert.Equal(new[] { buff, duck }, SceneSharedData.RedrawCards());

        for (int seed = 0; seed < 20; seed++)
        {
            SceneSharedData.Rand = new System.Random(seed);
            SceneSharedData.CardsInHand = new() { buff };
            // A hand with no dimension card is dealt three new cards. One to three dimension cards
            // come first, each with damage inside its card's MinDamage..MaxDamage, and buff cards
            // fill the rest.
            var hand = SceneSharedData.RedrawCards();
            Assert.Equal(3, hand.Length);
            int dimensions = hand.Count(c => c.Damage >= 0);
            Assert.InRange(dimensions, 1, 3);
            foreach (var card in hand.Take(dimensions).Select(c => (c.Damage, Card: c.Prefab.GetComponent<DimensionCard>())))
                Assert.InRange(card.Damage, card.Card.MinDamage, card.Card.MaxDamage);
            Assert.All(hand.Skip(dimensions), c => Assert.Equal(-1, c.Damage));
        }
    }

    [Fact]
    public void PlayingACardRemovesItsFirstMatchFromTheHand()
    {
        Game.Start(2);
        Game.Do("wait 0.1");
        GameObject duck = SceneSharedData.AllDimensionCards[0], time = SceneSharedData.AllBuffCards[0], damage = SceneSharedData.AllBuffCards[1];
        // Two equal DamageCards, so removing either leaves the same hand.
        SceneSharedData.CardsInHand = new() { Card(damage), Card(damage), Card(time), Card(duck, 5) };
        Commands.Start(2);
        Game.Do("wait 2", "click -1.5 -3");
        Assert.Equal("DamageCard:-1 TimeCard:-1 DuckCard:5", Hand());

        SceneSharedData.CardsInHand = new() { Card(SceneSharedData.AllDimensionCards[1], 5), Card(duck, 6), Card(duck, 5), Card(duck, 5) };
        Commands.Start(2);
        Game.Do("wait 2", "click 4.5 -3");
        // Only the first card equal in both prefab and damage is taken out, so DuckCard:6 stays
        // and one DuckCard:5 is left.
        Assert.Equal("PuzzleCard:5 DuckCard:6 DuckCard:5", Hand());
    }
}
