/*
 * Shows one clan ranking list in a recycling scroll view. Lifecycle calls go straight to the
 * presenter. The presenter pushes a model through UpdateView, and the controller configures the
 * recycled tiles from it. Tile clicks become item events on a subject that callers observe.
 */
using Almenix.Presentation.Services;
using Commons.Extensions;
using Commons.UI;
using Functional.Maybe;
using UniRx;
using UnityEngine;
using UnityEngine.UI;

namespace Almenix.Presentation.Clans.Ranking
{
    public class RankingController : MonoBehaviour, RankingView
    {
        public RecyclerViewScroll RecyclerViewScroll;

        private RankingPresenter presenter;
        private Subject<RankingItemViewModel> onItemClickSubject;

        public void Initialize(RankingPresenter presenter)
        {
            this.presenter = presenter;
            // The click subject exists only after Initialize, so OnItemClickAsObservable returns
            // null before then.
            onItemClickSubject = new Subject<RankingItemViewModel>();
        }

        public void SetContainer(Transform container)
        {
            // After reparenting, the scale is reset to one and the widget stretched to fill its
            // container.
            gameObject.transform.SetParent(container);
            gameObject.ScaleOne();
            gameObject.Stretch();
        }

        public void DidLoad()
        {
            presenter.DidLoad();
        }

        public void DidAppear()
        {
            presenter.DidAppear();
        }

        public void WillDisappear()
        {
            presenter.WillDisappear();
        }

        public void DidUnload()
        {
            presenter.DidUnload();
        }

        public void UpdateView(RankingViewModel model)
        {
            // Every update reconfigures the scroll with the new item count. The bind and click
            // callbacks index into the model captured at this call, so modelIndex must stay below
            // model.Items.Count.
            RecyclerViewScroll.Configure<RankingItemController>(
                model.Items.Count,
                (RankingItemController tile, int tileIndex, int modelIndex) => tile.Bind(model.Items[modelIndex], modelIndex),
                (tile, tileIndex, modelIndex) => onItemClickSubject.OnNext(model.Items[modelIndex]));
        }

        public IObservable<RankingItemViewModel> OnItemClickAsObservable()
        {
            return onItemClickSubject;
        }
    }
}
