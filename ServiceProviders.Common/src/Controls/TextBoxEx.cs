/*
 * A text box that selects all its text when it is entered: at once when focus arrives with no
 * mouse button down, and otherwise on the first mouse-up after refocus that leaves no selection,
 * so a drag still selects part of the text.
 */
using System;
using System.Windows.Forms;

namespace TalvoNix.ServiceProviders.Common.Controls
{
    public class TextBoxEx : TextBox
    {
        private bool mAutoSelect;
        protected override void OnMouseUp(MouseEventArgs mevent)
        {
            base.OnMouseUp(mevent);
            if (mAutoSelect && (this.SelectionLength == 0))
            {
                this.SelectAll();
                mAutoSelect = false;
            }
        }
        protected override void OnGotFocus(EventArgs e)
        {
            if (Control.MouseButtons == 0)
            {
                this.SelectAll();
            }
            base.OnGotFocus(e);
        }
        protected override void OnLostFocus(EventArgs e)
        {
            mAutoSelect = true;
            base.OnLostFocus(e);
        }
    }
}
