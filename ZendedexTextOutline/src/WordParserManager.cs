namespace Zendedex.Text.Outline
{
    /// <summary>
    /// 可以创建会话的分析器
    /// </summary>
    public interface IRestful
    {
        /// <summary>
        /// Each call is expected to return a session for one run; callers may clone it or mark it
        /// obsolete independently.
        /// </summary>
        SessionBase CreateSession();
    }

    /// <summary>
    /// 词语分析器
    /// </summary>
    public interface IWordParser
    {
        /// <summary>
        /// 分析优先级
        /// </summary>
        int Priority { get; }

        /// <summary>
        /// 是否可以解析词语
        /// </summary>
        /// <param name="str">字符串</param>
        /// <returns>是否可以解析</returns>
        bool CanParse(string str);

        /// <summary>
        /// 解析词语
        /// </summary>
        /// <param name="str">字符串</param>
        /// <returns>解析</returns>
        Word Parse(string str);
    }

    /// <summary>
    /// 可能性等级
    /// </summary>
    public enum Possibility
    {
        /// <summary>
        /// 没有可能性
        /// </summary>
        Zero = 0,

        /// <summary>
        /// 有可能
        /// </summary>
        Maybe,

        /// <summary>
        /// 肯定
        /// </summary>
        Definately
    }
}
