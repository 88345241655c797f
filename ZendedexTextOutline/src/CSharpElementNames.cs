/*
 * Eight string constants with a "cs_" prefix that name kinds of C# outline element: class,
 * interface, struct, enum, namespace, using, common block and method.
 */
using System;

namespace Zendedex.Text.Outline
{
	public class CSharpElementNames
	{
		public const string Class = "cs_class";
		public const string Interface = "cs_interface";
		public const string Struct = "cs_struct";
		public const string Enum = "cs_enum";
		public const string Namespace = "cs_namespace";
		public const string Using = "cs_using";
		public const string CommonBlock = "cs_block";
		public const string Method = "cs_method";

	}
}
