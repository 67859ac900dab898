public class SpawnInfo
{
    /// <summary>
    /// Seconds until the next wave, counted after a group has spawned.
    /// </summary>
    public float Time; // Time until next wave, Time after group of enemies is spawned
}
