/*
 * Abstract base for queues whose open flag, item count and null policy are guarded by one shared
 * monitor object. Subclasses supply adding, peeking, removing with optional timeouts, closing and
 * clearing, and the base builds bulk removal and a thread release on top of them. RemoveAll relies
 * on subclasses keeping count equal to the items held.
 */
namespace NSpring.Collections
{
	/// <remarks>
	/// Base class for different types of queues.
	/// </remarks>
	[System.Runtime.InteropServices.ComVisible(true)]
	public abstract class Queue
	{
		protected bool isOpen = true;      
		protected int count = 0;
		protected bool isNullAllowed = false;   
		/// <summary>
		/// Every locking member shown here locks on this object.
		/// </summary>
		protected object monitor = new object();

		/// <summary>
		/// Returned by each RemoveAll call on an empty queue, so those callers share one instance.
		/// </summary>
		private static object[] EMPTY_OBJECT_ARRAY = new object[]{};


		public abstract void Add(object _object);

		public abstract object Peek();

		public abstract object Peek(int _millisecondsTimeout);

		public abstract object Remove();

		public abstract object Remove(int _millisecondsTimeout);

		public abstract void Close();

		public abstract void Clear();


		public virtual object[] RemoveAll() 
		{
			object[] retObjects;

			lock(monitor) 
			{
				if (count == 0) 
				{
					retObjects = EMPTY_OBJECT_ARRAY;
				}
				else 
				{
					// The lock is held across the whole loop, so the count read here and the
					// Remove calls see the same contents; a count of 3 gives three Remove calls
					// filling slots 0 to 2.
					retObjects = new object[count];

					for (int i = 0; i < retObjects.Length; i++) 
					{
						retObjects[i] = Remove();
					}
				}
			}
			return retObjects;
		}


		public void ReleaseWaitingThreads() 
		{
			lock(monitor) 
			{
				// close the queue to release all threads waiting in
				// remove/peek, but restore isOpen after the close was done
				bool isOpenCache = isOpen;
				Close();
				isOpen = isOpenCache;
			}
		}


		public virtual void Open() 
		{
			lock(monitor) 
			{
				isOpen = true;
			}
		}


		public bool IsOpen 
		{
			get 
			{
				lock(monitor) 
				{
					return isOpen;
				}
			}
		}


		public int Count 
		{
			get 
			{
				lock(monitor) 
				{
					return count;
				}
			}
		}


		public bool IsNullAllowed 
		{
			get 
			{
				lock(monitor) 
				{
					return isNullAllowed;
				}
			}
			set 
			{
				lock(monitor) 
				{
					isNullAllowed = value;
				}
			}
		}
	}
}
