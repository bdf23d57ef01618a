/*
 * Holds the selector view; its load and appear callbacks do nothing.
 */
namespace Almenix.Presentation.Clans.Ranking
{
    public class RankingSelectorPresenter 
    {
        private readonly RankingSelectorView view;
        
        public RankingSelectorPresenter(RankingSelectorView view)
        {
            this.view = view;
        }

        public void DidLoad()
        {
        }
        
        public void DidAppear()
        {
        }
    }
}
