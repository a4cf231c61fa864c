/*
 * Contract for an item whose budget can be looked up per account. It exposes identity, deletion
 * and original-state flags, flags for quantity, man-hour and total-cost deltas, and the item's
 * detail records. It also defines a factory that returns such an item for a given job and account.
 */
using System;
using System.Windows.Forms;

using TalvoNix.DataAccess;
using TalvoNix.JobServices;
using TalvoNix.SecurityServices;
using TalvoNix.UserInterface;

namespace TalvoNix.DataFoundationServices
{
	public interface IAccountBudgetItem
	{
        Guid UID { get; }
        bool IsDeleted { get; }
        bool IsOriginal { get; }
        bool IsNodeOriginal { get; }
        bool HasChangesRecorded { get; }
        bool IsCurrentBudgetQuantityDelta { get; }
        bool IsCurrentBudgetManHoursDelta { get; }
        bool IsCurrentBudgetTotalCostDelta { get; }

        /// <summary>
        /// Items can be:
        /// 
        /// AccountItem (Account)
        /// CBS_Item (CBS)
        /// CostResourceAssignment (PayItemWbs)
        /// MaterialUsageItem (CostItem)
        /// IRateDetail (Resource)
        /// 
        /// </summary>
        /// <returns>Details:
        /// WbsDetail
        /// ResourceAssignment
        /// </returns>
        BusinessObject[] GetDetails();
	}

	public interface IAccountBudgetItemFactory
	{
		IAccountBudgetItem GetIAccountBudgetItem(Job job, Account account);
	}
}
