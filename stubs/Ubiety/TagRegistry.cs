// Stands in for Ubiety's Registries.TagRegistry: makes tags by element name and namespace, using the
// class an XmppTag attribute names for that element when there is one.
using System;
using System.Collections.Generic;
using System.Xml;
using Ubiety.Common;
using Ubiety.Infrastructure.Attributes;

namespace Ubiety.Registries
{
    public static class TagRegistry
    {
        private static readonly object registeredLock = new object();
        private static Dictionary<XmlQualifiedName, Type> registered;

        public static T GetTag<T>(string name, string ns) where T : Tag
        {
            Type type = typeof(T);
            Type named;
            if (Registered().TryGetValue(new XmlQualifiedName(name, ns), out named) && type.IsAssignableFrom(named))
            {
                type = named;
            }
            var tag = (T)Activator.CreateInstance(type, true);
            tag.Name = name;
            tag.Namespace = ns;
            return tag;
        }

        /// <summary>
        /// An iq made here gets a new id, so its answer can be told by it.
        /// </summary>
        public static T GetIq<T>(string name, string ns) where T : Core.Iq.Iq
        {
            T iq = GetTag<T>(name, ns);
            iq.Id = iq.GetNextId();
            return iq;
        }

        private static Dictionary<XmlQualifiedName, Type> Registered()
        {
            lock (registeredLock)
            {
                if (registered == null)
                {
                    registered = new Dictionary<XmlQualifiedName, Type>();
                    foreach (Type type in typeof(TagRegistry).Assembly.GetTypes())
                    {
                        foreach (XmppTagAttribute tag in type.GetCustomAttributes(typeof(XmppTagAttribute), false))
                        {
                            registered[new XmlQualifiedName(tag.Name, tag.Namespace)] = tag.ClassType;
                        }
                    }
                }
                return registered;
            }
        }
    }
}
