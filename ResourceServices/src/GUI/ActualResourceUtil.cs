/*
 * Lets the user pick a directory account, then requests background work on ActualResourceFactory
 * that assigns the first picked entry to the resource. Nothing is requested if the prompt fails or
 * is cancelled.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using TalvoNix.ActiveDirectoryServices;
using TalvoNix.UserInterface;
using TalvoNix.JobServices;

namespace TalvoNix.ResourceServices.GUI
{
	internal static class ActualResourceUtil
	{
		internal static void AssignUserAccount(Job job, ActualResource actualResource, Form parentForm = null)
		{
			DirectoryEntryInfo[] results = null;

			try
			{
				results = ActiveDirectoryUtility.PromptForDirectoryObjects(parentForm, false, false, true, false);
			}
			catch (Exception exc)
			{
				// A failed prompt shows its message and leaves results null, so no work is
				// requested.
				ErrorHandler.Instance.ShowError(exc.Message);
			}

			if (results == null)
			{
				return;
			}

			Job[] jobsNeeded = new Job[] { job };

			BusinessObjectRequestManager.RequestWork(jobsNeeded, ActualResourceFactory.GetFactory(), "AssignActualResourceUserAccount", null, new object[] { job, actualResource, results.First() });
		}
	}
}
