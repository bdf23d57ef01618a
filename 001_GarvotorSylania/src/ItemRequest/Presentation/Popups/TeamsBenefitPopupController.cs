/*
 * Popup that closes itself when its accept button is clicked. Awake subscribes to the click, and
 * Destroy disposes that subscription before destroying the popup's GameObject.
 */
using UniRx;
using UnityEngine;
using UnityEngine.UI;

namespace Garvotor.Sylania.ItemRequest.Presentation.Popups
{
    public class TeamsBenefitPopupController : MonoBehaviour
    {
        public UnityEngine.UI.Button AcceptButton;
        public CompositeDisposable disposables;

        private void Awake()
        {
            // AcceptButton must be assigned before Awake runs, because the subscription is made
            // here.
            disposables = new CompositeDisposable((AcceptButton.OnClickAsObservable().Subscribe(_ => { Destroy(); })));
        }

        private void Destroy()
        {
            // If the subscription was already disposed, the call skips disposing it again.
            if (!disposables.IsDisposed)
            {
                disposables.Dispose();
            }

            UnityEngine.Object.Destroy(gameObject);
        }
    }
}
