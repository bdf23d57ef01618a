using UniRx;

namespace Garvotor.Sylania.RewardRoulette.Core.Domain
{
    /// <summary>
    /// The game server's reward roulette for a finished game: the wheel, and the reward of a spin.
    /// </summary>
    public interface RouletteGateway
    {
        IObservable<Roulette> RequestRoulette(long gameId);
        IObservable<Reward> RequestRouletteReward(long gameId);
    }
}
