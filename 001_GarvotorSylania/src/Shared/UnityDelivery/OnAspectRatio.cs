/*
 * Shows or hides its own GameObject once, at Start, by comparing the screen's width-to-height
 * ratio with the ratio set in the inspector. The chosen action picks the comparison and whether a
 * match activates or deactivates the object.
 */
using UnityEngine;

namespace Garvotor.Sylania.Shared.UnityDelivery
{
    public class OnAspectRatio : MonoBehaviour
    {
        public enum AspectAction {
            HideOnMoreWide,
            ShowOnMoreWide,
            HideOnMoreTall,
            ShowOnMoreTall
        }

        [SerializeField] int width;
        [SerializeField] int height;
        [SerializeField] AspectAction action;

        /// <summary>
        /// Runs only once, so later window resizes or rotations are not re-checked.
        /// </summary>
        void Start() {
            if (action.Equals(AspectAction.HideOnMoreWide))
            {
                HideOnMoreWide();
            }

            if (action.Equals(AspectAction.ShowOnMoreWide))
            {
                ShowOnMoreWide();
            }

            if (action.Equals(AspectAction.HideOnMoreTall))
            {
                HideOnMoreTall();
            }

            if (action.Equals(AspectAction.ShowOnMoreTall))
            {
                ShowOnMoreTall();
            }
        }

        private void ShowOnMoreTall()
        {
            SetActive(HasLowerAspect());
        }

        private void HideOnMoreTall()
        {
            SetActive(!HasLowerAspect());
        }

        private void ShowOnMoreWide()
        {
            SetActive(HasGreaterAspect());
        }

        private void HideOnMoreWide()
        {
            SetActive(!HasGreaterAspect());
        }

        private void SetActive(bool active)
        {
            gameObject.SetActive(active);
        }

        /// <summary>
        /// The comparison is inclusive, so an exact match counts as both wider here and taller in
        /// HasLowerAspect, and both Show actions then show the object.
        /// </summary>
        private bool HasGreaterAspect()
        {
            return GetActualAspectRatio() >= GetSettedAspectRatio();
        }

        private bool HasLowerAspect()
        {
            return GetActualAspectRatio() <= GetSettedAspectRatio();
        }

        float GetActualAspectRatio()
        {
            int actualWidth = Screen.width;
            int actualHeight = Screen.height;
            // Casting before dividing keeps the fraction: 1920 by 1080 gives about 1.78, equal to
            // a setting of 16 by 9.
            return ((float) actualWidth) / actualHeight;
        }

        float GetSettedAspectRatio()
        {
            return ((float) width) / height;
        }
    }
}
