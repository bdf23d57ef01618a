/*
 * Serializable holder for the descriptive fields of a custom message payload.
 */
using System;

namespace Quadevel.Core.Infrastructure.Messages
{
    [Serializable]
    public class MessageCustomDto
    {
        public string CustomType;
        public string Url;
        public string Preview;
        public string Format;
        public string Orientation;
        public long Length;
    }
}
