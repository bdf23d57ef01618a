/*
 * Shows one reward popup per item id, merging later contributions for the same item into the open
 * popup and summing their confirmed amounts. A static list tracks every live popup. Show searches
 * that list by item id and either merges into a match or instantiates the prefab, binds it and
 * appends it. OnDestroy removes the popup from the list again. Text goes through a presenter
 * obtained in Awake, so the presenter factory must be configured before any popup is created. OK,
 * Close and Escape all destroy the popup.
 */
using System.Collections.Generic;
using System.Linq;
using Functional.Maybe;
using ItemRequests.Presentation.Model;
using UniRx;
using UnityEngine;
using UnityEngine.UI;
using static Garvotor.Sylania.Utils.ButtonExtensions;

namespace Garvotor.Sylania.ItemRequest.Presentation.Popups
{
    public class ItemRequestRewardPopup : MonoBehaviour, ItemRequestRewardView
    {
        /// <summary>
        /// Stays Nothing until the first popup is appended; after that it holds one list that can
        /// become empty but is never reset to Nothing.
        /// </summary>
        private static Maybe<List<ItemRequestRewardPopup>> instances =
            Maybe<List<ItemRequestRewardPopup>>.Nothing;

        /// <summary>
        /// Contributions already counted in this popup, judged by the set's equality; Merge ignores
        /// one that is already present.
        /// </summary>
        private readonly HashSet<ItemRequestContributionView> contributions =
            new HashSet<ItemRequestContributionView>();

        private readonly CompositeDisposable disposables = new CompositeDisposable();

        private int amountConfirmedAcummulator;

        public Button CloseButton;
        public Text DescriptionText;

        private string itemId;

        public Button OkButton;

        private ItemRequestRewardPresenter presenter;

        public void SetDescription(string message)
        {
            DescriptionText.text = message;
        }

        private void Awake()
        {
            presenter = ItemRequestRewardPresenterFactory.Provide(this);
            disposables.Add(
                OkButton.OnClickAsObservable().Merge(CloseButton.OnClickAsObservable())
                    .Subscribe(_ => Kill()));
        }

        private void Update()
        {
            // Escape goes through the OK button's click stream, so it closes the popup exactly as
            // a tap on OK would.
            if (Input.GetKeyDown(KeyCode.Escape))
            {
                OkButton.SimulateClick();
            }
        }

        public static void Show(Transform parent, ItemRequestContributionView contribution, int amountConfirmed)
        {
            // Example: a popup for item A was bound with 2. A new contribution for A with 3
            // updates the text for 5, and showing that same contribution again leaves it at 5.
            // Only an item with no open popup creates a new one.
            instances.SelectMaybe(popups =>
                    popups.FirstOrDefault(
                        popup => { return popup.itemId.Equals(contribution.ItemId); }).ToMaybe())
                .SelectOrElse(popup => popup.Merge(contribution, amountConfirmed),
                    () => InstantiatePopup(parent, contribution, amountConfirmed));
        }

        private static ItemRequestRewardPopup InstantiatePopup(Transform parent, ItemRequestContributionView contribution,
            int amountConfirmed)
        {
            var go = Instantiate(Resources.Load("ItemRequestClaimPopup")) as GameObject;
            var controller = go.GetComponent<ItemRequestRewardPopup>();
            controller.transform.SetParent(parent, true);
            controller.transform.localPosition = Vector3.zero;
            go.ScaleOne();
            go.Stretch();
            // Activating before Bind means Awake has run and the presenter exists, whether or not
            // the prefab was saved active.
            controller.gameObject.SetActive(true);
            controller.Bind(contribution, amountConfirmed);
            AppendToInstances(controller);
            return controller;
        }

        private static void AppendToInstances(ItemRequestRewardPopup controller)
        {
            instances.Do(list => list.Add(controller)).DoWhenAbsent(() =>
            {
                var list = new List<ItemRequestRewardPopup> {controller};
                instances = list.ToMaybe();
            });
        }

        private void Bind(ItemRequestContributionView contribution, int amountConfirmed)
        {
            contributions.Add(contribution);
            itemId = contribution.ItemId;
            amountConfirmedAcummulator = amountConfirmed;
            presenter.Update(amountConfirmedAcummulator);
        }

        private ItemRequestRewardPopup Merge(ItemRequestContributionView contribution, int amountConfirmed)
        {
            if (contributions.Add(contribution))
            {
                amountConfirmedAcummulator += amountConfirmed;
                presenter.Update(amountConfirmedAcummulator);
            }

            return this;
        }

        private void OnDestroy()
        {
            if (!disposables.IsDisposed)
            {
                disposables.Dispose();
            }

            // Removing on destroy keeps Show from merging into a popup that no longer exists.
            instances.Do(list => list.Remove(this));
        }

        private void Kill()
        {
            Destroy(gameObject);
        }
    }
}
