/*
 * Lists the three states an answer can be in.
 */
namespace Garvotor.Sylania.Questions.Core.Domain {

    public enum AnswerState {

        Enabled, 
        Disabled,
        Incorrect
    }

}
