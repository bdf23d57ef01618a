// Stands in for UnityEngine.UI.Scrollbar: the bar a ScrollRect names; nothing is dragged or drawn here.
namespace UnityEngine.UI
{
    public class Scrollbar : Selectable
    {
    }
}
