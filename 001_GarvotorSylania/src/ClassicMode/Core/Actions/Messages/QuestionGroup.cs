/*
 * Bundles a default question and a power-up question, both required by the constructor, with
 * optional second-chance and backup questions held as Maybe values.
 */
using Garvotor.Sylania.Questions.Core.Domain;
using Functional.Maybe;

namespace Garvotor.Sylania.ClassicMode.Core.Actions.Messages
{
    public struct QuestionGroup
    {
        public readonly Question DefaultQuestion;
        public readonly Question PowerUpQuestion;
        public readonly Maybe<Question> SecondChanceQuestion;
        public readonly Maybe<Question> BackupQuestion;

        public QuestionGroup(Question defaultQuestion, Question powerUpQuestion, Maybe<Question> secondChanceQuestion, Maybe<Question> backupQuestion)
        {
            DefaultQuestion = defaultQuestion;
            PowerUpQuestion = powerUpQuestion;
            SecondChanceQuestion = secondChanceQuestion;
            BackupQuestion = backupQuestion;
        }
    }
}
