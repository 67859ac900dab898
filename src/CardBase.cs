/*
 * Base class for playable hand cards. Pointer input is ignored while the hand is locked or when
 * the scene phase does not match the card's kind. Hover lifts the card, and a press runs DoEffect,
 * hides the other cards and starts the subclass animation. DoEffect plays the card sound and
 * removes the matching entry from SceneSharedData.CardsInHand: a dimension card matches by scene
 * index and damage, a buff card by type. If no entry matches, it throws.
 */
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;

using UnityEngine;
using UnityEngine.EventSystems;

public abstract class CardBase : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler, IPointerDownHandler
{
    public MainSceneScript Script;


    protected abstract IEnumerator DoAnim();

    /// <summary>
    /// Prints both values and reports whether they are equal; it is used in the dimension match so
    /// the compared values appear in the log.
    /// </summary>
    bool testprint(int i1, int i2)
    {
        print(i1);
        print(i2);

        return i1 == i2;
    }

    protected virtual void DoEffect()
    {
        Script.cardPlay.Play();

        for (int i = 0; i < SceneSharedData.CardsInHand.Count; i++)
        {
            var handCard = SceneSharedData.CardsInHand[i];

            // Dimension cards skip entries with Damage -1, and buff cards skip entries with
            // non-negative Damage, so each kind only compares against its own entries.
            if (this is DimensionCard && handCard.Damage == -1)
                continue;
            if (this is BuffCard && handCard.Damage >= 0)
                continue;

            var prefabCard = handCard.Prefab.GetComponent<CardBase>();

            if ((this is DimensionCard && 
                testprint((prefabCard as DimensionCard).SceneIndex, (this as DimensionCard).SceneIndex) && 
                testprint(handCard.Damage, (this as DimensionCard).Damage)) 

                || (
                this is BuffCard &&
                (prefabCard as BuffCard).Type == (this as BuffCard).Type)
                )
            {
                print("removing");
                // Only the first match is removed, so with duplicates one copy goes per play.
                // Returning at once also avoids the index shift that RemoveAt causes.
                SceneSharedData.CardsInHand.RemoveAt(i);
                return;
            }
        }

        throw new System.Exception("Couldn't find the card.");
    }

    public void OnPointerDown(PointerEventData eventData)
    {
        if (Script.LockHand || (this is DimensionCard && Script.currentPhase != eMainScenePhase.PLAYER_DIMENSION) || (this is BuffCard && Script.currentPhase != eMainScenePhase.PLAYER_BUFF))
            return;

        DoEffect();
        Script.HideCardsExceptFor(transform);
        StartCoroutine(DoAnim());
    }

    public void OnPointerEnter(PointerEventData eventData)
    {
        if (Script.LockHand || (this is DimensionCard && Script.currentPhase != eMainScenePhase.PLAYER_DIMENSION) || (this is BuffCard && Script.currentPhase != eMainScenePhase.PLAYER_BUFF))
            return;

        transform.DOMoveY(Script.CardAfterYPosition + .5f, .5f);
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        if (Script.LockHand || (this is DimensionCard && Script.currentPhase != eMainScenePhase.PLAYER_DIMENSION) || (this is BuffCard && Script.currentPhase != eMainScenePhase.PLAYER_BUFF))
            return;

        transform.DOMoveY(Script.CardAfterYPosition, .5f);
    }
}
