/*
 * Hosts the members list as a widget. Lifecycle calls and model updates are forwarded to the
 * presenter, which calls back into UpdateView. UpdateView configures the recycled scroll with one
 * MemberController per member.
 */
using System.Collections.Generic;
using Commons;
using Commons.UI;
using Almenix.Presentation.Clans.MyClan;
using UnityEngine;

namespace Almenix.Presentation.Clans.Members
{
    public class MembersController : MonoBehaviour, MembersView, WidgetView
    {
        public RecyclerViewScroll MembersViewScroll;
        private MembersPresenter presenter;

        /// <summary>
        /// Must run before any lifecycle call, since every forwarding method uses the presenter.
        /// </summary>
        public void Initialize(MembersPresenter presenter)
        {
            this.presenter = presenter;
        }

        public void SetContainer(Transform container)
        {
            this.gameObject.transform.SetParent(container);
            // Scaling and stretching after parenting fit the widget to its container.
            this.gameObject.ScaleOne();
            this.gameObject.Stretch();
        }

        public void DidLoad()
        {
            presenter.DidLoad();
        }

        public void DidAppear()
        {
            presenter.DidAppear();
        }

        public void WillDisappear()
        {
            presenter.WillDisappear();
        }

        public void DidUnload()
        {
            presenter.DidUnload();
        }

        public void UpdateModel(List<MemberViewModel> members)
        {
            // Goes through the presenter, so the presenter stores the list before the view rebinds
            // it.
            presenter.UpdateModel(members);
        }

        public virtual void UpdateView(List<MemberViewModel> members)
        {
            // Rows bind with the model index, so each row's position reflects its place in the
            // list, not its recycled tile.
            MembersViewScroll.Configure<MemberController>(
                items: members.Count,
                bindItemView: (tile, tileIndex, modelIndex) => tile.Bind(members[modelIndex], modelIndex)
            );
        }
    }
}
