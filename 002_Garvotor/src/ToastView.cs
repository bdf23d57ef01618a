/*
 * A toast view that destroys its own GameObject once a one-shot timer completes.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UniRx;

public class ToastView : MonoBehaviour
{
    public Text Message;
    IDisposable disposable;

    private void OnDestroy()
    {
        // Disposing the timer on early destruction, as when a newer toast replaces this one, keeps
        // Hide from running later.
        if (disposable != null)
        {
            disposable.Dispose();
        }
    }

    public void Show(TimeSpan dueTime)
    {   
        gameObject.SetActive(true);
        disposable = Observable
            .Timer(dueTime)
            .DoOnCompleted(Hide)
            .Subscribe();
    }

    public void Hide()
    {
        Destroy(gameObject);
    }
}
