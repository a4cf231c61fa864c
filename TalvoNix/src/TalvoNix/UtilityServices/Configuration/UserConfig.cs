/*
 * Holds per-user UI settings with defaults and reads and writes them as UTF-8 through ConfigUtils.
 * Both directions run under the invariant culture, so numbers and dates are written and read the
 * same whatever the thread culture is.
 */
using System;
using System.Drawing;
using System.IO;
using System.Text;

namespace TalvoNix.UtilityServices.Configuration
{
	/// <summary>
	/// A class that contains the user's application settings.
	/// </summary>
	[Serializable]
	public class UserConfig
	{
		const string DefaultLanguage = "en-US";
		const bool DefaultIsMaximized = false;
		static readonly Rectangle DefaultWindowPosition = new Rectangle(-1, -1, 0, 0);

		public UserConfig()
		{
			Language = DefaultLanguage;
			IsMaximized = DefaultIsMaximized;
			WindowPosition = DefaultWindowPosition;
		}

		public string Language
		{
			get;
			set;
		}

		public bool IsMaximized
		{
			get;
			set;
		}

		public Rectangle WindowPosition
		{
			get;
			set;
		}

		/// <summary>
		/// Never throws and never returns null: a missing file, an error or a null result all give
		/// a new instance with defaults.
		/// </summary>
		public static UserConfig Load(string filePath)
		{
			var userConfiguration = default(UserConfig);
			try
			{
				if (File.Exists(filePath))
				{
					using (new ThreadCultureHelper(true))
					{
						using (var streamReader = File.OpenText(filePath))
						{
							userConfiguration = ConfigUtils.DeserializeFromUTF8<TalvoNix.UtilityServices.Configuration.UserConfig>(streamReader.ReadToEnd());
						}
					}
				}
			}
			catch (Exception e)
			{
				LogManager.Log(e);
			}
			finally
			{
				// Runs after the catch, so a failed read still returns defaults.
				if (userConfiguration == null)
				{
					userConfiguration = new UserConfig();
				}
			}

			return userConfiguration;
		}

		public void Save(string filePath)
		{
			try
			{
				using (new ThreadCultureHelper(true))
				{
					// Creates the folder if needed; the writer overwrites any existing file, and
					// errors are only logged.
					Directory.CreateDirectory(Path.GetDirectoryName(filePath));
					using (var streamWriter = new StreamWriter(filePath, false, Encoding.UTF8))
					{
						streamWriter.Write(ConfigUtils.SerializeToUTF8<TalvoNix.UtilityServices.Configuration.UserConfig>(this));
					}
				}
			}
			catch (Exception e)
			{
				LogManager.Log(e);
			}
		}
	}
}
