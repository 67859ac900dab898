/*
 * Runs the main battle screen as a phase machine in Update. The phases fade in, settle the last
 * minigame's result on the boss or the player, deal a hand, let the player play a buff card and
 * have the boss answer and maybe curse a stat. On a win or a loss the screen fades out to another
 * scene. State that outlives the scene, such as boss and player health, buff states, the hand and
 * the last minigame result, is read from SceneSharedData, so Start rebuilds the view from it on
 * each load. Coroutines and DOTween tweens drive the blinks, bubbles and card moves, while
 * phaseDuration times each phase.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using DG.Tweening;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Random = System.Random;

public class MainSceneScript : MonoBehaviour
{
    // MARK: UNITY HELPERS
    public Sprite DeathScreen;
    /// <summary>
    /// Indexed by boss order, as DoWinAction reads it: 0 after the first boss, 1 after the second
    /// and 2 after the third.
    /// </summary>
    public Sprite[] KillImages;
    
    // MARK: PHASING
    public Image FadeImage;
    public Image DamageDealImage;
    /// <summary>
    /// Length of one half-blink. DAMAGE_DEAL waits DamageDealBlinkCount * 2 of these, so 3 blinks
    /// at 0.2 s give 1.2 s.
    /// </summary>
    public float DamageDealImageBlinkDuration;
    public int DamageDealBlinkCount;
    /// <summary>
    /// Seconds spent in the current phase. It grows by Time.deltaTime each frame and is reset to 0
    /// on every phase change.
    /// </summary>
    public float phaseDuration;
    public eMainScenePhase currentPhase;

    /// <summary>
    /// Parent that stores Boss prefabs for different levels
    /// </summary>
    public Transform BossParent;
    
    /// <summary>
    /// Parent that stores Different background images for bosses damaage indicator
    /// </summary>
    public Transform BossBGParent;
    
    /// <summary>
    /// Parent that stores different heart sprites
    /// </summary>
    public Transform HeartParent;
    
    /// <summary>
    /// Dimension Card Prefabs
    /// </summary>
    public GameObject[] DimensionCardPrefabs;
    
    /// <summary>
    /// Buff Card Prefabs
    /// </summary>
    public GameObject[] BuffCardPrefabs;
    /// <summary>
    /// The active boss object. Its SpriteRenderer is blinked and the Text in its children shows its
    /// health.
    /// </summary>
    private GameObject CurrentBoss = null;
    /// <summary>
    /// Makes DoDamage run only once per scene load, on the first DAMAGE_DEAL frame.
    /// </summary>
    private bool DidDamageThisRound = false;

    /// <summary>
    /// Must be set before FADE_OUT completes, or Update throws. In this class only the
    /// GAMEOVER_LOST branch sets it.
    /// </summary>
    public Action AfterFadeOutAction;
    /// <summary>
    /// True while a hand is raised. DrawCards does nothing while it is set, and HideCardsExceptFor
    /// clears it.
    /// </summary>
    private bool CardsDrawn = false;
    public Transform CardParent;
    /// <summary>
    /// Public flag read by the PLAYER_BUFF and ENEMY_DIALOG phases. This class never sets it to
    /// true.
    /// </summary>
    public bool BuffPlayed = false;
    public bool LockHand = false;
    public Transform BubbleParent;
    private bool DialogShown = false;
    public Transform DebuffParent;
    /// <summary>
    /// Null until ENEMY_DEBUFF rolls, -1 when the roll applied nothing, and otherwise 0, 1 or 2 for
    /// the time, damage or speed stat that was lowered.
    /// </summary>
    private int ?DebuffApplied = null;

    /// <summary>
    /// Shows the curse icon at the given index: it fades in over 0.5 s and starts a 0.5 s fade-out
    /// 2.5 s later. The children of DebuffParent must follow the order 0 time, 1 damage, 2 speed.
    /// </summary>
    private IEnumerator DebuffAnim(int index)
    {
        var debuffRenderer = DebuffParent.GetChild(index).GetComponent<SpriteRenderer>();
        debuffRenderer.enabled = true;
        // Alpha is zeroed first so the fade-in starts from transparent, whatever alpha the sprite
        // was left at.
        debuffRenderer.color = new Color(debuffRenderer.color.r, debuffRenderer.color.g, debuffRenderer.color.b, 0);
        debuffRenderer.DOFade(1f, 0.5f);
        yield return new WaitForSeconds(2.5f);
        debuffRenderer.DOFade(0f, 0.5f);
    }
    /// <summary>
    /// Rolls once for a boss curse. A curse lands when the roll is at or above
    /// CurrentChanceForDebuff; the threshold then resets to its default and one of the three buff
    /// states drops one step. On a miss the threshold is multiplied by 0.6, so 0.5 becomes 0.3 and
    /// the next roll lands with chance 0.7 instead of 0.5.
    /// </summary>
    private void ApplyDebuff()
    {
        print("calling");
        // Set before the roll so ENEMY_DEBUFF sees a non-null value and never rolls twice, even on
        // a miss.
        DebuffApplied = -1;
        if (SceneSharedData.Rand.NextDouble() >= SceneSharedData.CurrentChanceForDebuff)
        {
            SceneSharedData.CurrentChanceForDebuff = SceneSharedData.DefaultChanceForDebuff;
            // Next(0, 3) yields 0, 1 or 2, matching the three switch cases below.
            DebuffApplied = SceneSharedData.Rand.Next(0, 3);
            cursePlayed.Play();
            StartCoroutine(DebuffAnim(DebuffApplied.Value));
            switch (DebuffApplied)
            {
                case 0:
                    SceneSharedData.TimeBuff--;
                    break;
                case 1:
                    SceneSharedData.DamageBuff--;
                    break;
                case 2:
                    SceneSharedData.SpeedBuff--;
                    break;
            }
        }
        else
            SceneSharedData.CurrentChanceForDebuff *= 0.6f;
    }
    
    
    /// <summary>
    /// Pops up the speech bubble at the given index. DOFade with duration 0 drops its alpha at
    /// once, then the bubble fades in over 0.5 s. It starts fading out at 2 s and is disabled at
    /// 2.5 s.
    /// </summary>
    private IEnumerator ShowDialogInternal(int index)
    {
        var renderer = BubbleParent.GetChild(index).GetComponent<SpriteRenderer>();
        renderer.enabled = true;
        renderer.DOFade(0, 0);
        renderer.DOFade(1, 0.5f);
        yield return new WaitForSeconds(2f);
        renderer.DOFade(0, 0.5f);
        yield return new WaitForSeconds(0.5f);
        renderer.enabled = false;
    }
    /// <summary>
    /// Sets DialogShown first so Update calls this only once. One bubble shows for each buff state
    /// above NONE, with children 0, 1 and 2 for time, damage and speed, so several bubbles can show
    /// together.
    /// </summary>
    private void ShowDialog()
    {
        DialogShown = true;
        demonDialog.Play();
        if (SceneSharedData.TimeBuff > eBuffState.NONE)
            StartCoroutine(ShowDialogInternal(0));
        if (SceneSharedData.DamageBuff > eBuffState.NONE)
            StartCoroutine(ShowDialogInternal(1));
        if (SceneSharedData.SpeedBuff > eBuffState.NONE)
            StartCoroutine(ShowDialogInternal(2));
    }
    
    private void HideDialog()
    {
        for (int i = 0; i < BubbleParent.childCount; i++)
            BubbleParent.GetChild(i).GetComponent<SpriteRenderer>().enabled = false;
    }
    
    /// <summary>
    /// Sends every card except the given one back down to CardInitialYPosition over 1 s. It also
    /// clears CardsDrawn so a later DrawCards deals again.
    /// </summary>
    public void HideCardsExceptFor(Transform exceptCardTransform)
    {
        for (int i = 0; i < CardParent.childCount; i++)
        {
            var child = CardParent.GetChild(i);
            if (child != exceptCardTransform)
                child.DOMoveY(CardInitialYPosition, 1);
        }
        CardsDrawn = false;
    }

    /// <summary>
    /// Hides all bosses and boss backgrounds, then enables the pair whose child index equals the
    /// eBossRound value. The children of both parents must therefore follow the enum order.
    /// </summary>
    private void EnableCorrectBoss()
    {
        for (int i = 0; i < BossParent.childCount; i++)
        {
            BossParent.GetChild(i).gameObject.SetActive(false);
        }

        for (int i = 0; i < BossBGParent.childCount; i++)
        {
            BossBGParent.GetChild(i).gameObject.SetActive(false);
        }
        
        CurrentBoss = BossParent.GetChild((int)SceneSharedData.CurrentBoss).gameObject;
        CurrentBoss.SetActive(true);
        BossBGParent.GetChild((int)SceneSharedData.CurrentBoss).gameObject.SetActive(true);
        // Int32.MinValue marks health that is not yet set; it is replaced with that boss's full
        // health from BossHealths. Any other value, such as health already reduced by damage, is
        // kept.
        if (SceneSharedData.CurrentBossHealth == Int32.MinValue)
            SceneSharedData.CurrentBossHealth = SceneSharedData.BossHealths[SceneSharedData.CurrentBoss];
        
        CurrentBoss.GetComponentInChildren<Text>().text = $"{SceneSharedData.CurrentBossHealth}";
    }

    /// <summary>
    /// Advances the boss chain from Alan to Bob to Ctirad and gives the next boss full health. It
    /// then loads scene index 6 with a kill image and 2 as the follow-up index. After Ctirad the
    /// shared values are restarted and the follow-up index is 0, and any other boss value changes
    /// nothing.
    /// </summary>
    private void DoWinAction()
    {
        if (SceneSharedData.CurrentBoss == eBossRound.Alan)
        {
            SceneSharedData.CurrentBoss = eBossRound.Bob;
            SceneSharedData.CurrentBossHealth = SceneSharedData.BossHealths[eBossRound.Bob];
            SceneSharedData.SingleImageSceneSprite = KillImages[0];
            SceneSharedData.SingleImageSceneAfterIndex = 2;
            SceneManager.LoadScene(6);
            return;

        }
        if (SceneSharedData.CurrentBoss == eBossRound.Bob)
        {
            SceneSharedData.CurrentBoss = eBossRound.Ctirad;
            SceneSharedData.CurrentBossHealth = SceneSharedData.BossHealths[eBossRound.Ctirad];
            SceneSharedData.SingleImageSceneSprite = KillImages[1];
            SceneSharedData.SingleImageSceneAfterIndex = 2;
            SceneManager.LoadScene(6);
            return;
        }

        if (SceneSharedData.CurrentBoss == eBossRound.Ctirad)
        {
            SceneSharedData.RestartValues();
            SceneSharedData.SingleImageSceneSprite = KillImages[2];
            SceneSharedData.SingleImageSceneAfterIndex = 0;
            SceneManager.LoadScene(6);
        }
    }
    
    /// <summary>
    /// Hides every heart, then shows the first PlayerHealth of them, so a health of 2 shows
    /// children 0 and 1. PlayerHealth must not exceed the number of hearts, and at zero or below no
    /// heart shows.
    /// </summary>
    private void LoadCorrectAmountOfHearts()
    {
        for (int i = 0; i < HeartParent.childCount; i++)
            HeartParent.GetChild(i).GetChild(0).GetComponent<SpriteRenderer>().enabled = false;
        
        for (int i = 0; i < SceneSharedData.PlayerHealth; i++)
            HeartParent.GetChild(i).GetChild(0).GetComponent<SpriteRenderer>().enabled = true;
    }
    
    /// <summary>
    /// Copies the inspector prefab arrays into the shared card lists only while a list is empty. A
    /// list that already holds cards therefore gets no duplicates.
    /// </summary>
    private void FillSharedDataWithCards()
    {
        if (SceneSharedData.AllBuffCards.Count <= 0)
        {
            foreach (var card in BuffCardPrefabs)
            {
                SceneSharedData.AllBuffCards.Add(card);
            }
        }
        
        if (SceneSharedData.AllDimensionCards.Count <= 0)
        {
            foreach (var card in DimensionCardPrefabs)
                SceneSharedData.AllDimensionCards.Add(card);
        }
    }
    
    /// <summary>
    /// Card Y position while lowered and while raised, and the X gap between the centres of
    /// neighbouring cards.
    /// </summary>
    public float CardInitialYPosition;
    public float CardAfterYPosition;
    public float DistanceBetweenCards;

    /// <summary>
    /// Start-time reset that hides every speech bubble and every curse icon.
    /// </summary>
    private void DisableBubbles()
    {
        for (int i = 0; i < BubbleParent.childCount; i++)
            BubbleParent.GetChild(i).GetComponent<SpriteRenderer>().enabled = false;
        
        for (int i = 0; i < DebuffParent.childCount; i++)
            DebuffParent.GetChild(i).GetComponent<SpriteRenderer>().enabled = false;
    }
    /// <summary>
    /// Enables the fade image first so the fade-in has something to clear. It then rebuilds the
    /// boss, the hearts and the card pools from shared data before the first Update.
    /// </summary>
    private void Start()
    {
        FadeImage.enabled = true;
        DamageDealImage.enabled = false;
        EnableCorrectBoss();
        LoadCorrectAmountOfHearts();
        FillSharedDataWithCards();
        DisableBubbles();
    }
    
    /// <summary>
    /// Blinks the full-screen damage image DamageDealBlinkCount times. Even steps fade it to 0.6
    /// alpha and odd steps back to 0, and each step waits one blink duration.
    /// </summary>
    private IEnumerator PlayerDamageAnimation()
    {
        DamageDealImage.enabled = true;
        for (int i = 0; i < DamageDealBlinkCount * 2; i++)
        {
            if (i % 2 == 0)
                DamageDealImage.DOFade(0.6f, DamageDealImageBlinkDuration);
            else
                DamageDealImage.DOFade(0f, DamageDealImageBlinkDuration);
            
            
            yield return new WaitForSeconds(DamageDealImageBlinkDuration);
        }

        DamageDealImage.enabled = false;
    }
    
    /// <summary>
    /// Uses the same rhythm as PlayerDamageAnimation, but tints the boss sprite grey and back to
    /// white.
    /// </summary>
    private IEnumerator BossDamageAnimation()
    {
        var renderer = CurrentBoss.GetComponent<SpriteRenderer>();
        for (int i = 0; i < DamageDealBlinkCount * 2; i++)
        {
            if (i % 2 == 0)
                renderer.DOColor(new Color(0.73f, 0.73f, 0.73f), DamageDealImageBlinkDuration);
            else
                renderer.DOColor(Color.white, DamageDealImageBlinkDuration);
            
            
            yield return new WaitForSeconds(DamageDealImageBlinkDuration);
        }
    }
    /// <summary>
    /// Returns true if player died
    /// </summary>
    /// <returns></returns>
    private bool DealDamageToPlayer()
    {
        StartCoroutine(PlayerDamageAnimation());
        // Health drops by one for each lost minigame. The hearts are redrawn at once while the
        // blink plays.
        SceneSharedData.PlayerHealth--;
        LoadCorrectAmountOfHearts();
        return SceneSharedData.PlayerHealth <= 0;
    }
    
    /// <returns>Returns true if boss died</returns>
    private bool DealDamageToBoss()
    {
        StartCoroutine(BossDamageAnimation());
        // DEBUFFED halves the damage, NONE keeps it and any other state doubles it. The product is
        // rounded up, so MinigameDamage 5 gives ceil(2.5) = 3 when debuffed and 10 when buffed.
        var damageBuff = SceneSharedData.DamageBuff == eBuffState.DEBUFFED
            ? 0.5f
            : (SceneSharedData.DamageBuff == eBuffState.NONE ? 1f : 2f);
        print(SceneSharedData.DamageBuff);
        int damageDealt = (int)Math.Ceiling(SceneSharedData.MinigameDamage * damageBuff);
        print(damageDealt);
        SceneSharedData.CurrentBossHealth -= damageDealt;
        // Health is clamped at 0 so the boss text never shows a negative value.
        SceneSharedData.CurrentBossHealth = Math.Max(SceneSharedData.CurrentBossHealth, 0);
        CurrentBoss.GetComponentInChildren<Text>().text = $"{SceneSharedData.CurrentBossHealth}";
        return SceneSharedData.CurrentBossHealth <= 0;
    }


    /// <summary>
    /// Lays out count cards centred on X = 0 and spaced DistanceBetweenCards apart, at
    /// CardInitialYPosition and Z -1. A count of zero returns an empty array.
    /// </summary>
    private Vector3[] getCardPositions(int count)
    {
        if (count == 0)
            return Array.Empty<Vector3>();
        
        Vector3[] result = new Vector3[count];

        // Even count: the two middle cards sit half a gap on either side of 0 and the rest step
        // outward. For example, 4 cards with a gap of 2 get X positions -3, -1, 1 and 3.
        if (count % 2 == 0)
        {
            result[result.Length / 2 - 1] = new Vector3(-DistanceBetweenCards / 2, CardInitialYPosition, -1);
            result[result.Length / 2] = new Vector3(DistanceBetweenCards / 2, CardInitialYPosition, -1);
            for (int i = 1; i < result.Length / 2; i++)
            {
                result[result.Length / 2 - i - 1] = new Vector3(-DistanceBetweenCards / 2 - (i * DistanceBetweenCards), CardInitialYPosition, -1);
                result[result.Length / 2 + i] = new Vector3(DistanceBetweenCards / 2 + (i * DistanceBetweenCards), CardInitialYPosition, -1);
            }
        }
        else
        {
            // Odd count: the middle card sits at 0 and pairs of cards step outward. For example, 3
            // cards with a gap of 2 get X positions -2, 0 and 2.
            result[result.Length / 2] = new Vector3(0, CardInitialYPosition, -1);
            for (int i = 1; i < result.Length / 2 + 1; i++)
            {
                result[result.Length / 2 - i] = new Vector3(-i * DistanceBetweenCards, CardInitialYPosition, -1);
                result[result.Length / 2 + i] = new Vector3(i * DistanceBetweenCards, CardInitialYPosition, -1);
            }
        }

        return result;
    }

    public AudioSource cardDraw;
    public AudioSource cardPlay;
    public AudioSource cursePlayed;
    public AudioSource demonDialog;
    public AudioSource enterDimension;


    /// <summary>
    /// Deals a fresh hand from SceneSharedData.RedrawCards and builds it under CardParent. Every
    /// child is then raised to CardAfterYPosition over 1 s.
    /// </summary>
    private void DrawCards()
    {
        if (CardsDrawn)
            return;
        
        cardDraw.Play();
        
        var cards = SceneSharedData.RedrawCards();
        InstantiateCards(cards);
        CardsDrawn = true;
        
        // Destroy takes effect only at the end of the frame. This loop therefore still reaches the
        // old cards removed by InstantiateCards, as well as the new ones.
        for (int i = 0; i < CardParent.childCount; i++)
            CardParent.GetChild(i).DOMoveY(CardAfterYPosition, 1);
    }

    /// <summary>
    /// Replaces the cards under CardParent with new instances of the given prefabs, placed by
    /// getCardPositions. Each card's CardBase gets this script, and dimension cards also get their
    /// damage value and label.
    /// </summary>
    private void InstantiateCards(sCardHandInfo[] cards)
    {
        var cardPositions = getCardPositions(cards.Length);
        
        for (int i = 0; i < CardParent.childCount; i++)
        {
            Destroy(CardParent.GetChild(i).gameObject);
        }
        
        for (int i = 0; i < cards.Length; i++)
        {
            var card = Instantiate(cards[i].Prefab);
            card.transform.parent = CardParent;
            card.transform.position = cardPositions[i];
            var cardBase = card.GetComponent<CardBase>();
            cardBase.Script = this;
            if (cardBase is DimensionCard dimensionCard)
            {
                dimensionCard.Damage = cards[i].Damage;
                print(cards[i].Damage);
                dimensionCard.DamageText.text = cards[i].Damage.ToString();
            }
        }
    }

    /// <summary>
    /// Settles the last minigame: a win hurts the boss, a loss hurts the player and UNPLAYED hurts
    /// no one. The result is then reset to UNPLAYED and the buffs are restored, so a later load
    /// does not count the same result again.
    /// </summary>
    private void DoDamage()
    {
        if (SceneSharedData.LastMinigameResult == eMinigamePlayed.WON)
            DealDamageToBoss();
        
        if (SceneSharedData.LastMinigameResult == eMinigamePlayed.LOST)
            DealDamageToPlayer();
        SceneSharedData.LastMinigameResult = eMinigamePlayed.UNPLAYED;
        SceneSharedData.RestoreBuffs();
    }

    /// <summary>
    /// Makes each fade tween start only once per FADE_IN or FADE_OUT instead of every frame.
    /// FADE_IN clears it so FADE_OUT can start its own tween.
    /// </summary>
    private bool lockFade = false;
    /// <summary>
    /// Moves from FADE_IN to DAMAGE_DEAL, then to CARD_DRAW or a game-over phase. A hand with a
    /// buff card passes through PLAYER_BUFF, ENEMY_DIALOG and ENEMY_DEBUFF before reaching
    /// PLAYER_DIMENSION, which has no branch in this switch.
    /// </summary>
    private void Update()
    {
        phaseDuration += Time.deltaTime;
        switch (currentPhase)
        {
            case eMainScenePhase.FADE_IN:
            {
                if (!lockFade)
                {
                    FadeImage.DOFade(0, SceneSharedData.ScreenTransitionFadeDuration);
                    lockFade = true;
                }

                if (phaseDuration >= SceneSharedData.ScreenTransitionFadeDuration)
                {
                    FadeImage.enabled = false;
                    lockFade = false;
                    currentPhase = eMainScenePhase.DAMAGE_DEAL;
                    phaseDuration = 0;
                }
                break;
            }
            case eMainScenePhase.DAMAGE_DEAL:
            {
                if (!DidDamageThisRound)
                {
                    DidDamageThisRound = true;
                    DoDamage();
                }

                // Waits out the blink animations before checking health. A dead player overrides a
                // dead boss because that check runs last.
                if (phaseDuration >= DamageDealBlinkCount * 2 * DamageDealImageBlinkDuration)
                {
                    phaseDuration = 0;
                    currentPhase = eMainScenePhase.CARD_DRAW;
                    
                    if (SceneSharedData.CurrentBossHealth <= 0)
                        currentPhase = eMainScenePhase.GAMEOVER_WIN;
                    
                    if (SceneSharedData.PlayerHealth <= 0)
                        currentPhase = eMainScenePhase.GAMEOVER_LOST;
                }
                
                break;
            }
        
            case eMainScenePhase.GAMEOVER_WIN:
            {
                DoWinAction();
                phaseDuration = 0;
                currentPhase = eMainScenePhase.FADE_OUT;
                break;
            }
            
            case eMainScenePhase.GAMEOVER_LOST:
            {
                // The loss path restarts the shared values, then loads scene index 6 with
                // DeathScreen and 0 as the follow-up index.
                AfterFadeOutAction = () =>
                {
                    SceneSharedData.SingleImageSceneSprite = DeathScreen;
                    SceneSharedData.SingleImageSceneAfterIndex = 0;
                    SceneSharedData.RestartValues();
                    SceneManager.LoadScene(6);
                };
                phaseDuration = 0;
                currentPhase = eMainScenePhase.FADE_OUT;
                break;
            }
            
            case eMainScenePhase.CARD_DRAW:
            {
                if (!CardsDrawn)
                    DrawCards();
                
                // After the 1 s card raise, a card with Damage -1 in the hand sends play to
                // PLAYER_BUFF.
                if (phaseDuration >= 1f)
                {
                    phaseDuration = 0;
                    if (SceneSharedData.CardsInHand.Any(card => card.Damage == -1))
                        currentPhase = eMainScenePhase.PLAYER_BUFF;
                    else
                        currentPhase = eMainScenePhase.PLAYER_DIMENSION;
                }
                break;
            }

            case eMainScenePhase.PLAYER_BUFF:
            {
                if (BuffPlayed)
                {
                    phaseDuration = 0;
                    currentPhase = eMainScenePhase.ENEMY_DIALOG;
                }
                break;
            }
            
            case eMainScenePhase.ENEMY_DIALOG:
            {
                // Bubbles appear only when a buff was played. Without one the phase ends on its
                // first frame, and with one it ends after 3 s.
                if (BuffPlayed && !DialogShown)
                    ShowDialog();
                if (!BuffPlayed || phaseDuration >= 3f)
                {
                    phaseDuration = 0;
                    currentPhase = eMainScenePhase.ENEMY_DEBUFF;
                }
                break;
            }
            
            case eMainScenePhase.ENEMY_DEBUFF:
            {
                if (DebuffApplied == null)
                    ApplyDebuff();
                // With no curse (-1) the phase ends at once, because phaseDuration is never
                // negative. After a curse it waits 3 s, then unlocks the hand; DrawCards deals
                // only if CardsDrawn was cleared first.
                if ((DebuffApplied == -1 && phaseDuration >= 0) || phaseDuration >= 3f)
                {
                    phaseDuration = 0;
                    currentPhase = eMainScenePhase.PLAYER_DIMENSION;
                    LockHand = false;
                    DrawCards();
                }
                break;
            }

            case eMainScenePhase.FADE_OUT:
            {
                if (!lockFade)
                {
                    FadeImage.enabled = true;
                    FadeImage.DOFade(1, SceneSharedData.ScreenTransitionFadeDuration);
                    lockFade = true;
                }
                
                if (phaseDuration >= SceneSharedData.ScreenTransitionFadeDuration)
                {
                    // Runs every frame once the fade completes, until the scene change takes
                    // effect.
                    if (AfterFadeOutAction == null)
                        throw new UnassignedReferenceException("Need a after fade out action to do something lol.");
                    AfterFadeOutAction();
                }
                break;
            }
        }
    }
}
