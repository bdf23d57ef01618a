/*
 * Hands out a new random identifier as 32 lowercase hex digits without hyphens.
 */
using System;

namespace SocialModule.Core.Infraestructure.Utils
{
    public class UUIDGenerator
    {
        public UUIDGenerator()
        {
        }

        public virtual string Next()
        {
            return Guid.NewGuid().ToString("N");
        }
    }
}
