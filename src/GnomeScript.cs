/*
 * Throws the bullet prefab toward where the target stands and passes itself to the projectile,
 * which clears canShoot to block further throws until it returns.
 */
using UnityEngine;

public class GnomeScript : TowerBase
{
    public bool canShoot = true;

    public GameObject bulletPrefab;

    public float BulletTimeToFly = .1f;
    protected override Collider2D DragDropCollider =>
        GetComponent<PolygonCollider2D>();

    protected override SpriteRenderer[] GetSpriteRenderer() => new[] { GetComponent<SpriteRenderer>() };

    public override void ApplySpeedBuff(int multiplier)
    {
        // With multiplier 1, each flight leg shortens from 0.1 to 0.05 seconds.
        BulletTimeToFly -= multiplier * .05f;
    }

    protected override void AttackInternal(Transform bulletParent, GameObject at)
    {
        if (!canShoot)
        {
            return;
        }

        GameObject hat = Instantiate(bulletPrefab);

        hat.transform.parent = bulletParent;
        hat.transform.position = transform.position;

        // The target position is copied once, so the projectile flies to where the enemy was.
        hat.GetComponent<KloboukScript>().desPosition = at.transform.position;
        hat.GetComponent<KloboukScript>().gnomeScript = this;
        hat.GetComponent<KloboukScript>().timeToFly = BulletTimeToFly;
    }
}
