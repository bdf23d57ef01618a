/*
 * Enumerates the reasons a question can be reported, numbered explicitly from 1 to 12, so the
 * default value 0 matches no reason.
 */
namespace Garvotor.Sylania.QuestionReports.Core.Domain
{
    public enum QuestionReportType
    {
        OFFENSIVE = 1,
        SPELLING = 2,
        WRONG_ANSWER = 3,
        WRONG_CATEGORY = 4,
        WRONG_REGION = 5,
        WRONG_LANGUAGE = 6,
        NOT_CLEAR = 7,
        REPEATED = 8,
        TOO_SPECIFIC = 9,
        WILL_CHANGE = 10,
        SPAM = 11,
        OTHER = 12
    }
}
