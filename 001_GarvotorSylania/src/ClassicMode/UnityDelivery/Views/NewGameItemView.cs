/*
 * Game-list item that extends the base item display with a turn-dependent score color and one of
 * three controls: a play button, a rematch button or a pending icon. Each Show override first lets
 * the base class fill in the item. It then recolors matchScore with a color held by the base class
 * and calls SetItemState, so that at most one control stays visible.
 */
using System;
using Garvotor.Sylania.ClassicMode.Core.Actions.Messages;
using Garvotor.Sylania.ClassicMode.Presentation;
using UnityEngine;
using UnityEngine.UI;

namespace Garvotor.Sylania.ClassicMode.UnityDelivery.Views
{
    public class NewGameItemView : GameItemView
    {
        [SerializeField] private Button playButton;
        [SerializeField] private Button rematchButton;
        [SerializeField] private GameObject pendingIcon;

        /// <summary>
        /// Selects which control SetItemState leaves active; None hides all three.
        /// </summary>
        private enum ItemState
        {
            Play,
            Rematch,
            Pending,
            None
        }

        public override void ShowMyTurn(GameSummary game, DateTime now)
        {
            base.ShowMyTurn(game, now);
            matchScore.color = yourTurn;
            SetItemState(ItemState.Play);
        }

        public override void ShowOpponentTurn(GameSummary game, DateTime now)
        {
            base.ShowOpponentTurn(game, now);
            matchScore.color = theirTurn;
            SetItemState(ItemState.Pending);
        }

        public override void ShowFinished(GameSummary game, DateTime now)
        {
            base.ShowFinished(game, now);
            matchScore.color = finished;
            SetItemState(ItemState.Rematch);
        }

        /// <summary>
        /// ShowFinished already sets the Rematch state, and the second call replaces it with None,
        /// so the finished color stays and every control is hidden.
        /// </summary>
        public override void ShowFinishedWithoutRematchButton(GameSummary game, DateTime now)
        {
            ShowFinished(game, now);
            SetItemState(ItemState.None);
        }

        public override void ShowPendingApproval(GameSummary game, DateTime now)
        {
            base.ShowPendingApproval(game, now);
            matchScore.color = pendingApproval;
            SetItemState(ItemState.Pending);
        }

        /// <summary>
        /// When no separate button action is given, the rematch button falls back to the item
        /// action, so both buttons do the same thing. The play button always runs onItemClick. Each
        /// call adds listeners and removes none.
        /// </summary>
        public override void AddClickListener(Action onItemClick, Action onButtonClick = null)
        {
            onButtonClick = onButtonClick ?? onItemClick;
            
            base.AddClickListener(onItemClick);
            playButton.onClick.AddListener(() => { onItemClick(); });
            rematchButton.onClick.AddListener(() => { onButtonClick(); });
        }

        /// <summary>
        /// Each control is active only when its state matches, so no two are ever visible together.
        /// </summary>
        private void SetItemState(ItemState state)
        {
            playButton.gameObject.SetActive(state == ItemState.Play);
            rematchButton.gameObject.SetActive(state == ItemState.Rematch);
            pendingIcon.SetActive(state == ItemState.Pending);
        }
    }
}
