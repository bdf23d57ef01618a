/*
 * Adapts Unity's frame clock, in seconds since startup, to TimeHandler: ElpasedTime(10, 5) is
 * false at time 15 and true at 15.1, because the test is strictly greater.
 */
using Quadevel.Core.Utils;
using UnityEngine;

namespace Quadevel.Core.Infrastructure.Utils
{
    public class UnityTimeHandler : TimeHandler
    {
        public UnityTimeHandler() { }

        public bool ElpasedTime(float since, float howMuch)
        {
            return UnityEngine.Time.time - since > howMuch;
        }

        public float Time()
        {
            return UnityEngine.Time.time;
        }
    }
}
