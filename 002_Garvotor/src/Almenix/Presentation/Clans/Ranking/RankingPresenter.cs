/*
 * Loads one clan ranking. On DidLoad it requests the ranking, narrowed by the filter's country,
 * and maps each clan model to a clan. It then replaces the view model's items and pushes them to
 * the view. The other lifecycle methods do nothing.
 */
using System;
using System.Linq;
using Almenix.Core.Actions.Clans;
using Almenix.Core.Domain.Clans;
using Functional.Maybe;
using UniRx;

namespace Almenix.Presentation.Clans.Ranking
{
    public class RankingPresenter
    {
        private RankingViewModel model;
        private readonly RankingView view;
        private readonly GetClansRanking getClansRanking;
        private readonly MapClan mapClan;

        public RankingPresenter(RankingView view, RankingViewModel model, GetClansRanking getClansRanking, MapClan mapClan)
        {
            this.mapClan = mapClan;
            this.view = view;
            this.model = model;
            this.getClansRanking = getClansRanking;
        }

        public void DidLoad()
        {
            // The country comes from the filter; the global filter built with Filter() has no
            // country.
            getClansRanking.Execute(
                        model.Filter.Country.ToMaybe()
                    )
                    // The ranking comes as clan models; each is mapped to its clan, in order.
                    .SelectMany(clanModels => clanModels.Select(mapClan.Execute).Concat().ToList())
                    .Subscribe(
                        ranking =>
                        {
                            // The items are replaced as a whole rather than appended, so a second
                            // result would overwrite the first.
                            model.Items = ranking.Select(clan => new RankingItemViewModel(clan)).ToList();
                            view.UpdateView(model);
                        },
                        exception => { }
                    );
        }

        public void DidAppear()
        {
        }

        public void WillDisappear()
        {
        }

        public void DidUnload()
        {
        }
    }
}
