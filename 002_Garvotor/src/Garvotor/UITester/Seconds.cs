/*
 * Proceeds once Time.time exceeds creation time plus the given seconds: created at 2.0 with 1.5,
 * it proceeds after 3.5.
 */
using UnityEngine;

namespace Garvotor.UITester
{
	public class Seconds : Condition
	{
	
		private float creationTime;
		private float seconds;
		public Seconds (float seconds)
		{
			Configure(Condition);
			this.creationTime = Time.time;
			this.seconds = seconds;
		}
	
		private bool Condition()
		{
			return (Time.time - creationTime) > seconds;
		}	
	}
}
