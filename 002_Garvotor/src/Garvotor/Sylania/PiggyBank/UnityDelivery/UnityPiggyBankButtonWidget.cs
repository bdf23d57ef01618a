/*
 * Unity component for the piggy bank entry button. Awake creates its presenter, so DoUpdate and
 * ShowScreen rely on Awake having run. The presenter calls back into the display methods here to
 * show the milestone icon, the highlight and the animated reward amount.
 */
using System.Collections.Generic;
using Garvotor.Sylania.PiggyBank.Core.Domain;
using Garvotor.Sylania.PiggyBank.Presentation;
using Garvotor.Sylania.PiggyBank.Providers;
using Garvotor.Sylania.Utils;
using TMPro;
using UniRx;
using UnityEngine;
using UnityEngine.UI;

namespace Garvotor.Sylania.PiggyBank.UnityDelivery
{
    public class UnityPiggyBankButtonWidget : MonoBehaviour, PiggyBankButtonWidget
    {
        [SerializeField] private Button button;
        [SerializeField] private Image image;
        [SerializeField] private Color defaultColor;
        [SerializeField] private Color highlightColor;
        [SerializeField] private List<Image> piggyIcons;
        [SerializeField] private Animator animator;
        [SerializeField] private TextMeshProUGUI rewardAmount;

        private PiggyBankButtonPresenter presenter;

        private void Awake()
        {
            presenter = PiggyBankPresenterProvider.For(this);
        }

        public IObservable<Unit> OnClick()
        {
            return button.OnClickAsObservable();
        }

        public IObservable<bool> DoUpdate()
        {
            // An inactive object emits false without asking the presenter.
            return gameObject.activeSelf ? presenter.Present() : Observable.Return(false);
        }

        public void SetMilestone(int milestone)
        {
            // Hides every icon, then shows only the one at index milestone. For example, milestone
            // 2 shows the third icon. A value outside the list makes the List indexer throw
            // ArgumentOutOfRangeException.
            piggyIcons.ForEach(icon => icon.gameObject.SetActive(false));
            piggyIcons[milestone].gameObject.SetActive(true);
        }

        public void SetHighligt(bool value)
        {
            image.color = value ? highlightColor : defaultColor;
        }

        public IObservable<Unit> AnimateGold(int amount)
        {
            // The text is set before the "show" trigger, so the animation displays the new amount;
            // the returned observable comes from SetTriggerAndWaitCompletion.
            rewardAmount.text = amount.ToString();
            return animator.SetTriggerAndWaitCompletion("show");
        }

        public virtual void SetActive(bool value)
        {
            gameObject.SetActive(value);
        }

        public void ShowScreen()
        {
            // Opening from this widget is always logged and handled as AUTOMATICALLY.
            presenter.GoToMainScreen(OpeningWay.AUTOMATICALLY);
        }
    }
}
