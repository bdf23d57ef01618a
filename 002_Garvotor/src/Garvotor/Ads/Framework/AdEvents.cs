/*
 * Callbacks that an ad's Show forwards on the main thread; each defaults to a no-op, so unset ones
 * can be invoked without null checks.
 */
using System;
using Garvotor.Ads.Formats;

namespace Garvotor.Ads.Framework
{
	public class AdEvents
	{
        public Action OnClose = () => { };
        public Action OnLeavingApplication = () => { };
        public Action<RewardedVideoReward> OnReward = reward => { };
    }
}
