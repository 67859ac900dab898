/*
 * Runs one tower-defence round as a state machine driven from Update, with stepDuration timing the
 * current state. It fades in from black, slides the towers in at shuffled positions and gives the
 * player TimeForPlacement seconds to drag them onto spots. After a pause it spawns fifteen enemies
 * while every tower attacks each frame. The round is won when all enemies have spawned and none
 * remain under EnemyParent, and lost when an enemy calls Killed. Either way it pauses, shows the
 * result, fades to black and loads scene 2.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using DG.Tweening;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.Splines;
using UnityEngine.UI;

public class TDMaster : MonoBehaviour
{
    public enum eTDMasterState { FADE_IN = 1, TOWER_FADE_IN, TOWER_PLACE, FREEZE1, COMBAT, FREEZE2, FADEOUT }
    #region Cons
    /// <summary>
    /// Seconds between enemy spawns; ReadBuffsDebuffs overwrites it in Start.
    /// </summary>
    private float EnemySpawnRate = .7f;

    private static readonly float TimeForPlacement = 5f;
    private static readonly int SpawnEnemyCount = 15;
    #endregion
    #region Vars

    public GameObject AllBackgrounds;
    public GameObject AllSpots;
    public GameObject AllPaths;

    /// <summary>
    /// Index of the active level; EnemyScript uses it to pick the spline it walks.
    /// </summary>
    public int CurrentSplineIndex = 0;
    
    public Image GameOverImage;

    public TextMeshProUGUI GameOverStuff;

    public TextMeshProUGUI YouLost;
    public TextMeshProUGUI YouWon;

    public TowerBase[] Towers;

    public Image ScreenTransitionImage;

    private float stepDuration = 0f;
    public eTDMasterState state = eTDMasterState.FADE_IN;

    public RectTransform progressBar;
    public RectTransform progressBarBg;

    /// <summary>
    /// Previous frame's stepDuration % EnemySpawnRate; a drop in this value marks the start of a
    /// new spawn interval.
    /// </summary>
    private float lastModuloResult = 0f;
    private int alreadySpawnedCount = 0;


    public GameObject EnemyPrefab;
    public Transform EnemyParent;
    #endregion

    #region OnLoadStuff
    private void ReadBuffsDebuffs()
    {
        foreach (TowerBase t in Towers)
        {
            // The buff state's integer value is the multiplier for every tower.
            t.ApplySpeedBuff((int)SceneSharedData.SpeedBuff);
        }

        // With a TimeBuff integer value of 1, the interval becomes 0.7 + 0.3 = 1.0 seconds.
        EnemySpawnRate = .7f + ((int)SceneSharedData.TimeBuff * .3f);
    }
    #endregion

    private bool killedAlready;
    public void Killed()
    {
        // Several enemies can reach the end, and each calls this every frame; only the first call
        // sets the result and state.
        if (killedAlready) return;

        killedAlready = true;

        SceneSharedData.LastMinigameResult = eMinigamePlayed.LOST;

        stepDuration = 0;
        state = eTDMasterState.FREEZE2;
    }

    private void DisableAllChildren()
    {
        for (int i = 0; i < AllBackgrounds.transform.childCount; i++)
        {
            AllBackgrounds.transform.GetChild(i).gameObject.SetActive(false);
        }

        for (int i = 0; i < AllSpots.transform.childCount; i++)
        {
            AllSpots.transform.GetChild(i).gameObject.SetActive(false);
        }
    }

    private void EnableLevel(int index)
    {
        AllBackgrounds.transform.GetChild(index).gameObject.SetActive(true);
        AllSpots.transform.GetChild(index).gameObject.SetActive(true);

        CurrentSplineIndex = index;
    }
    
    // Start is called before the first frame update
    void Start()
    {
        ReadBuffsDebuffs();

        DisableAllChildren();

        // Only the chosen level's background and spot group are active, because all of them were
        // disabled just before.
        EnableLevel(SceneSharedData.GetNextUnplayedTDLevelIndex());

        stepDuration = 0;
        state = eTDMasterState.FADE_IN;

        // Starts fully black so that FADE_IN can bring the alpha down to 0.
        ScreenTransitionImage.color = new Color(0, 0, 0, 1);
        foreach (TowerBase t in Towers)
        {
            t.ToggleRangeHintFast(false);
        }
    }

    private void ShuffleTowers()
    {
        List<Vector3> towerPositions = Towers.Select(t => t.transform.position).ToList();
        // Towers swap starting positions among themselves, and DefaultPosition follows, so a
        // dropped tower returns to its new place.
        towerPositions.Shuffle(SceneSharedData.Rand);

        for (int i = 0; i < Towers.Length; i++)
        {
            Towers[i].transform.position = towerPositions[i];
            Towers[i].DefaultPosition = towerPositions[i];
        }
    }

    private void SpawnEnemy()
    {
        GameObject enemy = Instantiate(EnemyPrefab);
        enemy.transform.parent = EnemyParent;
        enemy.GetComponent<EnemyScript>().master = this;
    }

    // Update is called once per frame
    void Update()
    {
        stepDuration += Time.deltaTime;

        switch (state)
        {
            case eTDMasterState.FADE_IN:
                // Alpha goes from 1 at 0 seconds to 0 at the fade duration; at 0.25 of 0.5 seconds
                // it is 0.5.
                ScreenTransitionImage.color = new Color(0, 0, 0, MyMath.Map(stepDuration, 0, SceneSharedData.ScreenTransitionFadeDuration, 1, 0));

                if (stepDuration >= SceneSharedData.ScreenTransitionFadeDuration)
                {
                    stepDuration = 0;
                    state = eTDMasterState.TOWER_FADE_IN;
                    // ShuffleTowers runs before FadeIn so the slide starts from the shuffled
                    // positions.
                    ShuffleTowers();
                    foreach (TowerBase t in Towers)
                    {
                        t.FadeIn();
                    }
                }
                break;

            case eTDMasterState.TOWER_FADE_IN:

                // One second matches the length of each tower's FadeIn move.
                if (stepDuration >= 1)
                {
                    state = eTDMasterState.TOWER_PLACE;
                    stepDuration = 0;

                    // The progress bar shrinks to zero width over the placement time as a
                    // countdown.
                    progressBar.DOScaleX(0, TimeForPlacement);
                }

                break;

            case eTDMasterState.TOWER_PLACE:

                foreach (TowerBase t in Towers)
                {
                    t.DragDrop();
                }

                if (stepDuration >= TimeForPlacement)
                {
                    foreach (TowerBase t in Towers)
                    {
                        // Ends any drag in progress and fades out towers that were left off a
                        // spot.
                        t.EndDragPhase();
                    }
                    state = eTDMasterState.FREEZE1;
                    stepDuration = 0;

                    progressBarBg.DOScaleY(0, 1f);
                }

                break;

            case eTDMasterState.FREEZE1:

                if (stepDuration >= 1)
                {
                    stepDuration = 0;
                    state = eTDMasterState.COMBAT;
                }

                break;

            case eTDMasterState.COMBAT:

                // Example with a 0.7 second rate: stepDuration 0.69 gives 0.69, and a next frame
                // at 0.71 gives 0.01, which is lower than the last value, so one enemy spawns. At
                // most one enemy spawns per frame.
                float moduloResult = stepDuration % EnemySpawnRate;
                if (moduloResult < lastModuloResult && alreadySpawnedCount < SpawnEnemyCount)
                {
                    SpawnEnemy();
                    alreadySpawnedCount++;
                }

                foreach (TowerBase t in Towers)
                {
                    t.Attack();
                }
                
                lastModuloResult = moduloResult;
                // Dead enemies destroy themselves, so an empty EnemyParent after the last spawn
                // means every enemy was killed.
                if (alreadySpawnedCount >= SpawnEnemyCount && EnemyParent.childCount == 0)
                {
                    SceneSharedData.LastMinigameResult = eMinigamePlayed.WON;

                    stepDuration = 0;
                    state = eTDMasterState.FREEZE2;
                }

                break;

            case eTDMasterState.FREEZE2:

                if (stepDuration >= 1)
                {
                    stepDuration = 0;
                    state = eTDMasterState.FADEOUT;
                }

                break;

            case eTDMasterState.FADEOUT:
                // Runs each frame while in FADEOUT; FinishGame starts the ending only once.
                FinishGame();
                break;

        }
        
    }

    private bool finishedAlready;
    private void FinishGame()
    {
        if (finishedAlready) return;

        finishedAlready = true;

        bgMusic.DOFade(0, 2f);
        StartCoroutine(ShowResultAndReturn());
    }

    public AudioSource bgMusic;

    private IEnumerator ShowResultAndReturn()
    {
        // Waiting zero seconds defers the result display to a later frame.
        yield return new WaitForSeconds(0f);

        GameOverImage.DOFade(0.8f, SceneSharedData.GameOverFadeDuration);
        GameOverStuff.DOFade(1f, SceneSharedData.GameOverFadeDuration);

        // Killed sets LOST and the end of COMBAT sets WON, so the text shown follows whichever
        // happened.
        if (SceneSharedData.LastMinigameResult == eMinigamePlayed.WON)
        {
            YouWon.DOFade(1, SceneSharedData.GameOverFadeDuration);
        }
        else
        {
            YouLost.DOFade(1, SceneSharedData.GameOverFadeDuration);
        }

        yield return new WaitForSeconds(2f);

        ScreenTransitionImage.DOFade(1, SceneSharedData.ScreenTransitionFadeDuration);

        yield return new WaitForSeconds(SceneSharedData.ScreenTransitionFadeDuration);

        SceneManager.LoadScene(2);
    }
}
