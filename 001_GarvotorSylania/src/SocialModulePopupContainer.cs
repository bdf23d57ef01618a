/*
 * Hosts popups under popupContainer, shown or hidden by toggling its own GameObject on focus
 * changes; while shown, it switches off connection-lost popups each frame and takes the back
 * action whenever a popup is active.
 */
using System.Linq;
using Commons.Extensions;
using Garvotor.Sylania.Utils;
using SocialModule.Presentation.ConnectionLost;
using UnityEngine;

public class SocialModulePopupContainer : MonoBehaviour, CustomBackHandler
{
    public RectTransform popupContainer;

    private void Awake()
    {
        // Starts deactivated, so Update does not run until Present or SetOnFocusIn activates it.
        Hide();
    }

    private void Update()
    {
        var childs = popupContainer.gameObject.GetActiveChilds();

        childs
            .Where(child => child.active)
            .Where(child => child.GetComponent<ConnectionLostPopupView>() != null)
            .ForEach(lostConnectionObject => { lostConnectionObject.SetActive(false); });
    }

    public virtual void Hide()
    {
        gameObject.SetActive(false);
    }

    public virtual void Present()
    {
        gameObject.SetActive(true);
    }

    public RectTransform GetPopupContainer()
    {
        return popupContainer;
    }

    public void SetOnFocusIn()
    {
        Present();
    }

    public void SetOnFocusOut()
    {
        Hide();
    }

    public bool BackHandled()
    {
        return GetActiveChilds() > 0;
    }

    public void DestroyAllChilds()
    {
        foreach (Transform child in popupContainer.transform)
        {
            // Unity defers Destroy to the end of the frame, so removing children does not disturb
            // this loop.
            Destroy(child.gameObject);
        }
    }

    private int GetActiveChilds()
    {
        return popupContainer.gameObject.GetActiveChilds().Count;
    }
}
