using System;
using System.Collections.Generic;
using System.Linq;

namespace TalvoNix.SecurityServices
{
	public partial class ActionRepository
	{
		/// <summary>The actions of the window type made so far (GetAction), by identifier.</summary>
		public List<Action> GetActions(Type typeOfConsumer)
		{
			lock (mActions)
			{
				return mActions.Values.Where(action => action.TypeOfConsumer == typeOfConsumer).OrderBy(action => action.Identifier, StringComparer.Ordinal).ToList();
			}
		}
	}
}
