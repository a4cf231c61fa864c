/*
 * Singleton that reads dependent Windows services from ServiceConfiguration.xml in the install
 * path, restarts each one on a background thread and, if any is marked auto-restart, checks every
 * minute and starts stopped ones up to a daily limit. Initialize reads the file and starts the
 * monitor thread; Terminate ends the loop and stops the managed services. The public start, stop
 * and restart methods work on any service by name and host through ServiceController and return
 * whether the wanted status was reached, logging errors instead of throwing.
 */
using System;
using System.Collections;
using System.Data;
using System.IO;
using System.ServiceProcess;
using System.Threading;

namespace TalvoNix.UtilityServices.Configuration
{
	/// <summary>
	/// A common internal service manager.
	/// </summary>
	public class ServiceManager
	{
		const string ServiceConfigurationFileName	= "ServiceConfiguration.xml";
		const string DependentServicesTableName	= "DependentServices";
		const string LocalHost1						= "localhost";
		const string LocalHost2						= "(local)";
		/// <summary>
		/// Used as the minutes part of the wait timeout in BringServiceToStatus.
		/// </summary>
		const int ServiceStatusChangeTimeOut	= 2;	// Minutes.
		const int ServiceMonitorInterval		= 60000;// Milliseconds


		ServiceManager()
		{
		}

		public static readonly ServiceManager Instance = new ServiceManager();

		Thread		                mServiceMonitorThread;
		/// <summary>
		/// Filled by ReadServiceConfiguration before the monitor thread starts, then read by that
		/// thread and by Terminate.
		/// </summary>
		ArrayList	                mManagedServices        = new ArrayList();
		bool		                mMonitorInLoop;
		/// <summary>
		/// Guards mMonitorInLoop, which Terminate writes from a thread other than the monitor
		/// thread.
		/// </summary>
		readonly object             mMonitorInLoopLockObject = new object();

        /// <summary>
        /// Call once: each call appends the configured services again and starts another monitor
        /// thread.
        /// </summary>
        public void Initialize()
        {
            ReadServiceConfiguration();
            MonitorServices();
        }

		public void Terminate()
		{
			// Clearing the flag first makes the monitor thread skip its remaining restart checks
			// and leave its loop, so it does not restart services being stopped below.
			MonitorInLoop = false;
			foreach (ManagedService service in mManagedServices)
			{
				service.Stop(true);
			}
		}

		void ReadServiceConfiguration()
		{
			try
			{
                // Plain concatenation, so InstallPath has to end with a path separator.
                string path = AppConfiguration.Instance.InstallPath + ServiceConfigurationFileName;
				if (File.Exists(path))
				{
                    DataSet data = new DataSet();
					data.ReadXml(path);
					// A missing file or table leaves the list empty; on an exception, rows added
					// before it stay in the list.
					if (data.Tables.Contains(DependentServicesTableName))
					{
						foreach (DataRow row in data.Tables[DependentServicesTableName].Rows)
						{
							mManagedServices.Add(new ManagedService(row));
						}
					}
				}
			}
			catch(Exception e)
			{
				LogManager.Log(e);
			}
		}

		bool MonitorInLoop
		{
			get { lock(mMonitorInLoopLockObject) { return mMonitorInLoop; } }
			set { lock(mMonitorInLoopLockObject) { mMonitorInLoop = value; } }
		}

		void MonitorServices()
		{
			// Serves both as the starter, when called from Initialize, and as the body of the
			// thread it starts, where the else branch runs.
			if (Thread.CurrentThread != mServiceMonitorThread)
			{
				mServiceMonitorThread			= new Thread(MonitorServices);
				mServiceMonitorThread.IsBackground	= true;
				mServiceMonitorThread.Name		= "Service Monitor";
				mServiceMonitorThread.Priority		= ThreadPriority.Lowest;
				mServiceMonitorThread.Start();
			}
			else
			{
				// The loop below runs only if at least one service is marked auto-restart.
				MonitorInLoop = false;
				foreach (ManagedService service in mManagedServices)
				{
					service.InitialStart();
					if (service.IsAutoRestart)
						MonitorInLoop = true;
				}
				while (MonitorInLoop)
				{
					// Terminate can take up to one interval to end the loop; as a background
					// thread it does not keep the process alive.
					Thread.Sleep(ServiceMonitorInterval);
					foreach (ManagedService service in mManagedServices)
					{
						if (MonitorInLoop)
							service.RestartIfNeeded();
					}
				}
			}
		}

		public bool RestartService(string serviceName, string serviceHost, int millisecondsToSleepBetween)
		{
			ServiceController controller = GetServiceController(serviceName, serviceHost);
			// If the stop fails or no controller was found, the start is skipped and false is
			// returned.
			bool success = StopService(controller, true);
			if (success)
			{
				Thread.Sleep(millisecondsToSleepBetween);
				success = StartService(controller);
			}
			return success;
		}

		public bool StartService(string serviceName, string serviceHost)
		{
			ServiceController controller;
			return StartService(serviceName, serviceHost, out controller);
		}

		public bool StartService(string serviceName, string serviceHost, out ServiceController controller)
		{
			controller = GetServiceController(serviceName, serviceHost);
			return StartService(controller);
		}

		bool StartService(ServiceController controller)
		{
			return BringServiceToStatus(controller, ServiceControllerStatus.Running, ServiceControllerStatus.StartPending, true);
		}

		public bool StopService(string serviceName, string serviceHost, bool waitUntilStopped)
		{
			ServiceController controller;
			return StopService(serviceName, serviceHost, waitUntilStopped, out controller);
		}

		public bool StopService(string serviceName, string serviceHost, bool waitUntilStopped, out ServiceController controller)
		{
			controller = GetServiceController(serviceName, serviceHost);
			return StopService(controller, waitUntilStopped);
		}

		bool StopService(ServiceController controller, bool waitUntilStopped)
		{
			return BringServiceToStatus(controller, ServiceControllerStatus.Stopped, ServiceControllerStatus.StopPending, waitUntilStopped);
		}

		/// <summary>
		/// A service already at desiredStatus succeeds without a command; one in pendingStatus gets
		/// no new command and is only waited on; otherwise Start or Stop is sent. Example: a
		/// stopped service asked to run logs "starting", waits up to two minutes, refreshes and, if
		/// Running, logs "started" and returns true. A null controller returns false.
		/// </summary>
		bool BringServiceToStatus(ServiceController controller, ServiceControllerStatus desiredStatus, ServiceControllerStatus pendingStatus, bool waitForStatus)
		{
			bool success = false;
			bool startedChange = false;
			try
			{
				if (controller != null)
				{
					if (controller.Status != desiredStatus)
					{
						if (controller.Status != pendingStatus)
						{
							startedChange = true;
							LogManager.Log(Level.Exception, "ServiceManager {0} '{1}'.", GetStatusText(desiredStatus, StatusChangeStage.Attempt), controller.ServiceName);
							if (desiredStatus == ServiceControllerStatus.Running)
								controller.Start();
							else if (desiredStatus == ServiceControllerStatus.Stopped)
								controller.Stop();
							else
								throw new ApplicationException(string.Format("BringServiceToStatus() did not expect '{0}'.", desiredStatus));
						}

						if (waitForStatus)
							controller.WaitForStatus(desiredStatus, new TimeSpan(0, ServiceStatusChangeTimeOut, 0));

						// ServiceController caches Status, so it is refreshed before the final
						// check.
						controller.Refresh();
					}

					success = (controller.Status == desiredStatus);

					if (startedChange)
						LogManager.Log(Level.Exception, "ServiceManager {0} '{1}'.", GetStatusText(desiredStatus, success ? StatusChangeStage.Success : StatusChangeStage.Failure), controller.ServiceName);
				}
			}
			catch(Exception e)
			{
				// When starting, a Win32Exception whose message says the service is already
				// running counts as success and is not logged.
				if (desiredStatus == ServiceControllerStatus.Running
					&& e.InnerException is System.ComponentModel.Win32Exception
					&& e.InnerException.Message.IndexOf("service is already running") > -1)
				{
					success = true;
				}
				else
				{
					LogManager.Log(e);
				}

				if (startedChange)
					LogManager.Log(Level.Exception, "ServiceManager {0} '{1}'.", GetStatusText(desiredStatus, success ? StatusChangeStage.Success : StatusChangeStage.Failure), controller.ServiceName);
			}
			return success;
		}

		enum StatusChangeStage
		{
			Attempt,
			Success,
			Failure
		}

		/// <summary>
		/// Maps the wanted status and stage to the verb in the log lines; any status other than
		/// Stopped or Running throws.
		/// </summary>
		string GetStatusText(ServiceControllerStatus status, StatusChangeStage stage)
		{
			switch (stage)
			{
				case StatusChangeStage.Attempt:
					switch (status)
					{
						case ServiceControllerStatus.Stopped:
							return "stopping";
						case ServiceControllerStatus.Running:
							return "starting";
					}
					break;
				case StatusChangeStage.Success:
					switch (status)
					{
						case ServiceControllerStatus.Stopped:
							return "stopped";
						case ServiceControllerStatus.Running:
							return "started";
					}
					break;
				case StatusChangeStage.Failure:
					switch (status)
					{
						case ServiceControllerStatus.Stopped:
							return "failed to stop";
						case ServiceControllerStatus.Running:
							return "failed to start";
					}
					break;
			}
			throw new Exception("Unexpected ServiceControllerStatus");
		}

		string GetSuccessText(ServiceControllerStatus status)
		{
			switch (status)
			{
				case ServiceControllerStatus.Stopped:
					return "stopping";
				case ServiceControllerStatus.Running:
					return "starting";
				default:
					return status.ToString();
			}
		}

		/// <summary>
		/// Null, empty, "localhost" and "(local)", in any case, become ".", the local machine for
		/// ServiceController; other names are lower-cased.
		/// </summary>
		String GetServiceControllerHostName(string serviceHost)
		{
			if (serviceHost != null)
			{
				serviceHost = serviceHost.ToLower();
				if (serviceHost == String.Empty || serviceHost == LocalHost1 || serviceHost == LocalHost2)
					serviceHost = null;
			}
			if (serviceHost == null)
				serviceHost = ".";
			return serviceHost;
		}

		/// <summary>
		/// Returns null instead of throwing; Refresh queries the service at once, so an unknown
		/// service fails here rather than at first use.
		/// </summary>
		ServiceController GetServiceController(string serviceName, string serviceHost)
		{
			ServiceController controller = null;
			try
			{
				serviceHost = GetServiceControllerHostName(serviceHost);
				controller = new ServiceController(serviceName, serviceHost);
				controller.Refresh();
				ValidateServiceController(ref controller);
			}
			catch (Exception e)
			{
				LogManager.Log(Level.Exception, "Failed to create ServiceController for service '{0}' on host '{1}'.", serviceName, serviceHost);
				LogManager.Log(e);
			}
			return controller;
		}

		/// <summary>
		/// Reading ServiceName queries the service; a null name or InvalidOperationException sets
		/// the controller to null.
		/// </summary>
		void ValidateServiceController(ref ServiceController controller)
		{
			try
			{
				if (controller.ServiceName == null)
					controller = null;
			}
			catch (InvalidOperationException )
			{
				controller = null;
			}
		}

		/// <summary>
		/// One configured service; its controller is created by InitialStart and reused by later
		/// restart checks and Stop.
		/// </summary>
		private class ManagedService
		{
			string				mServiceName;
			string				mServiceHost;
			bool				mAutoRestart;
			int					mMaxRestartsPerDay;
			DateTime		mFirstRestart;
			int					mRestartsToday;
			ServiceController		mServiceController;
			public ManagedService(DataRow row)
			{
				// All four columns must exist or the indexer throws, which
				// ReadServiceConfiguration logs; a missing MaxRestartsPerDay value defaults to 1.
				mServiceName		= Convert.IsDBNull(row["ServiceName"]) ? (string)null : (string)row["ServiceName"];
				mServiceHost		= Convert.IsDBNull(row["ServiceHost"]) ? (string)null : (string)row["ServiceHost"];
				mAutoRestart		= !Convert.IsDBNull(row["AutoRestart"]) && bool.Parse(row["AutoRestart"].ToString());
				mMaxRestartsPerDay	= Convert.IsDBNull(row["MaxRestartsPerDay"]) ? 1 : int.Parse(row["MaxRestartsPerDay"].ToString());
			}

			public void InitialStart()
			{
				// A failed lookup leaves mServiceController null, and StartService then returns
				// false.
				ServiceManager.Instance.StopService(mServiceName, mServiceHost, true, out mServiceController);
				ServiceManager.Instance.StartService(mServiceController);
			}

			public bool IsAutoRestart
			{
				get { return mAutoRestart; }
			}

			public int MaxRestartsPerDay
			{
				get { return mMaxRestartsPerDay; }
			}

			public void RestartIfNeeded()
			{
				if (IsAutoRestart)
				{
					// Compares only the day of the year with the first restart's day. Example:
					// with a limit of 3, after three restarts today later checks do nothing until
					// the day changes.
					if (mFirstRestart.DayOfYear != DateTime.Today.DayOfYear)
						mRestartsToday = 0;

					if (mRestartsToday < mMaxRestartsPerDay)
					{
						try
						{
							// A failed refresh drops the controller so it is created again below.
							if (mServiceController != null)
								mServiceController.Refresh();
						}
						catch (Exception e)
						{
							mServiceController = null;
							LogManager.Log(e);
						}

						if (mServiceController == null)
							mServiceController = ServiceManager.Instance.GetServiceController(mServiceName, mServiceHost);

						bool restartRequired = false;
						try
						{
							// Any status other than Running, pending states included, calls for a
							// restart.
							restartRequired = mServiceController != null && mServiceController.Status != ServiceControllerStatus.Running;
						}
						catch(Exception e)
						{
							mServiceController = null;
							LogManager.Log(e);
						}

						if (restartRequired)
						{
							// The count grows even when the start that follows fails.
							mRestartsToday++;
							if (mRestartsToday == 1)
								mFirstRestart = DateTime.Today;

							LogManager.Log(Level.Warning, "ServiceManager restarting '{0}' ({1}).", mServiceName, mRestartsToday);
							ServiceManager.Instance.StartService(mServiceController);
						}
					}
				}
			}

			public void Stop(bool waitUntilStopped)
			{
				// Does nothing if no controller was ever obtained.
				if (mServiceController != null)
					ServiceManager.Instance.StopService(mServiceController, waitUntilStopped);
			}
		}
	}
}
