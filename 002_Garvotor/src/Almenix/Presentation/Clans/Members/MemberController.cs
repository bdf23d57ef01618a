/*
 * Row view for one clan member in a recycled list; the row also owns that member's context menu.
 * Bind fills rank, name, role, scores and highlight icons from a view model. ToggleContextMenu
 * uses the menu object's active state to choose between configuring and showing the menu and
 * hiding and clearing it.
 */
using System.Collections.Generic;
using Almenix.Core.Domain.Clans;
using Almenix.Presentation.Clans.ContextMenu.View;
using Almenix.Presentation.Clans.MyClan;
using Almenix.Utils;
using Commons.Extensions;
using Commons.UI;
using Functional.Maybe;
using UnityEngine;
using UnityEngine.UI;
using static SocialModule.Core.Infraestructure.Utils.StringExtensions;

namespace Almenix.Presentation.Clans.Members
{
    public class MemberController : MonoBehaviour, RecyclerViewItem
    {
        public Text Position;
        public Text Name;
        public Text Role;
        public Text PrimaryScore;
        public Text SecondaryScore;
        public GameObject LoggedUserBackground;
        public GameObject MemberIcon;
        public GameObject LeaderIcon;
        /// <summary>
        /// The menu's active state doubles as the open or closed flag for ToggleContextMenu.
        /// </summary>
        public ClanMemberContextMenuController contextMenuController;

        public RectTransform RectTransform { get; private set; }

        public int Index { get; private set; }

        public void Initialize()
        {
            RectTransform = GetComponent<RectTransform>();
        }

        public Maybe<Selectable> GetClickable()
        {
            return ((Selectable) GetComponent<Button>()).ToMaybe();
        }

        public void SetActive(bool active)
        {
            gameObject.SetActive(active);
        }

        /// <summary>
        /// Virtual so that subclasses can add bindings after this base step.
        /// </summary>
        public virtual void Bind(MemberViewModel memberModel, int index)
        {
            Index = index;
            // Position is one-based: index 0 shows "1".
            Position.text = (Index + 1).ToString();
            Name.text = memberModel.Name;
            // The role string is lowercased before CapitalLetter is applied.
            Role.text = memberModel.Role.ToRoleString().ToLower().CapitalLetter();
            PrimaryScore.text = memberModel.PrimaryScore.ToString();
            SecondaryScore.text = memberModel.SecondaryScore.ToString();
            LoggedUserBackground.SetActive(memberModel.IsLoggedUser());
            // Exactly one of the member icon and the leader icon is shown.
            MemberIcon.SetActive(!memberModel.IsLeader());
            LeaderIcon.SetActive(memberModel.IsLeader());
        }

        public void ToggleContextMenu(MemberViewModel memberViewModel, List<MemberContextMenuItem> memberMenuItems)
        {
            var shouldShowContextMenu = !contextMenuController.gameObject.activeSelf;
            if (shouldShowContextMenu)
                ShowContextMenu(memberViewModel, memberMenuItems);
            else
                HideContextMenu();
        }

        private void ShowContextMenu(MemberViewModel memberViewModel, List<MemberContextMenuItem> memberMenuItems)
        {
            // Configure runs before activation; it adds the items and starts the presenter's
            // auto-hide countdown.
            contextMenuController.Configure(memberViewModel, memberMenuItems);
            contextMenuController.gameObject.SetActive(true);
        }

        public void HideContextMenu()
        {
            // Deactivating fires the menu's OnDisable, which cancels its countdown; Clear then
            // destroys the items.
            contextMenuController.gameObject.SetActive(false);
            contextMenuController.Clear();
        }
    }
}
