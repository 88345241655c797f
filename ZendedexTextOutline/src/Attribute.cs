/*
 * A mutable name/value pair of strings; Clone returns a new Attribute holding the same name and
 * value.
 */
using System;

namespace Zendedex.Text.Outline {
    public class Attribute : ICloneable {
		string _name;
		string _attributeValue;
		public Attribute(string name, string value) {
			Name = name;
			Value = value;
		}
		public string Name { get { return _name; } set { _name = value; } }
		public string Value { get { return _attributeValue; } set { _attributeValue = value; } }

		public object Clone() {
			return new Attribute(Name, Value);
		}
	}
}
