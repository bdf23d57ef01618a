/*
 * Header strip for a battle question. Awake registers the widget with the presenter provider and
 * maps six categories to inspector colors. OnEnable and OnDisable raise OnShow and OnHide.
 * SetCategory tints the background from the map, and SetProgress writes both scores as text.
 */
using System;
using System.Collections.Generic;
using Garvotor.Sylania.BattleMode.Infraestructure.Provider;
using Garvotor.Sylania.BattleMode.Presentation.Widget;
using Garvotor.Sylania.Shared.Core.Domain;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Garvotor.Sylania.BattleMode.UnityDelivery.Widget
{
	public class UnityBattleProgressHeaderWidget : MonoBehaviour, BattleProgressHeaderWidget {
        [SerializeField] private Image background;
        [SerializeField] private TextMeshProUGUI player;
        [SerializeField] private TextMeshProUGUI opponent;
        [SerializeField] private Color artsColor;
        [SerializeField] private Color sportsColor;
        [SerializeField] private Color entertainmentColor;
        [SerializeField] private Color scienceColor;
        [SerializeField] private Color historyColor;
        [SerializeField] private Color geographyColor;

        public event Action OnShow;
        public event Action OnHide;
               
        /// <summary>
        /// Built in Awake from the serialized colors; SetCategory fails with a KeyNotFoundException
        /// for any category outside these six keys.
        /// </summary>
        private Dictionary<Category, Color> colorsByCategory;

        private void Awake()
        {
            BattleModePresenterProvider.For((BattleProgressHeaderWidget) this);
            
            colorsByCategory = new Dictionary<Category, Color>
            {
                { Category.Arts,          artsColor },
                { Category.Entertainment, entertainmentColor },
                { Category.Geography,     geographyColor },
                { Category.History,       historyColor },
                { Category.Science,       scienceColor },
                { Category.Sports,        sportsColor }
            };
        }

        /// <summary>
        /// Unity runs Awake before OnEnable, so registration happens first. OnShow has no default
        /// handler and needs a subscriber by then, or raising it throws.
        /// </summary>
        private void OnEnable()
        {
            OnShow();
        }

        public void SetCategory(Category category)
        {
            background.color = colorsByCategory[category];
        }

        /// <summary>
        /// Example: scores 3 and 5 set the texts to "3" and "5".
        /// </summary>
        public void SetProgress(int playerScore, int opponentScore)
        {
            player.text = "" + playerScore;
            opponent.text = "" + opponentScore;
        }

        /// <summary>
        /// Like OnShow, OnHide has no default handler and needs a subscriber when the widget is
        /// disabled.
        /// </summary>
        private void OnDisable()
        {
            OnHide();
        }
    }
}
