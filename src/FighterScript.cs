/*
 * Spins a sword anchor around the z axis on every attack frame; the target is ignored.
 */
using UnityEngine;

public class FighterScript : TowerBase
{
    public float rotationSpeed;
    public Transform SwordAnchor;
    public SpriteRenderer[] Sprites;

    public AudioSource swooshSound;
    protected override Collider2D DragDropCollider =>
        GetComponent<PolygonCollider2D>();

    public override void ApplySpeedBuff(int multiplier)
    {
        // Each multiplier step adds one full turn per second.
        rotationSpeed += multiplier * 360f;
    }

    protected override void AttackInternal(Transform bulletParent, GameObject at)
    {
        SwordAnchor.eulerAngles = new Vector3(0, 0, SwordAnchor.eulerAngles.z + (rotationSpeed * Time.deltaTime));
    }

    protected override SpriteRenderer[] GetSpriteRenderer() => Sprites;
}
