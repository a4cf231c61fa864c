/*
 * Lets the user choose Outlook contact folders and imports their contacts into the library job.
 * The constructor opens Outlook over COM through its MAPI namespace, counts stores and their
 * direct subfolders to size a progress bar, then walks the folder tree with RecurseAddFolders,
 * listing only folders whose default item type is contacts. HandleImport gathers every ContactItem
 * from the checked folders through AddContacts, wraps each in OutlookContact and passes the list
 * to the contact factory in one insert. HandleClosed releases the COM objects and, if Outlook was
 * not running before the dialog opened, quits it. Folder errors are logged once per distinct
 * message.
 */
using System;
using System.Collections;
using System.Diagnostics;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using Microsoft.Office.Interop.Outlook;
using TalvoNix.JobServices;
using TalvoNix.JobServices.GUI;
using TalvoNix.ResourceServices;
using TalvoNix.UserInterface;
using TalvoNixUILocalization = TalvoNix.UserInterface.UIContent;
using TalvoNix.UtilityServices.Configuration;
using Exception = System.Exception;

namespace TalvoNix.ResourceServices.GUI
{
  /// <summary>
  /// Summary description for AddressBookImportDialog.
  /// </summary>
	public class AddressBookImportDialog : TalvoNix.UserInterface.AddressBookImportForm
	{

		////////////////////////////////////////////////////////////////////////////////
		// Private Class: FolderListItem
		////////////////////////////////////////////////////////////////////////////////
		private class FolderListItem : ListViewItem
		{
			/// <summary>
			/// The Outlook folder this row stands for; HandleImport reads contacts from it when the
			/// row is checked.
			/// </summary>
			public MAPIFolder	mFolder;
			public int			mDepth;

			/// <summary>
			/// The label is indented four spaces per level, with "- " added below the top level;
			/// for example, depth 2 and name Clients give eight spaces then "- Clients", while
			/// depth 0 shows the bare name.
			/// </summary>
			public FolderListItem(MAPIFolder folder, int depth) : base(new String(' ', depth * 4) + (depth == 0 ? "" : "- ") + folder.Name)
			{
				mFolder = folder;
				mDepth = depth;
			
				// The second column holds the folder's item count, read over COM while the row is
				// built.
				SubItems.Add(folder.Items.Count.ToString());
			}
		}
		////////////////////////////////////////////////////////////////////////////////
		// End class: FolderListItem
		////////////////////////////////////////////////////////////////////////////////


		private Microsoft.Office.Interop.Outlook.Application	mApp;
		/// <summary>
		/// Stays null when Outlook could not be started; the folder count then stays zero, which
		/// disables Import.
		/// </summary>
		private NameSpace			mNamespace;
		/// <summary>
		/// Used as a set of messages already logged: the key is the formatted message text and the
		/// value is always null, so repeated failures on the same folder name are logged only once.
		/// </summary>
		private Hashtable			mErrorsLogged = new Hashtable();
		private ContactFactory		mContactFactory = ContactFactory.GetFactory();
		private	bool				mWasRunning = false;

		public AddressBookImportDialog()
		{

			// Checked before ApplicationClass is created, because creating it can launch Outlook;
			// HandleClosed uses this flag to decide whether to quit Outlook and end its windowless
			// processes.
			mWasRunning = (Process.GetProcessesByName("OUTLOOK").Length != 0);

			try
			{
				mApp = new ApplicationClass();
        mNamespace = mApp.GetNamespace("MAPI");
			}
			catch (Exception ex)
			{
        LogManager.Log(ex);
        ErrorHandler.Instance.ShowError(UIContent.OutlookErrorUnexpected, ex.ToString());
				mNamespace = null;
			}

      this.lvwFolders.Columns.Add(UIContent.AddressBookImportDialogListColumnFolderName, (int)(this.lvwFolders.Width * 0.7), HorizontalAlignment.Left);
      this.lvwFolders.Columns.Add(UIContent.AddressBookImportDialogListColumnItems, (int)(this.lvwFolders.Width * 0.2), HorizontalAlignment.Right);

			int totalFolderCount = 0;
			if (this.mNamespace != null)
			{
				try
				{
					totalFolderCount = this.mNamespace.Folders.Count;
				}
				catch (COMException exception)
				{
          LogManager.Log(exception);
          ErrorHandler.Instance.ShowError(UIContent.OutlookErrorUnexpected, exception.Message);
				}
			}

			// With no stores, or after any failure above, Import is disabled and its Click handler
			// is never attached.
			if (totalFolderCount == 0)
			{
				this.btnImport.Enabled = false;
			}
			else
			{
				// Get a count of all the folders first
				for (int i = 1; i <= this.mNamespace.Folders.Count; i++)
				{
					try
					{
						// Adds each store's direct subfolder count to the store count; for
						// example, two stores with 5 and 3 subfolders size the bar at 10 steps.
						// Deeper levels are not counted here because RecurseAddFolders opens its
						// own progress runs for them.
						totalFolderCount += (this.mNamespace.Folders[i] as MAPIFolder).Folders.Count;
					}
					catch (Exception exception)
					{
            string folderName = UIContent.AddressBookImportDialogUnknownFolderName;
						try
						{
							folderName = this.mNamespace.Folders[i].Name;
						}
						catch {}
            string msg = String.Format(UIContent.AddressBookImportDialogErrorGettingFolder, folderName);
						if (!mErrorsLogged.ContainsKey(msg))
						{
							mErrorsLogged.Add(msg, null);
							LogManager.Log(Level.Error, msg);
							LogManager.Log(Level.Trace, exception);
						}
					}
				}

        ProgressBarDialog.Instance.Init(totalFolderCount, UIContent.AddressBookImportDialogProgressInitLoadFolders);
				try
				{

					for (int i = 1; i <= this.mNamespace.Folders.Count; i++)
					{
						try
						{
							// A store whose name cannot be read is skipped entirely, without
							// recursion.
							ProgressBarDialog.Instance.Step(this.mNamespace.Folders[i].Name);
						}
						catch
						{
							continue;
						}
						this.RecurseAddFolders(this.mNamespace.Folders[i] as MAPIFolder, 0);
					}
				}
				finally
				{
					// Runs even if a recursion throws, so the progress dialog is always closed.
					ProgressBarDialog.Instance.WorkCompleted();
				}
        this.btnImport.Click += new System.EventHandler(this.HandleImport);
			}

			this.Closed += new System.EventHandler(this.HandleClosed);
		}

		/// <summary>
		/// An InvalidCastException from Quit is ignored so the COM references are still released.
		/// The final sweep ends only Outlook processes that have no main window, so an instance
		/// showing a window is left running.
		/// </summary>
		private void HandleClosed(object sender, System.EventArgs e)
		{
			if (!mWasRunning)
			{
				try
				{
					if (this.mApp != null)
					{
						this.mApp.Quit();
					}
				}
				catch (InvalidCastException)
				{
				}
			}


			if (this.mNamespace != null)
			{
				Marshal.ReleaseComObject(this.mNamespace);
				this.mNamespace = null;
			}

			if (this.mApp != null)
			{
				Marshal.ReleaseComObject(this.mApp);
				this.mApp = null;
			}

			if (!mWasRunning)
			{
				Process[] process = Process.GetProcessesByName("OUTLOOK");
				if (process != null)
				{
					foreach(Process p in process)
					{
						if (p.MainWindowHandle == IntPtr.Zero)
						{
							p.Kill();
						}
					}
				}
			}
		}

		/// <summary>
		/// Lists the folder when its default item type is contacts, then recurses into every
		/// subfolder regardless of type, so contact folders nested under mail folders are found
		/// too. If the subfolder count cannot be read, the error is logged once and this branch
		/// stops, though the folder itself may already be listed.
		/// </summary>
		private void RecurseAddFolders(MAPIFolder folder, int depth)
		{
			if (folder.DefaultItemType == OlItemType.olContactItem)
			{
        ListViewItem item = new FolderListItem(folder, depth);
        this.lvwFolders.Items.Add(item);
			}
			
			int folderCount = 0;
			try
			{
				folderCount = folder.Folders.Count;
			}
			catch (Exception exception)
			{
        string folderName = UIContent.AddressBookImportDialogUnknownFolderName;
				try
				{
					folderName = folder.Name;
				}
				catch {}
        string msg = String.Format(UIContent.AddressBookImportDialogErrorGettingFolder, folderName);
				if (!mErrorsLogged.ContainsKey(msg))
				{
					mErrorsLogged.Add(msg, null);
          LogManager.Log(Level.Error, msg);
          LogManager.Log(Level.Trace, exception);
				}
				return;
			}

			if (folderCount > 0)
			{
				try
				{
					// Below depth 1 each folder opens its own progress run sized to its child
					// count and closes it in the finally block; depths 0 and 1 step the run the
					// constructor opened.
					if (depth > 1)
					{
            ProgressBarDialog.Instance.Init(folderCount, UIContent.AddressBookImportDialogProgressInitSearchFolders);
					}
					else
					{
            ProgressBarDialog.Instance.Step(folder.Name);
					}
					for (int i = 1; i <= folderCount; i++)
					{
						// A failure in one child, including anywhere in its subtree, is caught
						// here, so the loop moves on to the next sibling.
						try
						{
              ProgressBarDialog.Instance.Step(depth > 1 ? String.Format(UIContent.AddressBookImportDialogProgressStepSearchFolders, folder.Folders[i].Name) : folder.Folders[i].Name);
							this.RecurseAddFolders(folder.Folders[i] as MAPIFolder, depth + 1);
						}
						catch (Exception exception)
						{
              string folderName = UIContent.AddressBookImportDialogUnknownFolderName;
              // This path always formats the unknown-folder name, so all such failures share one
              // log entry.
              string msg = String.Format(UIContent.AddressBookImportDialogErrorGettingFolder, folderName);
							if (!mErrorsLogged.ContainsKey(msg))
							{
								mErrorsLogged.Add(msg, null);
                LogManager.Log(Level.Error, msg);
                LogManager.Log(Level.Trace, exception);
							}
						}
					}
				}
				finally
				{
					if (depth > 1)
					{
						// Only clear the progress dialog if we were details 
						// on a subfolder. If we were just showing folders than 
						// leave the labels up to the user.
						ProgressBarDialog.Instance.WorkCompleted();
					}
				}
			}
		}

		/// <summary>
		/// Shows a warning when no folder is checked, and does nothing when JobFactory.LibraryJob
		/// is null. Contacts are gathered first and then inserted in one call; if gathering throws
		/// part way, the contacts already gathered are still inserted but the dialog stays open.
		/// </summary>
		private void HandleImport(object sender, System.EventArgs e)
		{
			if (this.lvwFolders.CheckedItems.Count == 0)
			{
        Utility.MessageBoxShow(UIContent.AddressBookImportDialogErrorNoFoldersSelected);
				return;
			}

			if (JobFactory.LibraryJob != null)
			{
				ArrayList outlookContacts = new ArrayList();

				bool error = false;
        ProgressBarDialog.Instance.Init(this.lvwFolders.CheckedItems.Count, UIContent.AddressBookImportDialogProgressInitRetrievingContacts);
				try
				{
					// The cast holds because only FolderListItem rows are added to the list.
					foreach(FolderListItem item in this.lvwFolders.CheckedItems)
					{
            ProgressBarDialog.Instance.Step(String.Format(UIContent.AddressBookImportDialogProgressStepRetrievingContacts, item.mFolder.Name));
						this.AddContacts(item.mFolder, outlookContacts);
					}
				}
				catch (Exception ex)
				{
					error = true;
          LogManager.Log(Level.Trace, ex);
          ErrorHandler.Instance.ShowError(UIContent.OutlookErrorUnexpected, ex.Message);
				}
				finally
				{
          ProgressBarDialog.Instance.WorkCompleted();
				}

				if (outlookContacts.Count > 0)
				{
          ProgressBarDialog.Instance.Init(this.lvwFolders.CheckedItems.Count, UIContent.AddressBookImportDialogProgressInitImportingContacts);
					this.mContactFactory.InsertBusinessObjects(JobFactory.LibraryJob, null, outlookContacts, BusinessObjectFactory.InsertActionFlags.ShowErrors, false);
          ProgressBarDialog.Instance.WorkCompleted();
				}

				// The dialog closes only when gathering finished without an exception.
				if (!error)
				{
					this.Close();
				}
			}
		}

		/// <summary>
		/// Appends an OutlookContact for each ContactItem in the folder, using 1-based COM
		/// indexing. If the item count cannot be read it stays 0 and nothing is added; an item that
		/// fails to load stays null and, like any non-contact item, fails the ContactItem test and
		/// is skipped.
		/// </summary>
		private void AddContacts(MAPIFolder folder, ArrayList outlookContacts)
		{
			int totalItemCount = 0;
			
			try
			{
				totalItemCount = folder.Items.Count;
			}
			catch (Exception ex)
			{
				LogManager.Log(Level.Trace, ex);
			}

			if (totalItemCount > 0)
			{
        ProgressBarDialog.Instance.Init(totalItemCount, UIContent.AddressBookImportDialogProgressInitRetreiving);
				try
				{
					for (int i = 1; i <= totalItemCount; i++)
					{
						object item = null;

						try
						{							
							item = folder.Items[i];
						}
						catch(Exception ex)
						{
						  	LogManager.Log(Level.Trace, ex);
						}
					
						if (item is ContactItem)
						{
							ContactItem contact = item as ContactItem;
              ProgressBarDialog.Instance.Step(contact.FullName);
							string email = contact.Email1Address;
							string outlookId = contact.EntryID;
							outlookContacts.Add(new OutlookContact(contact));
						}
					}
				}
				finally
				{
          ProgressBarDialog.Instance.WorkCompleted();
				}
			}
		}

	}

}
