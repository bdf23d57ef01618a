/*
 * Opens the out of lives popup with the battle mode referral, and separately asks the presenter to
 * prepare its video reward. The two calls do not depend on each other, so battle code can prepare
 * the video before the popup is shown.
 */
using Garvotor.Sylania.BattleMode.Shared;
using Garvotor.Sylania.Inventory.Core.Domain;
using Garvotor.Sylania.Inventory.Presentation;

namespace Garvotor.Sylania.Integration.BattleMode
{
    /// <summary>
    /// The out of lives popup, opened from battle mode.
    /// </summary>
    public class BattleOutOfLivesPopupModuleGateway : BattleOutOfLivesPopupGateway
    {
        private readonly OutOfLivesPresenter outOfLivesPresenter;

        public BattleOutOfLivesPopupModuleGateway(OutOfLivesPresenter outOfLivesPresenter)
        {
            this.outOfLivesPresenter = outOfLivesPresenter;
        }

        public void ShowPopup()
        {
            outOfLivesPresenter.Present(OutOfLivesReferral.BattleMode);
        }

        public void RequestVideoReward()
        {
            outOfLivesPresenter.PrepareVideoReward();
        }
    }
}
