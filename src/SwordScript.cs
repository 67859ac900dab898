/*
 * Sword hitbox that switches off its collider after a hit and switches it back on once cooldown
 * seconds have passed.
 */
using UnityEngine;

public class SwordScript : MonoBehaviour, IBulletBase
{
    private bool swordEnabled = true;

    public float cooldown;
    private float currentCooldown;
    private void Update()
    {
        // The timer runs even while the sword is enabled; BulletHit resets it to zero.
        currentCooldown += Time.deltaTime;

        if (!swordEnabled)
        {
            if (currentCooldown >= cooldown)
            {
                GetComponent<Collider2D>().enabled = true;
                swordEnabled = true;
            }
        }
    }

    public void BulletHit()
    {
        GetComponent<Collider2D>().enabled = false;
        swordEnabled = false;
        currentCooldown = 0;
    }
}
