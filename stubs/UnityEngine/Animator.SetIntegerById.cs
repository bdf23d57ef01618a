// Stands in for UnityEngine.Animator.SetInteger(int id, int value): the integer parameter named by its hash
// (Animator.StringToHash), the same value SetInteger(string) keeps.
namespace UnityEngine
{
    public partial class Animator
    {
        public void SetInteger(int id, int value)
        {
            integers[id] = value;
        }
    }
}
