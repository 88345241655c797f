/*
 * Defines an abstract session that subclasses can clone and mark obsolete, and that carries an
 * optional error. The error type can hold an inner error, so errors form a chain.
 */
using System;

namespace Zendedex.Text.Outline
{
    /// <summary>
    /// 会话基类
    /// </summary>
    public abstract class SessionBase : ICloneable
    {
        /// <summary>
        /// 是否已经失效
        /// </summary>
        public bool Obsoleted { get; private set; }

        /// <summary>
        /// 错误信息
        /// </summary>
        public SessionError Error { get; set; }

        /// <summary>
        /// 设置为失效
        /// </summary>
        public virtual void SetObsoleted()
        {
            // Subclasses that override this must call the base method to set the flag, because its
            // setter is private.
            this.Obsoleted = true;
        }

        /// <summary>
        /// 克隆
        /// </summary>
        /// <returns>克隆的实例</returns>
        public abstract SessionBase Clone();

        /// <summary>
        /// This is an explicit implementation, so code holding a SessionBase gets the typed Clone.
        /// </summary>
        object ICloneable.Clone()
        {
            return this.Clone();
        }
    }

    /// <summary>
    /// 会话错误
    /// </summary>
    public class SessionError
    {
        public SessionError()
        {
        }

        /// <summary>
        /// This passes a null inner error, which makes this error the end of its chain.
        /// </summary>
        public SessionError(int code, string message)
            : this(code, message, null)
        {
        }

        public SessionError(int code, string message, SessionError innerError)
        {
            this.Code = code;
            this.Message = message;
            this.InnerError = innerError;
        }

        /// <summary>
        /// 内部错误
        /// </summary>
        public SessionError InnerError { get; set; }
        /// <summary>
        /// 错误消息
        /// </summary>
        public string Message { get; set; }
        /// <summary>
        /// 错误代码
        /// </summary>
        public int Code { get; set; }
    }
}
