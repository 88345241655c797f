using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.CodeDom.Compiler;

namespace Zendedex.Utilities
{
    public class AssemblyLoadHelper
    {
        /// <summary>
        /// Get System.Attribute from the target object, if not found, null is returned.
        /// </summary>
        /// <param name="provider">The object that could have (Custom ) attribute(s).</param>
        /// <param name="inherit">Whether attributes of base class/interface are also to be checked.</param>
        /// <returns>The System.Attribute instance, if not found, null is returned.</returns>
        public static TAttribute GetAttribute<TAttribute>(ICustomAttributeProvider provider, bool inherit) where TAttribute : Attribute
        {
            // If the attribute is missing, the result is null, because the "as" cast turns a
            // missing attribute into null.
            return GetAttribute(provider, typeof(TAttribute), inherit) as TAttribute;
        }
        /// <summary>
        /// Get System.Attribute from the target object, if not found, null is returned.
        /// </summary>
        /// <param name="provider">The object that could have (Custom ) attribute(s).</param>
        /// <param name="inherit">Whether attributes of base class/interface are also to be checked.</param>
        /// <returns>The System.Attribute instance, if not found, null is returned.</returns>
        public static object GetAttribute(ICustomAttributeProvider provider, Type attributeType, bool inherit)
        {
            // When several attributes of the type are present, only the first one returned by
            // reflection is used.
            object[] ret = provider.GetCustomAttributes(attributeType, inherit);

            if (ret != null && ret.Length > 0)
            {
                return ret[0];
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// Find (data)types ((derived from interfaceType)inherit/implement from(interface) interfaceType) in the given assembly.
        /// </summary>
        /// <param name="assembly">Which assembly to be found from.</param>
        /// <param name="interfaceType">The type that each found type has (inherits or implements).</param>
        /// <returns>A array with all types found.</returns>
        public static Type[] FindTypes(Assembly assembly, Type interfaceType, Type baseClass, Type attributeType, bool findInheritedAttributes)
        {
            // A null interface or attribute type becomes a null array. The array overload treats a
            // null array as "no filter".
            Type[] interfaces = null;
            Type[] attributes = null;
            if (interfaceType != null)
            {
                interfaces = new Type[] { interfaceType };
            }
            if (attributeType != null)
            {
                attributes = new Type[] { attributeType };
            }
            return FindTypes(assembly, interfaces, baseClass, attributes, findInheritedAttributes);
        }

        /// <summary>
        /// Find (data)types ((derived from interfaceType)inherit/implement from(interface) interfaceType) in the given assembly.
        /// </summary>
        /// <param name="assembly">Which assembly to be found from.</param>
        /// <param name="interfaceType">The type that each found type has (inherits or implements).</param>
        /// <returns>A array with all types found.</returns>
        public static Type[] FindTypes(Assembly assembly, Type[] interfaces, Type baseClass, Type[] attributes, bool findInheritedAttributes)
        {
            List<Type> checkInterfaces = new List<Type>();
            if (interfaces != null && interfaces.Length > 0)
            {
                checkInterfaces.AddRange(interfaces);
            }
            // An interface passed as the base class is moved into the interface checks, because
            // IsSubclassOf never matches an interface.
            if (baseClass != null && baseClass.IsInterface)
            {
                checkInterfaces.Add(baseClass);
                baseClass = null;
            }
            // This call throws ReflectionTypeLoadException if any type in the assembly cannot be
            // loaded.
            Type[] types = assembly.GetTypes();
            List<Type> ret = new List<Type>();

            bool ignore = false;
            List<Type> implements;
            Type[] implementsList;
            foreach (Type type in types)
            {
                ignore = false;
                if (baseClass == null || type.IsSubclassOf(baseClass))
                {
                    if (checkInterfaces.Count > 0)
                    {
                        implements = new List<Type>();
                        implementsList = type.GetInterfaces();
                        implements.AddRange(implementsList);
                        // A type that implements fewer interfaces than required cannot match them
                        // all, so it is skipped early.
                        if (implements.Count < checkInterfaces.Count)
                        {
                            continue;
                        }
                        // All required interfaces must be present. One missing interface excludes
                        // the type.
                        foreach (Type checkInterface in checkInterfaces)
                        {
                            if (!implements.Contains(checkInterface))
                            {
                                ignore = true;
                            }
                        }
                    }
                    if (!ignore)
                    {
                        if (attributes != null && attributes.Length > 0)
                        {
                            // Every listed attribute must be defined on the type, and not just one
                            // of them.
                            foreach (Type attrType in attributes)
                            {
                                if (!type.IsDefined(attrType, findInheritedAttributes))
                                {
                                    ignore = true;
                                }
                            }
                        }
                        if (!ignore)
                        {
                            ret.Add(type);
                        }
                    }
                }
            }

            return ret.ToArray();
        }

        /// <summary>
        /// Returns the named members of an enum. Only the literal static fields are kept, so the
        /// instance value__ field is left out.
        /// </summary>
        public static FieldInfo[] GetEnumValueFields(Type type)
        {
            Guard.ThrowIfArgumentNull("type", type);

            List<FieldInfo> ret = new List<FieldInfo>();

            foreach (FieldInfo field in type.GetFields())
            {
                if (field.IsLiteral && field.IsStatic)
                {
                    ret.Add(field);
                }
            }

            return ret.ToArray();
        }
    }
}
