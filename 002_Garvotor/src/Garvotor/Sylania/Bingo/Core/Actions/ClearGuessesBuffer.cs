/*
 * Empties the shared guesses buffer in place through a get, clear and put sequence on the
 * repository, which leaves the same buffer instance stored.
 */
namespace Garvotor.Sylania.Bingo.Core.Actions {
    public class ClearGuessesBuffer {

        private readonly GuessesBufferRepository bufferRepository;

        public ClearGuessesBuffer(GuessesBufferRepository bufferRepository) {
            this.bufferRepository = bufferRepository;
        }

        public void Execute() {
            var buffer = bufferRepository.Get();
            buffer.Clear();
            bufferRepository.Put(buffer);
        }
    }
}
