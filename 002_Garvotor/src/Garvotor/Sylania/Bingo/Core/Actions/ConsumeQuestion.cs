/*
 * Records one answered question: Execute wraps the question id, category and chosen guess index in
 * a BingoAnswer and appends it to the repository's buffer, which SendGuesses later reads.
 */
using Garvotor.Sylania.Shared.Core.Domain;

namespace Garvotor.Sylania.Bingo.Core.Actions {
    public class ConsumeQuestion {

        private readonly GuessesBufferRepository bufferRepository;
        
        public ConsumeQuestion(GuessesBufferRepository bufferRepository) {
            this.bufferRepository = bufferRepository;
        }

        public void Execute(long questionId, Category category, int guessIndex) {
            var answer = new BingoAnswer(questionId, category, guessIndex);
            var buffer = bufferRepository.Get();
            buffer.Add(answer);
            bufferRepository.Put(buffer);
        }
    }
}
