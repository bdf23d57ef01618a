/*
 * Lists three sound choices: none, default or custom; None, the first member, is the enum's
 * default value.
 */
namespace Garvotor.Sylania.Shared.UnityDelivery
{
    public enum SoundOptions
    {
        None,
        Default,
        Custom
    }
}
