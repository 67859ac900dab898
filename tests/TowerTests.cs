/*
 * Drives the tower-defence scene (scene 5) with scripted pointer and wait commands, then reads the
 * textual `show` dump. In that dump each object line holds its name, x and y, and ends in "hidden"
 * when the object isn't visible. The helpers pick out lines by name, read positions, drag towers,
 * and wait for a round's result and the fade back to scene 2. The level-choice checks call
 * SceneSharedData's picker directly, and the first test draws extra picks so that a new round
 * starts before it enters the scene.
 */
using System.Linq;
using Xunit;

public class TowerTests
{
    /// <summary>
    /// Matching on the name plus a space keeps "Archer" from also picking up "ArcherRange".
    /// </summary>
    static string[] Lines(string shown, string name) =>
        shown.Split('\n').Select(l => l.Trim()).Where(l => l.StartsWith(name + " ")).ToArray();

    /// <summary>
    /// Tokens 1 and 2 are x and y, so "Gnome 0.00 -2.00 ..." gives "0.00 -2.00"; only the first
    /// matching line is read.
    /// </summary>
    static string At(string shown, string name) => string.Join(" ", Lines(shown, name)[0].Split(' ')[1..3]);

    /// <summary>Presses on the tower, drags it to the point and lets go; returns `show` once it has settled.</summary>
    static string Drag(string shown, string tower, string to) =>
        Game.Do("move " + At(shown, tower), "down", "move " + to, "wait 0.4", "up", "wait 0.4", "show");

    /// <summary>
    /// Each call draws one level index, so Picks(30) moves the picker on 30 times.
    /// </summary>
    static int[] Picks(int n) => Enumerable.Range(0, n).Select(_ => SceneSharedData.GetNextUnplayedTDLevelIndex()).ToArray();

    /// <summary>The offset from which the picks come in rounds of the three levels.</summary>
    static int RoundStart(int[] picks) => Enumerable.Range(0, 3).First(s =>
        Enumerable.Range(0, (picks.Length - s) / 3).All(r => picks.Skip(s + 3 * r).Take(3).Distinct().Count() == 3));

    /// <summary>Waits for the round's result, checks what shows, then the fade back to scene 2.</summary>
    static void Finish(eMinigamePlayed result, string shownText, string hiddenText)
    {
        // 300 polls of 0.1 s cap the wait at about 30 s of game time.
        for (int i = 0; i < 300 && SceneSharedData.LastMinigameResult == eMinigamePlayed.UNPLAYED; i++)
            Game.Do("wait 0.1");
        Assert.Equal(result, SceneSharedData.LastMinigameResult);
        var shown = Game.Do("wait 1.5", "show");
        // 1.5 s after the result, the matching banner shows and the other one is hidden.
        Assert.DoesNotContain("hidden", Lines(shown, shownText)[0]);
        Assert.EndsWith("hidden", Lines(shown, hiddenText)[0]);
        Game.Do("wait 1.6");
        // 1.6 s later the music is silent but scene 5 is still loaded; 0.9 s more reaches scene 2.
        Assert.Equal(0, Game.MusicVolume);
        Assert.Equal(5, Game.Scene);
        Game.Do("wait 0.9");
        Assert.Equal(2, Game.Scene);
    }

    [Fact]
    public void EnteringShowsTheLeastPlayedLevelFadesInAndSlidesTheShuffledTowersUp()
    {
        // If the rounds start at offset 1, then 29 % 3 = 2 and one more pick ends the round; a
        // remainder of 0 draws a whole extra round, which leaves the counts even as well.
        Picks(3 - (30 - RoundStart(Picks(30))) % 3); // up to a round's end: the counts are even
        var levels = Enumerable.Range(0, 3).Select(_ =>
        {
            // The same seed is used on each entry, so the three different levels must come from
            // the play counts and not from the random draw.
            SceneSharedData.Rand = new System.Random(5);
            Game.Start(5);
            var shown = Game.Do("wait 0.1", "show");
            int level = Enumerable.Range(0, 3).Single(i => shown.Contains("Background" + i + " "));
            // Only the chosen level's spots show.
            Assert.Single(Enumerable.Range(0, 3).Where(i => shown.Contains("Spots" + i + " ")), level);
            Assert.Equal(level, UnityEngine.GameObject.Find("TDMaster").GetComponent<TDMaster>().CurrentSplineIndex);
            return level;
        }).ToList();
        Assert.Equal(3, levels.Distinct().Count());

        var before = Game.Do("show");
        Assert.DoesNotContain("hidden", Lines(before, "ScreenTransition")[0]);
        // The transition overlay covers the screen on entry and is gone within 0.5 s.
        Assert.EndsWith("hidden", Lines(Game.Do("wait 0.5", "show"), "ScreenTransition")[0]);
        var after = Game.Do("wait 1", "show");
        string[] towers = { "Archer", "Fighter", "Gnome" };
        // The towers start below the view at y -6.50 and sit at -4.30 a second later.
        Assert.All(towers, t => Assert.EndsWith("-6.50", At(before, t)));
        Assert.All(towers, t => Assert.EndsWith("-4.30", At(after, t)));
        var xs = towers.Select(t => At(before, t).Split(' ')[0]).ToList();
        var shuffled = towers.Select(t => At(after, t).Split(' ')[0]).ToList();
        // The same x values in another order show that the towers swapped places.
        Assert.NotEqual(xs, shuffled);
        Assert.Equal(xs.OrderBy(x => x), shuffled.OrderBy(x => x));
    }

    [Fact]
    public void HoverShowsTheRangeADroppedTowerSnapsOntoTheSpotAndTowersOffSpotsFadeOut()
    {
        Game.Start(5);
        var shown = Game.Do("wait 1.6", "show");
        Assert.EndsWith("hidden", Lines(shown, "ArcherRange")[0]);
        // The range shows only while the pointer rests on the tower.
        Assert.DoesNotContain("hidden", Lines(Game.Do("move " + At(shown, "Archer"), "wait 0.2", "show"), "ArcherRange")[0]);
        string spot = At(shown, "Spot");
        // After it is dropped on the first spot, the archer's position equals that spot's position
        // exactly.
        Assert.Equal(spot, At(Drag(shown, "Archer", spot), "Archer"));

        // After 5 s the towers left off spots fade out, while the placed archer stays.
        shown = Game.Do("wait 5", "show");
        Assert.DoesNotContain("hidden", Lines(shown, "Archer")[0]);
        Assert.EndsWith("hidden", Lines(shown, "Fighter")[0]);
        Assert.EndsWith("hidden", Lines(shown, "Gnome")[0]);
    }

    [Fact]
    public void ThreeTowersOnSpotsKillEveryEnemyAndWin()
    {
        Game.Start(5);
        var shown = Game.Do("wait 1.6", "show");
        var spots = Lines(shown, "Spot").Select(l => string.Join(" ", l.Split(' ')[1..3])).ToArray();
        Drag(shown, "Archer", spots[0]);
        Drag(shown, "Fighter", spots[1]);
        Drag(shown, "Gnome", spots[2]);
        // After 6 s, spawned enemies and the arrows fired at them are both present.
        shown = Game.Do("wait 6", "show");
        Assert.Contains("Enemy(Clone)", shown);
        Assert.Contains("Arrow(Clone)", shown);
        Finish(eMinigamePlayed.WON, "YouWon", "YouLost");
    }

    [Fact]
    public void WithNoTowersPlacedAnEnemyWalksThroughAndTheRoundIsLost()
    {
        Game.Start(5);
        // 11 s gives an enemy time to walk in, and the absence of arrows shows that nothing fired.
        var shown = Game.Do("wait 11", "show");
        Assert.Contains("Enemy(Clone)", shown);
        Assert.DoesNotContain("Arrow(Clone)", shown);
        Finish(eMinigamePlayed.LOST, "YouLost", "YouWon");
    }

    [Fact]
    public void LevelsArePlayedOnceEachBeforeAnyRepeats()
    {
        // Counts start even and each pick raises a least-played level, so picks come in rounds.
        var picks = Picks(30);
        // First throws if no offset from 0 to 2 gives rounds of three distinct levels, so a repeat
        // inside a round fails the test here.
        Assert.InRange(RoundStart(picks), 0, 2);
    }

    [Fact]
    public void ATowerDroppedOffEverySpotGoesBack()
    {
        Game.Start(5);
        var shown = Game.Do("wait 1.6", "show");
        string place = At(shown, "Gnome");
        // The gnome follows the held pointer to 0 -2, which is off every spot.
        Game.Do("move " + place, "down", "move 0 -2", "wait 0.4");
        Assert.Equal("0.00 -2.00", At(Game.Do("show"), "Gnome"));
        Assert.Equal(place, At(Game.Do("up", "wait 0.4", "show"), "Gnome"));
    }
}
