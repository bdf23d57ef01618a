/*
 * Six string constants naming match request message types: three commands (create, accept, cancel)
 * and three past-tense counterparts. Because they are const, their values are compiled into every
 * caller, so changing one means rebuilding the code that uses it.
 */
namespace Almenix.Core.Infrastructure.MatchRequests
{
   public static class MatchRequestMessageTypes
   {
      public const string CreateMatchRequest = "createMatchRequest";
      public const string AcceptMatchRequest = "acceptMatchRequest";
      public const string CancelMatchRequest = "cancelMatchRequest";
      public const string MatchRequestCreated = "matchRequestCreated";
      public const string MatchRequestAccepted = "matchRequestAccepted";
      public const string MatchRequestCancelled = "matchRequestCancelled";
   }
}
