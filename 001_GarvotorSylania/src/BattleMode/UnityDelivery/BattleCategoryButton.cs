/*
 * Drives one category's button: it tracks the player's and the opponent's scores as animated
 * numbers, forwards clicks with the button's serialized category, and greys out or restores the
 * icon and background. Awake must run before EnableButton, since it records the colour that
 * EnableButton puts back.
 */
using System;
using Garvotor.Sylania.Shared.Core.Domain;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Garvotor.Sylania.BattleMode.UnityDelivery
{
    public class BattleCategoryButton : MonoBehaviour
    {
        [SerializeField] private Category category;
        [SerializeField] private TextMeshProUGUI play;
        [SerializeField] private AnimatedNumber myScoreNumber;
        [SerializeField] private AnimatedNumber opponentScoreNumber;
        [SerializeField] private Image icon;
        [SerializeField] private Button button;
        [SerializeField] private Material greyscaleMaterial;
        /// <summary>
        /// Captured in Awake so that EnableButton can undo the Color.gray that DisableButton
        /// applies.
        /// </summary>
        private Color originalButtonColor;

        private void Awake()
        {
            originalButtonColor = button.GetComponent<Image>().color;
            // Both score displays start at 0 without animating, so a later SetTarget animates up
            // from zero.
            ForceMyScore(0);
            ForceOpponentScore(0);
        }

        private void OnEnable()
        {
            // Runs on every enable, not just the first, so the play label is hidden and both
            // scores are shown each time the object reappears.
            play.gameObject.SetActive(false);
            myScoreNumber.gameObject.SetActive(true);
            opponentScoreNumber.gameObject.SetActive(true);
        }

        public void BindButton(Action<Category> onClick)
        {
            // Each call adds one more listener, so binding twice makes a single click call onClick
            // twice.
            button.onClick.AddListener(delegate { onClick(category); });
        }

        public void ForceMyScore(int score)
        {
            myScoreNumber.ForceValue(score);
        }

        public void ForceOpponentScore(int score)
        {
            opponentScoreNumber.ForceValue(score);
        }

        public void AnimateMyScore(int finishAt)
        {
            myScoreNumber.SetTarget(finishAt);
        }

        public void AnimateOpponentScore(int finishAt)
        {
            opponentScoreNumber.SetTarget(finishAt);
        }

        /// <summary>
        /// Only the materials and colour change here; the Button component itself is left as it is.
        /// </summary>
        public void DisableButton()
        {
            icon.material = greyscaleMaterial;
            button.GetComponent<Image>().material = greyscaleMaterial;
            button.GetComponent<Image>().color = Color.gray;
        }

        public void EnableButton()
        {
            icon.material = null;
            button.GetComponent<Image>().material = null;
            button.GetComponent<Image>().color = originalButtonColor;
        }

        public Category Category()
        {
            return category;
        }
    }
}
