/*
 * Clan members widget that receives MemberViewModel lists through two separate calls, UpdateView
 * and UpdateModel, on top of the lifecycle hooks it inherits from WidgetView.
 */
using System.Collections.Generic;
using Almenix.Presentation.Clans.MyClan;
using Commons;

namespace Almenix.Presentation.Clans.Members
{
	public interface MembersView : WidgetView
	{
        void UpdateView(List<MemberViewModel> members);

        void UpdateModel(List<MemberViewModel> members);
    }
}
