/*
 * Extends the member row for the player's own clan with online and offline indicators and an
 * async-match widget bound to the logged user and the member.
 */
using Almenix.Core.Configurations;
using Almenix.Presentation.MatchRequests;
using Almenix.Presentation.Clans.MyClan;
using UnityEngine;

namespace Almenix.Presentation.Clans.Members
{
    public class MyClanMemberController : MemberController
    {
        public GameObject Online;
        public GameObject Offline;
        public AsyncMatchWidgetController asyncMatchWidgetView;

        public override void Bind(MemberViewModel memberModel, int index)
        {
            base.Bind(memberModel, index);
            // Online shows for a known online status or for the logged user; Offline shows only
            // for a known offline status of another member. With no status yet, another member
            // shows neither indicator, and the logged user shows Online even if marked offline.
            Online.SetActive((memberModel.IsOnline.HasValue && memberModel.IsOnline.Value) || memberModel.IsLoggedUser());
            Offline.SetActive(memberModel.IsOnline.HasValue && !memberModel.IsOnline.Value && !memberModel.IsLoggedUser());
            asyncMatchWidgetView.Bind(UserConfigurations.LoggedUserId, memberModel.Id);
        }
    }
}
