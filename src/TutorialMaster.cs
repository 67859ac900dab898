/*
 * Shows three sprite sequences (intro, tutorial, outro) in turn, one image per click, fading the
 * screen through FadeImage between images. Start builds the sequence table, shows the first sprite
 * and fades in. The operable flag ignores clicks while a fade runs. The skip button is shown only
 * during the tutorial sequence and jumps to the start of the outro. A click after the last outro
 * sprite fades out and loads scene 2.
 */
using DG.Tweening;
using System.Collections;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class TutorialMaster : MonoBehaviour, IPointerClickHandler
{
    public Sprite[] IntroImages;
    public Sprite[] TutorialImages;
    public Sprite[] OutroImages;
    Sprite[][] Images;
    public Image FadeImage;
    public Image MainImage;

    int currentImageArrayIndex;
    int currentImageIndex;

    public GameObject SkipTutorialButton;

    public void Skip()
    {
        currentImageArrayIndex++;
        currentImageIndex = 0;
        ToggleSkip(false);
        StartCoroutine(SwitchToNextPhoto());
    }

    void ToggleSkip(bool toggled)
    {
        SkipTutorialButton.SetActive(toggled);
    }

    Sprite GetNextSprite()
    {
        // An exhausted sequence moves to the next one and recurses, so empty sequences are passed
        // over. For example, with 2 intro sprites the third call returns TutorialImages[0] and
        // leaves the index at 1.
        if (currentImageIndex >= Images[currentImageArrayIndex].Length) { currentImageArrayIndex++; currentImageIndex = 0; ToggleSkip(currentImageArrayIndex == 1); return GetNextSprite(); }
        return Images[currentImageArrayIndex][currentImageIndex++];
    }

    IEnumerator SwitchToNextPhoto()
    {
        FadeImage.enabled = true;
        operable = false;
        FadeImage.DOFade(1, SceneSharedData.ScreenTransitionFadeDuration);
        yield return new WaitForSeconds(SceneSharedData.ScreenTransitionFadeDuration);

        // The sprite is swapped only while the fade image fully covers the screen, so the change
        // is hidden.
        MainImage.sprite = GetNextSprite();

        FadeImage.DOFade(0, SceneSharedData.ScreenTransitionFadeDuration);
        yield return new WaitForSeconds(SceneSharedData.ScreenTransitionFadeDuration);
        FadeImage.enabled = false;

        operable = true;
    }

    IEnumerator FadeIn()
    {
        FadeImage.DOFade(0, SceneSharedData.ScreenTransitionFadeDuration);
        yield return new WaitForSeconds(SceneSharedData.ScreenTransitionFadeDuration);
        FadeImage.enabled = false;

        operable = true;
    }

    IEnumerator FadeOutGoNextScene()
    {
        FadeImage.enabled = true;
        FadeImage.DOFade(1, SceneSharedData.ScreenTransitionFadeDuration);
        yield return new WaitForSeconds(SceneSharedData.ScreenTransitionFadeDuration);

        SceneManager.LoadScene(2);
    }

    void Start()
    {
        // Array position matters: index 1 is the tutorial, the only sequence that shows the skip
        // button.
        Images = new Sprite[][] { IntroImages, TutorialImages, OutroImages };

        currentImageArrayIndex = 0;
        currentImageIndex = 0;

        SkipTutorialButton.SetActive(false);

        FadeImage.enabled = true;
        MainImage.sprite = GetNextSprite();
        operable = false;

        StartCoroutine(FadeIn());
    }

    bool operable;
    public void OnPointerClick(PointerEventData eventData)
    {
        if (!operable) return;

        // The index points past the last sprite shown, so this matches after the final outro
        // image.
        if (currentImageArrayIndex == Images.Length - 1 && currentImageIndex == Images[Images.Length - 1].Length)
        {
            StartCoroutine(FadeOutGoNextScene());
            return;
        }

        StartCoroutine(SwitchToNextPhoto());
    }
}
