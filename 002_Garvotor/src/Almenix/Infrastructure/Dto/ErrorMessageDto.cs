/*
 * Serializable shape of an error message, whose nested body is an ErrorMessageBodyDto holding a
 * code.
 */
using System;

namespace Almenix.Infrastructure.Dto
{
    [Serializable]
    public class ErrorMessageDto
    {
        public string type;
        public string trackingId;
        public string status;
        public ErrorMessageBodyDto body;
    }
}
