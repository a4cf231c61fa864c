namespace TalvoNix.NetworkServices.Common
{
	/// <summary>
	/// How a BaseRequestConsumer runs its requests. Names that mean the same model share its value.
	/// </summary>
	public enum ThreadingModel
	{
		/// <summary>One thread of the consumer's own drains its queue in order.</summary>
		DedicatedThread = 0,
		NewThread = DedicatedThread,

		/// <summary>A thread pool thread drains the queue in order, one request at a time.</summary>
		ThreadPoolSingleThreaded = 1,
		SingleBusinessObject = ThreadPoolSingleThreaded,

		/// <summary>Each request runs on its own thread pool thread.</summary>
		ThreadPoolMultiThreaded = 2,
		MultiThreaded = ThreadPoolMultiThreaded,
		RequestConsumer = ThreadPoolMultiThreaded,
	}
}
