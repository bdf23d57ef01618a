/*
 * Shows a clan member's context menu and closes it after a fixed delay. OnConfigure translates
 * each item's label key and hands the item's id, label and a click callback to the view. It then
 * starts a countdown whose completion clears the view on the main thread. The countdown
 * subscription sits in a composite disposable that OnDisable clears, so disabling the view cancels
 * a pending auto-hide.
 */
using System.Collections.Generic;
using Almenix.Core.Domain.Clans;
using Almenix.Presentation.Clans.ContextMenu.View;
using Almenix.Presentation.Clans.MyClan;
using Almenix.Utils;
using Garvotor.I18n;
using UniRx;

namespace Almenix.Presentation.Clans.ContextMenu.Presenter
{
    public class MemberContextMenuPresenter
    {
        private readonly IClanMemberContextMenuView view;
        private readonly I18nTexts i18NTexts;
        private readonly CountDown countDown;
        private CompositeDisposable disposables = new CompositeDisposable();

        /// <summary>
        /// Seconds the menu stays open before the countdown clears it.
        /// </summary>
        private const int ContextMenuTtlInSeconds = 5;
        
        public MemberContextMenuPresenter(IClanMemberContextMenuView view, CountDown countDown, I18nTexts i18NTexts)
        {
            this.view = view;
            this.countDown = countDown;
            this.i18NTexts = i18NTexts;
        }

        public void OnConfigure(MemberViewModel memberViewModel, List<MemberContextMenuItem> memberMenuItems)
        {
            memberMenuItems.ForEach(item => { ShowItemInView(memberViewModel, item); });
            StartAutoHide();
        }

        private void ShowItemInView(MemberViewModel memberViewModel, MemberContextMenuItem item)
        {
            var itemId = item.Id;
            var itemLabel = i18NTexts.GetText(item.LabelKey);
            // The click callback builds the Member only when the item is clicked, not when the
            // menu is filled.
            view.AddItem(itemId, label: itemLabel,
                         onItemClicked: () => item.OnClickAction(ModelToMember(memberViewModel)));
        }

        private static Member ModelToMember(MemberViewModel memberViewModel)
        {
            // The Member carries only the view model's id, name and role; the two numeric
            // arguments are passed as zero.
            return new Member(memberViewModel.Id, memberViewModel.Name, memberViewModel.Role, 0, 0);
        }

        private void StartAutoHide()
        {
            // Subscribe takes no handlers because only completion matters: DoOnCompleted runs
            // view.Clear when the countdown ends. Each OnConfigure call adds one more countdown.
            disposables.Add(
                countDown.Observe(ContextMenuTtlInSeconds)
                         .ObserveOnMainThread()
                         .DoOnCompleted(view.Clear)
                         .Subscribe()
            );
        }

        private void Dispose()
        {
            // Clear disposes the pending countdowns but leaves the composite usable for the next
            // OnConfigure.
            disposables.Clear();
        }

        public void OnDisable()
        {
            Dispose();
        }
    }

    public static class MemberContextMenuProvider
    {
        public static MemberContextMenuPresenter ProvidePresenter(IClanMemberContextMenuView view)
        {
            return new MemberContextMenuPresenter(view, Almenix.Infrastructure.Factories.ClanProvider.ProvideCountDown(),
                                                  Almenix.Infrastructure.Factories.ClanProvider.ProvideI18nTexts());
        }
    }
}
