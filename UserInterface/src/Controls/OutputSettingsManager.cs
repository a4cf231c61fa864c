using System;
using System.IO;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using System.Windows.Forms;

namespace TalvoNix.UserInterface
{
	/// <summary>
	/// Named, saved settings of an output (a chart, a report): the user picks a saved set to load it
	/// or types a name and saves the current one. The last settings used are kept under "Previous".
	/// </summary>
	public class OutputSettingsManager : UserControl
	{
		public delegate void SavingHandler(SavingEventArgs e);
		public delegate void LoadedHandler(object setting);

		/// <summary>Asks the owner for the settings object to save.</summary>
		public event SavingHandler Saving;
		/// <summary>A saved settings object was read back.</summary>
		public event LoadedHandler Loaded;

		private const string kPreviousName = "Previous";
		private string mSettingName;
		private Type mSettingType;
		private ComboBox mCmbNames;
		private Button mBtnSave;

		public OutputSettingsManager()
		{
			mCmbNames = new ComboBox { Dock = DockStyle.Fill };
			mBtnSave = new Button { Dock = DockStyle.Right, Text = "Save", Width = 60 };
			Controls.Add(mCmbNames);
			Controls.Add(mBtnSave);
			Height = mCmbNames.Height;
		}

		/// <summary>Binds saved data written under other type names.</summary>
		public SerializationBinder CustomSerializationBinder { get; set; }

		/// <summary>Lists the sets saved for the setting of that name.</summary>
		public void Init(string settingName, Type settingType)
		{
			mSettingName = settingName;
			mSettingType = settingType;
			mCmbNames.Items.Clear();
			foreach (string name in OutputSettingUtils.GetSettingNames(settingName))
			{
				if (name != kPreviousName)
				{
					mCmbNames.Items.Add(name);
				}
			}
			mCmbNames.SelectedIndexChanged += HandleNameSelected;
			mBtnSave.Click += HandleSaveClick;
		}

		/// <summary>Saves the current settings as the ones used last.</summary>
		public void SavePrevious()
		{
			Save(kPreviousName);
		}

		private void Save(string name)
		{
			SavingEventArgs e = new SavingEventArgs();
			Saving?.Invoke(e);
			if (e.Settings != null)
			{
				OutputSettingUtils.SaveSettingsObject(mSettingName, name, e.Settings);
			}
		}

		private void HandleSaveClick(object sender, EventArgs e)
		{
			string name = mCmbNames.Text.Trim();
			if (name.Length == 0)
			{
				return;
			}
			Save(name);
			if (!mCmbNames.Items.Contains(name))
			{
				mCmbNames.Items.Add(name);
			}
		}

		private void HandleNameSelected(object sender, EventArgs e)
		{
			object setting = OutputSettingUtils.LoadSettingsObject(mSettingName, (string)mCmbNames.SelectedItem, mSettingType, CustomSerializationBinder);
			if (setting != null)
			{
				Loaded?.Invoke(setting);
			}
		}

		public class SavingEventArgs : EventArgs
		{
			public object Settings;
		}
	}

	/// <summary>
	/// Stores output settings objects (serialized) in the user's files, one file per setting and name.
	/// </summary>
	public static class OutputSettingUtils
	{
		private const string kExtension = ".settings";

		private static string GetFolder(string settingName)
		{
			return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "TalvoNix", "OutputSettings", settingName);
		}

		internal static string[] GetSettingNames(string settingName)
		{
			string folder = GetFolder(settingName);
			if (!Directory.Exists(folder))
			{
				return new string[0];
			}
			string[] files = Directory.GetFiles(folder, "*" + kExtension);
			for (int i = 0; i < files.Length; i++)
			{
				files[i] = Path.GetFileNameWithoutExtension(files[i]);
			}
			return files;
		}

		internal static void SaveSettingsObject(string settingName, string name, object settings)
		{
			string folder = GetFolder(settingName);
			Directory.CreateDirectory(folder);
			using (FileStream stream = File.Create(Path.Combine(folder, name + kExtension)))
			{
				new BinaryFormatter().Serialize(stream, settings);
			}
		}

		/// <summary>
		/// The settings saved under that name, or null when none are saved or what is saved cannot be
		/// read as the type.
		/// </summary>
		public static object LoadSettingsObject(string settingName, string name, Type type, SerializationBinder binder)
		{
			string path = Path.Combine(GetFolder(settingName), name + kExtension);
			if (!File.Exists(path))
			{
				return null;
			}
			try
			{
				using (FileStream stream = File.OpenRead(path))
				{
					BinaryFormatter formatter = new BinaryFormatter();
					if (binder != null)
					{
						formatter.Binder = binder;
					}
					object setting = formatter.Deserialize(stream);
					return type.IsInstanceOfType(setting) ? setting : null;
				}
			}
			catch (SerializationException)
			{
				return null;
			}
		}
	}
}
