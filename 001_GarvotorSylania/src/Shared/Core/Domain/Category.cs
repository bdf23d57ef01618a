/*
 * Lists the six question categories used across game modes.
 */
namespace Garvotor.Sylania.Shared.Core.Domain
{
    public enum Category{
        History,
        Geography,
        Arts,
        Sports,
        Entertainment,
        Science
    }
}
