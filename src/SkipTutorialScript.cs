/*
 * Forwards a UI pointer click on this object to the tutorial's Skip method.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class SkipTutorialScript : MonoBehaviour, IPointerClickHandler
{
    public TutorialMaster script;

    public void OnPointerClick(PointerEventData eventData)
    {
        script.Skip();
    }
}
