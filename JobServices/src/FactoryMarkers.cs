namespace TalvoNix.JobServices
{
	/// <summary>Marks a factory whose objects are edited only under the job's lock.</summary>
	public interface ILockedFactory
	{
	}

	/// <summary>Marks a factory whose table the cloud service no longer keeps.</summary>
	public interface ICloudObsoleteFactory
	{
	}

	/// <summary>Marks a factory that keeps its own dirty state apart from the job's objects.</summary>
	public interface IDirtyManager
	{
	}
}
