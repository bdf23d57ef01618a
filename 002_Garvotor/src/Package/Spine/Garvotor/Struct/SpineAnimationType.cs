/*
 * Whether a Spine asset is driven by an animation or by an animator.
 */
namespace Package.Spine.Garvotor.Struct
{
    public enum SpineAnimationType
    {
        ANIMATION,
        ANIMATOR
    }
}
