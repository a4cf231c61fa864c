using System;
using TalvoNix.UserInterface;

namespace TalvoNix.JobServices
{
	public partial class BusinessObject
	{
		/// <summary>What a user calls objects of the type (UIContent "ReadableName" + the type's name, e.g. ReadableNameCostItem); the type's name in words when UIContent has none.</summary>
		public static string GetReadableName(Type type)
		{
			string readableName = UIContent.ResourceManager.GetString("ReadableName" + type.Name, UIContent.Culture);
			return (String.IsNullOrEmpty(readableName) ? BusinessObjectFactory.ToWords(type.Name) : readableName);
		}
	}
}
