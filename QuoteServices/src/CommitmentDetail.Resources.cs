using System;
using TalvoNix.ResourceServices;

namespace TalvoNix.QuoteServices
{
	public partial class CommitmentDetail
	{
		/// <summary>The resource the line commits (006's Resource); null when it has none.</summary>
		public Resource Resource
		{
			get { return (ResourceUID == Guid.Empty ? null : ResourceFactory.GetFactory().GetResource(mJob, ResourceUID)); }
		}
	}
}
