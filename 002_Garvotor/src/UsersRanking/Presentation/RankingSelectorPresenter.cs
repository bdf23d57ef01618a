/*
 * Stores the view it was built with; both of its lifecycle hooks have empty bodies.
 */
namespace UsersRanking.Presentation {
    public class RankingSelectorPresenter {
        private readonly RankingSelectorView view;

        public RankingSelectorPresenter(RankingSelectorView view) {
            this.view = view;
        }

        public void DidLoad () {
            
        }

        public void DidAppear() {

        }
    }
}
