/*
 * Static settings for the social module: server names, app code, log state, timing and paging
 * values, and optional match data. Settable members keep their defaults until assigned; the two
 * const values are fixed at compile time.
 */
using Almenix.Core;
using static Garvotor.Utils.Log;
using Functional.Maybe;
using UnityEngine;

namespace SocialModule.Core {

	public static class Configurations {

		public static string AppCode { get; set; }
		public static string ChatServer { get; set; }
		public static string ClanServer { get; set; }
		public static State LogState { get; set; }

		public const double PingTime = 3.0;
		public static int AlmenixPort = 9005;
		public static Transform RootScreenTransform { get; set; }
        public const int SocketTimeout = 4000;

		public static int RankingPageSize = 100;

		public static Maybe<MatchRequest> MatchRequest;
		public static Maybe<AsyncMatch> AsyncMatch;

	}
}
