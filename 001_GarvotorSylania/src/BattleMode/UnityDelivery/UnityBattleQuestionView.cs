/*
 * Question screen of a battle. Awake instantiates eight widget prefabs into their containers and
 * then registers the view with the presenter provider. Show activates the object and applies a
 * bundle; the bundle's PrepareToStartAnswering call raises OnStartAnswering with the game,
 * progress and category. Hide deactivates the object and raises OnHide.
 */
using System;
using Garvotor.Sylania.BattleMode.Core.Domain;
using Garvotor.Sylania.BattleMode.Infraestructure.Provider;
using Garvotor.Sylania.BattleMode.Presentation;
using Garvotor.Sylania.BattleMode.UnityDelivery.Widget;
using Garvotor.Sylania.QuestionDisplay.UnityDelivery.Widgets;
using Garvotor.Sylania.Shared.Core.Domain;
using Garvotor.Sylania.Shared.Presentation;
using Garvotor.Sylania.Shared.Presentation.Navigation;
using UniRx;
using UnityEngine;

namespace Garvotor.Sylania.BattleMode.UnityDelivery
{
	public class UnityBattleQuestionView : MonoBehaviour, BattleQuestionView, Showable<UnityBattleQuestionView>, Hideable {
        /// <summary>
        /// Each prefab is paired with the container that receives its copy in Awake.
        /// </summary>
        [SerializeField] private UnityQuestionWidget questionWidgetPrefab;
        [SerializeField] private Transform questionWidgetContainer;
        [SerializeField] private UnityAnswersWidget answersWidgetPrefab;
        [SerializeField] private Transform answersWidgetContainer;
        [SerializeField] private UnityFeedbackWidget feedbackWidgetPrefab;
        [SerializeField] private Transform feedbackWidgetContainer;
        [SerializeField] private UnityGameTimerWidget gameTimerWidgetPrefab;
        [SerializeField] private Transform gameTimerWidgetContainer;
        [SerializeField] private UnityBattleProgressHeaderWidget battleProgressHeaderWidgetPrefab;
        [SerializeField] private Transform battleProgressHeaderWidgetContainer;
        [SerializeField] private UnityCategoryCharacterWidget categoryCharacterWidgetPrefab;
        [SerializeField] private Transform categoryCharacterWidgetContainer;
        [SerializeField] private UnityTimerWidget timerWidgetPrefab;
        [SerializeField] private Transform timerWidgetContainer;
        [SerializeField] private UnityPowerUpsWidget powerUpsWidgetPrefab;
        [SerializeField] private Transform powerUpsWidgetContainer;
        
        /// <summary>
        /// Unlike the battle mode view, these events have no default handler, so a subscriber must
        /// be attached before Show or Hide raises them, or the raise throws a
        /// NullReferenceException.
        /// </summary>
        public event Action OnHide;
        public event Action<BattleGame, BattleProgress, Category> OnStartAnswering;
        
        private void Awake()
        {
            // Each copy is parented under its container. If the view is active, the copy's Awake
            // runs here, so widgets such as the progress header register their own presenters
            // before this view does.
            Instantiate(questionWidgetPrefab, questionWidgetContainer);
            Instantiate(answersWidgetPrefab, answersWidgetContainer);
            Instantiate(feedbackWidgetPrefab, feedbackWidgetContainer);
            Instantiate(gameTimerWidgetPrefab, gameTimerWidgetContainer);
            Instantiate(battleProgressHeaderWidgetPrefab, battleProgressHeaderWidgetContainer);
            Instantiate(categoryCharacterWidgetPrefab, categoryCharacterWidgetContainer);
            Instantiate(timerWidgetPrefab, timerWidgetContainer);
            Instantiate(powerUpsWidgetPrefab, powerUpsWidgetContainer);
            
            BattleModePresenterProvider.For((BattleQuestionView) this);
        }

        public void PrepareToStartAnswering(BattleGame game, BattleProgress battleProgress, Category category)
        {
            OnStartAnswering(game, battleProgress, category);
        }
        
        /// <summary>
        /// The object is activated before Apply, so OnStartAnswering is raised on an active view
        /// whose widgets already exist.
        /// </summary>
        public IObservable<Unit> Show(ViewBundle<UnityBattleQuestionView> viewBundle)
        {
            gameObject.SetActive(true);
            viewBundle.Apply(this);

            return Observable.ReturnUnit();
        }

        /// <summary>
        /// The object is deactivated before OnHide is raised, so handlers see it already inactive.
        /// </summary>
        public void Hide()
        {
            gameObject.SetActive(false);
            OnHide();
        }

        public Type GetViewType()
        {
            return typeof(UnityBattleQuestionView);
        }
    }
}
