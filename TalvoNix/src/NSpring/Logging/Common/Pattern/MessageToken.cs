namespace NSpring.Logging.Common.Pattern
{
    using System;
    using System.Text;

    /// <summary>
    /// Represents a token inside a pattern string containing an event
    /// message.
    /// </summary>
    internal sealed class MessageToken : Token
    {
        /// <summary>
        /// Constant string with zero length.
        /// </summary>
        private const string BLANK_STRING = "";

        /// <summary>
        /// Constant string for an ellipsis.
        /// </summary>
        private const string ELLIPSIS = "...";

        /// <summary>
        /// Constant character literal for the space or "blank" character.
        /// </summary>
        private const char SPACE_CHAR = ' ';

        /// <summary>
        /// The alignment.
        /// </summary>
        private Alignment alignment;

        /// <summary>
        /// The case.
        /// </summary>
        private Case @case;

        /// <summary>
        /// The minimumWidth.
        /// </summary>
        private int minimumWidth;

        /// <summary>
        /// The maximumWidth.
        /// </summary>
        private int maximumWidth;

        /// <summary>
        /// Empty constructor.
        /// </summary>
        private MessageToken()
        {
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="_text">
        ///    The text.
        /// </param>
        /// <param name="_minimumWidth">
        ///    The minimumWidth.
        /// </param>
        /// <param name="_maximumWidth">
        ///    The maximumWidth.
        /// </param>
        /// <param name="_alignment">
        ///    The alignment.
        /// </param>
        /// <param name="_case">
        ///    The case.
        /// </param>
        public MessageToken(string _text,
                            int _minimumWidth,
                            int _maximumWidth,
                            Alignment _alignment,
                            Case _case)
        {
            // Same clamping as the other tokens: the minimum is at least zero and the maximum at
            // least the minimum.
            this.type = TokenType.Message;
            this.text = _text;
            this.minimumWidth = Math.Max(_minimumWidth, 0);
            this.maximumWidth = Math.Max(this.minimumWidth, _maximumWidth);
            this.alignment = _alignment;
            this.@case = _case;
        }

        /// <summary>
        /// Gets the alignment value.
        /// </summary>
        public Alignment Alignment
        {
            get
            {
                return this.alignment;
            }
        }

        /// <summary>
        /// Gets the case value.
        /// </summary>
        public Case Case
        {
            get
            {
                return this.@case;
            }
        }

        /// <summary>
        /// Gets the minimumWidth value.
        /// </summary>
        public int MinimumWidth
        {
            get
            {
                return this.minimumWidth;
            }
        }

        /// <summary>
        /// Gets the maximumWidth value.
        /// </summary>
        public int MaximumWidth
        {
            get
            {
                return this.maximumWidth;
            }
        }

        /// <summary>
        /// Transforms the specified log entry event into a formatted string.
        /// </summary>
        /// <param name="e">
        ///     The log entry event to process.
        /// </param>
        /// <returns>
        ///     The formatted log entry event string.
        /// </returns>
        public override string Format(Event e)
        {
            // A null message is rendered as blank padding of the minimum width, or as nothing when
            // the minimum is zero.
            string result = e.Message;

            /* format width */
            if (result == null)
            {
                if (this.minimumWidth == 0)
                {
                    result = BLANK_STRING;
                }
                else
                {
                    result = BLANK_STRING.PadLeft(this.minimumWidth, SPACE_CHAR);
                }
            }
            else
            {
                if (result.Length < this.minimumWidth)
                {
                    switch (this.alignment)
                    {
                        case Alignment.Center:
                            /* pad the front so that the string is centered */
                            int bleed = (this.minimumWidth - result.Length) / 2;
                            if (bleed > 0)
                            {
                                result = result.PadLeft(result.Length + bleed, SPACE_CHAR); 
                            }
                            /* pad the rest on back */
                            result = result.PadRight(this.minimumWidth, SPACE_CHAR);
                            break;
                        case Alignment.Left:
                            result = result.PadRight(this.minimumWidth, SPACE_CHAR);
                            break;
                        case Alignment.Right:
                            result = result.PadLeft(this.minimumWidth, SPACE_CHAR);
                            break;
                        case Alignment.Default:
                            result = result.PadRight(this.minimumWidth, SPACE_CHAR);
                            break;
                    }
                }
                else if (result.Length > this.maximumWidth)
                {
                    // Messages, unlike other tokens, end in an ellipsis when cut, but only for a
                    // maximum of 8 or more so at least 5 characters of text remain.
                    if (this.maximumWidth > 7)
                    {
                        // For a maximum of 10, 7 characters are kept and "..." added, giving
                        // exactly 10.
                        result = result.Substring(0, this.maximumWidth - 3) + ELLIPSIS;
                    }
                    else
                    {
                        // For a maximum of 7 or less the text is cut plainly with no ellipsis.
                        result = result.Substring(0, this.maximumWidth);
                    }
                }
            }

            /* format case */
            switch (this.@case)
            {
                case Case.Lower:
                    result = result.ToLower();
                    break;
                case Case.Upper:
                    result = result.ToUpper();
                    break;
                case Case.Default:
                    break;
            }

            return result;
        }

        /// <summary>
        /// Transforms the specified log entry event into a formatted string.
        /// </summary>
        /// <param name="e">
        ///     The log entry event to process.
        /// </param>
        /// <param name="sb">
        ///     The string builder to store the formatted string in.
        /// </param>
        public override void Format(Event e, StringBuilder sb)
        {
            // Must produce the same text as the string overload, appending instead of returning.
            string result = e.Message;

            /* format width */
            if (result == null)
            {
                if (this.minimumWidth == 0)
                {
                    return;
                }

                sb.Append(BLANK_STRING.PadLeft(this.minimumWidth, SPACE_CHAR));
                return;
            }

            if (result.Length < this.minimumWidth)
            {
                switch (this.alignment)
                {
                    case Alignment.Center:
                        /* pad the front so that the string is centered */
                        int bleed = (this.minimumWidth - result.Length) / 2;
                        if (bleed > 0)
                        {
                            result = result.PadLeft(result.Length + bleed, SPACE_CHAR); 
                        }
                        /* pad the rest on back */
                        result = result.PadRight(this.minimumWidth, SPACE_CHAR);
                        break;
                    case Alignment.Left:
                        result = result.PadRight(this.minimumWidth, SPACE_CHAR);
                        break;
                    case Alignment.Right:
                        result = result.PadLeft(this.minimumWidth, SPACE_CHAR);
                        break;
                    case Alignment.Default:
                        result = result.PadRight(this.minimumWidth, SPACE_CHAR);
                        break;
                }
            }
            else if (result.Length > this.maximumWidth)
            {
                // Same threshold as the string overload: the ellipsis is used only when the
                // maximum is over 7.
                if (this.maximumWidth > 7)
                {
                    result = result.Substring(0, this.maximumWidth - 3) + ELLIPSIS;
                }
                else
                {
                    result = result.Substring(0, this.maximumWidth);
                }
            }

            switch (this.@case)
            {
                case Case.Lower:
                    sb.Append(result.ToLower());
                    break;
                case Case.Upper:
                    sb.Append(result.ToUpper());
                    break;
                case Case.Default:
                    sb.Append(result);
                    break;
            }
        }
    }
}
