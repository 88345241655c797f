/*
 * An attribute allowed only on properties that holds one integer, given at construction and
 * readable or replaceable through Value.
 */
using System;

namespace Zendedex.UI.Controls
{
    [AttributeUsage(AttributeTargets.Property)]
    public class ColumnWidthAttribute : Attribute
    {
        int _value;

        public ColumnWidthAttribute(int value) 
        {
            _value = value;
        }

        public int Value 
        {
            get { return _value; }
            set { _value = value; }
        }
    }
}
