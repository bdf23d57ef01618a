namespace Garvotor.Sylania.Shared.Core
{
    /// <summary>
    /// An answer's position as the index the server and the answer lists use: First is 0.
    /// </summary>
    public static class AnswerMethods
    {
        public static AnswerOrdinal ToAnswerOrdinal(this int index)
        {
            return (AnswerOrdinal) index;
        }

        public static int ToIndex(this AnswerOrdinal ordinal)
        {
            return (int) ordinal;
        }
    }
}
