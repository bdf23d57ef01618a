/*
 * Clan information screen: labels, member list, emblem and score display, with paired show and
 * hide methods for optional parts such as the clan code, the location and the leave, update and
 * invite buttons.
 */
using System.Collections.Generic;
using Almenix.Core.Domain.Clans;
using Clans.Items;
using Almenix.Presentation.Clans.Models;
using UniRx;
using UnityEngine;

namespace Almenix.Presentation.Clans.InfoClan
{
    public interface InfoClanView
    {
        void LoadEmblem(Emblem emblem);

        void ShowClanNameLabelText(string text);

        void ShowClanDescriptionLabelText(string text);

        void ShowClanTypeLabelText(string text);

        void ShowClanMembersAmountLabelText(string text);

        void ShowClanCodeLabelText(string text);

        void HideClanCodeLabelText();

        void ShowLocationLabelText(string text);

        void HideLocationLabelText();

        void ShowMemberList(IList<IMemberViewModel> members);

        void ShowClanCodeCopyButton(string text);

        void HideClanCodeCopyButton();

        /// <summary>
        /// dueTime is an int here, whereas Navigator.ShowToast takes a double.
        /// </summary>
        void ShowToastMessage(string message, int dueTime);

        void ShowLeaveClanButton();

        void HideLeaveClanButton();

        void HideUpdateClanButton();

        void OpenInfo();

        void CloseInfo();

        void ShowScore(string score);

        void Close();

        void ResetScrollPosition();

        void ShowUpdateClanButton();

        RectTransform GetParent();

        void InitMatchRequest(int membersLength, string clanId);

        void SwitchContextMenuVisibility(MemberItemViewModel model);

        void ShowInviteUserButton();

        void HideInviteUserButton();

        void HideAllIContextMenus();

        /// <summary>
        /// Returns a Unit stream for the context menu item with the given member, id and label;
        /// RemoveContextMenuItem later takes that same id.
        /// </summary>
        IObservable<Unit> ObserveContextMenuItem(string memberId, string id, string label);

        void RemoveContextMenuItem(string id);
    }
}
