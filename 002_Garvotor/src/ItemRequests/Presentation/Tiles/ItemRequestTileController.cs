/*
 * Renders one item request tile from an ItemRequestView and sends the user's contribution. Init
 * wires the button once and then binds. Bind can be called again to refresh the texts and button
 * state. ItemRequestCreationComparer uses the id and creation-date getters to order tiles.
 */
using System;
using ItemRequests.Core;
using ItemRequests.Infrastructure.Providers;
using ItemRequests.Presentation.Model;
using UniRx;
using UnityEngine;
using UnityEngine.UI;

namespace ItemRequests.Presentation.Tiles
{
    /// <summary>
    /// One item request of the list: who asks, how many have helped out of how many, and the
    /// button to contribute, on while the logged user may contribute.
    /// </summary>
    public class ItemRequestTileController : MonoBehaviour
    {
        [SerializeField] private Text requester = null;
        [SerializeField] private Text progress = null;
        [SerializeField] private Button contributeButton = null;

        private ItemRequestView view;

        public void Init(ItemRequestView view)
        {
            // The listener is added only here, so Init must run once per tile; use Bind alone to
            // refresh.
            contributeButton.onClick.AddListener(Contribute);
            Bind(view);
        }

        public void Bind(ItemRequestView view)
        {
            this.view = view;
            requester.text = view.RequesterName;
            // Shown as current over max, for example "3/5".
            progress.text = view.CurrentContributions + "/" + view.MaxContributions;
            contributeButton.interactable = view.CanContribute(UserConfigurations.LoggedUserId);
        }

        public string GetItemRequesId()
        {
            return view.Id;
        }

        public long GetCreationDate()
        {
            return view.CreationDate;
        }

        public void SetSiblingIndex(int index)
        {
            // Moves the tile within its parent's children, which sets its place in the list's
            // layout order.
            transform.SetSiblingIndex(index);
        }

        private void Contribute()
        {
            // Turned off at once so a second tap cannot send twice. On success it stays off.
            contributeButton.interactable = false;
            // Results come back on Unity's main thread so the button can be touched. After an
            // error, the button is re-enabled only if the view still allows contributing.
            ItemRequestProvider.ProvideContributeItemRequest().Execute(view.Id)
                .ObserveOnMainThread()
                .Subscribe(_ => { }, error => contributeButton.interactable = view.CanContribute(UserConfigurations.LoggedUserId));
        }
    }
}
