/*
 * Resolves type names to Type objects, walks dotted member paths such as a.b.c across properties
 * and fields, converts loose values to a target type and writes them into members found that way.
 * Path walking splits at the first dot and recurses on the rest, trying a property before a field
 * at each step. SetProperty joins GetObjectMemberInfo, which finds the object owning the last
 * member, with ConvertToType, and writes struct copies back up the path. Resolved names go into a
 * shared cache that GetCustomType fills and ConvertToType reaches when the target is Type.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;

namespace Quadevel.Core.Utils.Reflections
{
    public class ReflectionHelper
    {
        /// <summary>
        /// Seeded with C# keyword names and a few Unity types by full name, which Type.GetType
        /// alone would not resolve from names such as "int"; GetCustomType adds every other name it
        /// resolves.
        /// </summary>
        private static readonly Dictionary<string, Type> typeCache
            = new Dictionary<string, Type>
        {
                // primitives
                { "float", typeof(float) },
                { "int", typeof(int) },
                { "long", typeof(long) },
                { "ulong", typeof(ulong) },
                { "uint", typeof(uint) },
                { "byte", typeof(byte) },
                { "sbyte", typeof(sbyte) },
                { "short", typeof(short) },
                { "ushort", typeof(ushort) },
                { "double", typeof(double) },
                { "decimal", typeof(decimal) },
                { "bool", typeof(bool) },
                { "string", typeof(string) },
            
                // unity stuff
                { "UnityEngine.Transform", typeof(Transform) },
                { "UnityEngine.GameObject", typeof(GameObject) },
                { "UnityEngine.Color", typeof(Color) },
                { "UnityEngine.Vector3", typeof(Vector3) },
                { "UnityEngine.Quaternion", typeof(Quaternion) }
        };

        /// <summary>
        /// The order is cache, then Type.GetType, then a scan of every loaded assembly for a
        /// matching FullName, with the first match winning. Only successful lookups are cached, so
        /// a name that is never found repeats the full scan on each call.
        /// </summary>
        public static Type GetCustomType(string typeName)
        {
            Type type;
            if (typeCache.TryGetValue(typeName, out type))
                return type;

            // Finds assembly-qualified names, or names in the calling assembly and mscorlib;
            // anything else gives null here and falls through to the scan.
            type = Type.GetType(typeName);
            if (type == null)
            {
                IEnumerable<Type> query =
                    from assembly in AppDomain.CurrentDomain.GetAssemblies()
                    from assemblyType in assembly.GetTypes()
                    let a = new {assembly, assemblyType}
                    where a.assemblyType.FullName == typeName
                    select a.assemblyType;

                type = query.FirstOrDefault();
            }
            if (type != null)
                typeCache.Add(typeName, type);
            return type;
        }

        /// <summary>
        /// Walks the base-type chain from toCheck itself, comparing each open generic definition
        /// with generic. Example: with generic typeof(List&lt;&gt;) and a class deriving from
        /// List&lt;int&gt;, the class does not match but its base List&lt;int&gt; reduces to
        /// List&lt;&gt;, giving true. Interfaces are not examined, and the walk stops before
        /// object.
        /// </summary>
        public static bool IsSubclassOfRawGeneric(Type generic, Type toCheck)
        {
            while (toCheck != null && toCheck != typeof (object))
            {
                var cur = toCheck.IsGenericType ? toCheck.GetGenericTypeDefinition() : toCheck;
                if (generic == cur)
                    return true;
                toCheck = toCheck.BaseType;
            }
            return false;
        }

        /// <summary>
        /// Public instance or static method with no parameters, or null when there is none.
        /// </summary>
        public static MethodInfo FindEmptyMethod(object target, string methodName)
        {
            var type = target.GetType();
            return type.GetMethod(methodName, Type.EmptyTypes);
        }

        /// <summary>
        /// Only non-public instance methods with no parameters are searched; public or static ones
        /// give null.
        /// </summary>
        public static MethodInfo FindPrivateEmptyMethod(object target, string methodName)
        {
            var type = target.GetType();
            const BindingFlags flags = BindingFlags.NonPublic | BindingFlags.Instance;
            return type.GetMethod(methodName, flags, null, Type.EmptyTypes, null);
        }

        [Obsolete("Use GetProperty instead.")]
        public static object GetParameterValue(object obj, string fullname)
        {
            string[] names = fullname.Split('.');

            object val = GetProperty(obj, names[0]);
            // Stops as soon as a step yields null and returns null. Example: "a.b.c" reads a, then
            // b on it, then c on that.
            for (int i = 1; i < names.Length && (val != null); ++i)
                val = GetProperty(val, names[i]);

            return val;
        }

        /// <summary>
        /// Lazy iterator: public property names come first, then public field names, and
        /// obj.GetType() runs only when enumeration starts.
        /// </summary>
        public static IEnumerable<string> GetPropertiesNames(object obj)
        {
            var type = obj.GetType();
            foreach (var propertyInfo in type.GetProperties())
                yield return propertyInfo.Name;
            foreach (var fieldInfo in type.GetFields())
                yield return fieldInfo.Name;
        }

        /// <summary>
        /// Only public members are seen. Example: "position.x" reads position, then x on its value;
        /// a name that matches neither a property nor a field gives null, but a null value midway
        /// makes the next step throw on GetType.
        /// </summary>
        public static object GetProperty(object obj, string propertyName)
        {
            string next = null;
            var index = propertyName.IndexOf('.');
            if (index > -1)
            {
                next = propertyName.Substring(index + 1);
                propertyName = propertyName.Substring(0, index);
            }

            var type = obj.GetType();
            // A property wins over a field with the same name.
            var propertyInfo = type.GetProperty(propertyName);
            if (propertyInfo != null)
            {
                var method = propertyInfo.GetGetMethod();

                if (String.IsNullOrEmpty(next))
                    return method.Invoke(obj, null);
                else
                    return GetProperty(method.Invoke(obj, null), next);
            }
            var fieldInfo = type.GetField(propertyName);
            if (fieldInfo != null)
            {
                if (String.IsNullOrEmpty(next))
                    return fieldInfo.GetValue(obj);
                else
                    return GetProperty(fieldInfo.GetValue(obj), next);
            }

            return null;
        }

        /// <summary>
        /// Gives the declared type of the last member, while every earlier step navigates by the
        /// runtime type of the value it reads, so a path can pass through members declared as a
        /// base type or object.
        /// </summary>
        public static Type GetPropertyType(object obj, string propertyName)
        {
            string next = null;
            var index = propertyName.IndexOf('.');
            if (index > -1)
            {
                next = propertyName.Substring(index + 1);
                propertyName = propertyName.Substring(0, index);
            }

            var type = obj.GetType();
            var propertyInfo = type.GetProperty(propertyName);
            if (propertyInfo != null)
            {
                if (String.IsNullOrEmpty(next))
                    return propertyInfo.PropertyType;
                else
                {
                    var method = propertyInfo.GetGetMethod();
                    return GetPropertyType(method.Invoke(obj, null), next);
                }
            }
            var fieldInfo = type.GetField(propertyName);
            if (fieldInfo != null)
            {
                if (String.IsNullOrEmpty(next))
                    return fieldInfo.FieldType;
                else
                    return GetPropertyType(fieldInfo.GetValue(obj), next);
            }

            return null;
        }

        /// <summary>
        /// A null value becomes the type's default, so a value-type T gets zero rather than a cast
        /// failure.
        /// </summary>
        public static T ConvertTo<T>(object value)
        {
            return (T) ConvertToType(typeof (T), value);
        }

        /// <summary>
        /// Tries in order: null gives the default, an already assignable value is returned as is,
        /// string targets use ToString, then Convert.ChangeType, then a string retry for
        /// primitives, then Type, List and Dictionary handling. Anything left over becomes the
        /// type's default value.
        /// </summary>
        public static object ConvertToType(Type type, object value)
        {
            if (value == null)
                return GetDefaultValue(type);
            if (type.IsAssignableFrom(value.GetType()))
                return value;

            if (type == typeof (string))
            {
                return value is string ? value : value.ToString();
            }

            try
            {
                // Nullable targets convert to their underlying type, so "42" to int? gives 42.
                // Only InvalidCastException is caught; a FormatException, as from "abc" to int,
                // reaches the caller.
                return Convert.ChangeType(value, Nullable.GetUnderlyingType(type) ?? type);
            }
            catch (InvalidCastException)
            {
            }

            // A primitive target with a non-string value, such as an object whose ToString gives
            // "5", is retried as that text; a string that reaches this point ends at the default.
            if (type.IsPrimitive)
            {
                if (value is string == false)
                {
                    return ConvertToType(type, value.ToString());
                }
            }
            else
            {
                try
                {
                    // A Type target resolves the value's text as a type name through
                    // GetCustomType.
                    if (type == typeof (Type))
                        return GetCustomType(value.ToString());
                    if (type.IsGenericType)
                    {
                        var genericType = type.GetGenericTypeDefinition();
                        var genericArgumentTypes = type.GetGenericArguments();
                        // Both List<T> and IList<T> targets get a new List<T> filled from any
                        // IEnumerable, each item converted recursively. Example: string[]
                        // {"1","2"} to List<int> gives [1, 2].
                        if (genericType == typeof(List<>) || genericType == typeof(IList<>))
                        {
                            if (value is IEnumerable)
                            {
                                var listType = typeof (List<>).MakeGenericType(genericArgumentTypes);
                                var listInstance = Activator.CreateInstance(listType);
                                var enumerable = (IEnumerable) value;
                                foreach (var item in enumerable)
                                {
                                    var method = listType.GetMethod("Add", genericArgumentTypes);

                                    var convertedItem = ConvertToType(genericArgumentTypes[0], item);
                                    method.Invoke(listInstance, new[] { convertedItem });
                                }
                                return listInstance;
                            }
                        }
                        else if (genericType == typeof(Dictionary<,>) || genericType == typeof(IDictionary<,>))
                        {
                            // Any IDictionary source is copied into a new Dictionary, converting
                            // each key and value; a duplicate converted key makes Add throw, which
                            // is logged below and yields null.
                            if (value is IDictionary)
                            {
                                var listType = typeof (Dictionary<,>).MakeGenericType(genericArgumentTypes);
                                var listInstance = Activator.CreateInstance(listType);
                                var dict = (IDictionary) value;
                                foreach (DictionaryEntry entry in dict)
                                {
                                    var method = listType.GetMethod("Add", genericArgumentTypes);

                                    var convertedKey = ConvertToType(genericArgumentTypes[0], entry.Key);
                                    var convertedValue = ConvertToType(genericArgumentTypes[1], entry.Value);
                                    method.Invoke(listInstance, new[] { convertedKey, convertedValue });
                                }
                                return listInstance;
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    QuadeVelLog.Error(typeof(ReflectionHelper), $"Error converting value {value} to {type}. Exception={ex}");
                }
            }

            return GetDefaultValue(type);
        }

        /// <summary>
        /// Value types get their zero-initialised instance, such as 0, false or a zero Vector3; for
        /// a Nullable&lt;T&gt; type this also gives null.
        /// </summary>
        public static object GetDefaultValue(Type type)
        {
            if (type.IsValueType)
                return Activator.CreateInstance(type);
            return null;
        }

        /// <summary>
        /// Searches public and non-public, instance and static members along the path, converts
        /// value to the member's type with ConvertToType and assigns it. A path that finds nothing
        /// is logged, not thrown; a failing property setter is logged and rethrown.
        /// </summary>
        public static void SetProperty(object obj, string propertyName, object value)
        {
            const BindingFlags bindingFlags = BindingFlags.NonPublic
                                              | BindingFlags.Instance
                                              | BindingFlags.Public
                                              | BindingFlags.Static;

            var type = obj.GetType();
            var objectMemberInfo = GetObjectMemberInfo(obj, propertyName, bindingFlags);
            if (objectMemberInfo != null && objectMemberInfo.MemberInfo != null)
            {
                if (objectMemberInfo.MemberInfo is PropertyInfo)
                {
                    var propertyInfo = objectMemberInfo.MemberInfo as PropertyInfo;
                    value = ConvertToType(propertyInfo.PropertyType, value);
                    try
                    {
                        propertyInfo.SetValue(objectMemberInfo.Obj, value, null);
                    }
                    catch (Exception ex)
                    {
                        QuadeVelLog.Error(typeof(ReflectionHelper), $"Cannot set property {propertyName} to {type.Name} with value {value}");
                        throw ex;
                    }
                }
                else if (objectMemberInfo.MemberInfo is FieldInfo)
                {
                    var fieldInfo = objectMemberInfo.MemberInfo as FieldInfo;
                    value = ConvertToType(fieldInfo.FieldType, value);
                    fieldInfo.SetValue(objectMemberInfo.Obj, value);
                }
                // A struct's member was set on a boxed copy, which is set back on the member holding it.
                var ownerIndex = propertyName.LastIndexOf('.');
                // Example: for "transform.position.x" on an object whose transform property gives
                // a Transform, x is set on a boxed Vector3, so the call recurses with
                // "transform.position" and that box; it stops once the owner is a reference type
                // such as Transform.
                if (ownerIndex > -1 && objectMemberInfo.Obj.GetType().IsValueType)
                {
                    SetProperty(obj, propertyName.Substring(0, ownerIndex), objectMemberInfo.Obj);
                }
            }
            else
            {
                QuadeVelLog.Error(typeof(ReflectionHelper), $"No property {propertyName} in {type}");
            }

        }

        /// <summary>
        /// Returns the object that directly owns the last member of the path together with that
        /// member, or null when a segment matches nothing. A null value midway makes the next step
        /// throw on GetType.
        /// </summary>
        public static ObjectMemberInfo GetObjectMemberInfo(object obj, string propertyName, BindingFlags bindingFlags)
        {
            string next = null;
            var index = propertyName.IndexOf('.');
            if (index > -1)
            {
                next = propertyName.Substring(index + 1);
                propertyName = propertyName.Substring(0, index);
            }

            var type = obj.GetType();
            var propertyInfo = type.GetProperty(propertyName, bindingFlags);
            if (propertyInfo != null)
            {
                if (string.IsNullOrEmpty(next))
                {
                    return new ObjectMemberInfo(obj, propertyInfo);
                }
                else
                {
                    var method = propertyInfo.GetGetMethod(true);
                    // Invokes the getter, whether it is public or not.
                    var invokeResult = method.Invoke(obj, bindingFlags, null, null, null);
                    return GetObjectMemberInfo(invokeResult, next, bindingFlags);
                }               
            }

            var fieldInfo = type.GetField(propertyName, bindingFlags);
            if (fieldInfo != null)
            {
                if (string.IsNullOrEmpty(next))
                {
                    return new ObjectMemberInfo(obj, fieldInfo);
                }
                else
                {                    
                    var value = fieldInfo.GetValue(obj);
                    return GetObjectMemberInfo(value, next, bindingFlags);
                }
            }

            return null;
        }
    }
}
