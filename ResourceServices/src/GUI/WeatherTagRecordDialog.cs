/*
 * Weather tag record dialog reusing the bare-description record dialog with no additions.
 */
using TalvoNix.JobServices.GUI;

namespace TalvoNix.ResourceServices.GUI
{
	public class WeatherTagRecordDialog : BareDescriptionRecordDialog
	{
		public WeatherTagRecordDialog() : base()
		{
		}
	}
}
