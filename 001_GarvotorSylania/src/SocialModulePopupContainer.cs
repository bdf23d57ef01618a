using Garvotor.Sylania.Utils;
using UnityEngine;

public class SocialModulePopupContainer : MonoBehaviour, CustomBackHandler
{
    public RectTransform popupContainer;

    private void Awake()
    {
        Hide();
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
        // Back is consumed while any popup is open.
        return GetActiveChilds() > 0;
    }

    public void DestroyAllChilds()
    {
        foreach (Transform child in popupContainer.transform)
        {
            // Destroy runs at frame end, so removing children doesn't disturb this loop.
            Destroy(child.gameObject);
        }
    }

    private int GetActiveChilds()
    {
        return popupContainer.gameObject.GetActiveChilds().Count;
    }
}
