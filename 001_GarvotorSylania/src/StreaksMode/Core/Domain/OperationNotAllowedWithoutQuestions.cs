/*
 * Exception for operations attempted when no questions are left, with a fixed message.
 */
using System;

namespace Garvotor.Sylania.StreaksMode.Core.Domain
{
    public class OperationNotAllowedWithoutQuestions : InvalidOperationException
    {
        public OperationNotAllowedWithoutQuestions() : base("No questions left")
        {
        }
    }
}
