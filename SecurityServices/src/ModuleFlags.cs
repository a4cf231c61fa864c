using System;

namespace TalvoNix.SecurityServices
{
	/// <summary>
	/// The parts of the product a licence grants; a licence holds several, ORed together.
	/// </summary>
	[Flags]
	public enum ModuleFlags
	{
		Estimating = 0x0001,
		Professional = 0x0002,
		Resource = 0x0004,
		AccountingInterface = 0x0008,
		EmploymentTracking = 0x0010,
	}
}
