/*
 * Read-only result of one answer: the score it gained, computed by AnswersCollector as score after
 * minus before, its category, and whether it was correct. BingoMetricsLogger logs these fields.
 */
namespace Garvotor.Sylania.Bingo.Core.Domain {
    public class CategoryAnswered {
        
        private readonly int scoreObtained;
        private readonly BingoCategory category;
        private readonly CategoryAnsweredResult result;

        public CategoryAnswered(int scoreObtained, BingoCategory category, CategoryAnsweredResult result) {
            this.scoreObtained = scoreObtained;
            this.category = category;
            this.result = result;
        }

        public int ScoreObtained {
            get { return scoreObtained; }
        }

        public BingoCategory Category {
            get { return category; }
        }

        public CategoryAnsweredResult Result {
            get { return result; }
        }
    }
}
