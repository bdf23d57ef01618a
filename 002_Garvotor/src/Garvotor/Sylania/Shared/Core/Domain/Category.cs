/*
 * The six categories shared by the domain code.
 */
namespace Garvotor.Sylania.Shared.Core.Domain
{
    public enum Category
    {
        History, Geography, Arts, Sports, Entertainment, Science
    }

}
