/*
 * Lists outcomes of a video reward offer; NotOffered is the enum's default value.
 */
namespace Garvotor.Sylania.VideoReward.Core.Presentation
{
    public enum VideoRewardChoice
    {
        NotOffered,
        Skipped,
        Viewed,
        Canceled
    }
}
