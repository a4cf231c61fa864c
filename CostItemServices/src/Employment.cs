using System;
using System.Collections;
using System.Data;
using TalvoNix.JobServices;

namespace TalvoNix.CostItemServices
{
	/// <summary>
	/// A resource (or resource assembly) employed on a cost item (table ResourceEmployments). Its
	/// costs post to its account, and its fuel to the fuel account; it uses its account like its
	/// cost item does (disconnected with it).
	/// </summary>
	public partial class Employment : BusinessObject, IAccountUtilizationCostItem
	{
		public Employment()
		{
		}

		protected internal Employment(Job job, object[] columnValues, BusinessObjectFactory factory)
			: base(job, columnValues, factory)
		{
		}

		[DatabaseColumn("CostItemUID", SqlDbType.UniqueIdentifier, 16, FactoryName = "TalvoNix.CostItemServices.CostItemFactory", IsOwner = true)]
		public Guid CostItemUID
		{
			get { return GetColumnGuid("CostItemUID"); }
			set { SetSafeDbGuidDirect("CostItemUID", value); }
		}

		/// <summary>The resource assembly employed; empty for a single resource.</summary>
		[DatabaseColumn("ResourceAssemblyUID", SqlDbType.UniqueIdentifier, 16)]
		public Guid ResourceAssemblyUID
		{
			get { return GetColumnGuid("ResourceAssemblyUID"); }
			set { SetSafeDbGuidDirect("ResourceAssemblyUID", value); }
		}

		[DatabaseColumn("AccountUID", SqlDbType.UniqueIdentifier, 16, FactoryName = "TalvoNix.DataFoundationServices.AccountFactory")]
		public Guid AccountUID
		{
			get { return GetColumnGuid("AccountUID"); }
			set { SetSafeDbGuidDirect("AccountUID", value); }
		}

		/// <summary>The code of the resource or assembly employed.</summary>
		[DatabaseColumn("Code", SqlDbType.NVarChar, 50)]
		public string Code
		{
			get { return GetColumnString("Code"); }
			set { SetColumnValueDirect("Code", value); }
		}

		/// <summary>The employment that made this one (e.g. an employed assembly for each of its members); empty for a direct employment.</summary>
		[DatabaseColumn("ParentEmploymentUID", SqlDbType.UniqueIdentifier, 16, FactoryName = "TalvoNix.CostItemServices.EmploymentFactory")]
		public Guid ParentEmploymentUID
		{
			get { return GetColumnGuid("ParentEmploymentUID"); }
			set { SetSafeDbGuidDirect("ParentEmploymentUID", value); }
		}

		/// <summary>True when the employment's cost item is outside the cost breakdown.</summary>
		public bool IsDisconnected
		{
			get
			{
				CostItem costItem = CostItemFactory.GetFactory().GetCostItem(mJob, CostItemUID);
				return costItem != null && costItem.IsDisconnected;
			}
		}

		/// <summary>True for an employment another employment made (not employed directly).</summary>
		public bool IsDependentEmployment
		{
			get { return ParentEmploymentUID != Guid.Empty; }
		}

		[DatabaseColumn("FuelAccountUID", SqlDbType.UniqueIdentifier, 16, FactoryName = "TalvoNix.DataFoundationServices.AccountFactory")]
		public Guid FuelAccountUID
		{
			get { return GetColumnGuid("FuelAccountUID"); }
			set { SetSafeDbGuidDirect("FuelAccountUID", value); }
		}
	}

	/// <summary>The employment of a single resource.</summary>
	public partial class ResourceEmployment : Employment
	{
		protected internal ResourceEmployment(Job job, object[] columnValues, BusinessObjectFactory factory)
			: base(job, columnValues, factory)
		{
		}
	}

	/// <summary>The employment of a resource assembly.</summary>
	public class AssemblyEmployment : Employment
	{
		protected internal AssemblyEmployment(Job job, object[] columnValues, BusinessObjectFactory factory)
			: base(job, columnValues, factory)
		{
		}
	}

	public class EmploymentFactory : BusinessObjectFactory
	{
		private static readonly EmploymentFactory mInstance = new EmploymentFactory();

		private EmploymentFactory()
		{
		}

		public static EmploymentFactory GetFactory()
		{
			return mInstance;
		}

		public static void Initialize()
		{
			mInstance.Init(new Employment(), DataModelID.EmploymentCosts);
		}

		protected override BusinessObject CreateExistingBusinessObject(Job job, object[] columnValues)
		{
			object assemblyUid = columnValues[(int)mColumnValueIndices["ResourceAssemblyUID"]];
			if (assemblyUid is Guid && (Guid)assemblyUid != Guid.Empty)
			{
				return new AssemblyEmployment(job, columnValues, this);
			}
			return new ResourceEmployment(job, columnValues, this);
		}
	}

	/// <summary>
	/// An add-on of a dependent cost item (table CostItemAddOns): a cost figured from other costs
	/// (e.g. a percent of them), posted to its account.
	/// </summary>
	public partial class CostItemAddOn : BusinessObject
	{
		public CostItemAddOn()
		{
		}

		protected internal CostItemAddOn(Job job, object[] columnValues, BusinessObjectFactory factory)
			: base(job, columnValues, factory)
		{
		}

		[DatabaseColumn("CostItemUID", SqlDbType.UniqueIdentifier, 16, FactoryName = "TalvoNix.CostItemServices.CostItemFactory", IsOwner = true)]
		public Guid CostItemUID
		{
			get { return GetColumnGuid("CostItemUID"); }
			set { SetSafeDbGuidDirect("CostItemUID", value); }
		}

		[DatabaseColumn("AccountUID", SqlDbType.UniqueIdentifier, 16, FactoryName = "TalvoNix.DataFoundationServices.AccountFactory")]
		public Guid AccountUID
		{
			get { return GetColumnGuid("AccountUID"); }
			set { SetSafeDbGuidDirect("AccountUID", value); }
		}
	}

	public class CostItemAddOnFactory : BusinessObjectFactory
	{
		private static readonly CostItemAddOnFactory mInstance = new CostItemAddOnFactory();

		private CostItemAddOnFactory()
		{
		}

		public static CostItemAddOnFactory GetFactory()
		{
			return mInstance;
		}

		public static void Initialize()
		{
			mInstance.Init(new CostItemAddOn(), "CostItemAddOns");
		}

		protected override BusinessObject CreateExistingBusinessObject(Job job, object[] columnValues)
		{
			return new CostItemAddOn(job, columnValues, this);
		}
	}

	/// <summary>A tax of the business tax cost item (table TaxAddOns), posted to its account.</summary>
	public class TaxAddOn : BusinessObject
	{
		public TaxAddOn()
		{
		}

		protected internal TaxAddOn(Job job, object[] columnValues, BusinessObjectFactory factory)
			: base(job, columnValues, factory)
		{
		}

		[DatabaseColumn("CostItemUID", SqlDbType.UniqueIdentifier, 16, FactoryName = "TalvoNix.CostItemServices.CostItemFactory", IsOwner = true)]
		public Guid CostItemUID
		{
			get { return GetColumnGuid("CostItemUID"); }
			set { SetSafeDbGuidDirect("CostItemUID", value); }
		}

		[DatabaseColumn("AccountUID", SqlDbType.UniqueIdentifier, 16, FactoryName = "TalvoNix.DataFoundationServices.AccountFactory")]
		public Guid AccountUID
		{
			get { return GetColumnGuid("AccountUID"); }
			set { SetSafeDbGuidDirect("AccountUID", value); }
		}
	}

	public class TaxAddOnFactory : BusinessObjectFactory
	{
		private static readonly TaxAddOnFactory mInstance = new TaxAddOnFactory();

		private TaxAddOnFactory()
		{
		}

		public static TaxAddOnFactory GetFactory()
		{
			return mInstance;
		}

		public static void Initialize()
		{
			mInstance.Init(new TaxAddOn(), "TaxAddOns");
		}

		protected override BusinessObject CreateExistingBusinessObject(Job job, object[] columnValues)
		{
			return new TaxAddOn(job, columnValues, this);
		}
	}

	/// <summary>A cost item whose cost comes from add-ons figured from other costs (IsDependent).</summary>
	public class DependentCostItem : CostItem
	{
		protected internal DependentCostItem(Job job, object[] columnValues, BusinessObjectFactory factory)
			: base(job, columnValues, factory)
		{
		}

		/// <summary>The item's add-ons.</summary>
		public ArrayList AddOns
		{
			get { return CostItemAddOnFactory.GetFactory().GetBusinessObjects(mJob, "CostItemUID", UID); }
		}
	}

	/// <summary>A cost item uses its default account (unless it is disconnected).</summary>
	public partial class CostItem : IAccountUtilizationCostItem
	{
		/// <summary>True for a dependent cost item (its cost comes from add-ons).</summary>
		[DatabaseColumn("IsDependent", SqlDbType.Bit, 1, IsReadOnly = true)]
		public bool IsDependent
		{
			get { return GetColumnBool("IsDependent"); }
		}

		/// <summary>The resources and assemblies employed on the item.</summary>
		public ArrayList Employments
		{
			get { return EmploymentFactory.GetFactory().GetBusinessObjects(mJob, "CostItemUID", UID); }
		}
	}

	public partial class BusinessTaxCostItem
	{
		/// <summary>The taxes that make up the business tax.</summary>
		public ArrayList TaxAddOns
		{
			get { return TaxAddOnFactory.GetFactory().GetBusinessObjects(mJob, "CostItemUID", UID); }
		}
	}
}
