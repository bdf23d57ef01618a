using System;

namespace NatShareU.Docs
{
    /// <summary>
    /// Mark an element (class, function, field or property) as having a doc comment
    /// </summary>
    public sealed class DocAttribute : Attribute
    {
        /// <summary>
        /// The arguments are discarded. These attributes only mark elements and carry no readable
        /// keys.
        /// </summary>
        public DocAttribute (string descriptionKey) { }
        public DocAttribute (string summaryKey, string descriptionKey) { }
    }
    /// <summary>
    /// Use markdown format to document code within this markdown element
    /// </summary>
    public sealed class CodeAttribute : Attribute
    {
        public CodeAttribute (string key) { }
    }
    /// <summary>
    /// Indicate that this documentation is auto-generated, and provide API Reference links
    /// </summary>
    public sealed class RefAttribute : Attribute
    {
        /// <summary>
        /// Accepts any number of keys, including none.
        /// </summary>
        public RefAttribute(params string[] keys) { }
    }
}
