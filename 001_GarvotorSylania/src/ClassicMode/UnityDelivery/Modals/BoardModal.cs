/*
 * Shows the board's two pop-ups through a shared modal widget, translating every title, message
 * and button label from fixed keys just before display. One is a single-button alert and the other
 * a resign confirmation.
 */
using System;
using Garvotor.Sylania.Shared.UnityDelivery.Modals;
using Garvotor.Translation;

namespace Garvotor.Sylania.ClassicMode.UnityDelivery.Modals
{
	public class BoardModal
	{

		private readonly ModalWidget popUp;
		private readonly Translator translator;

		/// <summary>
		/// These are translation keys, not display text, and are resolved by the translator at show
		/// time.
		/// </summary>
		private const string ThirdCharacterTitleKey = "TID_character_first_turn_title";
		private const string ThirdCharacterTextKey = "TID_character_first_turn_txt";
		private const string ThirdCharacterOkButtonTextKey = "TID_ok";

		private const string ResignGameTitle = "TID_attention";
		private const string ResignGameText = "TID_sure_resign";
		private const string ResignGameOkButtonText = "TID_resign";
		private const string ResignGameCancelButtonText = "TID_cancel";

		protected BoardModal()
		{
		}

		public BoardModal(ModalWidget popUp, Translator translator)
		{
			this.popUp = popUp;
			this.translator = translator;
		}

		/// <summary>
		/// OnOk is passed through unchanged and is the only callback the alert receives.
		/// </summary>
		public virtual void ShowThirdCharacterAlert(Action OnOk)
		{
			popUp.ShowAlert(
					translator.Translate(ThirdCharacterTitleKey),
					translator.Translate(ThirdCharacterTextKey),
					translator.Translate(ThirdCharacterOkButtonTextKey),
					OnOk
			);
		}

		/// <summary>
		/// All four labels are translated before the widget is called.
		/// </summary>
		public virtual void ShowResignGameConfirmation(Action OnOk)
		{
			string titleTxt = translator.Translate(ResignGameTitle);
			string messageTxt = translator.Translate(ResignGameText);
			string confirmationTxt = translator.Translate(ResignGameOkButtonText);
			string declineTxt = translator.Translate(ResignGameCancelButtonText);

			// The decline callback does nothing, so only confirming makes anything happen in the
			// caller.
			popUp.ShowConfirmation(
				titleTxt,
				messageTxt,
				confirmationTxt,
				declineTxt, OnOk, () => {/* Nothing to do */ }
			);
		}

		public virtual void Hide()
		{
			popUp.Hide();
		}
	}
}
