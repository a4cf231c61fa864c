// Stand-in for NSpring.Logging.Common.Pattern.Token: the base of the pattern tokens that 001 holds
// (DataToken, EventToken, MessageToken, EventPropertyToken, ContextPropertyToken).
namespace NSpring.Logging.Common.Pattern
{
    using System.Text;

    internal abstract class Token
    {
        protected TokenType type;

        protected string text;

        public TokenType Type
        {
            get { return this.type; }
        }

        public string Text
        {
            get { return this.text; }
        }

        /// <summary>
        /// A data token gives its own text; an event token gives the whole event as
        /// "timestamp level message".
        /// </summary>
        public virtual string Format(Event _event)
        {
            if (this.type == TokenType.Event)
            {
                return _event.Timestamp.ToString("yyyy-MM-dd HH:mm:ss.fff") + " " + _event.Level.Name + " " + _event.Message;
            }
            return this.text;
        }

        public virtual void Format(Event _event, StringBuilder sb)
        {
            sb.Append(this.Format(_event));
        }
    }
}
