// Stands in for DOTween (DG.Tweening): the project names only the Sequence type (an alias), and starts no tween.
namespace DG.Tweening
{
    public sealed class Sequence
    {
    }
}
