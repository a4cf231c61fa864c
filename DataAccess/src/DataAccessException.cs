using System;

namespace TalvoNix.DataAccess
{
	/// <summary>
	/// A request on a database's data that its rules refuse, e.g. a second object with a unique value.
	/// </summary>
	public class DataAccessException : Exception
	{
		public DataAccessException(string message)
			: base(message)
		{
		}
	}
}
