/*
 * Ordered list of answers waiting to be sent. GetAll returns the live list, so a later Clear also
 * empties what a caller still holds.
 */
using System.Collections.Generic;

namespace Garvotor.Sylania.Bingo.Core {
    public class GuessesBuffer {

        private readonly List<BingoAnswer> buffer;

        public GuessesBuffer() {
            buffer = new List<BingoAnswer>();
        }

        public void Add(BingoAnswer answer) {
            buffer.Add(answer);
        }

        public IEnumerable<BingoAnswer> GetAll() {
            return buffer;
        }

        public void Clear() {
            buffer.Clear();
        }
    }
}
