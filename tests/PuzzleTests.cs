/*
 * Plays scene 4, the sliding picture puzzle. It finds the nine spots through the lines `show`
 * prints. The last digit of a spot's sprite name is its tile number from 0 to 8, and a spot's
 * colour shows the selection. Each test seeds the shuffle and sets the TIME buff through Start,
 * which runs one frame so that the spots exist.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class PuzzleTests
{
    /// <summary>Loads scene 4 with a seeded shuffle and the given TIME buff; runs its first frame.</summary>
    static void Start(int seed, eBuffState time = eBuffState.NONE)
    {
        SceneSharedData.RestartValues();
        SceneSharedData.Rand = new System.Random(seed);
        SceneSharedData.TimeBuff = time;
        Commands.Start(4);
        Game.Do("wait 0.02");
    }

    /// <summary>The spots as `show` prints them: each one's x, y and sprite name.</summary>
    static (string x, string y, string sprite)[] Spots() => Game.Do("show").Split('\n')
        .Where(line => line.StartsWith("Spot")).Select(line => line.Split(' '))
        .Select(w => (w[1], w[2], w[3].Substring("sprite=".Length))).ToArray();

    /// <summary>
    /// Clicks at the x and y text that `show` printed for that spot.
    /// </summary>
    static string Click(int spot) => Game.Do($"click {Spots()[spot].x} {Spots()[spot].y}");

    /// <summary>
    /// The last character of the sprite name is the tile digit. For example, "Cat7" gives 7.
    /// </summary>
    static int Tile(string sprite) => sprite[^1] - '0';

    static Color Mark(int spot) => GameObject.Find("Spot" + spot).GetComponent<SpriteRenderer>().color;

    [Fact]
    public void StartShufflesOneImageAndCountsTheTimeDown()
    {
        Start(1);
        var sprites = Spots().Select(s => s.sprite).ToArray();
        // The tiles are one permutation of 0 to 8 from a single image, and never in solved order.
        Assert.Single(sprites.Select(s => s[..^1]).Distinct());
        Assert.Equal(Enumerable.Range(0, 9), sprites.Select(Tile).OrderBy(t => t));
        Assert.NotEqual(Enumerable.Range(0, 9), sprites.Select(Tile));
        Assert.Contains("Timer 7.00 4.50 text=\"30\"", Game.Do("show"));
        Assert.Contains("text=\"25\"", Game.Do("wait 5", "show"));
        // The 30 s limit becomes 40 when TIME is buffed and 20 when it is debuffed.
        Start(1, eBuffState.BUFFED);
        Assert.Contains("text=\"40\"", Game.Do("show"));
        Start(1, eBuffState.DEBUFFED);
        Assert.Contains("text=\"20\"", Game.Do("show"));
    }

    [Fact]
    public void SolvingByNeighbourSwapsWinsAndReturnsToTheBoss()
    {
        Start(2);
        // Brings tile p to spot p along its row, then up its column; spots before p stay put.
        for (int p = 0; p < 9; p++)
        {
            int q = Enumerable.Range(0, 9).First(i => Tile(Spots()[i].sprite) == p);
            while (q != p)
            {
                // Spots run 0 to 8 in rows of three, so q % 3 is the column. The tile first steps
                // sideways to p's column, then up a row by subtracting 3. For p 0 and q 5: 5 to 4,
                // then 4 to 3, then 3 to 0.
                int next = q % 3 != p % 3 ? q + (p % 3 < q % 3 ? -1 : 1) : q - 3;
                Click(q);
                Click(next);
                q = next;
            }
        }
        // The result is not set at the moment of the last swap, only after the win text and a
        // wait.
        Assert.Equal(eMinigamePlayed.UNPLAYED, SceneSharedData.LastMinigameResult);
        var shown = Game.Do("wait 2", "show");
        Assert.Contains("YouWonText 0.00 -0.50 text=\"Picture complete\"\n", shown);
        Assert.Contains("YouLostText 0.00 -0.50 text=\"Time is up\" hidden", shown);
        // The music has been turned down to 0 by the time the win text shows.
        Assert.Equal(0, Game.MusicVolume);
        Game.ReturnsToTheBoss(eMinigamePlayed.WON, "1.3");
    }

    [Fact]
    public void TimeRunningOutLosesAndReturnsToTheBoss()
    {
        Start(3);
        // After 31 s the timer shows 0 and the lost text is up.
        var shown = Game.Do("wait 31", "show");
        Assert.Contains("text=\"0\"", shown);
        Assert.Contains("YouLostText 0.00 -0.50 text=\"Time is up\"\n", shown);
        Assert.Contains("YouWonText 0.00 -0.50 text=\"Picture complete\" hidden", shown);
        Game.Do("wait 1.2");
        Assert.Equal(0, Game.MusicVolume);
        Game.ReturnsToTheBoss(eMinigamePlayed.LOST, "0.1");
    }

    [Fact]
    public void ClickMarksNeighboursAndOnlyANeighbourSwaps()
    {
        Start(4);
        var before = Spots().Select(s => s.sprite).ToArray();
        Click(4);
        // The picked spot turns red-tinted, and its four edge neighbours green-tinted. The corner
        // is not a neighbour of the middle and stays white.
        Assert.Equal(new Color(1, 0.8f, 0.8f, 1), Mark(4));
        Assert.All(new[] { 1, 3, 5, 7 }, i => Assert.Equal(new Color(0.8f, 1, 0.8f, 1), Mark(i)));
        Assert.Equal(Color.white, Mark(0));
        Click(0);
        // A click on a spot that is not a neighbour swaps nothing and keeps the middle picked, so
        // the next click can still swap with it.
        Assert.Equal(before, Spots().Select(s => s.sprite));
        Click(5);
        var after = Spots().Select(s => s.sprite).ToArray();
        Assert.Equal((before[5], before[4]), (after[4], after[5]));
        Assert.Equal(before.Where((_, i) => i != 4 && i != 5), after.Where((_, i) => i != 4 && i != 5));
        // After a swap, every mark is cleared.
        Assert.All(Enumerable.Range(0, 9), i => Assert.Equal(Color.white, Mark(i)));
    }
}
