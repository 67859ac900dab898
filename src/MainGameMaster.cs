/// <summary>
/// Names the main scene's phases in declared order, and three named boss rounds.
/// </summary>
public enum eMainScenePhase
{
    FADE_IN,
    DAMAGE_DEAL,
    GAMEOVER_WIN,
    GAMEOVER_LOST,
    CARD_DRAW,
    PLAYER_BUFF,
    ENEMY_DIALOG,
    ENEMY_DEBUFF,
    PLAYER_DIMENSION,
    FADE_OUT
}

public enum eBossRound
{
    Alan,
    Bob,
    Ctirad
}
