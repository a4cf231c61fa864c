namespace NSpring.Logging.Common.Pattern
{
    using System;
    using System.Text;

    /// <summary>
    /// Represents a token inside a pattern string containing a 
    /// context property.
    /// </summary>
    internal sealed class ContextPropertyToken : Token
    {
        /// <summary>
        /// Constant string with zero length.
        /// </summary>
        private const string BLANK_STRING = "";

        /// <summary>
        /// Constant character literal for the space or "blank" character.
        /// </summary>
        private const char SPACE = ' ';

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
        /// The propertyType.
        /// </summary>
        private ContextPropertyType propertyType;

        /// <summary>
        /// The propertyName.
        /// </summary>
        private string propertyName;

        /// <summary>
        /// Empty constructor.
        /// </summary>
        private ContextPropertyToken()
        {
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="_propertyType">
        ///    The propertyType.
        /// </param>
        /// <param name="_propertyName">
        ///    The propertyName.
        /// </param>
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
        public ContextPropertyToken(ContextPropertyType _propertyType,
                                    string _propertyName,
                                    string _text,
                                    int _minimumWidth,
                                    int _maximumWidth,
                                    Alignment _alignment,
                                    Case _case)
        {
            this.type = TokenType.ContextProperty;
            this.propertyType = _propertyType;
            this.propertyName = _propertyName;
            this.text = _text;
            // A negative minimum is treated as zero, and the maximum is raised to at least the
            // minimum, so padding and trimming below never see a maximum under the minimum.
            this.minimumWidth = Math.Max(_minimumWidth, 0);
            // For example a minimum of 10 with a maximum of 4 keeps both at 10, so a value is
            // padded to 10 and never cut below it.
            this.maximumWidth = Math.Max(this.minimumWidth, _maximumWidth);
            this.alignment = _alignment;
            this.@case = _case;
        }

        /// <summary>
        /// Gets the propertyType value.
        /// </summary>
        public ContextPropertyType PropertyType
        {
            get
            {
                return this.propertyType;
            }
        }

        /// <summary>
        /// Gets the propertyName value.
        /// </summary>
        public string PropertyName
        {
            get
            {
                return this.propertyName;
            }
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
        /// <param name="_event">
        ///     The log entry event to process.
        /// </param>
        /// <returns>
        ///     The formatted log entry event string.
        /// </returns>
        public override string Format(Event _event)
        {
            // A missing context is not an error; the value stays null and is rendered as blank
            // padding below.
            Context context = _event.Context;
            string result = null;

            if (context != null)
            {
                // A property type not listed here leaves the value null, which is then treated
                // like a missing value.
                switch (this.propertyType)
                {
                    case ContextPropertyType.ApplicationName:
                        result = context.ApplicationName;
                        break;
                    case ContextPropertyType.SystemName:
                        result = context.SystemName;
                        break;
                    case ContextPropertyType.UserName:
                        result = context.UserName;
                        break;
                    case ContextPropertyType.ThreadName:
                        result = context.ThreadName;
                        break;
                    case ContextPropertyType.ThreadPriority:
                        result = context.ThreadPriority.ToString();
                        break;
                    case ContextPropertyType.Property:
                        // A named property that is absent or null yields no text rather than the
                        // string "null".
                        Object propertyValue = context.GetProperty(this.propertyName);
                        if (propertyValue != null)
                        {
                            result = propertyValue.ToString();
                        }
                        break;
                }
            }

            /* format width */
            if (result == null)
            {
                // With no minimum width a missing value adds nothing at all, so adjacent tokens
                // run together.
                if (this.minimumWidth == 0)
                {
                    result = BLANK_STRING;
                }
                else
                {
                    result = BLANK_STRING.PadLeft(this.minimumWidth, SPACE);
                }
            }
            else
            {
                // Padding and trimming are exclusive: a value shorter than the minimum is never
                // trimmed, and only values longer than the maximum are cut.
                if (result.Length < this.minimumWidth)
                {
                    switch (this.alignment)
                    {
                        // The front gets half the spare width, rounded down, and the back gets the
                        // rest; for a minimum of 8 and "abc", 2 spaces go in front and 3 behind.
                        case Alignment.Center:
                            /* pad the front so that the string is centered */
                            int bleed = (this.minimumWidth - result.Length) / 2;
                            if (bleed > 0)
                            {
                                result = result.PadLeft(result.Length + bleed, SPACE); 
                            }
                            /* pad the rest on back */
                            result = result.PadRight(this.minimumWidth, SPACE);
                            break;
                        case Alignment.Left:
                            result = result.PadRight(this.minimumWidth, SPACE);
                            break;
                        case Alignment.Right:
                            result = result.PadLeft(this.minimumWidth, SPACE);
                            break;
                        case Alignment.Default:
                            result = result.PadRight(this.minimumWidth, SPACE);
                            break;
                    }
                }
                else if (result.Length > this.maximumWidth)
                {
                    // Context values are cut with no ellipsis, keeping only the first maximumWidth
                    // characters.
                    result = result.Substring(0, this.maximumWidth);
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
        /// <param name="_event">
        ///     The log entry event to process.
        /// </param>
        /// <param name="sb">
        ///     The string builder to store the formatted string in.
        /// </param>
        public override void Format(Event _event, StringBuilder sb)
        {
            // This overload appends to the builder instead of returning a string, and must produce
            // the same text as the other overload.
            Context context = _event.Context;
            string result = null;

            if (context != null)
            {
                switch (this.propertyType)
                {
                    case ContextPropertyType.ApplicationName:
                        result = context.ApplicationName;
                        break;
                    case ContextPropertyType.SystemName:
                        result = context.SystemName;
                        break;
                    case ContextPropertyType.UserName:
                        result = context.UserName;
                        break;
                    case ContextPropertyType.ThreadName:
                        result = context.ThreadName;
                        break;
                    case ContextPropertyType.ThreadPriority:
                        result = context.ThreadPriority.ToString();
                        break;
                    case ContextPropertyType.Property:
                        Object propertyValue = context.GetProperty(this.propertyName);
                        if (propertyValue != null)
                        {
                            result = propertyValue.ToString();
                        }
                        break;
                }
            }

            /* format width */
            if (result == null)
            {
                // Appends nothing when the value is missing and no minimum width is set.
                if (this.minimumWidth == 0)
                {
                    return;
                }

                sb.Append(BLANK_STRING.PadLeft(this.minimumWidth, SPACE));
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
                            result = result.PadLeft(result.Length + bleed, SPACE); 
                        }
                        /* pad the rest on back */
                        result = result.PadRight(this.minimumWidth, SPACE);
                        break;
                    case Alignment.Left:
                        result = result.PadRight(this.minimumWidth, SPACE);
                        break;
                    case Alignment.Right:
                        result = result.PadLeft(this.minimumWidth, SPACE);
                        break;
                    case Alignment.Default:
                        result = result.PadRight(this.minimumWidth, SPACE);
                        break;
                }
            }
            else if (result.Length > this.maximumWidth)
            {
                result = result.Substring(0, this.maximumWidth);
            }

            // An unlisted case value appends nothing, so the whole token is dropped from the
            // output.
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
