/*
 * Condition that proceeds once the Animation component reached through a ComponentActivated chain
 * is active and playing the named clip.
 */
using UnityEngine;

namespace Garvotor.UITester
{
	public class AnimationPlaying : Condition
	{ 
		private ComponentActivated<Animation> animAppear;
		private string clipName;
		public AnimationPlaying (ComponentActivated<Animation> animAppear, string clipName)
		{
			Configure(Condition);
			this.animAppear = animAppear;
			this.clipName = clipName;
		}
	
		private bool Condition()
		{
			return animAppear.CanProceed() && animAppear.Component.IsPlaying(clipName);
		}
	}
}
