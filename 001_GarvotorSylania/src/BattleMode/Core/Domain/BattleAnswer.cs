namespace Garvotor.Sylania.BattleMode.Core.Domain
{
    /// <summary>
    /// One answer given in a battle turn: the question, the index chosen and whether it was right.
    /// </summary>
    public class BattleAnswer
    {
        public BattleAnswer(long questionId, int answerIndex, bool isCorrect)
        {
            QuestionId = questionId;
            AnswerIndex = answerIndex;
            IsCorrect = isCorrect;
        }

        public long QuestionId { get; private set; }
        public int AnswerIndex { get; private set; }
        public bool IsCorrect { get; private set; }
    }
}
