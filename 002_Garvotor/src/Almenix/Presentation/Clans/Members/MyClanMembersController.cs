/*
 * Lists a clan's members in a scroll view where a tap on a member opens a context menu fitted to
 * the logged user. UpdateView first records whether the logged user leads the clan, then
 * configures the scroll with callbacks that bind each tile, open the filtered menu on a tap, hide
 * one tile's menu, and hide every tile's menu. FilterMemberMenuItems reads the stored leader flag,
 * so it depends on UpdateView having run first.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Almenix.Core.Configurations;
using Almenix.Core.Domain.Clans;
using Almenix.Infrastructure.Factories;
using Almenix.Presentation.Clans.MyClan;
using Functional.Maybe;
using UnityEngine;
using UnityEngine.UI;
using ViewNavigator.Infrastructure.Behaviours;

namespace Almenix.Presentation.Clans.Members
{
	public class MyClanMembersController : MembersController
	{
		private bool isLoggedUserTheLeader;

		public override void UpdateView(List<MemberViewModel> members)
		{
			// If the logged user is not in the list, the flag is false.
			isLoggedUserTheLeader = members.FirstOrDefault(model => model.Id.Equals(UserConfigurations.LoggedUserId)).ToMaybe().SelectOrElse(model => model.IsLeader(), () => false);

			MembersViewScroll.Configure<MyClanMemberController>(members.Count, (tile, tileIndex, modelIndex) => { tile.Bind(members[modelIndex], modelIndex); }, (tile, tileIndex, modelIndex) =>
			{
				var memberViewModel = members[modelIndex];
				var availableMenuItems = FilterMemberMenuItems(memberViewModel);

				// With no allowed items no menu opens, but the tapped tile is still brought to the
				// front.
				if (availableMenuItems.Count > 0)
				{
					tile.ToggleContextMenu(memberViewModel, availableMenuItems);
				}

				MembersViewScroll.SendToFront(tileIndex);
			}, (tile, tileIndex, modelIndex) => tile.HideContextMenu(), () => { MembersViewScroll.GetTiles<MyClanMemberController>().ForEach(tile => tile.HideContextMenu()); });
		}

		private List<MemberContextMenuItem> FilterMemberMenuItems(MemberViewModel targetUser)
		{
			var isLoggedUser = targetUser.Id.Equals(UserConfigurations.LoggedUserId);
			// Each item decides from the target's role, whether the target is the logged user, and
			// whether the logged user leads.
			return ClanProvider.ProvideMemberContextMenuItems().Where(item => item.IsUnlockedFor(targetUser.Role, isLoggedUser, isLoggedUserTheLeader)).ToList();
		}
	}
}
