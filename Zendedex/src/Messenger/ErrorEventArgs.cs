/*
 * Carries error details to event handlers, either as an Exception with a message or as an
 * arbitrary error object with a description. InnerErrorEventArgs can chain the args of an earlier
 * error. Each constructor fills only its own pair of fields, so the Exception path leaves Error
 * null and the object paths leave Exception null.
 */
namespace Messenger
{
    using System;

    public class ErrorEventArgs : EventArgs
    {
        private object _error;
        private string _description;
        private EventArgs _innerErrorEventArgs;
        private Exception _exception;

        public ErrorEventArgs()
            
        {
        }

        /// <summary>
        /// The message is stored as Description.
        /// </summary>
        public ErrorEventArgs(Exception exceptoin, string message)
        {
            _exception = exceptoin;
            _description = message;
        }

        /// <summary>
        /// Chains to the two-argument form with a null description.
        /// </summary>
        public ErrorEventArgs(object error) : this(error, null)
        {
        }

        public ErrorEventArgs(object error, string description)
        {
            this._error = error;
            this._description = description;
        }

        public object Error
        {
            get
            {
                return _error;
            }
            set
            {
                _error = value;
            }
        }

        public string Description
        {
            get
            {
                return _description;
            }
            set
            {
                _description = value;
            }
        }

        public EventArgs InnerErrorEventArgs
        {
            get
            {
                return _innerErrorEventArgs;
            }
            set
            {
                _innerErrorEventArgs = value;
            }
        }

        public Exception Exception
        {
            get
            {
                return _exception;
            }
            set
            {
                _exception = value;
            }
        }
    }
}
