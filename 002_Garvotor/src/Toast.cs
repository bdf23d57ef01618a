/*
 * Shows one timed toast popup at a time: Create captures the settings, and Show destroys the
 * previous view, builds a new one from a prefab and records it in a static field shared by all
 * instances.
 */
using System;
using Almenix.Utils;
using UnityEngine;

public class Toast
{
    private static ToastView showingToastView;
    private Transform parent;
    private string message;
    private TimeSpan dueTime;

    public void Show()
    {
        HideShowingToast();
        var toastView = CreateToastView();
        toastView.Show(dueTime);
        SaveShowingToast(toastView);
    }

    private static void HideShowingToast()
    {
        // A view that already destroyed itself after its timer compares equal to null under
        // Unity's overloaded equality, so Hide is skipped.
        if (showingToastView != null)
        {
            showingToastView.Hide();
        }
    }

    private ToastView CreateToastView()
    {
        var instance = UnityEngine.Object.Instantiate(Resources.Load("Common/ToastLayout")) as GameObject;
        var toastView = instance.GetComponent<ToastView>();
        toastView.Message.text = message;
        toastView.transform.SetParent(parent);
        toastView.transform.localScale = Vector3.one;
        // Placed last among its siblings so it is drawn above them.
        toastView.transform.SetAsLastSibling();
        instance.Stretch();
        return toastView;
    }

    private static void SaveShowingToast(ToastView toastView)
    {
        showingToastView = toastView;
    }

    public static Toast Create(string message, TimeSpan dueTime, Transform parent)
    {
        return new Toast
        {
            parent = parent,
            message = message,
            dueTime = dueTime
        };
    }
}
