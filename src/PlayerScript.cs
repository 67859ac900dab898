/*
 * Runs a duck-shooting round. Awake picks a random duck count and number of allowed misses, Start
 * derives the target score, and each left click spends a shot and raycasts for a duck. A hit
 * refunds the shot, adds score and kills the duck, so the round ends early only when shots run
 * out. Otherwise it ends when the last duck leaves view and the score is compared with the target.
 * The ending stores won or lost in shared data, shows the result overlay and loads scene 2.
 */
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;

using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class PlayerScript : MonoBehaviour
{
    public int availableShots = 3;

    public int score;
    public int neededScore;
    private int shotDucks;
    private int scorePerDuck = 400;

    public int howManyDucks = 15;
    private int howManyDucksCanSurvive = 2;

    [SerializeField] private Image FadeImage;


    public bool gameFinished;

    public UnityEngine.Events.UnityEvent lastDuckFlownAway;


    public Image GameOverImage;
    public TMPro.TextMeshProUGUI GameOverStuff;
    public TMPro.TextMeshProUGUI YouLost;
    public TMPro.TextMeshProUGUI YouWon;
    public bool finishedSuccessfully;


    public AudioSource shootSound;
    public AudioSource boomSound;
    public AudioSource backGround;

    private void Awake()
    {
        // System.Random.Next excludes its upper bound, so a round has 8 to 12 ducks and allows 0
        // to 3 survivors.
        howManyDucks = SceneSharedData.Rand.Next(8, 13);
        howManyDucksCanSurvive = SceneSharedData.Rand.Next(0, 4);
    }

    // Start is called before the first frame update
    void Start()
    {
        FadeImage.DOFade(0, SceneSharedData.ScreenTransitionFadeDuration);

        // Inspector listeners are replaced by this fresh event, whose only listener is
        // LastFlownAway.
        lastDuckFlownAway = new UnityEngine.Events.UnityEvent();
        lastDuckFlownAway.AddListener(LastFlownAway);



        // For example, 10 ducks with 2 allowed to survive need 8 × 400 = 3200 points.
        neededScore = (howManyDucks - howManyDucksCanSurvive) * scorePerDuck;
    }

    // Update is called once per frame
    void Update()
    {
        if (Input.GetMouseButtonDown(0))
        {

            if (availableShots > 0 && !gameFinished)
            {
                availableShots--;

                shootSound.Play();

                RaycastHit2D hitInfo = Physics2D.GetRayIntersection(Camera.main.ScreenPointToRay(Input.mousePosition));
                if (hitInfo && hitInfo.collider.gameObject.tag == "Duck")
                {
                    DuckScript duckScript = hitInfo.collider.gameObject.GetComponent<DuckScript>();
                    // hasBeenShot stops a second click on a dying duck from scoring again.
                    if (duckScript != null && !duckScript.hasBeenShot)
                    {
                        availableShots++;
                        score += scorePerDuck;
                        shotDucks++;

                        boomSound.Play();

                        duckScript.canMove = false;
                        duckScript.hasBeenShot = true;
                        duckScript.Die();
                    }
                }

                // Reached only after a miss, since a hit restores the spent shot.
                if(availableShots <= 0)
                {
                    finishedSuccessfully = false;
                    FinishGame();
                }
            }
        }
    }

    void FinishGame()
    {
        gameFinished = true;

        backGround.DOFade(0, 2.0f);

        // A win waits one second before the overlay appears; a loss shows it at once.
        StartCoroutine(WaitFor(finishedSuccessfully ? 1 : 0));
    }




    void LastFlownAway()
    {
        finishedSuccessfully = score >= neededScore;
        FinishGame();
    }



    IEnumerator WaitFor(float seconds)
    {
        yield return new WaitForSeconds(seconds);

        GameOverImage.DOFade(0.8f, SceneSharedData.GameOverFadeDuration);
        GameOverStuff.DOFade(1, SceneSharedData.GameOverFadeDuration);

        if (finishedSuccessfully)
            YouWon.DOFade(1, SceneSharedData.GameOverFadeDuration);
        else
            YouLost.DOFade(1, SceneSharedData.GameOverFadeDuration);





        SceneSharedData.LastMinigameResult = finishedSuccessfully ? eMinigamePlayed.WON : eMinigamePlayed.LOST;

        yield return new WaitForSeconds(2);

        FadeImage.DOFade(1, SceneSharedData.ScreenTransitionFadeDuration);

        yield return new WaitForSeconds(SceneSharedData.ScreenTransitionFadeDuration);

        SceneManager.LoadScene(2);
    }

    
}
