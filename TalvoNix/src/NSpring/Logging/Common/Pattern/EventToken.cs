namespace NSpring.Logging.Common.Pattern
{
    /// <summary>
    /// Represents a token inside a pattern string containing an event.
    /// </summary>
    internal sealed class EventToken : Token
    {
        /// <summary>
        /// Empty constructor.
        /// </summary>
        private EventToken()
        {
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="_text">
        ///    The text.
        /// </param>
        public EventToken(string _text)
        {
            // The event token holds only its pattern text; no formatting is done here.
            this.type = TokenType.Event;
            this.text = _text;
        }
    }
}
