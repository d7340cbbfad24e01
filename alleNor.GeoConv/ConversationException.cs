/*
 * Defines an exception that carries a message and, optionally, the exception that caused it.
 */
namespace alleNor.GeoConv
{

    public class ConversationException : System.Exception
    {
        public ConversationException(string message) : base(message) { }
        /// <summary>
        /// Passing the cause to the base keeps it as InnerException, so its stack trace is not
        /// lost.
        /// </summary>
        public ConversationException(string message, System.Exception inner) : base(message, inner) { }
    }
}
