/*
 * Mirrors round state into the HUD every frame: the score against the target, the ducks still to
 * spawn, and the shot icons.
 */
using UnityEngine;

using TMPro;

public class UIScript : MonoBehaviour
{

    [SerializeField]
    private GameObject[] shots;

    [SerializeField]
    private TextMeshProUGUI scoreText;
    [SerializeField]
    private TextMeshProUGUI remainingDucksText;

    [SerializeField]
    private GameObject player;
    private PlayerScript playerScript;


    [SerializeField]
    private GameObject duckSpawner;
    private DuckSpawner duckSpawnerScript;


    // Start is called before the first frame update
    void Start()
    {
        playerScript = player.GetComponent<PlayerScript>();
        duckSpawnerScript = duckSpawner.GetComponent<DuckSpawner>();
    }

    // Update is called once per frame
    void Update()
    {
        scoreText.text = playerScript.score.ToString() + "/" + playerScript.neededScore.ToString();
        remainingDucksText.text = duckSpawnerScript.remainingDucks.ToString();

        UpdateShots();
    }

    void UpdateShots()
    {
        // All icons are reset first, then one is turned off per available shot, counting down from
        // index 2.
        foreach (var shot in shots)
        {
            shot.SetActive(true);
        }

        for(int i = 0; i < playerScript.availableShots; i++)
        {
            // With 3 shots, icons 2, 1 and 0 are hidden; with 1 shot, only icon 2. Index 2 - i
            // requires at least three icons and no more than three available shots.
            shots[(2-i)].SetActive(false);
        }
    }
}
