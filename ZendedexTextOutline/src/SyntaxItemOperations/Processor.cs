namespace Zendedex.Text.Outline.SyntaxItemOperations
{
    /// <summary>
    /// Represent a logic to validate a specified value against a specified syntax.
    /// </summary>
    public delegate bool Processor<TValue>(TValue value, Syntax<TValue>.SyntaxValueProcessSession session, Syntax<TValue> syntax, out SessionError error);
}
