// Stands in for Ubiety's Common.Tag: an XML element of a stanza (name, namespace, attributes, text or
// inner XML, child tags) that writes itself as XML.
using System;
using System.Collections.Generic;
using System.Text;
using System.Xml;

namespace Ubiety.Common
{
    public class Tag
    {
        private readonly List<string> attributeNames = new List<string>();
        private readonly Dictionary<string, string> attributes = new Dictionary<string, string>();
        private readonly List<Tag> children = new List<Tag>();
        private string text;
        private string innerXml;

        public Tag(string prefix, XmlQualifiedName qname)
        {
            Prefix = prefix;
            Name = qname.Name;
            Namespace = qname.Namespace;
        }

        public string Prefix { get; private set; }

        public string Name { get; internal set; }

        public string Namespace { get; internal set; }

        public string InnerText
        {
            get { return text ?? string.Empty; }
            set
            {
                children.Clear();
                innerXml = null;
                text = value;
            }
        }

        /// <summary>
        /// Written as it is, unescaped.
        /// </summary>
        public string InnerXml
        {
            get { return innerXml ?? string.Empty; }
            set
            {
                children.Clear();
                text = null;
                innerXml = value;
            }
        }

        /// <summary>
        /// A null value removes the attribute.
        /// </summary>
        public void SetAttribute(string name, string value)
        {
            if (value == null)
            {
                attributeNames.Remove(name);
                attributes.Remove(name);
                return;
            }
            if (!attributes.ContainsKey(name))
            {
                attributeNames.Add(name);
            }
            attributes[name] = value;
        }

        public string GetAttribute(string name)
        {
            string value;
            return attributes.TryGetValue(name, out value) ? value : null;
        }

        /// <summary>
        /// The enum member named by the attribute, case aside; the default one when it is missing.
        /// </summary>
        public T GetEnumAttribute<T>(string name)
        {
            string value = GetAttribute(name);
            return string.IsNullOrEmpty(value) ? default(T) : (T)Enum.Parse(typeof(T), value, true);
        }

        public void AddChildTag(Tag tag)
        {
            text = null;
            innerXml = null;
            children.Add(tag);
        }

        internal void RemoveChildTag(Tag tag)
        {
            children.Remove(tag);
        }

        internal void WriteTo(XmlWriter writer)
        {
            writer.WriteStartElement(Prefix, Name, Namespace);
            foreach (string name in attributeNames)
            {
                writer.WriteAttributeString(name, attributes[name]);
            }
            if (innerXml != null)
            {
                writer.WriteRaw(innerXml);
            }
            else if (text != null)
            {
                writer.WriteString(text);
            }
            foreach (Tag child in children)
            {
                child.WriteTo(writer);
            }
            writer.WriteEndElement();
        }

        public override string ToString()
        {
            var xml = new StringBuilder();
            var settings = new XmlWriterSettings { OmitXmlDeclaration = true, ConformanceLevel = ConformanceLevel.Fragment };
            using (XmlWriter writer = XmlWriter.Create(xml, settings))
            {
                WriteTo(writer);
            }
            return xml.ToString();
        }

        public static explicit operator string(Tag tag)
        {
            return tag == null ? null : tag.ToString();
        }
    }
}
