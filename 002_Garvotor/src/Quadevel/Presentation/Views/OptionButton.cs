/*
 * Gives a Button exactly one click callback at a time: listeners added earlier at runtime are
 * removed before the new action is attached.
 */
using System;
using UnityEngine.UI;
using UnityEngine;

namespace Quadevel.Presentation.Views
{
    [RequireComponent(typeof(Button))]
    public class OptionButton : MonoBehaviour
    {
        public void SetClickListener(Action onClick)
        {
            var button = GetComponent<Button>();
            button.onClick.RemoveAllListeners();
            button.onClick.AddListener(onClick.Invoke);
        }
    }
}
