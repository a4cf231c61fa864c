using System;
using System.Linq;

namespace TalvoNix.JobServices
{
	/// <summary>An event about one business object (made, deleted).</summary>
	public class BusinessObjectEventArgs : EventArgs
	{
		public BusinessObjectEventArgs(BusinessObject businessObject)
		{
			AffectedBusinessObject = businessObject;
		}

		public BusinessObject AffectedBusinessObject { get; private set; }
	}

	public partial class BusinessObjectUpdatedEventArgs
	{
		/// <summary>True when any of the columns was updated.</summary>
		public bool Contains(params string[] columnNames)
		{
			return IsChanged(columnNames);
		}

		/// <summary>True when an updated column meets the test.</summary>
		public bool Contains(Func<string, bool> isColumn)
		{
			return ColumnNames.Any(isColumn);
		}
	}
}

namespace TalvoNix.JobServices
{
	public partial class IsMoveAllowedEventArgs
	{
		/// <summary>Refuses the move of the item under the parent; the message may name them as {0} and {1}.</summary>
		public void AddErrorMessage(string message, ITrackable item, ITrackable parent)
		{
			AddErrorMessage(String.Format(message, item, parent));
		}
	}
}
