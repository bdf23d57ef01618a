/*
 * Represents one parsed XML element as a small tree: name, namespace, text, parent, attributes,
 * and children grouped by child name. The attribute and child dictionaries are created on first
 * add, so a tag that never received any keeps them null. The lookup methods check for that and
 * return null or false instead of throwing. StanzaFilter and the processors read stanzas through
 * these lookups.
 */
using System.Collections.Generic;
using System.Linq;

namespace Quadevel.Core.Infrastructure.XMPP
{

    public class TagDefinition
    {
        public string LocalName;
        public string Namespace;
        public string Text;
        public TagDefinition Parent;

        private Dictionary<string, string> attributes;
        /// <summary>
        /// Children that share a name share one list in the order they were added, so GetChild
        /// returns the first and GetChilds returns all of them.
        /// </summary>
        private Dictionary<string, List<TagDefinition>> childs;

        public TagDefinition(string localName, string ns)
        {
            LocalName = localName;
            Namespace = ns;
        }

        public TagDefinition GetChild(string name)
        {
            var result = GetChilds(name);
            return result != null ? result.FirstOrDefault() : null;
        }

        public List<TagDefinition> GetChilds(string name)
        {
            List<TagDefinition> result;
            // Returns null, not an empty list, when no child has that name.
            return childs != null && childs.TryGetValue(name, out result) ? result : null;
        }

        public string GetAttribute(string name)
        {
            string result;
            return attributes != null && attributes.TryGetValue(name, out result) ? result : null;
        }

        public void AddAttribute(string name, string value)
        {
            if (attributes == null)
                attributes = new Dictionary<string, string>();

            // Assigning through the indexer means a repeated attribute name keeps the last value
            // instead of throwing.
            attributes[name] = value;
        }

        public void AddChild(string name, TagDefinition value)
        {
            if (childs == null)
                childs = new Dictionary<string, List<TagDefinition>>();

            List<TagDefinition> namedChilds;
            if (!childs.TryGetValue(name, out namedChilds))
            {
                namedChilds = new List<TagDefinition>();
                childs[name] = namedChilds;
            }

            // Parent is not set by this method.
            childs[name].Add(value);
        }

        public bool HasChilds()
        {
            // True once any child has been added, and since this class never removes children, at
            // least one child exists.
            return childs != null;
        }

        public bool HasChild(string name)
        {
            return HasChilds() && childs.ContainsKey(name);
        }

        /// <summary>
        /// Searches direct children only, not grandchildren.
        /// </summary>
        public bool HasChildOfNamespace(string ns)
        {
            if (HasChilds())
            {
                foreach (var child in childs.Values)
                {
                    foreach (var c in child)
                    {
                        if (c.Namespace.Equals(ns))
                        {
                            return true;
                        }
                    }
                }
            }
            return false;
        }

        public bool HasAttributes()
        {
            return attributes != null;
        }

        /// <summary>
        /// Builds a debug text form: namespace jabber:client, name iq, attribute type=result and no
        /// children or text gives &lt;jabber:client:iq type="result"/&gt;. Text is written only
        /// when the tag has no children.
        /// </summary>
        public override string ToString()
        {
            var output = "<" + Namespace + ":" + LocalName;

            if (HasAttributes())
            {
                foreach (var attribute in attributes)
                {
                    output += string.Format(" {0}=\"{1}\"", attribute.Key, attribute.Value);
                }
            }

            if (HasChilds())
            {
                output += ">";

                // Children come out grouped by name in dictionary order, so siblings with
                // different names may not appear in their arrival order.
                foreach (var child in childs.Values)
                {
                    foreach (var c in child)
                    {
                        output += c;
                    }
                }

                output += string.Format("</{0}>", LocalName);
            }
            else if (!string.IsNullOrEmpty(Text))
            {
                output += string.Format(">{0}</{1}>", Text, LocalName);
            }
            else
            {
                output += "/>";
            }
            return output;
        }
    }
}
