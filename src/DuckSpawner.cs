/*
 * Spawns the round's ducks at random x positions between two marker points, at the left marker's
 * height, with random gaps between spawns. The total comes from the player's duck count. Two
 * counters are kept, and ducks read them when they leave view to decide whether the round has
 * ended.
 */
using UnityEngine;

public class DuckSpawner : MonoBehaviour
{
    [SerializeField]
    private GameObject leftPoint;

    [SerializeField]
    private GameObject rightPoint;

    [SerializeField]
    private GameObject duck;

    public int remainingDucks;
    /// <summary>
    /// Ducks spawned that have not yet left the view or been removed.
    /// </summary>
    public int ducksInView;

    private float nextSpawnTime;
    private float maxSpawningTime = 3.5f, minSpawningTime = 0.5f;

    public GameObject player;
    private PlayerScript playerScript;

    private float firstTimeSpawningDelay = 2.0f;


    // Start is called before the first frame update
    void Start()
    {
        nextSpawnTime = Time.time + firstTimeSpawningDelay;

        playerScript = player.GetComponent<PlayerScript>();
        // Read in Start, after PlayerScript.Awake has set howManyDucks at random, since Awake runs
        // before any Start in the scene.
        remainingDucks = playerScript.howManyDucks;
    }

    // Update is called once per frame
    void Update()
    {
        if(Time.time > nextSpawnTime)
        {
            if (remainingDucks > 0)
            {
                // The first spawn waits 2 seconds; later gaps are drawn between 0.5 and 3.5
                // seconds.
                nextSpawnTime = Time.time + Random.Range(minSpawningTime, maxSpawningTime);

                float xCoordinateToSpawnAt = Random.Range(leftPoint.transform.position.x, rightPoint.transform.position.x);
                spawnDuckAt(new Vector3(xCoordinateToSpawnAt, leftPoint.transform.position.y, leftPoint.transform.position.z));
            }
        }
    }


    private void spawnDuckAt(Vector3 position)
    {
        // Counters change only when a duck is actually created.
        if (duck != null)
        {
             GameObject newDuck = GameObject.Instantiate(duck);
             newDuck.transform.position = position;
             remainingDucks--;
             ducksInView++;
        }
    }
}
