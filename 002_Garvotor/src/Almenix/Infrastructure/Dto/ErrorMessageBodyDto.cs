/*
 * Serializable holder for the code carried in an error message's body.
 */
using System;

namespace Almenix.Infrastructure.Dto
{
    [Serializable]
    public class ErrorMessageBodyDto
    {
        public string code;
    }
}
