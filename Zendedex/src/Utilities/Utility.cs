/*
 * Static helpers for copying an object, hashing a list of values through their string forms,
 * getting an object's key, and turning arguments into an array.
 */
using System;
using System.Text;
using System.IO;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;

namespace Zendedex.Utilities
{
    public sealed class Utility
    {
        public static T CloneObject<T>(T obj)
        {
            if (obj == null)
                throw new ArgumentNullException("obj");
            else if (obj is System.ICloneable)
            {
                // ICloneable takes priority over serialization, so the copy is only as deep as the
                // type's own Clone makes it.
                return (T)((System.ICloneable)obj).Clone();
            }
            else
            {
                // Otherwise the object makes a binary serialization round trip, and a type that is
                // not serializable makes Serialize throw.
                IFormatter formatter = new BinaryFormatter();

                using (MemoryStream memStream = new MemoryStream())
                {
                    formatter.Serialize(memStream, obj);

                    // The stream is rewound so that Deserialize reads from the start.
                    memStream.Position = 0;

                    return (T)formatter.Deserialize(memStream);
                }
            }
        }

        public static int CreateHashCode(params object[] data)
        {
            StringBuilder builder = new StringBuilder();

            foreach (var item in data)
            {
                // Each value's text is followed by a tab, with null written as empty. For example,
                // (1, null) gives "1\t\t", so values with matching strings hash the same.
                builder.AppendFormat("{0}\t", item == null ? string.Empty : item.ToString());
            }
            return builder.ToString().GetHashCode();
        }

        public static long GetKey(object obj)
        {
            if (obj is IKeyedObject)
                return ((IKeyedObject)obj).GetKey();
            else
                return obj.GetHashCode();
        }

        public static T[] ToArray<T>(params T[] items)
        {
            // The params array itself is returned, so an array passed in directly comes back as
            // the same instance.
            return items;
        }
    }
}
