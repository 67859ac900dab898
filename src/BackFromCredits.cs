/*
 * Hides the assigned Credits object when this UI element receives a pointer click.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class BackFromCredits : MonoBehaviour, IPointerClickHandler
{
    public GameObject Credits;
    public void OnPointerClick(PointerEventData eventData)
    {
        Credits.SetActive(false);
    }

}
