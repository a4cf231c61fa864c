namespace NSpring.Logging.Common.Pattern
{
    /// <summary>
    /// Represents a token inside a pattern string containing static or
    /// "data" text.
    /// </summary>
    internal sealed class DataToken : Token
    {
        /// <summary>
        /// Empty constructor.
        /// </summary>
        private DataToken()
        {
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="_text">
        ///    The text.
        /// </param>
        public DataToken(string _text)
        {
            // Fixed text from the pattern is carried only in the text field; this class adds no
            // formatting of its own.
            this.type = TokenType.Data;
            this.text = _text;
        }
    }
}
