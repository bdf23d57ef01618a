// Stands in for Ubiety's Infrastructure.Attributes.XmppTag: names the element a Tag class stands for,
// so the TagRegistry makes that class for it.
using System;

namespace Ubiety.Infrastructure.Attributes
{
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public class XmppTagAttribute : Attribute
    {
        public XmppTagAttribute(string name, string ns, Type type)
        {
            Name = name;
            Namespace = ns;
            ClassType = type;
        }

        public string Name { get; private set; }

        public string Namespace { get; private set; }

        public Type ClassType { get; private set; }
    }
}
