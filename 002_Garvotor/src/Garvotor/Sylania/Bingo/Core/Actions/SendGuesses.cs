/*
 * Sends all buffered answers plus the consumables taken from the consumables repository to the API
 * gateway, and returns the gateway's observable.
 */
using UniRx;

namespace Garvotor.Sylania.Bingo.Core.Actions {
    public class SendGuesses {

        private readonly GuessesBufferRepository bufferRepository;
        private readonly BingoApiGateway apiGateway;
        private readonly Garvotor.Sylania.Bingo.Shared.BingoConsumablesRepository consumablesRepository;

        public SendGuesses(GuessesBufferRepository bufferRepository, Garvotor.Sylania.Bingo.Shared.BingoConsumablesRepository consumablesRepository, BingoApiGateway apiGateway) {
            this.bufferRepository = bufferRepository;
            this.consumablesRepository = consumablesRepository;
            this.apiGateway = apiGateway;
        }

        public IObservable<Unit> Execute() {
            var answers = bufferRepository.Get().GetAll();
            // Flush runs as soon as Execute is called, before anyone subscribes. The guesses
            // buffer is left intact here; emptying it is ClearGuessesBuffer's job.
            var consumables = consumablesRepository.Flush();
            return apiGateway.SendGuesses(answers, consumables);
        }
    }
}
