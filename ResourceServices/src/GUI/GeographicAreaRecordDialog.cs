/*
 * Geographic area record dialog; inherits the bare-description dialog unchanged, adding nothing.
 */
using TalvoNix.JobServices.GUI;

namespace TalvoNix.ResourceServices.GUI
{
  public class GeographicAreaRecordDialog : BareDescriptionRecordDialog
  {
    public GeographicAreaRecordDialog() : base()
    {
    }
  }
}
