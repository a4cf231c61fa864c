/*
 * Declares a factory that returns an untyped ArrayList of business objects for a job and
 * filterable type.
 */
using System.Collections;

using TalvoNix.JobServices;

namespace TalvoNix.ResourceServices
{
	public interface IFilterableFactory
	{
		ArrayList GetBusinessObjects(Job job,
			FilterableObjectTypes resourceType);
	}
}
