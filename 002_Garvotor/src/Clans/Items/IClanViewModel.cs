/*
 * Clan list item model; IsClan tells clan items apart from others.
 */
using UniRx;

namespace Clans.Items
{
    public interface IClanViewModel
    {
        bool IsClan();
    }
}
