using System;
using System.Globalization;
using System.Threading;

namespace TalvoNix.UtilityServices.Configuration
{
	/// <summary>
	/// Provides easier, safer sharing of the <see cref="ApplicationCulture"/>.
	/// </summary>
	/// <remarks>
	/// This class is useful because doing number and date culture operations with the Invariant culture may be either more safe or faster.
	/// The pitfall is that we never know who is using the culture at a given time.  By using this class we are assured that things won't be
	/// disrupted since each assignment of the culture will produce a capture of that culture while the given code block executes.
	/// </remarks>
	public class ThreadCultureHelper : IDisposable
	{
		const int LcidEnUs = 0x409;        // Locale ID for US English.

		const string NegativeSign = "-";

		static CultureInfo mApplicationCulture;
		static CultureInfo mInvariantCulture;
		static CultureInfo mOperatingSystemCulture;

		static object mLockObject = new object();

		/// <summary>
		/// Created once, under lock. The OS culture is the calling thread's CurrentCulture at the
		/// first call; later changes to it are not seen.
		/// </summary>
		private static void CacheCultures()
		{
			lock (mLockObject)
			{
				if (mApplicationCulture == null)
				{
					mOperatingSystemCulture = CultureInfo.CurrentCulture;
					// useUserOverride false keeps user regional overrides out, so this "invariant"
					// culture is plain en-US, not CultureInfo.InvariantCulture.
					mInvariantCulture = new CultureInfo(LcidEnUs, false);
					mApplicationCulture = new CultureInfo(LcidEnUs, false);

					// Assign OS date/time formats
					mApplicationCulture.DateTimeFormat = mOperatingSystemCulture.DateTimeFormat;

					// Assign OS regional settings except for negative sign.
					NumberFormatInfo info = (NumberFormatInfo) mOperatingSystemCulture.NumberFormat.Clone();
					// Cloned so that changing the sign leaves the OS culture's format untouched.
					// Separators stay from the OS, but negatives always print with "-", for
					// example "-5".
					info.NegativeSign = NegativeSign;
					mApplicationCulture.NumberFormat = info;
				}
			}
		}

		/// <summary>
		/// Gets the <see cref="CultureInfo"/> used by the application.
		/// </summary>
		/// <remarks>
		/// We use US English culture code, but use the operating system settings for items like date and negative number formats.
		/// </remarks>
		public static CultureInfo ApplicationCulture
		{
			get
			{
				CacheCultures();
				return mApplicationCulture;
			}
		}

		/// <summary>
		/// Gets the Invariant <see cref="CultureInfo"/>.  Doing culture sensitive operations, such as number and date formatting, with the Invariant culture could be either faster or more safe than using other
		/// cultures.
		/// </summary>
		public static CultureInfo InvariantCulture
		{
			get
			{
				CacheCultures();
				return mInvariantCulture;
			}
		}

		public static CultureInfo OperatingSystemCulture
		{
			get
			{
				CacheCultures();
				return mOperatingSystemCulture;
			}
		}

		/// <summary>
		/// Sets the <see cref="Thread.CurrentCulture"/> of the current thread to the <see cref="ApplicationCulture"/>.
		/// </summary>
		/// <remarks>
		/// This method MUST be called on any new thread that should operate using the application culture.
		/// </remarks>
		public static void AssignCultureToCurrentThread()
		{
			AssignCulture(Thread.CurrentThread);
		}

		/// <summary>
		/// Sets the <see cref="Thread.CurrentCulture"/> of the passed thread to the <see cref="ApplicationCulture"/>.
		/// </summary>
		/// <param name="thread">The thread to change the culture on.</param>
		/// <remarks>
		/// This method MUST be called on any new thread that should operate using the application culture.
		/// </remarks>
		public static void AssignCulture(Thread thread)
		{
			if (thread != null)
			{
				// Reference comparison. A thread that already has this instance keeps its UI
				// culture untouched.
				if (thread.CurrentCulture != ApplicationCulture)
				{
					thread.CurrentCulture = ApplicationCulture;
					LanguageUtility.SetUICultureFromConfig(thread);
				}
			}
		}


		CultureInfo mOriginalThreadCulture;
		CultureInfo mThreadCulture;

		/// <summary>
		/// Constructor.
		/// </summary>
		/// <param name="invariant">As stated.</param>
		/// <remarks>
		/// Caches the current thread's culture and then assigns the requested culture.
		/// </remarks>
		public ThreadCultureHelper(bool invariant)
		{
			// Meant for a using block on one thread. Dispose restores the culture captured here on
			// Thread.CurrentThread, which must be this same thread.
			mOriginalThreadCulture = Thread.CurrentThread.CurrentCulture;
			mThreadCulture = invariant ? InvariantCulture : ApplicationCulture;
			this.SetCulture();
		}

		/// <summary>
		/// Sets the thread culture for the current thread to be the Application culture or the Invariant culture (as indicated by this instance's constructor).
		/// </summary>
		public void SetCulture()
		{
			if (mThreadCulture != null)
				Thread.CurrentThread.CurrentCulture = mThreadCulture;
		}

		/// <summary>
		/// Sets the thread culture for the current thread to the thread culture in effect at time of construction.
		/// </summary>
		public void RestoreCulture()
		{
			if (mOriginalThreadCulture != null)
				Thread.CurrentThread.CurrentCulture = mOriginalThreadCulture;
		}

		#region Implementation of IDisposable.
		/// <summary>
		/// Disposes the instances and restores the thread culture.
		/// </summary>
		public void Dispose()
		{
			// Clearing the original makes a second Dispose do nothing.
			if (mOriginalThreadCulture != null)
			{
				this.RestoreCulture();
				mOriginalThreadCulture = null;
				mThreadCulture = null;
			}
		}
		#endregion
	}
}
