/*
 * Drives the clan information panel as the view side of a presenter pair. InfoClanPresenter
 * decides what to show and calls the Show and Hide methods here, while button clicks and member
 * taps are routed back to it. OnCreate must run first: it sets up the recycled member tiles,
 * builds the presenter from Source and hands it whichever clan object the bundle carries. The
 * folded state lives in `opened`, which is copied into the animator's "Open" flag and gates every
 * button except the collapse toggle. Members are drawn by a small pool of tiles that the scroll
 * view cycles, so a model index and a tile slot differ by the top tile's index.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Almenix.Core.Configurations;
using Almenix.Core.Domain.Clans;
using Clans.Items;
using Almenix.Presentation.Clans.Models;
using Almenix.Presentation.MatchRequests;
using Almenix.Presentation.Navigations;
using Almenix.Presentation.Services;
using Almenix.Utils;
using Commons.Extensions;
using Commons.UI;
using Functional.Maybe;
using UniRx;
using UnityEngine;
using UnityEngine.UI;
using static Functional.Maybe.MaybeConvertions;
using static Functional.Maybe.MaybeLinq;
using static Functional.Maybe.MaybeReturns;
using static Functional.Maybe.MaybeSideEffects;
using static UniRx.Observable;
using static UniRx.UnityUIComponentExtensions;
using static SocialModule.Core.Infraestructure.Utils.StringExtensions;
using StringExtensions = SocialModule.Core.Infraestructure.Utils.StringExtensions;

namespace Almenix.Presentation.Clans.InfoClan {
    public class InfoClanController : WidgetLifeCycle, InfoClanView {
        public const string MyClan = "my_clan";
        public const string InfoPopup = "clan_info";
        /// <summary>
        /// Bundle key read in OnCreate; InfoClanPopupController writes the same string to hide
        /// member tile controls.
        /// </summary>
        public const string ShowControls = "ShowControls";
        [SerializeField] public Text ClanName;
        [SerializeField] public Text ClanDescription;
        [SerializeField] public Text ClanType;
        [SerializeField] public Text ClanLocation;
        [SerializeField] public Image ClanEmblemImage;
        [SerializeField] public Text ClanMembersValue;
        [SerializeField] public Text ClanCode;
        [SerializeField] public Text ClanScore;
        [SerializeField] public Button ClanCodeCopy;
        [SerializeField] public Button LeaveClanButton;
        [SerializeField] public Button EditClanButton;
        [SerializeField] public Button InviteUserButton;
        [SerializeField] public RecyclerViewScroll RecyclerViewScroll;
        [SerializeField] public Button CollapseButton;
        [SerializeField] public Animator CollapseAnimator;
        [SerializeField] public GameObject MatchRequestPrefab;
        [SerializeField] public RectTransform MatchRequestHolder;
        [SerializeField] public GameObject Score;
        /// <summary>
        /// Created by InitMatchRequest; until then every lifecycle call forwarded to it is skipped.
        /// </summary>
        private Maybe<RealTimeMatchRequestWidgetController> matchRequestController;
        private InfoClanPresenter presenter;
        /// <summary>
        /// True while the panel is unfolded; clicks on leave, edit, copy and invite are ignored
        /// while it is false.
        /// </summary>
        private bool opened = default(bool);
        private Maybe<Action> onNeedClose;
        private CompositeDisposable disposables = new CompositeDisposable();
        /// <summary>
        /// True between OnResume and the next OnPause, so that a match request widget created in
        /// that window can be resumed at once.
        /// </summary>
        private bool resumed;
        /// <summary>
        /// Pool of recycled tile views kept in screen order, top first; CycleNext and CyclePrev
        /// rotate it.
        /// </summary>
        private List<RankingRecyclerViewItem> tiles = new List<RankingRecyclerViewItem>();
        /// <summary>
        /// GetTileIndex relies on tile slots following model indexes upward from the top tile's
        /// index.
        /// </summary>
        private IList<IMemberViewModel> modelList = new List<IMemberViewModel>();
        public string Source { get; set; }

        public void OpenInfo() {
            this.opened = true;
            CollapseAnimator.SetBool("Open", opened);
        }

        /// <summary>
        /// Whenever the animator's flag disagrees with `opened`, it is set again and the animator
        /// jumps straight to the matching idle state instead of playing a transition.
        /// </summary>
        void Update() {
            if (CollapseAnimator.GetBool("Open") != opened) {
                CollapseAnimator.SetBool("Open", opened);
                CollapseAnimator.Play(opened ? "TopBarUnfoldingIdle" : "TopBarFoldingIdle");
            }
        }

        public void CloseInfo() {
            this.opened = false;
            CollapseAnimator.SetBool("Open", opened);
        }

        public override void OnPause() {
            matchRequestController.Do(controller => controller.OnPause());
            resumed = false;
            presenter.OnPause();
        }

        public override void OnResume(string referral) {
            resumed = true;
            // Takes the fold state from the animator only when the animator is active and enabled;
            // otherwise the stored value is kept.
            opened = CollapseAnimator.isActiveAndEnabled ? CollapseAnimator.GetBool("Open") : opened;
            matchRequestController.Do(controller => controller.OnResume(referral));
        }

        private void RegisterSubscription() {
            // Replaces the disposable set. The collapse button is the only one not gated on
            // `opened`, so a folded panel can still be unfolded.
            disposables = new CompositeDisposable(
                LeaveClanButton.OnClickAsObservable().Where(_ => opened).Subscribe(_ => presenter.OnLeaveClan()),
                EditClanButton.OnClickAsObservable().Where(_ => opened).Subscribe(_ => presenter.OnEditClanPressed()),
                CollapseButton.OnClickAsObservable().Subscribe(_ => OnCollapsePressed()),
                ClanCodeCopy.OnClickAsObservable().Where(_ => opened).Subscribe(_ => presenter.OnCopyClanCode()),
                InviteUserButton.OnClickAsObservable().Where(_ => opened).Subscribe(_ => presenter.OnInviteUser())
            );
        }

        private void OnCollapsePressed() {
            this.opened = !this.opened;
            CollapseAnimator.SetBool("Open", opened);
        }

        public override void OnCreate(Bundle bundle) {
            Score.SetActive(!Configuration.HideRankingScore);
            // Forwards only if a match request widget already exists at this point.
            matchRequestController.Do(controller => controller.OnCreate(bundle));
            // Configure returns the pooled tiles, which stay hidden until ShowMemberList binds
            // them.
            tiles = RecyclerViewScroll.Configure<RankingRecyclerViewItem>();
            tiles.ForEach(item => item.gameObject.SetActive(false));
            RecyclerViewScroll.OnCycleNext += CycleNext;
            RecyclerViewScroll.OnCyclePrevious += CyclePrev;
            // Source has to be set before this call, because the presenter is built from it.
            presenter = InfoClanPresenterProvider.ProvideMyClanPresenter(this, Source);
            // With no flag in the bundle, controls are shown.
            var showControls = bundle.Get<bool>(ShowControls).OrElse(true);
            // Whichever of the three clan shapes the bundle holds is passed to the presenter; if
            // several were present, each would call OnCreate in turn.
            bundle.Get<Clan>().Do(clan => presenter.OnCreate(clan, showControls));
            bundle.Get<ClanModel>().Do(clan => presenter.OnCreate(clan, showControls));
            bundle.Get<CreateClanRequest>().Do(clan => presenter.OnCreate(clan, showControls));
            // Subscriptions are registered only after the presenter exists, since every handler
            // calls into it.
            RegisterSubscription();
            tiles.ForEach(item => {
                if (showControls) {
                    item.ShowControls();
                } else {
                    item.HideControls();
                }

                // The tile reports a model index. The cast gives null for entries that are not
                // MemberItemViewModel. The tile is then brought to the front by slot: a model at
                // index 12 with the top tile at index 10 gives slot 2.
                item.SetOnMemberItemClicked(i => {
                    var memberItemViewModel = modelList[i] as MemberItemViewModel;
                    RecyclerViewScroll.SendToFront(GetTileIndex(memberItemViewModel));
                    presenter.OnMemberItemClicked(memberItemViewModel, item);
                });
            });
        }

        void OnDestroy() {
            // Subscriptions are disposed first, so no click reaches the presenter while it is
            // being torn down.
            if (!disposables.IsDisposed) disposables.Dispose();
            presenter.OnDestroy();
        }

        public void ShowClanNameLabelText(string text) {
            ClanName.text = text;
        }

        public void ShowClanDescriptionLabelText(string text) {
            // The label is hidden for null or empty text rather than shown blank.
            ClanDescription.gameObject.SetActive(!text.IsNullOrEmpty());
            ClanDescription.text = StringExtensions.CapitalLetter(text);
        }

        public void ShowClanTypeLabelText(string text) {
            ClanType.text = text;
        }

        public void ShowClanMembersAmountLabelText(string text) {
            ClanMembersValue.text = text;
        }

        public void ShowClanCodeLabelText(string text) {
            ClanCode.gameObject.SetActive(true);
            ClanCode.text = text;
        }

        public void HideClanCodeLabelText() {
            ClanCode.gameObject.SetActive(false);
        }

        public void ShowLocationLabelText(string text) {
            ClanLocation.gameObject.SetActive(true);
            ClanLocation.text = text;
        }

        public void HideLocationLabelText() {
            ClanLocation.gameObject.SetActive(false);
        }

        public void ShowMemberList(IList<IMemberViewModel> members) {
            modelList = members;
            // Resizes the scroll range to the new count, then rebinds every tile from the current
            // first visible index; BindViewItem hides tiles that fall past the end of the list.
            RecyclerViewScroll.SetScrollSize(modelList.Count);
            for (var i = 0; i < tiles.Count; i++) {
                BindViewItem(tiles[i], RecyclerViewScroll.FirstIndex + i);
            }
        }

        public void ShowClanCodeCopyButton(string text) {
            ClanCodeCopy.gameObject.SetActive(true);
            ClanCodeCopy.GetComponentInChildren<Text>(true).text = text;
        }

        public void HideClanCodeCopyButton() {
            ClanCodeCopy.gameObject.SetActive(false);
        }

        public void ShowToastMessage(string message, int dueTime) {
            // The toast goes into the configured popup container when there is one, and onto the
            // root screen otherwise; dueTime is read as milliseconds.
            Configuration.PopupContainer.Match(
                (container) => { CreateAndShowToast(message, dueTime, container); },
                () => { CreateAndShowToast(message, dueTime, Configuration.RootScreenTransform); });
        }

        private static void CreateAndShowToast(string message, int dueTime, Transform container) {
            Toast.Create(message, TimeSpan.FromMilliseconds(dueTime), container).Show();
        }

        public void HideLeaveClanButton() {
            LeaveClanButton.gameObject.SetActive(false);
        }

        public void ShowLeaveClanButton() {
            LeaveClanButton.gameObject.SetActive(true);
        }

        public void HideUpdateClanButton() {
            EditClanButton.gameObject.SetActive(false);
        }

        public void LoadEmblem(Emblem emblem) {
            ClanEmblemImage.sprite = EmblemSpriteService.GetSprite(emblem.ResourceId);
        }

        /// <summary>
        /// When scrolling down, the top tile has left the view. It is rebound to the incoming index
        /// and moved to the bottom of the pool, which keeps `tiles` in screen order.
        /// </summary>
        void CycleNext(int index) {
            var firstTile = tiles.First();
            BindViewItem(firstTile, index);
            MoveTileToBottom(firstTile);
        }

        /// <summary>
        /// Mirror of CycleNext for scrolling up: the bottom tile is rebound and moved to the top.
        /// </summary>
        void CyclePrev(int index) {
            var lastTile = tiles.Last();
            BindViewItem(lastTile, index);
            MoveTileToTop(lastTile);
        }

        private void MoveTileToBottom(RankingRecyclerViewItem firstTile) {
            tiles.Remove(firstTile);
            // Because the tile was just removed, inserting at Count appends it to the end.
            tiles.Insert(tiles.Count, firstTile);
        }

        private void MoveTileToTop(RankingRecyclerViewItem lastTile) {
            tiles.Remove(lastTile);
            tiles.Insert(0, lastTile);
        }

        private void BindViewItem(RankingRecyclerViewItem tile, int modelIndex) {
            // An index at or past the list's end has no model, so its tile is hidden; with 5
            // members and 8 tiles, the last 3 tiles stay hidden.
            var tileIsNotCovered = modelIndex < modelList.Count;
            if (tileIsNotCovered) {
                tile.gameObject.SetActive(true);
                tile.Bind(modelList[modelIndex], modelIndex);
            } else {
                tile.gameObject.SetActive(false);
            }
        }

        private int GetTileIndex(IMemberViewModel model) {
            // Turns a model index into a pool slot by subtracting the top tile's index. A model
            // not in the list gives IndexOf -1 and so a negative slot.
            return modelList.IndexOf(model) - tiles[0].Index;
        }

        public void ShowScore(string score) {
            ClanScore.text = score;
        }

        public void Close() {
            onNeedClose.Do(action => action.Invoke());
        }

        public void ResetScrollPosition() {
            RecyclerViewScroll.ResetScrollPosition();
        }

        public void ShowUpdateClanButton() {
            EditClanButton.gameObject.SetActive(true);
        }

        public RectTransform GetParent() {
            return GetComponent<RectTransform>();
        }

        public void InitMatchRequest(int membersLength, string clanId) {
            // Builds the widget only once; later calls keep the existing widget even if the clan
            // id or member count differ.
            matchRequestController.DoWhenAbsent(() => {
                var matchRequestWidget = Instantiate(MatchRequestPrefab, MatchRequestHolder)
                    .GetComponent<RealTimeMatchRequestWidgetController>();
                matchRequestWidget.Init(clanId, membersLength);
                matchRequestController = matchRequestWidget.ToMaybe();
                // OnResume has already happened, so the new widget is resumed here with an empty
                // referral to match the panel's state.
                if (resumed) {
                    matchRequestWidget.OnResume(string.Empty);
                }
            });
        }

        /// <summary>
        /// Keeps tiles and view models in step. Every other tile's menu is hidden and the chosen
        /// tile's menu is toggled; then every other model's flag is cleared and the chosen model's
        /// flag is toggled to match.
        /// </summary>
        public void SwitchContextMenuVisibility(MemberItemViewModel model) {
            HideAllTilesExceptTo(model);
            SwitchTileVisibilityFor(model);
            SetAllModelItemsContextMenuInvisibleExceptTo(model);
            SwitchModelItemVisibilityFor(model);
        }

        public void ShowInviteUserButton() {
            InviteUserButton.gameObject.SetActive(true);
        }

        public void HideInviteUserButton() {
            InviteUserButton.gameObject.SetActive(false);
        }

        private void SwitchModelItemVisibilityFor(MemberItemViewModel model) {
            // Finds the model by its position in the list and inverts its flag.
            modelList[modelList.IndexOf(model)].IsContextMenuVisible =
                !modelList[modelList.IndexOf(model)].IsContextMenuVisible;
        }

        private void SetAllModelItemsContextMenuInvisibleExceptTo(MemberItemViewModel model) {
            modelList.ToList()
                .Where(modelItem => !modelItem.Equals(model))
                .ForEach(tile => tile.IsContextMenuVisible = false);
        }

        private void SwitchTileVisibilityFor(MemberItemViewModel model) {
            tiles[GetTileIndex(model)].SwitchContextMenuVisibility();
        }

        private void HideAllTilesExceptTo(MemberItemViewModel model) {
            // Compares each tile's model index with the chosen model's index, so only the chosen
            // tile's menu is left untouched.
            tiles.Where(tile => !tile.Index.Equals(modelList.IndexOf(model)))
                .ForEach(tile => tile.HideContextMenu());
        }

        public void HideAllIContextMenus() {
            tiles.ForEach(tile => tile.HideContextMenu());
            // Clears the model flags as well as the tile menus, so the two stay in agreement.
            modelList.ForEach(memberViewModel => memberViewModel.IsContextMenuVisible = false);
        }

        public void RemoveContextMenuItem(string id) {
            GetTileByMemberId(id).Do(tile => tile.RemoveContextMenuItem(id));
        }

        public UniRx.IObservable<Unit> ObserveContextMenuItem(string memberId, string id, string label) {
            // When the member or its tile cannot be found, no exception is thrown here; instead
            // the returned observable fails with MissingReferenceException.
            return GetTileByMemberId(memberId)
                .SelectOrElse(tile => tile.ObserveContextMenuItem(id, label),
                    () => Throw<Unit>(
                        new MissingReferenceException($"Missing MemberItemViewModel of user {memberId}")));
        }

        private Maybe<RankingRecyclerViewItem> GetTileByMemberId(string memberId) {
            // Matches the first member whose Id equals memberId. ElementAtOrDefault gives null for
            // a slot outside the pool, such as a member scrolled out of view, and in that case no
            // tile is returned.
            return modelList.OfType<MemberItemViewModel>()
                .FirstOrDefault(model => model.Id.Equals(memberId))
                .ToMaybe()
                .SelectMaybe(model => tiles.ElementAtOrDefault(GetTileIndex(model)).ToMaybe());
        }

        public void OnNeedClose(Action close) {
            // Stored here and run by Close; InfoClanPopupController registers its own Close
            // through this.
            onNeedClose = close.ToMaybe();
        }

        public Clan GetCurrentClan() {
            return presenter.ProvideSelectedClan();
        }
    }
}
