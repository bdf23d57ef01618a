/*
 * Holds a question's id, category, language and type, all set once in the constructor;
 * QuestionReport wraps it when a report is built.
 */
namespace Garvotor.Sylania.QuestionReports.Core.Domain
{
    public class Question
    {
        public Question(long questionId, string category, string language, string questionType)
        {
            QuestionId = questionId;
            Category = category;
            Language = language;
            QuestionType = questionType;
        }

        public long QuestionId { get; private set; }
        public string Category { get; private set; }
        public string Language { get; private set; }
        public string QuestionType { get; private set; }
    }
}
