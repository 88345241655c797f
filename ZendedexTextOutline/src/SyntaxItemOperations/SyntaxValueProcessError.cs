namespace Zendedex.Text.Outline.SyntaxItemOperations
{
    /// <summary>
    /// 语法值处理错误
    /// </summary>
    /// <typeparam name="TValue">值类型</typeparam>
    public class SyntaxValueProcessError<TValue> : SessionError
    {
        /// <summary>
        /// 错误的语法项
        /// </summary>
        public SyntaxItem<TValue> ErrorItem { get; set; }

        /// <summary>
        /// 错误的操作
        /// </summary>
        public SyntaxItemMatchOperation<TValue> ErrorOperation { get; set; }
    }
}
