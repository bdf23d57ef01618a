/*
 * Builds the "nav_clan_ranking" analytics event from type, tab, location and a has-clan flag sent
 * as text.
 */
using Almenix.Core.Domain.Clans.Events;

namespace Almenix.Core.Domain.Clans.Events
{
  public class ViewRankingAnalyticsEvent : ClanAnalyticsEvent
  {
    /// <summary>
    /// These constants are the expected values for Create's type, tab and has_clan arguments.
    /// Create does not check them, so any string is sent as given.
    /// </summary>
    public const string TYPE_CLANS = "clans";
    
    public const string TYPE_PLAYERS = "players";
    
    public const string TAB_GENERAL = "general";
    
    public const string TAB_LOCAL = "local";
    
    public const string HAS_CLAN = "yes";
    
    public const string HAS_NOT_CLAN = "no";
  
    private static readonly string EventName = "nav_clan_ranking";

    public ViewRankingAnalyticsEvent()
    {
    }
    
    public static ClanAnalyticsEvent Create(string type, string tab, string location, string has_clan)
    {
      ClanAnalyticsEvent result = new ClanAnalyticsEvent
      {
        Name = EventName
      };

      result.AddProperty("type", type);
      result.AddProperty("tab", tab);
      result.AddProperty("location", location);
      result.AddProperty("has_clan", has_clan);

      return result;
    }
  }
}
