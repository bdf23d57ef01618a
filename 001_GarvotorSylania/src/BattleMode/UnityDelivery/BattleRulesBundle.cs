/*
 * Keeps the rules modal's close callback and hands it to the modal's Prepare when the bundle is
 * applied.
 */
using System;
using Garvotor.Sylania.Shared.Presentation.Navigation;

namespace Garvotor.Sylania.BattleMode.UnityDelivery
{
	public class BattleRulesBundle : ViewBundle<UnityBattleRulesModal> {
        private readonly Action onClose;
               
        public BattleRulesBundle(Action onClose)
        {
            this.onClose = onClose;
        }
               
        public void Apply(UnityBattleRulesModal view)
        {
            view.Prepare(onClose);
        }
    }
}
