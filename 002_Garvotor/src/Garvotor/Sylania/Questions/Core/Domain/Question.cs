/*
 * Holds one quiz question: its statement, the answer texts, which ordinal is correct, its
 * category, its type and its image data. An image question starts with URLs keyed by resolution
 * and no bytes. Once the bytes are fetched, CreateWithImageLoaded builds a new instance instead of
 * changing this one, because every property has a private setter. HasImageLoaded tells callers
 * which of these two stages a question is in.
 */
using Garvotor.Sylania.Shared.Core;
using Garvotor.Sylania.Shared.Core.Domain;
using Functional.Maybe;
using System.Collections.Generic;

namespace Garvotor.Sylania.Questions.Core.Domain
{
    public class Question
    {
        public Question() {
        }

        /// <summary>
        /// Used when the image has not been fetched yet: ImageBytes starts as Nothing, so
        /// HasImageLoaded returns false.
        /// </summary>
        public Question(long id, string statement, List<string> answers, AnswerOrdinal correctAnswer, Category category, QuestionType questionType, Dictionary<string, string> urlImagesByResolution)
        {
            Id = id;
            Statement = statement;
            Answers = answers;
            CorrectAnswer = correctAnswer;
            Category = category;
            QuestionType = questionType;
            UrlImagesByResolution = urlImagesByResolution;
            ImageBytes = Maybe<byte[]>.Nothing;
        }

        /// <summary>
        /// Used when the image is already fetched: the URL dictionary is replaced by an empty one,
        /// so instances built here return no URL entries.
        /// </summary>
        public Question(long id, string statement, List<string> answers, AnswerOrdinal correctAnswer, Category category, QuestionType questionType, byte[] imageBytes)
        {
            Id = id;
            Statement = statement;
            Answers = answers;
            CorrectAnswer = correctAnswer;
            Category = category;
            QuestionType = questionType;
            UrlImagesByResolution = new Dictionary<string, string>();
            ImageBytes = imageBytes.ToMaybe();
        }

        public long Id
        {
            get;
            private set;
        }

        public string Statement
        {
            get;
            private set;
        }

        public Maybe<byte[]> ImageBytes
        {
            get;
            private set;
        }

        public Dictionary<string, string> UrlImagesByResolution
        {
            get;
            private set;
        }

        public Category Category
        {
            get;
            private set;
        }

        public QuestionType QuestionType
        {
            get;
            private set;
        }

        public List<string> Answers
        {
            get;
            private set;
        }

        public AnswerOrdinal CorrectAnswer
        {
            get;
            private set;
        }

        public bool IsCorrect(AnswerOrdinal guess)
        {
            return CorrectAnswer == guess;
        }

        public bool IsImageType()
        {
            return QuestionType == QuestionType.Image;
        }

        public bool HasImageLoaded()
        {
            return ImageBytes.HasValue;
        }

        /// <summary>
        /// Copies every field into the bytes constructor. The result keeps the same Id but has an
        /// empty UrlImagesByResolution.
        /// </summary>
        public Question CreateWithImageLoaded(byte[] bytes)
        {
            return new Question(Id, Statement, Answers, CorrectAnswer, Category, QuestionType, bytes);
        }
    }
}
