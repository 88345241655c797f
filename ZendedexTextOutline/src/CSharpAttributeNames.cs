/*
 * Four string constants, each equal to its own field name, keying type, modifier, method-name and
 * return-type attributes.
 */
namespace Zendedex.Text.Outline
{
	public class CSharpAttributeNames
	{
		public const string TypeName = "TypeName";
		public const string Modifiers = "Modifiers";
		public const string MethodName = "MethodName";
		public const string MethodReturnType = "MethodReturnType";
	}
}
