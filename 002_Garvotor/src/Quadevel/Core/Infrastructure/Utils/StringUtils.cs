/*
 * Returns a fresh random GUID as text, which IqSender uses for missing Iq ids.
 */
using Quadevel.Core.Utils;
using System;

namespace Quadevel.Core.Infrastructure.Utils
{
    public class StringUtils
    {
        public static string nextGUID()
        {
            return System.Guid.NewGuid().ToString();
        }
    }
}
