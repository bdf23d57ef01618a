/*
 * Holds one of two outcomes of a password reset and runs a caller-supplied action only for the
 * matching one.
 */
using System;

namespace Garvotor.Sylania.Authentication.Core.Actions.Messages
{
	public class ResetPasswordResult
	{
		private enum Result { Success, RecentlyReseted }

		private readonly Result result;

		private ResetPasswordResult(Result result)
		{
			this.result = result;
		}

		public static ResetPasswordResult Success()
		{
			return new ResetPasswordResult(Result.Success);
		}

		public static ResetPasswordResult RecentlyReseted()
		{
			return new ResetPasswordResult(Result.RecentlyReseted);
		}

		/// <summary>
		/// Each result matches exactly one of IfSuccess and IfRecentlyRestarted; a non-matching
		/// action is never invoked, so it may be null.
		/// </summary>
		public void IfSuccess(Action successAction)
		{
			if (result.Equals(Result.Success))
			{
				successAction.Invoke();
			}
		}

		public void IfRecentlyRestarted(Action recentlyRestartedAction)
		{
			if (result.Equals(Result.RecentlyReseted))
			{
				recentlyRestartedAction.Invoke();
			}
		}
	}
}
