/*
 * Wraps the resign modal so that confirming first runs the resign-duel action and then the
 * caller's callback. Cancelling runs neither, since the modal gives its cancel path an empty
 * callback.
 */
using System;
using Garvotor.Sylania.BattleMode.Core.Actions;
using Garvotor.Sylania.BattleMode.Presentation.Navigators;
using Garvotor.Sylania.Loader.UnityDelivery;
using Garvotor.Sylania.Shared.UnityDelivery.Modals;

namespace Garvotor.Sylania.BattleMode.Presentation.ResignFriendlyBattle
{
  public class ResignFriendlyBattleModalPresenter
  {
    private readonly ResignFriendlyBattleModal resignFriendlyBattleModal;
    private readonly ResignFriendlyDuel resignFriendlyDuel;

    public ResignFriendlyBattleModalPresenter(
      ResignFriendlyBattleModal resignFriendlyBattleModal,
      ResignFriendlyDuel resignFriendlyDuel)
    {
      this.resignFriendlyBattleModal = resignFriendlyBattleModal;
      this.resignFriendlyDuel = resignFriendlyDuel;
    }
    
    public void Present(Action onConfirm)
    {
      resignFriendlyBattleModal.ShowResignGameConfirmation(
      () => 
      {
        // The duel is resigned before the caller's callback runs, so a null onConfirm would throw
        // only after Execute has already run.
        resignFriendlyDuel.Execute();
        onConfirm();
      });
    }
  }
}
