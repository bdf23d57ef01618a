using Garvotor.Sylania.Shared.Presentation.Toast;
using TMPro;
using UniRx;
using UnityEngine;

namespace Garvotor.Sylania.BattleMode.UnityDelivery
{
    /// <summary>
    /// Short message floating over the screen (toasts, battle notices). Show writes the text and
    /// activates the message at once; the returned observable signals that it is shown. It flies
    /// off (hides) a few seconds later.
    /// </summary>
    public class FlyingMessage : MonoBehaviour, SylaniaMessage
    {
        private const double ShownSeconds = 2;

        [SerializeField] private TextMeshProUGUI messageText;

        private System.IDisposable hiding;

        public IObservable<Unit> Show(string message)
        {
            messageText.text = message;
            gameObject.SetActive(true);
            if (hiding != null) hiding.Dispose();
            hiding = Observable.Timer(System.TimeSpan.FromSeconds(ShownSeconds)).Subscribe(_ => gameObject.SetActive(false));
            return Observable.ReturnUnit();
        }
    }
}
