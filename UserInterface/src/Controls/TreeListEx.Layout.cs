using System;
using System.Collections.Generic;
using System.IO;
using System.IO.IsolatedStorage;
using System.Linq;
using DevExpress.XtraTreeList.Columns;

namespace TalvoNix.UserInterface
{
	/// <summary>
	/// The tree's layout (each column's width, position and whether it is shown) is kept for the
	/// user under a key, in the user's isolated storage; captions the user gave columns likewise.
	/// </summary>
	public partial class TreeListEx
	{
		private const string kLayoutFolder = "TreeListLayouts";
		private string mLayoutKey;

		/// <summary>Gives the columns the captions the user chose under the key (those not chosen keep theirs).</summary>
		public void InitCustomCaptions(string layoutKey)
		{
			foreach (string[] entry in ReadEntries(layoutKey + ".captions"))
			{
				TreeListColumn column = Columns[entry[0]];
				if (column != null && entry.Length > 1 && entry[1].Length > 0)
				{
					column.Caption = entry[1];
				}
			}
		}

		/// <summary>
		/// Lays the columns out as last saved under the key; SaveLayout saves them there. False when
		/// no saved layout was found (the columns keep theirs).
		/// </summary>
		public bool InitLayout(string layoutKey)
		{
			mLayoutKey = layoutKey;
			bool isRestored = false;
			int width;
			int visibleIndex;
			foreach (string[] entry in ReadEntries(layoutKey + ".layout"))
			{
				TreeListColumn column = Columns[entry[0]];
				if (column != null && entry.Length > 2 && Int32.TryParse(entry[1], out width) && Int32.TryParse(entry[2], out visibleIndex))
				{
					column.Width = width;
					column.VisibleIndex = visibleIndex;
					isRestored = true;
				}
			}
			return isRestored;
		}

		/// <summary>Saves the columns' layout under the key InitLayout was given; nothing without one.</summary>
		public void SaveLayout()
		{
			if (mLayoutKey == null)
			{
				return;
			}
			List<string> lines = new List<string>();
			foreach (TreeListColumn column in Columns)
			{
				lines.Add(String.Join("\t", column.FieldName, column.Width, column.VisibleIndex));
			}
			try
			{
				using (IsolatedStorageFile store = IsolatedStorageFile.GetUserStoreForAssembly())
				{
					store.CreateDirectory(kLayoutFolder);
					using (StreamWriter writer = new StreamWriter(store.OpenFile(GetPath(mLayoutKey + ".layout"), FileMode.Create, FileAccess.Write)))
					{
						lines.ForEach(writer.WriteLine);
					}
				}
			}
			catch (IsolatedStorageException exception)
			{
				TalvoNix.UtilityServices.Configuration.LogManager.Log(exception);
			}
		}

		/// <summary>The header of the column of that field shows the text while the mouse rests on it.</summary>
		public void SetColumnToolTip(string fieldName, string toolTip)
		{
			TreeListColumn column = Columns[fieldName];
			if (column != null)
			{
				column.ToolTip = toolTip;
			}
		}

		private static IEnumerable<string[]> ReadEntries(string name)
		{
			List<string[]> entries = new List<string[]>();
			try
			{
				using (IsolatedStorageFile store = IsolatedStorageFile.GetUserStoreForAssembly())
				{
					if (!store.FileExists(GetPath(name)))
					{
						return entries;
					}
					using (StreamReader reader = new StreamReader(store.OpenFile(GetPath(name), FileMode.Open, FileAccess.Read)))
					{
						string line;
						while ((line = reader.ReadLine()) != null)
						{
							entries.Add(line.Split('\t'));
						}
					}
				}
			}
			catch (IsolatedStorageException exception)
			{
				TalvoNix.UtilityServices.Configuration.LogManager.Log(exception);
			}
			return entries;
		}

		private static string GetPath(string name)
		{
			return kLayoutFolder + "/" + String.Concat(name.Split(Path.GetInvalidFileNameChars()));
		}
	}
}
