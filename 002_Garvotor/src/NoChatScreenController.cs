/*
 * Drives a screen with a message and an optional action button, and keeps one callback that
 * OnResume passes a referral string to.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

public class NoChatScreenController : MonoBehaviour
{
    public Text message;
    public Button actionButton;
    public Text actionButtonText;

    private Action<string> actionOnResume;

    public void SetMessage(string text)
    {
        message.text = text;
    }

    public void ShowButton(string text)
    {
        actionButtonText.text = text;
        actionButton.gameObject.SetActive(true);
    }

    public void HideButton()
    {
        actionButton.gameObject.SetActive(false);
    }


    /// <summary>
    /// Each call adds another listener and keeps earlier ones, so one click runs every registered
    /// action.
    /// </summary>
    public void OnButtonClick(Action action)
    {
        actionButton.onClick.AddListener(() => action());
    }

    public void DoOnResume(Action<string> action)
    {
        actionOnResume = action;
    }

    /// <summary>
    /// Needs DoOnResume called first, since the stored callback is invoked without a null check.
    /// </summary>
    public void OnResume(string referral)
    {
        actionOnResume(referral);
    }
}
