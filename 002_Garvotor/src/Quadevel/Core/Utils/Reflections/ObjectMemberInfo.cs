/*
 * Pairs an object with one of its property or field members, so that member can be read or set on
 * that exact object.
 */
using System.Reflection;

namespace Quadevel.Core.Utils.Reflections
{
    public class ObjectMemberInfo
    {

        public ObjectMemberInfo(object obj, MemberInfo memberInfo)
        {
            Obj = obj;
            MemberInfo = memberInfo;
        }

        public object Obj { get; private set; }

        public MemberInfo MemberInfo { get; private set; }
    }
}
