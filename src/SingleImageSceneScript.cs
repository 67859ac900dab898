/*
 * Shows the sprite stored in SceneSharedData.SingleImageSceneSprite while a covering fade clears.
 * After the fade-in, one click fades back and loads the scene at SingleImageSceneAfterIndex.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class SingleImageSceneScript : MonoBehaviour, IPointerClickHandler
{
    public Image Fade;
    /// <summary>
    /// False until the fade-in ends and again once the fade-out starts, so clicks during a fade do
    /// nothing.
    /// </summary>
    private bool operable = false;

    public void OnPointerClick(PointerEventData eventData)
    {
        if (!operable)
            return;
        StartCoroutine(FadeOut());
    }

    private IEnumerator FadeIn()
    {
        Fade.DOFade(0, SceneSharedData.ScreenTransitionFadeDuration);
        yield return new WaitForSeconds(SceneSharedData.ScreenTransitionFadeDuration);
        Fade.enabled = false;
        operable = true;
    }

    private IEnumerator FadeOut()
    {
        operable = false;
        Fade.enabled = true;
        Fade.DOFade(1, SceneSharedData.ScreenTransitionFadeDuration);
        yield return new WaitForSeconds(SceneSharedData.ScreenTransitionFadeDuration);
        SceneManager.LoadScene(SceneSharedData.SingleImageSceneAfterIndex);
    }
    
    private void Start()
    {
        Fade.enabled = true;
        GetComponent<Image>().sprite = SceneSharedData.SingleImageSceneSprite;
        StartCoroutine(FadeIn());
    }
}
