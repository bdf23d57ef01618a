/*
 * Makes a fresh GUID as 32 hex digits without hyphens. Next is virtual, so a subclass can supply
 * fixed values.
 */
using System;

namespace Almenix.Core.Infrastructure.Utils
{
    public class UUIDGenerator
    {
        public virtual string Next() {
            return Guid.NewGuid().ToString("N");
        }
    }
}
