/*
 * A MonoBehaviour with no fields or methods, so it adds no behaviour to its object.
 */
using UnityEngine;

namespace Garvotor.Sylania.QuestionDisplay.UnityDelivery.Widgets
{
    public class UnityConstantCharacterWidget : MonoBehaviour
    {
    }
}
