/*
 * Base class for draggable towers. During placement TDMaster calls DragDrop each frame: hovering
 * shows the range hint, a click starts a drag that follows the mouse, and on release the tower
 * snaps to OnDropSnap or returns to DefaultPosition. EndDragPhase disables towers left off a spot.
 * In combat, layer 8 trigger events fill enemiesToShootAt, and Attack aims at the enemy farthest
 * along its path and passes it to the subclass's AttackInternal.
 */
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

public abstract class TowerBase : MonoBehaviour
{
    public TDMaster master;
    public Vector3 DefaultPosition;
    public float DragSpeed;

    private bool dragged = false;
    
    /// <summary>
    /// Set by a spot when the tower's polygon collider enters it and cleared when the collider
    /// leaves; null means the tower is not over a spot.
    /// </summary>
    public Vector3? OnDropSnap;
    public List<GameObject> enemiesToShootAt;
    public SpriteRenderer RangeHintRenderer;
    public float AttackCooldown;
    private bool rangeHintToggled = false;

    public Transform BulletParent;

    public abstract void ApplySpeedBuff(int multiplier);

    protected abstract Collider2D DragDropCollider { get; }
    protected abstract SpriteRenderer[] GetSpriteRenderer();
    protected abstract void AttackInternal(Transform bulletParent, GameObject at);
    
    public void ToggleRangeHintFast(bool visible)
    {
        // A zero-second tween applies the alpha at once; 0.6 is the visible alpha.
        RangeHintRenderer.DOFade(visible ? .6f : 0f, 0f);
        rangeHintToggled = visible;
    }
    public void ToggleRangeHint(bool visible)
    {
        RangeHintRenderer.DOFade(visible ? .6f : 0f, .5f);
        rangeHintToggled = visible;
    }


    public void FadeIn()
    {
        // Sets DefaultPosition's y to the row the tower slides to and keeps its x and z.
        DefaultPosition.y = -4.3f;
        transform.DOMoveY(-4.3f, 1f).SetEase(Ease.OutCubic);
    }

    /// <summary>
    /// 1) Drops the tower if dragged
    /// 2) Disables the Range Hint
    /// 3) Fades out tower if tower is not on spot
    /// </summary>
    public void EndDragPhase()
    {
        if (dragged)
        {
            DropTower();
        }
        ToggleRangeHint(false);
        if(OnDropSnap == null)
        {
            foreach (Collider2D collider in GetComponents<Collider2D>())
            {
                collider.enabled = false;
            }
            foreach (SpriteRenderer s in GetSpriteRenderer())
            {
                s.DOFade(0, .7f);
            }
        }
        
    }

    private void DropTower()
    {
        // A tower over a spot snaps there in 0.1 seconds; otherwise it glides back to
        // DefaultPosition and hides its range hint.
        if(OnDropSnap != null)
        {
            transform.DOMove(OnDropSnap.Value, .1f); 
        } else
        {
            transform.DOMove(DefaultPosition, .3f);
            ToggleRangeHint(false);
            print(DefaultPosition);
        }
        dragged = false;
    }

    private Quaternion GetRotationToEnemy(GameObject enemy)
    {
        Vector3 toTarget = enemy.transform.position - transform.position;
        return Quaternion.FromToRotation(new(1, 0, 0), toTarget);
    }
    
    public void Attack()
    {
        if (enemiesToShootAt.Count == 0)
        {
            return;
        }
        // Picks the enemy with the largest t, which is the one farthest along its path. maxT
        // starts at 0 and ties keep the earlier entry, so index 0 is chosen when no enemy has
        // moved.
        int idx = 0;
        float maxT = 0f;
        for(int i = 0; i < enemiesToShootAt.Count; i++)
        {
            float t = enemiesToShootAt[i].GetComponent<EnemyScript>().t;
            if(maxT < t)
            {
                idx = i;
                maxT = t;
            }
        }

        transform.rotation = GetRotationToEnemy(enemiesToShootAt[idx]);

        AttackInternal(BulletParent, enemiesToShootAt[idx]);
    }
    
    public void DragDrop()
    {
        if (master.state != TDMaster.eTDMasterState.TOWER_PLACE)
        {
            return;
        }

        if (!dragged)
        {
            // A RaycastAll with a zero direction acts as a point test under the mouse.
            RaycastHit2D[] rays = Physics2D.RaycastAll(Camera.main.ScreenToWorldPoint(Input.mousePosition), Vector2.zero);

            foreach (RaycastHit2D ray in rays)
            {
                if (ray.collider == DragDropCollider && ray.collider.GetType() == DragDropCollider.GetType())
                {
                    if (!rangeHintToggled)
                    {
                        ToggleRangeHint(true);
                    }

                    // While hovering without a fresh left click, the return ends the loop, so
                    // later hits cannot hide the hint again this frame.
                    if (!Input.GetMouseButtonDown(0))
                    {
                        return;
                    }
                    dragged = true;
                }
                else
                {
                    if (rangeHintToggled)
                    {
                        ToggleRangeHint(false);
                    }
                }
            }

            // Over empty space nothing is hit, so the loop above cannot hide the hint.
            if (rays.Length == 0 && rangeHintToggled)
            {
                ToggleRangeHint(false);
            }
        }
        else
        {
            // Moves a DragSpeed * deltaTime fraction of the way to the mouse each frame; Lerp caps
            // this at the full distance, and z stays unchanged.
            transform.position = MyMath.LerpVWithoutZ
                (
                    transform.position,
                    Camera.main.ScreenToWorldPoint(Input.mousePosition),
                    DragSpeed * Time.deltaTime
                );

            // Holding the button keeps the drag, and the first frame without it drops the tower.
            if (Input.GetMouseButton(0))
            {
                return;
            }
            DropTower();
        }
    }


    private void OnTriggerEnter2D(Collider2D collision)
    {
        // Enemies that enter before COMBAT are not added, and exits outside COMBAT are not
        // removed.
        if (master.state != TDMaster.eTDMasterState.COMBAT)
        {
            return;
        }

        // Only layer 8 objects are tracked, and each needs an EnemyScript for Attack to read.
        if (collision.gameObject.layer != 8)
        {
            return;
        }

        enemiesToShootAt.Add(collision.gameObject);
    }
    private void OnTriggerExit2D(Collider2D collision)
    {
        if (master.state != TDMaster.eTDMasterState.COMBAT)
        {
            return;
        }

        if (collision.gameObject.layer != 8)
        {
            return;
        }

        enemiesToShootAt.Remove(collision.gameObject);
    }
}
