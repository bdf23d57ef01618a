using Quadevel.Core.Infrastructure.Factories;
using Quadevel.Presentation.Components;
using UnityEngine.UI;

namespace Quadevel.Presentation.Factories
{
    public static class SearchBarViewFactory
    {
        /// <summary>
        /// The search bar's input, lifting the chat above the keyboard as the chat's input does.
        /// </summary>
        public static InputFieldComponent ProvideInputFieldComponent(InputField inputField)
        {
            return InputFieldComponent.Create(Factory.GetContentSizeHelper(), inputField);
        }
    }
}
