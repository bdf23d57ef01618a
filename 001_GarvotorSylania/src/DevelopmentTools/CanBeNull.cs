/*
 * Marker attribute with no members, usable on types, constructors, methods, properties, fields and
 * interfaces, and not inherited by subclasses.
 */
using System;

namespace Garvotor.Sylania.DevelopmentTools {
    [AttributeUsage (AttributeTargets.Class | AttributeTargets.Struct | AttributeTargets.Enum | AttributeTargets.Constructor | AttributeTargets.Method | AttributeTargets.Property | AttributeTargets.Field | AttributeTargets.Interface, Inherited = false)]
    public class CanBeNull : Attribute {
    }
}
