/*
 * A hand card carrying a damage value and a target scene index. Playing it stores the damage in
 * shared data and queues loading that scene for after the fade-out. It then animates the card
 * growing over the screen before switching the main scene to its FADE_OUT phase with zero
 * duration.
 */
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class DimensionCard : CardBase
{
    public int MinDamage;
    public int MaxDamage;
    public int Damage;

    public Text DamageText; // to show the damage on the little card

    public int SceneIndex;

    public void Start()
    {
    }

    public void Update()
    {
        // Refreshed every frame, so the label follows any later change to Damage.
        DamageText.text = Damage.ToString();
    }

    protected override IEnumerator DoAnim()
    {
        Script.LockHand = true;
        transform.DOMove(new Vector3(0f, 0f, -1f), 1.0f);
        transform.DOScale(1.3f, 1);

        yield return new WaitForSeconds(1);

        transform.DOScale(6, 2);
        yield return new WaitForSeconds(1);

        Script.currentPhase = eMainScenePhase.FADE_OUT;
        Script.phaseDuration = 0;
    }

    protected override void DoEffect()
    {
        base.DoEffect();

        SceneSharedData.MinigameDamage = Damage;
        Script.AfterFadeOutAction = () =>
        {
            Script.enterDimension.Play();
            SceneManager.LoadScene(SceneIndex);
        };
    }
}
