/*
 * A hand card that, when played, adds one level of its buff type to the shared scene state. It
 * then animates to the screen centre, fades out and destroys itself. The hand is locked during
 * this, and BuffPlayed is flagged only once the card is gone.
 */
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class BuffCard : CardBase
{
    public eBuffType Type;


    protected override IEnumerator DoAnim()
    {
        Script.LockHand = true;
        transform.DOMove(new Vector3(0f, 0f, -1f), 1.0f);
        transform.DOScale(1.3f, 1);

        yield return new WaitForSeconds(1);

        GetComponent<SpriteRenderer>().DOFade(0, 0.5f);

        yield return new WaitForSeconds(.5f);

        Destroy(gameObject);
        // Destroy takes effect at the end of the frame, so this line still runs after it.
        Script.BuffPlayed = true;
    }

    protected override void DoEffect()
    {
        base.DoEffect();

        switch(Type)
        {
            case eBuffType.TIME:
                // Raises the buff state by one; nothing bounds it, so repeated buffs can exceed the
                // defined enum values.
                SceneSharedData.TimeBuff++;
                break;
            case eBuffType.DAMAGE:
                SceneSharedData.DamageBuff++;
                break;
            case eBuffType.SPEED:
                SceneSharedData.SpeedBuff++;
                break;
            default:
                break;
        }
    }
}
