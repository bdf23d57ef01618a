/*
 * Whether a contribution is still active or has been consumed.
 */
using UnityEngine;
using UniRx;

namespace ItemRequests.Core.Domain
{
    public enum ContributionStatus { Active, Consumed };
}
