using UnityEngine;

/// <summary>
/// Moves a duck diagonally upward each physics step until it is shot or leaves the screen.
/// </summary>
public class DuckScript : MonoBehaviour
{
    public bool hasBeenShot;

    private float xVel = 0.1f, xMaxVel = 0.05f, xMinVel = 0.03f;
    private float yVel = 0.1f, yMaxVel = 0.125f, yMinVel = 0.075f, buffingDelta = 0.025f;
    public bool canMove = true;
    private bool isOnTheLeft = true;

    private SpriteRenderer spriteRenderer;
    private Animator animator;

    private GameObject spawner;
    private DuckSpawner spawnerScript;

    private GameObject player;
    private PlayerScript playerScript;

    public AudioSource flapSound;

    // Start is called before the first frame update
    void Start()
    {
        // Scales the speed bonus by the buff level before it is applied to the vertical velocity
        // below.
        buffingDelta *= (int)SceneSharedData.SpeedBuff;


        spriteRenderer = GetComponent<SpriteRenderer>();
        animator = GetComponent<Animator>();

        spawner = GameObject.Find("DuckSpawner");
        spawnerScript = spawner.GetComponent<DuckSpawner>();

        player = GameObject.Find("Player");
        playerScript = player.GetComponent<PlayerScript>();


        // Ducks spawned right of x = 0 fly leftward and face left.
        if (transform.position.x > 0)
        {
            isOnTheLeft = false;
            spriteRenderer.flipX = true;
        }

        xVel = Random.Range(xMinVel, xMaxVel);
        // The buffed delta is subtracted, so a higher SpeedBuff lowers the vertical speed; e.g.
        // level 2 gives 0.05 off a 0.075 to 0.125 range.
        yVel = Random.Range(yMinVel, yMaxVel) - buffingDelta;
    }

    // Update is called once per frame
    void Update()
    {
        if(playerScript.gameFinished)
        {
            flapSound.Stop();
        }
    }

    void FixedUpdate()
    {
        if (playerScript.gameFinished)
            animator.speed = 0;


        // Position changes in fixed steps, so the speed is per physics tick, not per second.
        if(canMove && !playerScript.gameFinished)
            transform.position = new Vector3(isOnTheLeft ? transform.position.x + xVel : transform.position.x - xVel, transform.position.y + yVel, transform.position.z);
    }

    public void Die()
    {
        animator.SetBool("ShouldDie", true);
    }

    void OnBecameInvisible()
    {
        // The last duck to leave the view ends the round: none is left to spawn and no other duck
        // is still in view. A round already over is not ended again.
        spawnerScript.ducksInView--;
        if(spawnerScript.remainingDucks == 0 && spawnerScript.ducksInView == 0 && !playerScript.gameFinished)
        {
            playerScript.lastDuckFlownAway.Invoke();
        }

        Destroy(gameObject);
    }

    public void playFlap()
    {
        if(!playerScript.gameFinished)
           flapSound.Play();
    }
}
