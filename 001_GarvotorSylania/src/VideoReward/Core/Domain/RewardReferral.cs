/*
 * Lists reward sources, each tagged with a MetricsName attribute string.
 */
using Garvotor.Sylania.Shared.Core.Domain;

namespace Garvotor.Sylania.VideoReward.Core.Domain
{
    public enum RewardReferral
    {
        [MetricsName("video_win_character_classic")]
        ClassicModeBoardVideo,
        [MetricsName("out_of_lives")]
        OutOfLivesVideo
    }
}
