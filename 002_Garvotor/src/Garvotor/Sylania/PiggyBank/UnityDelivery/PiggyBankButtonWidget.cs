/*
 * Piggy bank button: exposes clicks, plays a gold animation returned as an observable, and sets
 * milestone, highlight and visibility.
 */
using UniRx;

namespace Garvotor.Sylania.PiggyBank.UnityDelivery
{
	public interface PiggyBankButtonWidget
	{
		IObservable<Unit> OnClick();
		IObservable<Unit> AnimateGold(int amount);

		void SetMilestone(int milestone);
		void SetHighligt(bool value);
		IObservable<bool> DoUpdate();
		void SetActive(bool value);
		void ShowScreen();
	}
}
