/*
 * Read-only flag telling whether the rules were shown. MarkAsShown returns a new instance set to
 * true and leaves this one unchanged.
 */
namespace Garvotor.Sylania.Bingo.Core {
    public class BingoRules {


        private readonly bool wasShown;

        public BingoRules(bool wasShown) {
            this.wasShown = wasShown;
        }

        public bool WereShown() {
            return wasShown;
        }

        public BingoRules MarkAsShown() {
            return new BingoRules(true);
        }
    }
}
