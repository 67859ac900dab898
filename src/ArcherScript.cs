/*
 * Fires an arrow prefab from the tower toward the target that TowerBase.Attack picks, at most once
 * per ShotCoolDown seconds, giving each arrow its speed and a unit direction.
 */
using UnityEngine;

public class ArcherScript : TowerBase
{
    public GameObject arrowPrefab;
    public float arrowSpeed;

    public float ShotCoolDown;

    /// <summary>
    /// Grows only on frames where AttackInternal runs, so time with no target does not count toward
    /// the next shot; starting at 0, the first shot waits a full cooldown.
    /// </summary>
    private float lastShotDelta = 0f;
    protected override Collider2D DragDropCollider =>
        GetComponent<PolygonCollider2D>();

    public override void ApplySpeedBuff(int multiplier)
    {
        // With multiplier 1, speed rises by 20 and the cooldown drops by 0.1 seconds.
        arrowSpeed += multiplier * 20;
        ShotCoolDown -= multiplier * .1f;
    }

    protected override void AttackInternal(Transform bulletParent, GameObject at)
    {
        lastShotDelta += Time.deltaTime;
        if (lastShotDelta < ShotCoolDown)
        {
            return;
        }

        // SHOOT ARROW
        GameObject arrow = Instantiate(arrowPrefab);
        arrow.transform.position = transform.position;
        arrow.transform.parent = bulletParent;
        arrow.GetComponent<ArrowScript>().speed = arrowSpeed;
        arrow.GetComponent<ArrowScript>().direction = (at.transform.position - transform.position).normalized;
        
        lastShotDelta = 0f;
    }

    protected override SpriteRenderer[] GetSpriteRenderer() =>
        new[] { GetComponent<SpriteRenderer>() };
}
