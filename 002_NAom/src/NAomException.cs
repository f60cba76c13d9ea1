/*
 * Defines the base exception type for NAom, whose constructors pass their arguments on to
 * Exception, including the constructor used during deserialization. One constructor also builds
 * the message from a format string and its arguments.
 */
using System;
using System.Globalization;
using System.Runtime.Serialization;

namespace NAom
{
    /// <summary>Base class for all exceptions thrown by NAom.</summary>
    [Serializable]
    public class NAomException : Exception
    {
        #region NAomException()
        public NAomException() { }
        #endregion

        #region NAomException(string message)
        public NAomException(string message)
            : base(message)
        { }
        #endregion

        #region NAomException(string message, Exception innerException)
        public NAomException(string message, Exception innerException)
            : base(message, innerException)
        { }
        #endregion

        #region NAomException(SerializationInfo info,StreamingContext context )
        /// <summary>
        /// Runtime deserialization calls this constructor to rebuild the exception from its stored
        /// state.
        /// </summary>
        protected NAomException(SerializationInfo info, StreamingContext context) 
            : base(info, context) 
		{ }
        #endregion

        #region NAomException(string format,object[] args)
        /// <summary>
        /// The message is formatted with the invariant culture, so 1.5 always reads "1.5". A
        /// placeholder with no matching argument makes string.Format throw a FormatException
        /// instead.
        /// </summary>
        protected internal NAomException(string format, params object[] args)
            : base(string.Format(CultureInfo.InvariantCulture, format, args))
        { }
        #endregion
    }
}
