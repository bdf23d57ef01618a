/*
 * Copies text to a clipboard and pastes text from it.
 */
namespace Almenix.Utils
{
    public interface Clipboard
    {
        void Copy(string text);

        string Paste();
    }
}
