/*
 * Immutable ranking entry: all five values are set once in the constructor and exposed through
 * getter-only properties. RankingItemViewModel copies them one to one for display.
 */
namespace UsersRanking.Core.Domain {
    public class RankingItem {
        public RankingItem(string title, string subTitle, long primaryScore, long secondaryScore, bool highlight) {
            Title = title;
            SubTitle = subTitle;
            PrimaryScore = primaryScore;
            SecondaryScore = secondaryScore;
            Highlight = highlight;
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
