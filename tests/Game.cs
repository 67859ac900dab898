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

    public static int Scene => UnityEngine.SceneManagement.SceneManager.GetActiveScene().buildIndex;
}
