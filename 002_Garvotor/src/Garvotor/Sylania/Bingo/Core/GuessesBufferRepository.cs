/*
 * Holds the one shared guesses buffer and creates it on the first Get. Later calls to Get return
 * that instance until Put replaces it.
 */
namespace Garvotor.Sylania.Bingo.Core {
    public class GuessesBufferRepository {
        private GuessesBuffer buffer;

        public GuessesBufferRepository() {
        }

        public void Put(GuessesBuffer buffer) {
            this.buffer = buffer;
        }

        public virtual GuessesBuffer Get() {
            buffer = buffer ?? new GuessesBuffer();
            return buffer;
        }
    }
}
