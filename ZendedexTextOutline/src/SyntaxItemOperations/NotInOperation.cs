/*
 * Matches a value only when it is outside a fixed set. The set is stored as a list of hash codes.
 * Each hash comes from the converter's string when a converter is given, and from the value itself
 * otherwise. Process computes the incoming value's hash the same way and passes it only if the
 * list lacks it.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace Zendedex.Text.Outline.SyntaxItemOperations
{
	public class NotInOperation<TValue> : SyntaxItemMatchOperation<TValue> {
		/// <summary>
		/// Built once by the constructor from the display strings, and reused in every failing
		/// SessionError.
		/// </summary>
		string errorMessage;

		public NotInOperation() {
			Values = new ReadOnlyCollection<TValue>(new TValue[] { });
			ConvertedValues = new List<string>();
			ConvertedValuesHashCode = new List<int>();
		}
		/// <summary>
		/// The converter is passed as null, so the values themselves are hashed.
		/// </summary>
		public NotInOperation(params TValue[] values) : this(null, values) {
		}
		public NotInOperation(Converter<TValue, string> valuesConverter, params TValue[] values) {
			Values = new ReadOnlyCollection<TValue>(values);
			ConvertedValues = new List<string>();
			ConvertedValuesHashCode = new List<int>();
			ValuesConverter = valuesConverter;
			// With a converter, its string serves both for display and for hashing. Without one,
			// ToString gives the display text while the value's own hash code is stored. Values
			// 'x' and 'y' with no converter are listed as "x, y" in the message.
			if (valuesConverter != null) {
				string s;
				foreach (TValue v in values) {
					s = valuesConverter(v);
					ConvertedValues.Add(s);
					ConvertedValuesHashCode.Add(s.GetHashCode());
				}
			} else {
				foreach (TValue v in values) {
					ConvertedValues.Add(v.ToString());
					ConvertedValuesHashCode.Add(v.GetHashCode());
				}
			}

			UpdateErrorString();
		}

		public ReadOnlyCollection<TValue> Values { get; private set; }
		Converter<TValue, string> ValuesConverter { get; set; }
		List<int> ConvertedValuesHashCode { get; set; }
		List<string> ConvertedValues { get; set; }

		void UpdateErrorString() {
			errorMessage = String.Format(Properties.Resources.ErrMsg_NotInOp_NotExpected, string.Join(", ", ConvertedValues.ToArray()));
		}
		/// <summary>
		/// A hash absent from the list passes with a null error; a hash found in it fails with
		/// UnexpectedValue and the prepared message.
		/// </summary>
		public override bool Process(TValue value, Syntax<TValue>.SyntaxValueProcessSession session, Syntax<TValue> syntax, out SessionError error) {
			int v = -1;
			if (ValuesConverter != null) {
				v = ValuesConverter(value).GetHashCode();
			} else {
				v = value.GetHashCode();
			}

			if (!ConvertedValuesHashCode.Contains(v)) {
				error = null;
				return true;
			}
			
			error = new SessionError(OperationErrorCodes.UnexpectedValue, errorMessage);
			return false;
		}
	}
}
