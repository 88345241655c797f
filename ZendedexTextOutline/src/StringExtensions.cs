namespace Zendedex.Text.Outline
{
    /// <summary>
    /// 字符串扩展
    /// </summary>
    internal static class StringExtensions
    {
        /// <summary>
        /// string.Format over this format string
        /// </summary>
        public static string FormatString(this string format, params object[] args)
        {
            return string.Format(format, args);
        }
    }
}
