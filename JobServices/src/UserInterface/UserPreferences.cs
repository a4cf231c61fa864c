using System;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using TalvoNix.UtilityServices.Configuration;

namespace TalvoNix.UserInterface
{
	/// <summary>
	/// What the user chose to keep between sessions: named preferences, the answers given to
	/// "don't ask again" prompts, and where windows were. Kept in a settings file of the user.
	/// </summary>
	public static class UserPreferences
	{
		private const string kFileName = "UserPreferences.xml";
		private const string kSchemaFileName = "UserPreferences.xsd";
		private const string kResponsePrefix = "Response.";
		private const string kBoundsPrefix = "Bounds.";
		private static readonly object mLock = new object();
		private static SettingsTable mSettings;

		/// <summary>The folder of the user's files (the file sits beside the user's other settings).</summary>
		private static string FolderPath
		{
			get { return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "TalvoNix"); }
		}

		private static SettingsTable Settings
		{
			get
			{
				if (mSettings == null)
				{
					mSettings = new SettingsTable("UserPreferences", "Preference");
					mSettings.Load(Path.Combine(FolderPath, kFileName));
				}
				return mSettings;
			}
		}

		/// <summary>The preference of that name; null when the user has none.</summary>
		public static string GetUserPreference(string name)
		{
			lock (mLock)
			{
				return Settings.GetString(name, null);
			}
		}

		public static void SaveUserPreference(string name, string value)
		{
			lock (mLock)
			{
				Settings.SetString(name, value);
				Directory.CreateDirectory(FolderPath);
				Settings.Save(Path.Combine(FolderPath, kFileName), Path.Combine(FolderPath, kSchemaFileName));
			}
		}

		/// <summary>The answers the user chose to keep for the prompt; null when none were kept.</summary>
		public static bool[] GetUserResponse(string responseCode)
		{
			string text = GetUserPreference(kResponsePrefix + responseCode);
			return (String.IsNullOrEmpty(text) ? null : text.Split(',').Select(Boolean.Parse).ToArray());
		}

		/// <summary>Keeps the answers to the prompt, so it is not shown again.</summary>
		public static void SaveUserResponse(string responseCode, params bool[] responses)
		{
			SaveUserPreference(kResponsePrefix + responseCode, String.Join(",", responses.Select(r => r.ToString())));
		}

		/// <summary>Puts the window where it was when SavePreferences kept it under that name (when that place is on a screen).</summary>
		public static void LoadPreferences(string name, Form form)
		{
			string text = GetUserPreference(kBoundsPrefix + name);
			int[] values = (String.IsNullOrEmpty(text) ? null : text.Split(',').Select(v => Int32.Parse(v, CultureInfo.InvariantCulture)).ToArray());
			if (values == null || values.Length != 4)
			{
				return;
			}
			Rectangle bounds = new Rectangle(values[0], values[1], values[2], values[3]);
			if (Screen.AllScreens.Any(s => s.WorkingArea.IntersectsWith(bounds)))
			{
				form.StartPosition = FormStartPosition.Manual;
				form.Bounds = bounds;
			}
		}

		/// <summary>Keeps where the window is under that name.</summary>
		public static void SavePreferences(string name, Form form)
		{
			Rectangle bounds = (form.WindowState == FormWindowState.Normal ? form.Bounds : form.RestoreBounds);
			SaveUserPreference(kBoundsPrefix + name, String.Join(",", new[] { bounds.X, bounds.Y, bounds.Width, bounds.Height }.Select(v => v.ToString(CultureInfo.InvariantCulture))));
		}
	}
}
