namespace Quadevel.Core.Utils
{
    /// <summary>
    /// Item ordered by a string weight and positioned through a sibling index.
    /// </summary>
    public interface ISortable
    {
        string GetOrderWeight();
        void SetSiblingIndex(int value);
    }
}
