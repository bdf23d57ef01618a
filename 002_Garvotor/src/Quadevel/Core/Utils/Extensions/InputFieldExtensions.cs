using UnityEngine.UI;

namespace Quadevel.Core.Utils.Extensions
{
    public static class InputFieldExtensions
    {
        /// <summary>
        /// The text shown while the field is empty.
        /// </summary>
        public static Text GetPlaceHolder(this InputField inputField)
        {
            return inputField.placeholder as Text;
        }
    }
}
