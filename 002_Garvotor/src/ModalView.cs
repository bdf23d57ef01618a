/*
 * Hides this object's parent when it is clicked, closing the modal.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class ModalView : MonoBehaviour, IPointerClickHandler
{
    public void OnPointerClick(PointerEventData eventData)
    {
        transform.parent.gameObject.SetActive(false);
    }
}
