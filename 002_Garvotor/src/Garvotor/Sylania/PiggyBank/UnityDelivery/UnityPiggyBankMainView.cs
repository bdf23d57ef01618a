/*
 * Drives the piggy bank main screen in Unity: it exposes button clicks as observables, writes
 * prices, gold amounts and progress into text and image fields, and plays animator-driven intro,
 * upgrade, open and reward sequences. The view makes no decisions; the presenter obtained in Awake
 * from PiggyBankPresenterProvider does that, and Prepare starts it. Show stores the view bundle
 * and activates the object, which makes OnEnable apply that bundle. Hide deactivates the object,
 * which makes OnDisable dispose the presenter. Piggy icons form a list indexed by milestone, and
 * the animation methods toggle them around animator triggers.
 */
using Garvotor.Sylania.PiggyBank.Core.Domain;
using Garvotor.Sylania.PiggyBank.Presentation;
using Garvotor.Sylania.PiggyBank.Providers;
using Garvotor.Sylania.Shared.Presentation;
using Garvotor.Sylania.Shared.Presentation.Navigation;
using Garvotor.Sylania.Utils;
using Garvotor.Utilities;
using Garvotor.Utilities.Rx;
using System;
using System.Collections.Generic;
using UniRx;
using UnityEngine;
using UnityEngine.UI;

namespace Garvotor.Sylania.PiggyBank.UnityDelivery
{
    internal class UnityPiggyBankMainView : MonoBehaviour, PiggyBankMainView, BackAble, Hideable, Showable<UnityPiggyBankMainView>
    {
        [SerializeField]
        TMPro.TextMeshProUGUI priceText;

        [SerializeField]
        TMPro.TextMeshProUGUI goldRewardText;

        [SerializeField]
        TMPro.TextMeshProUGUI goldCapacityText;

        [SerializeField]
        TMPro.TextMeshProUGUI inventoryGoldText;

        [SerializeField]
        TMPro.TextMeshProUGUI fullCrownsSubtitle;

        [SerializeField]
        TMPro.TextMeshProUGUI collectCrownsSubtitle;

        [SerializeField]
        Animator animator;

        [SerializeField]
        Image progressImage;

        [SerializeField]
        Button backButton;

        [SerializeField]
        Button buyButton;

        [SerializeField]
        Button claimButton;

        [SerializeField]
        Button rulesButton;

        /// <summary>
        /// Indexed by milestone: ShowPiggy(n) activates piggyIcons[n], so the list needs an entry
        /// for every milestone the presenter passes in.
        /// </summary>
        [SerializeField]
        List<GameObject> piggyIcons;

        PiggyBankMainPresenter presenter;
        ViewBundle<UnityPiggyBankMainView> bundle;

        void Awake()
        {
            presenter   = PiggyBankPresenterProvider.For(this);
            
            // Starts the view inactive, so it only appears once Show is called.
            Hide();
        }

        public IObservable<Unit> Show(ViewBundle<UnityPiggyBankMainView> viewBundle)
        {
            // Must be stored before SetActive(true), because activation runs OnEnable at once and
            // OnEnable applies this bundle.
            bundle = viewBundle;

            gameObject.SetActive(true);
            
            // Completes immediately; there is no entry transition to wait for.
            return Observable.ReturnUnit();
        }

        public IObservable<Unit> ShowIntroAnimation(int milestone)
        {
            HideAllPiggies();

            // Leaves only this milestone's piggy visible before the "show" trigger fires.
            ShowPiggy(milestone);
            
            return animator.SetTriggerAndWaitCompletion("show",1);
        }

        public IObservable<Unit> ShowUpgradeAnimation(int milestone)
        {
            HideAllPiggies();

            // The old and the new piggy stay visible together while the upgrade clip plays;
            // milestone must be at least 1 so that milestone - 1 indexes the list.
            ShowPiggy(milestone - 1);
            ShowPiggy(milestone);

            // The trigger name carries the milestone, e.g. milestone 2 fires "upgrade2"; when the
            // wait emits, all icons are hidden and only the new one is shown again.
            return animator.SetTriggerAndWaitCompletion("upgrade" + milestone,1)
                .Do(_ => HideAllPiggies())
                .Do(_ => ShowPiggy(milestone));
        }


        public IObservable<Unit> OnBackClick()
        {
            return backButton.OnClickAsObservable();
        }

        public IObservable<Unit> OnRulesClick()
        {
            return rulesButton.OnClickAsObservable();
        }

        public IObservable<Unit> OnOpenClick()
        {
            return buyButton.OnClickAsObservable();
        }

        public IObservable<Unit> OnClaimClick()
        {
            return claimButton.OnClickAsObservable();
        }

        public void OpenPiggyAnimation()
        {
            // Unlike the other animations, nothing is returned to wait on.
            animator.SetTrigger("open");
        }

        public IObservable<Unit> GrantRewardAnimation(int fromGold, int toGold)
        {
            var goldIngotAnimation  = GoldIngotAnimation();
            var goldAmountAnimation = GoldAmountAnimation(fromGold, toGold);
                        
            // Runs the ingot clip and the two-second count-up in parallel; Last emits one Unit
            // only after both merged streams complete, so callers resume when the longer one ends.
            return Observable.Merge(goldAmountAnimation, goldIngotAnimation).Last();
        }

        IObservable<Unit> GoldIngotAnimation()
        {
            return animator.SetTriggerAndWaitCompletion("reward",1);
        }

        IObservable<Unit> GoldAmountAnimation(int fromGold, int toGold)
        {
            // Tweens from fromGold to toGold over 2 seconds with cubic ease-out, writing each step
            // truncated to int, e.g. 100 to 500 shows values rising fast, then slowing near 500.
            return RxTween.Make(fromGold, toGold, 2.0f, Easings.CubicOut)
                          .Do(v => SetInventoryGold((int)v))
                          .AsUnitObservable();
        }

        public void LoadingPrice()
        {
            // Clears the price until SetPrice fills it in.
            priceText.text = string.Empty;
        }

        public void SetPrice(string value)
        {
            priceText.text = value;
        }

        public void SetGoldReward(int value)
        {
            goldRewardText.text = value.ToString();
        }

        public void SetGoldCapacity(int value)
        {
            goldCapacityText.text = value.ToString();
        }

        public void SetInventoryGold(int value)
        {
            inventoryGoldText.text = value.ToString();
        }

        public void SetBarProgress(int value)
        {
            // Treats value as a percentage: 50 gives a fill of 0.5.
            progressImage.fillAmount = value / 100.0f;
        }

        public void OnBack()
        {
            // Routes the back action through the back button, so it reaches whoever subscribed to
            // OnBackClick.
            backButton.SimulateClick();
        }

        public void Hide()
        {
            gameObject.SetActive(false);
        }

        public Type GetViewType()
        {
            return this.GetType();
        }       

        public void ShowFullCapacitySubtitle(bool value)
        {
            // Exactly one of the two subtitles is visible at a time.
            fullCrownsSubtitle.gameObject.SetActive(value);
            collectCrownsSubtitle.gameObject.SetActive(!value);
        }

        public void Prepare(OpeningWay openingWay)
        {
            presenter.Present(openingWay);
        }

        void HideAllPiggies()
        {
            piggyIcons.ForEach(icon => icon.gameObject.SetActive(false));
        }

        void ShowPiggy(int milestone)
        {
            piggyIcons[milestone].gameObject.SetActive(true);
        }

        void OnEnable()
        {
            // Runs on every activation, including the one inside Show, and applies the bundle
            // stored there.
            bundle.Apply(this);
        }

        void OnDisable()
        {
            // Every deactivation, Hide included, disposes the presenter that Awake obtained once.
            presenter.Dispose();
        }
    }
}
