/*
 * Exception with a fixed message for a user who has hit a daily contribution limit.
 */
using System;

namespace ItemRequests.Core.Domain.Exceptions
{
    public class UserDailyContributionLimitReached : Exception
    {
        public UserDailyContributionLimitReached() : base("User Daily Contribution Limit Reached")
        {
        }
    }
}
