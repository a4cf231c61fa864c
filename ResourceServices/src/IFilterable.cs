using System;

namespace TalvoNix.ResourceServices
{
	/// <summary>
	/// IFilterable interfaces has declarations for an object that allows to
	/// filter objects based on different attributes.
	/// </summary>
	public interface IFilterable : System.IComparable
	{
		/// <summary>
		/// The Resource type.
		/// </summary>
		FilterableObjectTypes ResourceType { get; }

		/// <summary>
		/// Gets the resource file Uid.
		/// </summary>
		/// <value>The resource file Uid.</value>
		Guid ResourceFileUID { get; }

		/// <summary>
		/// The Geographic Area Uid. 
		/// </summary>
		Guid GeographicAreaUID { get; }

		/// <summary>
		/// The Wage Zone Uid. 
		/// </summary>
		Guid WageZoneUID { get; }

		/// <summary>
		/// The Organizational Category Uid. 
		/// </summary>
		Guid OrganizationalCategoryUID { get; }

		/// <summary>
		/// Looks up the identifier stored under the named column, so a caller can filter on an
		/// attribute beyond the four fixed identifiers above. The interface says nothing about
		/// unknown column names.
		/// </summary>
		Guid GetColumnGuid(string columnName);
	}
}
