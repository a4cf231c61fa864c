using System;
using System.Collections.Generic;
using System.Linq;

namespace TalvoNix.JobServices
{
	/// <summary>
	/// The registry of the factories: each registers under its table name when its Init runs.
	/// </summary>
	public partial class BusinessObjectManager
	{
		private static readonly BusinessObjectManager mInstance = new BusinessObjectManager();

		private readonly List<BusinessObjectFactory> mFactories = new List<BusinessObjectFactory>();
		private readonly Dictionary<string, BusinessObjectFactory> mFactoriesByTable = new Dictionary<string, BusinessObjectFactory>();
		private readonly HashSet<string> mUpgradingJobs = new HashSet<string>(StringComparer.OrdinalIgnoreCase);

		private BusinessObjectManager()
		{
		}

		public static BusinessObjectManager Instance
		{
			get { return mInstance; }
		}

		/// <summary>
		/// Raised by Initialize once the program's start has initialized every factory.
		/// </summary>
		public event EventHandler Initialized;

		/// <summary>
		/// Called by the program's start after every factory's Initialize().
		/// </summary>
		public void Initialize()
		{
			Initialized?.Invoke(this, EventArgs.Empty);
		}

		internal void RegisterFactory(BusinessObjectFactory factory)
		{
			lock (mFactories)
			{
				mFactories.Add(factory);
				mFactoriesByTable[factory.TableName] = factory;
			}
		}

		/// <summary>
		/// The factory of the table; null when no factory of that table is initialized.
		/// </summary>
		public BusinessObjectFactory GetFactory(string tableName)
		{
			lock (mFactories)
			{
				BusinessObjectFactory factory;
				return (mFactoriesByTable.TryGetValue(tableName, out factory) ? factory : null);
			}
		}

		internal BusinessObjectFactory GetFactoryByTypeName(string typeName)
		{
			lock (mFactories)
			{
				return mFactories.FirstOrDefault(f => f.GetType().FullName == typeName);
			}
		}

		internal IEnumerable<BusinessObjectFactory> Factories
		{
			get
			{
				lock (mFactories)
				{
					return mFactories.ToList();
				}
			}
		}

		/// <summary>True while the job, saved by an older version, is being upgraded on load.</summary>
		public bool IsJobUpgrading(string jobCode)
		{
			lock (mUpgradingJobs)
			{
				return mUpgradingJobs.Contains(jobCode);
			}
		}

		internal void SetJobUpgrading(string jobCode, bool upgrading)
		{
			lock (mUpgradingJobs)
			{
				if (upgrading)
				{
					mUpgradingJobs.Add(jobCode);
				}
				else
				{
					mUpgradingJobs.Remove(jobCode);
				}
			}
		}
	}
}
