/*
 * Shows a reusable modal popup and reports one result per showing. Create instantiates the prefab
 * under a parent, and Show fills the texts, activates the container, puts it on top and returns a
 * subject. A click on cancel, close or the backdrop sends Cancel and OK sends Success. Notify then
 * completes the subject and hides or destroys the popup.
 */
using Quadevel.Core.Domain.Events;
using Quadevel.Core.Infrastructure.Factories;
using Quadevel.Core.Utils.Extensions;
using UnityEngine;
using UnityEngine.UI;
using UniRx;

namespace Quadevel.Presentation.Views
{
	public class GenericPopupController : MonoBehaviour, GenericPopup
	{
	    private bool autoDestroy;

	    public GameObject Container;

		public Text Title;
		public Text Description;

		public Button Black;
		public Button BtnCancel;
		public Button BtnClose;
		public Button BtnOk;

		private Subject<PopupResultEvent> subject = new Subject<PopupResultEvent>();

        private static GameObject prefab;
	    /// <summary>
	    /// Loaded from Resources on first use and cached in a static field shared by every
	    /// instance.
	    /// </summary>
	    private static GameObject Prefab => prefab ?? (prefab = Resources.Load<GameObject>("QuadevelGenericPopup"));

	    private void Awake()
	    {
	        // These subscriptions are made once in Awake, so each instance has one set however
	        // often the popup is shown.
	        Observable.Merge(BtnCancel.OnClickAsObservable(), BtnClose.OnClickAsObservable(), Black.OnClickAsObservable()).Subscribe(_ =>
	        {
	            Notify(PopupResultEvent.Cancel());
	        });

	        BtnOk.OnClickAsObservable().Subscribe(_ => { Notify(PopupResultEvent.Success());});
	    }

	    /// <summary>
	    /// The subject completes and is disposed after one result, so each showing of the popup reports
	    /// only once.
	    /// </summary>
	    private void Notify(PopupResultEvent popupResultEvent)
	    {
	        subject.OnNext(popupResultEvent);
	        // Completing must come before Hide, because Hide disposes the subject and sets it to
	        // null.
	        subject.OnCompleted();
	        Hide();
        }

        public IObservable<PopupResultEvent> ShowOnlyOk(string description)
	    {
	        // Hides the cancel button, leaving OK, close and the backdrop to answer, and shows an
	        // empty title.
	        BtnCancel.gameObject.SetActive(false);
	        return Show(description, string.Empty);
	    }

	    public IObservable<PopupResultEvent> ShowWithoutTitle(string description, bool setAsAutoDestroyable = false)
	    {
            return Show(description, string.Empty, setAsAutoDestroyable);
	    }

        /// <summary>
        /// Show creates a new subject when the previous one was disposed after a result had been
        /// sent.
        /// </summary>
        public IObservable<PopupResultEvent> Show(string description, string title = "", bool setAsAutoDestroyable = false)
        {
        
	        Title.text = title;
	        Description.text = description;
	        autoDestroy = setAsAutoDestroyable;

	        Container.SetActive(true);
            // As the last sibling, the popup is drawn over the other children of the same parent.
            transform.SetAsLastSibling();

            subject = subject ?? new Subject<PopupResultEvent>();
            return subject;
		}

		private void Hide()
		{
		    subject.Dispose();
		    subject = null;

		    if (autoDestroy) Destroy(gameObject);
		    else
		    {
                Container.SetActive(false);
                transform.SetAsFirstSibling();
            }
		}

	    public static GenericPopupController Create(Transform parent)
	    {
	        var popup = Instantiate(Prefab).GetComponent<GenericPopupController>();

	        popup.transform.SetParent(parent);
	        popup.gameObject.ScaleOne();
	        popup.gameObject.Stretch();

	        return popup;
	    }
    }
}
