/// <summary>
/// Byte-sized minigame result; the default value 0 means unplayed.
/// </summary>
public enum eMinigamePlayed : byte
{
    UNPLAYED,
    WON,
    LOST
}
