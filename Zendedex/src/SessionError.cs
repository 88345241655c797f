/*
 * Holds an error message, an optional numeric code and an optional inner error that chains to an
 * earlier cause; all values are set only by the constructors.
 */
namespace Zendedex
{
    public class SessionError
    {
        public SessionError(string message, SessionError innerError)
        {
            Message = message;
            InnerError = innerError;
        }

        public SessionError(int code, string message, SessionError innerError)
        {
            Code = code;
            Message = message;
            InnerError = innerError;
        }

        public SessionError(string message) : this(message, null)
        {
            
        }

        public SessionError InnerError
        {
            get;
            private set;
        }

        public string Message
        {
            get;
            private set;
        }

        /// <summary>
        /// Stays null when a constructor without a code is used.
        /// </summary>
        public int? Code
        {
            get;
            private set;
        }

        public override string ToString()
        {
            // A null Code formats as empty, so message "x" gives ", x".
            return string.Format("{0}, {1}", Code, Message);
        }
    }
}
