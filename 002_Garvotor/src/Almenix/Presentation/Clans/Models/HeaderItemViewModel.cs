/*
 * Header row in a clan list that carries only a title. IsClan returns false to mark it as a
 * header.
 */
using Almenix.Core.Domain.Clans;
using global::Clans.Items;

namespace Almenix.Presentation.Clans.Models
{
    public class HeaderItemViewModel : IClanViewModel
    {
        public string Title;

        public bool IsClan()
        {
            return false;
        }
    }
}
