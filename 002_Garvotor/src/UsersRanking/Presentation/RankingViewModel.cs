/*
 * View-side state for a ranking screen: the Filter chosen when it was created, a list of rows that
 * starts empty and can be replaced through Items, and row models that copy the five fields of a
 * domain RankingItem.
 */
using System.Collections.Generic;
using UsersRanking.Core.Domain;

namespace UsersRanking.Presentation {
    public class RankingViewModel {
        public RankingViewModel(Filter filter) {
            Filter = filter;
            Items = new List<RankingItemViewModel>();
        }

        public Filter Filter { get; }

        public List<RankingItemViewModel> Items { get; set; }
    }

    /// <summary>
    /// Country stays null when the parameterless constructor is used, as it is for the global
    /// ranking.
    /// </summary>
    public class Filter {
        public Filter() {
        }

        public Filter(string Country) {
            this.Country = Country;
        }
        
        public string Country { get;}
    }

    public class RankingItemViewModel {
        public RankingItemViewModel(Core.Domain.RankingItem item) {
            Title = item.Title;
            SubTitle = item.SubTitle;
            PrimaryScore = item.PrimaryScore;
            SecondaryScore = item.SecondaryScore;
            Highlight = item.Highlight;
        }

        public string Title {
            get;
        }

        public string SubTitle {
            get;
        }

        public long PrimaryScore {
            get;
        }

        public long SecondaryScore {
            get;
        }

        public bool Highlight {
            get;
        }
    }
}
