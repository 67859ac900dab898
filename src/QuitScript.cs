/*
 * Hides the Credits object at start and shows it again when this element is clicked.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class QuitScript : MonoBehaviour, IPointerClickHandler
{
    public GameObject Credits;

    public void Start()
    {
        Credits.SetActive(false);
    }

    public void OnPointerClick(PointerEventData eventData)
    {
        Credits.SetActive(true);
    }
}
