using System.ComponentModel;
using TalvoNix.JobServices;

namespace TalvoNix.UserInterface
{
	/// <summary>The business objects a register's grid shows (its data source).</summary>
	public partial class BusinessObjectView : BindingList<BusinessObject>
	{
	}
}
