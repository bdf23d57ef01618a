namespace UsersRanking.Presentation
{
    /// <summary>
    /// One row of a ranking as the server gives it: the scores stay the text they arrived as.
    /// </summary>
    public class RankingItem
    {
        public RankingItem(string title, string subTitle, string primaryScore, bool highlight)
            : this(title, subTitle, primaryScore, string.Empty, highlight)
        {
        }

        public RankingItem(string title, string subTitle, string primaryScore, string secondaryScore, bool highlight)
        {
            Title = title;
            SubTitle = subTitle;
            PrimaryScore = primaryScore;
            SecondaryScore = secondaryScore;
            Highlight = highlight;
        }

        public string Title { get; private set; }

        public string SubTitle { get; private set; }

        public string PrimaryScore { get; private set; }

        public string SecondaryScore { get; private set; }

        public bool Highlight { get; private set; }
    }
}
