/// <summary>
/// Buff state is signed: debuffed -1, none 0, buffed 1.
/// </summary>
public enum eBuffState
{
    DEBUFFED = -1,
    NONE = 0,
    BUFFED = 1
}
public enum eBuffType
{
    TIME,
    DAMAGE,
    SPEED
}
