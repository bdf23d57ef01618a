/*
 * Presents the battle rules modal. On open it stores the close callback, loads a translated rules
 * text built with an initial time of 10 into the view, and tells the rules service once loading
 * finishes. The close button closes the view, and the closed event runs the stored callback and
 * disposes the load subscription.
 */
using System;
using UniRx;
using Garvotor.Sylania.BattleMode.Core;
using Garvotor.Sylania.BattleMode.Core.Domain;
using Garvotor.Translation;
using Garvotor.Utilities.Rx;

namespace Garvotor.Sylania.BattleMode.Presentation
{
  
    public class BattleRulesModalPresenter
    {
        private readonly BattleRulesModal view;
        private readonly Translator translator;
        private readonly BattleRulesService battleRulesService;
        private readonly Disposer subscriptions;
        /// <summary>
        /// Starts as a no-op, so a close that comes before any open does not invoke null.
        /// </summary>
        private Action onClose = () => { };

        public BattleRulesModalPresenter (BattleRulesModal view, Translator translator, BattleRulesService battleRulesService)
        {
            this.view = view;
            this.translator = translator;
            this.battleRulesService = battleRulesService;
            this.view.ViewOpened += OnViewOpened;
            this.view.CloseButtonClicked += OnCloseButtonClicked;
            this.view.ViewClosed += OnViewClosed;
            this.subscriptions = new Disposer();
        }

        private void OnViewOpened (Action onClose)
        {
            this.onClose = onClose;
            int initialTime = 10;
            string rulesText = translator.TranslateByPosition("TID_tower_duel_rule_01", initialTime);
            var disposer = view.Load(rulesText).Subscribe(unit => battleRulesService.RulesShown());
            subscriptions.Add(disposer);
        }

        private void OnCloseButtonClicked()
        {
            view.Close().Subscribe();
        }

        private void OnViewClosed ()
        {
            onClose();
            subscriptions.Dispose();
        }
    }
}
