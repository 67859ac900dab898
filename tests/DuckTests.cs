/*
 * Plays scene 3, the duck shoot, by timed waits and clicks. It reads the state back from the text
 * that `show` prints: duck places, the RemainingDucks counter, the Score text as "points/needed",
 * and Shot icons that appear for shots used up. Both random sources are seeded, so the duck count,
 * the spawn times and the paths repeat on every run.
 */
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

public class DuckTests
{
    /// <summary>
    /// The invariant culture matches the '.' decimals that `show` prints, whatever the machine's
    /// locale.
    /// </summary>
    static float F(string v) => float.Parse(v, CultureInfo.InvariantCulture);

    /// <summary>The ducks' places as `show` prints them ("x y"), oldest first.</summary>
    static List<string> Ducks(string show) =>
        Regex.Matches(show, @"^Duck\(Clone\) (\S+ \S+)", RegexOptions.Multiline).Select(m => m.Groups[1].Value).ToList();

    /// <summary>
    /// Takes the quoted text of the first line that begins with the object's name.
    /// </summary>
    static string Text(string show, string name) => Regex.Match(show, $@"^{name} \S+ \S+ text=""([^""]*)""", RegexOptions.Multiline).Groups[1].Value;

    static int Remaining(string show) => int.Parse(Text(show, "RemainingDucks"));

    static void Start()
    {
        // The duck count comes from SceneSharedData.Rand, while spawn places go through
        // UnityEngine.Random. Both are seeded.
        SceneSharedData.Rand = new System.Random(7);
        UnityEngine.Random.InitState(7);
        Game.Start(3);
    }

    [Fact]
    public void DucksRiseApartAndFlyOutOfViewThenTheRoundIsLost()
    {
        Start();
        Assert.Contains("StartBanner", Game.Do("show"));
        var s = Game.Do("wait 1.6", "show");
        // The banner is gone by 1.6 s, before the first duck rises at about 2 s.
        Assert.DoesNotContain("StartBanner", s);
        int total = Remaining(s);
        Assert.InRange(total, 8, 12);
        var first = Ducks(Game.Do("wait 0.45", "show")).Single().Split(' ').Select(F).ToArray();
        Assert.InRange(first[0], -6, 6);
        Assert.InRange(first[1], -4.5f, -4.2f);
        var later = Ducks(Game.Do("wait 0.3", "show"))[0].Split(' ').Select(F).ToArray();
        // A negative product means the duck heads toward the middle. For example, a duck rising at
        // x 4 moves left.
        Assert.True(later[1] > first[1] + 1 && System.Math.Abs(later[0] - first[0]) > 0.3f && (later[0] - first[0]) * first[0] < 0);

        var spawns = new List<float> { 2 };
        // 2.35 is 1.6 + 0.45 + 0.3 seconds already waited. The first spawn is taken as 2 s.
        float time = 2.35f;
        int left = total - 1;
        while (!s.Contains("text=\"You lost\"\n") && time < 60)
        {
            s = Game.Do("wait 0.05", "show");
            time += 0.05f;
            // A drop in the counter marks one new duck, which must show just below y -4.
            if (Remaining(s) < left)
            {
                left--;
                Assert.Equal(left, Remaining(s));
                spawns.Add(time);
                Assert.Contains(Ducks(s), d => F(d.Split(' ')[1]) < -4);
            }
        }
        Assert.Empty(Ducks(s));
        Assert.Equal(total, spawns.Count);
        // Zip pairs each spawn time with the one before it, so every gap must lie within 0.4 to
        // 3.6 s.
        Assert.All(spawns.Skip(1).Zip(spawns), p => Assert.InRange(p.First - p.Second, 0.4f, 3.6f));
        Assert.InRange(time - spawns.Last(), 0, 2.8f);
        Game.ReturnsToTheBoss(eMinigamePlayed.LOST, "2.3");
    }

    [Fact]
    public void ShootingEveryDuckAsItComesWins()
    {
        Start();
        string s = "", needed = "";
        int hits = 0;
        for (int i = 0; i < 600 && !s.Contains("text=\"You won\"\n"); i++)
        {
            s = Game.Do("wait 0.1", "show");
            var ducks = Ducks(s);
            // No clicks after 12 hits, the most ducks a round can have.
            if (ducks.Count == 0 || hits == 12)
                continue;
            int remaining = Remaining(s);
            s = Game.Do($"click {ducks[0]}", "show");
            hits++;
            needed = Text(s, "Score").Split('/')[1];
            // Each hit adds 400 points, and a hit uses up no Shot icon.
            Assert.Equal($"{400 * hits}/{needed}", Text(s, "Score"));
            Assert.DoesNotContain("Shot0", s);
            s = Game.Do("wait 0.55", "show");
            // After 0.55 s the shot duck is gone. Ducks that spawned meanwhile, counted by the
            // drop in RemainingDucks, are added.
            Assert.Equal(ducks.Count - 1 + remaining - Remaining(s), Ducks(s).Count);
        }
        Assert.Contains("text=\"You won\"\n", s);
        Assert.True(400 * hits >= int.Parse(needed));
        Game.ReturnsToTheBoss(eMinigamePlayed.WON, "2.3");
    }

    [Fact]
    public void MissesUseUpTheShotsAndLose()
    {
        Start();
        // A click at (9, 4) hits no duck. Each miss shows one more Shot icon, and the third ends
        // the round at once.
        var s = Game.Do("wait 2.5", "click 9 4", "show");
        Assert.Contains("Shot0", s);
        Assert.DoesNotContain("Shot1", s);
        s = Game.Do("click 9 4", "show");
        Assert.Contains("Shot1", s);
        Assert.DoesNotContain("Shot2", s);
        s = Game.Do("click 9 4", "show");
        Assert.Contains("Shot2", s);
        Assert.Contains("text=\"You lost\"\n", s);
        Assert.Contains("text=\"You won\" hidden", s);
        Assert.StartsWith("0/", Text(s, "Score"));
        Assert.Equal(eMinigamePlayed.LOST, SceneSharedData.LastMinigameResult);
        Game.Do("wait 2.6");
        Assert.Equal(2, Game.Scene);
    }

    [Fact]
    public void RunningOutOfShotsLosesThoughTheLastDuckFallsAfterwards()
    {
        Start();
        // Two misses leave a single shot.
        var s = Game.Do("wait 2.1", "click 9 4", "click 9 4", "show");
        // Shoots each duck until none is left to spawn and only one is on screen.
        for (int i = 0; i < 600 && (Remaining(s) > 0 || Ducks(s).Count > 1); i++)
        {
            if (Ducks(s).Count > 0)
                Game.Do($"click {Ducks(s)[0]}", "wait 0.55");
            s = Game.Do("wait 0.1", "show");
        }
        // The last duck is hit, and the score may reach the target, but the third miss still
        // loses.
        s = Game.Do($"click {Ducks(s).Single()}", "click 9 4", "show");
        Assert.Contains("text=\"You lost\"\n", s);
        var score = Text(s, "Score").Split('/').Select(int.Parse).ToArray();
        Assert.True(score[0] >= score[1]);
        Game.Do("wait 2.6");
        Assert.Equal(eMinigamePlayed.LOST, SceneSharedData.LastMinigameResult);
        Assert.Equal(2, Game.Scene);
    }

    [Fact]
    public void ADuckAlreadyShotScoresNothingAndCostsTheShot()
    {
        Start();
        var duck = Ducks(Game.Do("wait 2.1", "show"))[0];
        var s = Game.Do($"click {duck}", "show");
        duck = Ducks(s)[0];
        // The duck shot before is falling, so the second click at its new place scores nothing and
        // uses up a shot.
        s = Game.Do($"click {duck}", "show");
        Assert.StartsWith("400/", Text(s, "Score"));
        Assert.Contains("Shot0", s);
        // The shot duck stays at that place for a while, then is gone by 0.5 s after the hit.
        Assert.Equal(duck, Ducks(Game.Do("wait 0.3", "show"))[0]);
        Assert.DoesNotContain("Duck(Clone) " + duck, Game.Do("wait 0.2", "show"));
    }
}
