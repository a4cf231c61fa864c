/*
 * Declares a void callback signature that receives only a sender, with no event data.
 */
namespace TalvoNix.ResourceServices.GUI
{
	public delegate void FormMinimizedEventHandler(object sender);  
}
