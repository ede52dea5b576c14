/*
 * Holds one trace record (timestamp, source, severity, message and an optional exception), with
 * every value set once in a constructor and then only read. The three constructors differ in how
 * Message and InnerMessage are filled: from the exception alone, from a plain string, or from a
 * string plus a rendered exception. FullMessage joins the two for display. ExceptionToString
 * renders an exception and walks its inner-exception chain, indenting each level further.
 */
using System;
using System.Text;

namespace zalvoLix.Library.Traceing
{
    [Serializable]
    public class TraceEntry
    {
        private DateTime _timeStamp;
        private string _source;
        private enmMessageSeverity _messageSeverity;
        private string _message;
        private string _innerMessage;
        private Exception _exception;

        #region Constructors
        public TraceEntry(DateTime timeStamp, string source, enmMessageSeverity messageSeverity, Exception exception)
        {
            TimeStamp = timeStamp;
            Source = source;
            MessageSeverity = messageSeverity;
            Message = exception == null ? string.Empty : exception.Message;
            // Only the inner exception is rendered, because the outer exception's text already
            // sits in Message; with no inner exception, InnerMessage becomes empty.
            InnerMessage = ExceptionToString(exception == null ? null : exception.InnerException);
            Exception = exception;
        }

        public TraceEntry(DateTime timeStamp, string source, enmMessageSeverity messageSeverity, string message)
        {
            TimeStamp = timeStamp;
            Source = source;
            MessageSeverity = messageSeverity;
            Message = message;
            InnerMessage = string.Empty;
            Exception = null;
        }

        public TraceEntry(DateTime timeStamp, string source, enmMessageSeverity messageSeverity, string message, Exception exception)
        {
            TimeStamp = timeStamp;
            Source = source;
            MessageSeverity = messageSeverity;
            Message = message;
            // Here the whole exception, outer level included, is rendered, since Message holds the
            // caller's text rather than the exception's.
            InnerMessage = ExceptionToString(exception);
            Exception = exception;
        }
        #endregion

        #region Properties
        public DateTime TimeStamp
        {
            get { return _timeStamp; }
            // Setters are private, so a record cannot change after construction.
            private set { _timeStamp = value; }
        }

        public string Source
        {
            get { return _source; }
            private set { _source = value; }
        }

        public enmMessageSeverity MessageSeverity
        {
            get { return _messageSeverity; }
            private set { _messageSeverity = value; }
        }

        public string Message
        {
            get { return _message; }
            private set { _message = value; }
        }

        public string InnerMessage
        {
            get { return _innerMessage; }
            private set { _innerMessage = value; }
        }

        public Exception Exception
        {
            get { return _exception; }
            private set { _exception = value; }
        }

        public string FullMessage
        {
            get
            {
                // Example: Message "Save failed" with an empty InnerMessage yields just "Save
                // failed"; otherwise the rendered block follows after a CRLF.
                return string.IsNullOrEmpty(InnerMessage)
                    ? Message
                    : string.Format("{0}\r\n{1}", Message, InnerMessage);
            }
        }
        #endregion

        #region Helper methods
        private static string ExceptionToString(Exception ex)
        {
            if (ex == null)
                return string.Empty;

            var sb = new StringBuilder();
            sb.AppendLine("Exception: " + ex.GetType());
            // Continuation lines of a multi-line message are indented by eleven spaces, the width
            // of "Message  : ", so they align under the text.
            sb.AppendLine("Message  : " + ex.Message.Replace("\r\n", "\r\n           "));
            sb.AppendLine("Source   : " + ex.Source);

            var innerException = ex.InnerException;
            int level = 0;
            while (innerException != null)
            {
                // Each header uses the previous level's indentation: the first "Inner exception:"
                // is flush left with details at 2 spaces, the next header sits at 2 with details
                // at 4.
                string spaces = new string(' ', level);
                sb.AppendFormat("{0}Inner exception:\r\n", spaces);

                level += 2;
                spaces = new string(' ', level);
                sb.AppendFormat("{0}Exception: {1}\r\n", spaces, innerException.GetType());
                // Line breaks are re-indented by the level's spaces plus eleven, keeping
                // continuation lines aligned at that depth.
                sb.AppendFormat("{0}Message  : {1}\r\n", spaces, innerException.Message.Replace("\r\n", string.Format("\r\n{0}           ", spaces)));
                sb.AppendFormat("{0}Source   : {1}\r\n", spaces, innerException.Source);

                innerException = innerException.InnerException;
            }
            return sb.ToString();
        }
        #endregion
    }
}
