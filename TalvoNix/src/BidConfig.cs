/*
 * Declares an empty COM-visible class with only a parameterless constructor.
 */
using System.Windows.Forms;

[System.Runtime.InteropServices.ComVisibleAttribute(true)]
public class BidConfig
{
    // no-args default constructor.
    public BidConfig()
    {
    }
}
