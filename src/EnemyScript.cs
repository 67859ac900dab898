/*
 * Moves an enemy along the active level's spline in TDMaster.AllPaths over
 * EnemyWalkthroughDuration seconds, turning it to face its direction of travel. Each hit from a
 * layer 9 object removes one of ten lives. At zero lives the collider is switched off and the
 * enemy shrinks and fades for half a second before it is destroyed. Reaching the end of the path
 * calls TDMaster.Killed.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class EnemyScript : MonoBehaviour
{
    public TDMaster master;

    /// <summary>
    /// Elapsed walk time; TowerBase.Attack reads it to target the enemy farthest along the path.
    /// </summary>
    public float t;

    private Vector3 lastPosition;

    private CircleCollider2D circleCollider;

    private SpriteRenderer spriteRenderer;

    private bool hasDied = false;

    public float EnemyWalkthroughDuration = 8f;

    private int lifeCount = 10;

    private AudioSource audioSource;

    // Start is called before the first frame update
    void Start()
    {
        audioSource = GetComponent<AudioSource>();
        circleCollider = GetComponent<CircleCollider2D>();
        spriteRenderer = GetComponent<SpriteRenderer>();

        transform.position = master.AllPaths.GetWorldPositionFromSpline(master.CurrentSplineIndex, 0);
    }

    // Update is called once per frame
    void Update()
    {
        // hasDied makes Die run once, and the enemy keeps walking during its death animation.
        if (lifeCount <= 0 && !hasDied)
        {
            hasDied = true;
            Die();
        }

        t += Time.deltaTime;

        // Killed is called again on every later frame, and TDMaster ignores the repeats.
        if (t >= EnemyWalkthroughDuration)
            master.Killed();


        transform.position = master.AllPaths.GetWorldPositionFromSpline(master.CurrentSplineIndex, t / EnemyWalkthroughDuration);

        transform.rotation = Quaternion.FromToRotation(new Vector3(-1, 1, 0), lastPosition - transform.position);

        lastPosition = transform.position;
    }


    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.gameObject.layer != 9) return;

        lifeCount--;
        collision.GetComponent<IBulletBase>().BulletHit();
    }

    
    private void Die()
    {
        circleCollider.enabled = false;
            
        StartCoroutine(DeathCoroutine());
    }

    private IEnumerator DeathCoroutine()
    {
        audioSource.Play();
        transform.DOScale(0, .5f);
        spriteRenderer.DOFade(0, .5f);
        yield return new WaitForSeconds(0.5f);
        Destroy(gameObject);
    }
}
