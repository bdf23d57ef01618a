/*
 * Shows a translated confirmation for resigning a friendly battle through a shared modal widget.
 * Each of the four text keys goes through the translator every time the confirmation is shown. The
 * last callback passed to the widget is an empty lambda, so only the confirm path runs caller
 * code. Hide closes the same widget.
 */
using System;
using Garvotor.Sylania.Shared.UnityDelivery.Modals;
using Garvotor.Translation;
using UnityEngine;

namespace Garvotor.Sylania.BattleMode.Presentation.ResignFriendlyBattle
{
  public class ResignFriendlyBattleModal
  {
    private const string ResignGameTitle = "TID_attention";
    private const string ResignGameText = "TID_sure_resign";
    private const string ResignGameOkButtonText = "TID_resign";
    private const string ResignGameCancelButtonText = "TID_cancel";

    private readonly ModalWidget popUp;
    private readonly Translator translator;

    protected ResignFriendlyBattleModal() { }
    
    public ResignFriendlyBattleModal(ModalWidget popUp, Translator translator)
    {
      this.popUp = popUp;
      this.translator = translator;
    }

    public virtual void ShowResignGameConfirmation(Action OnConfirm)
    {
      var title = translator.Translate(ResignGameTitle);
      var message = translator.Translate(ResignGameText);
      var okButtonText = translator.Translate(ResignGameOkButtonText);
      var cancelButtonText = translator.Translate(ResignGameCancelButtonText);
      
      popUp.ShowConfirmation(title, message, okButtonText, cancelButtonText, OnConfirm, () => { });
    }

    public virtual void Hide()
    {
      popUp.Hide();
    }
  }
}
