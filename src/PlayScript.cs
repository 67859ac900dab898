 /*
  * Drives the title screen. On load it fades a full-screen image to clear and then disables it. A
  * pointer click fades the image back to opaque and loads scene 1, and every frame the global
  * audio volume follows the slider.
  */
 using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using DG.Tweening;
using TMPro;
using UnityEngine.Events;

public class PlayScript : MonoBehaviour, IPointerClickHandler
{
    public Image FadeImage;
    public Slider VolumeSlider;

    public void OnPointerClick(PointerEventData eventData)
    {
        StartCoroutine(FadeOut());
    }

    IEnumerator FadeOut()
    {
        FadeImage.enabled = true;
        FadeImage.DOFade(1, SceneSharedData.ScreenTransitionFadeDuration);
        yield return new WaitForSeconds(SceneSharedData.ScreenTransitionFadeDuration);
        // The fade and wait are equally long, so the screen is fully dark before scene 1 loads.
        SceneManager.LoadScene(sceneBuildIndex: 1);

    }

    IEnumerator FadeIn()
    {
        FadeImage.DOFade(0, SceneSharedData.ScreenTransitionFadeDuration);
        yield return new WaitForSeconds(SceneSharedData.ScreenTransitionFadeDuration);
        // FadeOut enables the image again before fading it in.
        FadeImage.enabled = false;
    }

    private void Start()
    {
        FadeImage.enabled = true;
        StartCoroutine(FadeIn());
    }


private void Update()
    {
        AudioListener.volume = VolumeSlider.value;
    }
}
