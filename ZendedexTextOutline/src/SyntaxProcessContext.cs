/*
 * Declares a public class with no fields, properties or methods.
 */
namespace Zendedex.Text.Outline
{
    public class SyntaxProcessContext
    {
    }
}
