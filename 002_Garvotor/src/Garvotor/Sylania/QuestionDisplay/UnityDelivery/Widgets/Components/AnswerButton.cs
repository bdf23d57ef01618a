/*
 * Unity component for one answer button. It keeps a legacy Text label and a TextMeshPro label in
 * step, colors the background, fires animator triggers and gates clicks.
 */
using System;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using TMPro;

namespace Garvotor.Sylania.QuestionDisplay.UnityDelivery.Widgets.Components
{
    [Serializable]
    public class AnswerButton : MonoBehaviour
    {
        [SerializeField]
        private TextMeshProUGUI oldLabel;
        [SerializeField]
        private Text label;
        [SerializeField]
        private Button button;
        [SerializeField]
        private Image background;

        /// <summary>
        /// Toggles the Button component itself, not its interactable flag. Enabling also fires the
        /// idle trigger, which needs an Animator on the same GameObject.
        /// </summary>
        public void SetInteractable(bool active)
        {
            button.enabled = active;
            if (active)
                GetComponent<Animator>().SetTrigger("idle");
        }

        /// <summary>
        /// Both labels get the same text and, in SetLabelColor, the same color, so they always
        /// match.
        /// </summary>
        public void SetText(string text)
        {
            this.label.text = text;
            this.oldLabel.text = text;
        }

        public void SetBackgroundColor(Color color)
        {
            this.background.color = color;
        }

        public void SetLabelColor(Color color)
        {
            this.label.color = color;
            this.oldLabel.color = color;
        }

        public void Bomb()
        {
            GetComponent<Animator>().SetTrigger("bomb");
        }

        public void AddClickListener(UnityAction callback)
        {
            button.onClick.AddListener(callback);
        }

        /// <summary>
        /// Programmatic click that respects SetInteractable: while the button is disabled, no
        /// listener is invoked.
        /// </summary>
        public void DoClick()
        {
            if (button.enabled)
                button.onClick.Invoke();
        }
    }
}
