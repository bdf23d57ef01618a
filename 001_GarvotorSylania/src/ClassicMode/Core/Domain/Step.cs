/*
 * Holds either a single question group (normal) or one question group per category (crown). The
 * private constructors and the isNormal flag keep only one form populated. Callers branch on the
 * form through chained IfNormal and IfCrown callbacks.
 */
using System;
using System.Collections.Generic;
using Garvotor.Sylania.ClassicMode.Core.Actions.Messages;
using Garvotor.Sylania.Shared.Core.Domain;

namespace Garvotor.Sylania.ClassicMode.Core.Domain
{
    public class Step
    {
        private readonly QuestionGroup questionGroup;
        private readonly Dictionary<Category, QuestionGroup> questionsGroupPerRemainingCharacter;
        /// <summary>
        /// This is true only for steps built by Normal and decides which field is populated; the
        /// other field stays null.
        /// </summary>
        private readonly bool isNormal;

        private Step(QuestionGroup questionGroup)
        {
            this.questionGroup = questionGroup;
            isNormal = true;
        }

        private Step(Dictionary<Category, QuestionGroup> oneQuestionPerRemainingCharacter)
        {
            questionsGroupPerRemainingCharacter = oneQuestionPerRemainingCharacter;
            isNormal = false;
        }

        public static Step Normal(QuestionGroup questionGroup)
        {
            return new Step(questionGroup);
        }

        public static Step Crown(Dictionary<Category, QuestionGroup> questionGroupPerRemainingCharacter)
        {
            return new Step(questionGroupPerRemainingCharacter);
        }

        /// <summary>
        /// Returns this so IfCrown can be chained after it. The callback runs synchronously and
        /// only for a normal step.
        /// </summary>
        public Step IfNormal(Action<QuestionGroup> action)
        {
            if (isNormal)
            {
                action(questionGroup);
            }

            return this;
        }

        public Step IfCrown(Action<Dictionary<Category, QuestionGroup>> action)
        {
            if (!isNormal)
            {
                action(questionsGroupPerRemainingCharacter);
            }

            return this;
        }
    }
}
