/*
 * Adapts the generic copy dialog to resource assemblies. It supplies the fields to compare and
 * display, plus a "MemberComposition" column that is not a stored field. For display, that column
 * shows yes or no depending on whether the row's ModifiedFields text names it. For comparison, it
 * checks the two assemblies' member lists position by position over a fixed set of member fields.
 */
using System;
using System.Collections;
using System.Data;
using System.Windows.Forms;
using TalvoNix.JobServices;
using TalvoNix.JobServices.GUI;
using TalvoNix.UserInterface;

namespace TalvoNix.ResourceServices.GUI
{
	public class CopyResourceAssembliesDialog : CopyBusinessObjectsDialog
	{
		private static readonly string[] mFieldsToAutoCompareAndDisplay = new string[]
			{ "Code", "Description", "ResourceFileUID", "UnitOfMeasureUID",
			  "OrganizationalCategoryUID", "GeographicAreaUID", "WageZoneUID",
			  "Tag1UID", "Tag2UID", "Tag3UID", "Quantity", "Notes", "MemberComposition" };

		/// <summary>
		/// The fields compared for each pair of members at the same position in IsDifferent.
		/// </summary>
		private static readonly string[] mAssemblyMemberFields = new string[]
			{ "RowNumber", "Code", "Description", "Quantity", "CostDriverUID" };

		public CopyResourceAssembliesDialog(Job sourceJob, Job destinationJob)
			: base(	sourceJob,
					destinationJob,
					new BusinessObjectFactory[] { ResourceAssemblyFactory.GetFactory() }
			)
		{
		}

		/// <summary>
		/// Empty override: the assembly copy adds no extra options to the dialog.
		/// </summary>
		protected override void AddOptionalUI(CopyBusinessObjectsDialog.CopyBusinessObjectsHelper helper)
		{
		}

		protected override string[] GetFieldsToAutoCompareAndDisplay(BusinessObjectFactory factory)
		{
			return mFieldsToAutoCompareAndDisplay;
		}

		protected override string GetNonHumanReadableColumnCaption(BusinessObjectFactory factory, string columnName)
		{
			if (columnName == "MemberComposition")
			{	
				return UserInterface.UIContent.CopyResourceAssembliesDialogGridColumnMemberComposition;
			}

			return null;
		}
		
		protected override object GetCellValue(BusinessObject businessObject, DataRow row, string columnName)
		{
			if (columnName == "MemberComposition")
			{
				// Any occurrence of "MemberComposition" in the ModifiedFields text counts as yes.
				if (row["ModifiedFields"].ToString().IndexOf("MemberComposition") > -1)
				{
					return UserInterface.UIContent.BooleanTrue;
				}
				else
				{
					return UserInterface.UIContent.BooleanFalse;
				}
			}

			return base.GetCellValue(businessObject, row, columnName);
		}

		/// <summary>
		/// Sets handled only for MemberComposition. For any other column it returns false with
		/// handled false, which leaves the comparison to the base class. Example: 3 source members
		/// against 2 destination members are different. With equal counts, a Quantity that differs
		/// on the second member makes them different. Lists with the same members in a different
		/// order also count as different.
		/// </summary>
		protected override bool IsDifferent(BusinessObject sourceObject, BusinessObject destinationObject, string columnName, out bool handled)
		{
			handled = false;

			if (columnName == "MemberComposition")
			{
				handled = true;
				ResourceAssembly sourceAssembly = (ResourceAssembly)sourceObject;
				ResourceAssembly destinationAssembly = (ResourceAssembly)destinationObject;
				ArrayList sourceMembers = sourceAssembly.Members;
				ArrayList destinationMembers = destinationAssembly.Members;

				if (sourceMembers.Count != destinationMembers.Count)
				{
					return true;
				}

				for (int i = 0; i < sourceMembers.Count; i++)
				{
					ResourceAssemblyMember sourceMember = (ResourceAssemblyMember)sourceMembers[i];
					ResourceAssemblyMember destinationMember = (ResourceAssemblyMember)destinationMembers[i];

					foreach (string fieldName in mAssemblyMemberFields)
					{
						if (IsDifferentInternal(sourceMember, destinationMember, fieldName))
						{
							return true;
						}
					}
				}
			}

			return false;
		}
	}
}
