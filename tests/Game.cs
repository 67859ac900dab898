using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Drives the example's scenes by its commands, as a player does; shared state starts fresh.</summary>
public static class Game
{
    public static void Start(int scene)
    {
        SceneSharedData.RestartValues();
        UnityEngine.AudioListener.volume = 1;
        Commands.Start(scene);
    }

    /// <summary>Runs the command lines; returns what the last one printed.</summary>
    public static string Do(params string[] lines)
    {
        string output = "";
        foreach (var line in lines)
            output = Commands.Run(line);
        return output;
    }

    /// <summary>Checks the minigame's result, the fade-out after <paramref name="wait"/> seconds, then the load of scene 2.</summary>
    public static void ReturnsToTheBoss(eMinigamePlayed result, string wait)
    {
        Assert.Equal(result, SceneSharedData.LastMinigameResult);
        Assert.Contains("Fade 0.00 0.00\n", Do($"wait {wait}", "show"));
        Assert.NotEqual(2, Scene);
        Do("wait 0.3");
        Assert.Equal(2, Scene);
    }

    /// <summary>The volume of the scene's background music.</summary>
    public static float MusicVolume => UnityEngine.GameObject.Find("Music").GetComponent<UnityEngine.AudioSource>().volume;

    public static int Scene => UnityEngine.SceneManagement.SceneManager.GetActiveScene().buildIndex;
}
