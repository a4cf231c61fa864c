using System;

namespace TalvoNix.ServiceProviders.Common.Controls
{
    /// Aim: A simple class for using disposer design pattern to make 
    /// change the cursor during long operations. Allows to optionally 
    /// defer cursor changing until needed as when there are many fast calls.
    public class WaitCursor : IDisposable
    {
        // Fields
        private System.Windows.Forms.Cursor mOriginalCursor = null;

        // Constructors
        public WaitCursor() : this(true) { } // use friendly style
        /// <summary>
        /// When false, no cursor is saved and every method of this instance leaves the cursor
        /// unchanged.
        /// </summary>
        public WaitCursor(bool isChangeRequested)
        {
            if(isChangeRequested)
            {
                // The current cursor is saved so Dispose can put it back.
                this.mOriginalCursor = System.Windows.Forms.Cursor.Current;
                System.Windows.Forms.Cursor.Current 
                    = System.Windows.Forms.Cursors.WaitCursor;
            }
        }

        public void Dispose()
        {
            if( (this.mOriginalCursor != null) )
            {
                System.Windows.Forms.Cursor.Current = this.mOriginalCursor;
                // Clearing the saved cursor makes a second Dispose do nothing.
                this.mOriginalCursor = null;
            }
        }

        /// <summary>
        /// Switches to the default cursor while keeping the saved cursor for Dispose.
        /// </summary>
        public void SetDefaultCursor()
        {
            if( (this.mOriginalCursor != null) )
            {
                System.Windows.Forms.Cursor.Current 
                    = System.Windows.Forms.Cursors.Default;
            }
        }

        public void SetWaitCursor()
        {
            if( (this.mOriginalCursor != null) )
            {
                System.Windows.Forms.Cursor.Current 
                    = System.Windows.Forms.Cursors.WaitCursor;
            }
        }
    }
}
