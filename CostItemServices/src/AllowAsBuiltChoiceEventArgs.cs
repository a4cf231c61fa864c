using System;
using System.Collections.Generic;
using TalvoNix.JobServices;

namespace TalvoNix.CostItemServices
{
	/// <summary>
	/// Asks whether cost items may take a new as-built choice; a handler that refuses sets
	/// IsAllowed false and says why in Message.
	/// </summary>
	public class AllowAsBuiltChoiceEventArgs : EventArgs
	{
		public AllowAsBuiltChoiceEventArgs(Job job, IEnumerable<CostItem> costItems, int allowAsBuiltChoice)
		{
			Job = job;
			CostItems = costItems;
			AllowAsBuiltChoice = allowAsBuiltChoice;
			IsAllowed = true;
		}

		public Job Job { get; private set; }

		public IEnumerable<CostItem> CostItems { get; private set; }

		public int AllowAsBuiltChoice { get; private set; }

		public bool IsAllowed { get; set; }

		public string Message { get; set; }
	}
}
