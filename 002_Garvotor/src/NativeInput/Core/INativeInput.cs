/*
 * Opens native text input for a given field, and closes it.
 */
using NativeInput.Core.InputFields;

namespace NativeInput.Core
{
    public interface INativeInput
    {
        void Open(IInputField inputField);
        void Close();
    }
}
