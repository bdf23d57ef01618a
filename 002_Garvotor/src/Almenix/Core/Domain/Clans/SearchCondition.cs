/*
 * Holds clan search parameters as strings. By default it asks for open clans from offset "0" with
 * the configured page size. ForHighlightClans sets only location, leaving name and members null.
 */
using Almenix.Core.Configurations;

namespace Almenix.Core.Domain.Clans
{
  public class SearchCondition
  {
    public string name;
    public string location;
    public string members;
    public string type = ClanTypeExtensions.GetId(Almenix.Core.Domain.Clans.ClanType.Open);
    public string from = "0";
    public string size = Configuration.SearchClanPageSize.ToString();

    public static SearchCondition ForHighlightClans(string location)
    {
      return new SearchCondition { location = location};
    }
  }
}
