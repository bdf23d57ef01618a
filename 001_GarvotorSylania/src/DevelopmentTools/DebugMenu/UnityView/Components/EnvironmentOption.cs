/*
 * A selectable environment button whose selected state is the active flag of its highlight image.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace Garvotor.Sylania.DevelopmentTools.DebugMenu.UnityView.Components
{
    public class EnvironmentOption : MonoBehaviour
    {
        [SerializeField] private Button selectOptionButton;
        [SerializeField] private Image selectedImage;

        public void SetButtonCallback(Action callback)
        {
            // The callback runs before this option is highlighted, so a callback that clears its
            // group's highlights still leaves this option selected.
            selectOptionButton.onClick.AddListener(() =>
            {
                callback();
                Select();
            });
        }

        public void Select()
        {
            selectedImage.gameObject.SetActive(true);
        }

        public void Deselect()
        {
            selectedImage.gameObject.SetActive(false);
        }

        public bool IsSelected()
        {
            // Image.IsActive is also false while the image is disabled or inactive in the
            // hierarchy, so an option under a hidden parent reads as unselected.
            return selectedImage.IsActive();
        }
    }
}
