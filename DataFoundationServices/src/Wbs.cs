/*
 * A work breakdown structure record that owns a set of WbsDetail rows tied to it by its UID.
 * Creating it also creates a root detail, and deleting it deletes every detail inside one batch on
 * the detail factory. A delete is refused when any detail is in use. Cloning copies the details
 * under the new record, and changing the hierarchy separator makes the detail factory rebuild its
 * hierarchy for this record.
 */
namespace TalvoNix.DataFoundationServices
{
	using System;
	using System.Collections; // IEnumerable
	using System.Data; // SqlDbType
	using System.Linq;
	using TalvoNix.JobServices;
	using TalvoNix.UserInterface;
	using TalvoNix.UtilityServices.Configuration;

	/// <summary>Work breakdown structure business object.</summary>
	[Serializable]
	public class Wbs : BusinessObject
	{
		#region Custom Code
		/// <summary>
		/// The same "." that QuantityRollUpFactory uses as its fixed separator; it is set as the
		/// default for new records.
		/// </summary>
		private const string DefaultHierarchySeparator = ".";

		/// <summary>Used internally by the TalvoNix Framework.</summary>
		protected internal Wbs() { }

		/// <summary>Used internally by the TalvoNix Framework.</summary>
		protected internal Wbs( Job job, WbsFactory factory, string code ) : base( job, factory ) { Init(); Code = code; }

		/// <summary>Used internally by the TalvoNix Framework.</summary>
		protected internal Wbs( Job job, object[] columnValues, WbsFactory factory ) : base( job, columnValues, factory ) { }

		/// <inheritdoc />
		protected override void Dispose() { base.Dispose(); }

		#endregion Custom Code

		/// <inheritdoc />
		public override Type GetRecordDialogType() => typeof( TalvoNix.DataFoundationServices.GUI.WbsRecordDialog );

		/// <summary>Gets the details of this <see cref="Wbs"/>.</summary>
		/// <returns>The details for the given <see cref="Wbs"/>.</returns>
		public WbsDetail[] GetDetails() => WbsDetailFactory.GetFactory().GetWbsDetails( mJob, this.UID );

		/// <inheritdoc />
		protected override object[] DeleteEx( object caller )
		{
			// Groups every detail deletion into one batch on the detail factory, closed by the
			// using block even if a delete throws.
			using( new BatchHelper( mJob, WbsDetailFactory.GetFactory() ) )
				foreach( var detail in GetDetails() )
					detail.Delete( this, detail.IsRoot );
			// The details are removed through their own Delete calls; nothing is returned to the
			// caller.
			return null;
		}

		/// <inheritdoc />
		protected override void SetDefaultValues() { HierarchySeparator = DefaultHierarchySeparator; base.SetDefaultValues(); }

		/// <inheritdoc />
		public override BusinessObject GetLikeInstance( Job job, BusinessObject parent ) => job != mJob ? mFactory.GetBusinessObject( job, "Code", Code ) : this;

		/// <inheritdoc cref="UtilityServices.Configuration.IDeletable.VerifyCanBeDeleted" />
		public override void VerifyCanBeDeleted()
		{
			// Deletion stops at the first detail that is in use, and this check runs before the
			// base checks.
			if( GetDetails().Any( d => d.IsUtilized ) ) throw new BusinessObjectDeleteException( UIContent.WbsDeleteUtilized );
			base.VerifyCanBeDeleted();
		}

		/// <inheritdoc />
		protected override void CreateChildren() { base.CreateChildren(); _ = WbsDetailFactory.GetFactory().CreateRootWbsDetail( mJob, this.UID ); }

		#region Columns Properties

		/// <summary>Wbs Code</summary>
		/// <value>None</value>
		[DatabaseColumn( "Code", SqlDbType.NVarChar, 50, HumanReadableIndex = 1.0f, IsDisplayField = true, IsUnique = true, IsUniqueDescriptor = true, IsNullAllowed = false, Fixed = FixedColumn.Sortable )]
		public string Code { get => GetColumnString( "Code" ); set => SetColumnValueDirect( "Code", value ); }

		/// <summary>Wbs Description</summary>
		/// <value>None</value>
		[DatabaseColumn( "Description", SqlDbType.NVarChar, 300, HumanReadableIndex = 2.0f, Fixed = FixedColumn.Sortable )]
		public string Description { get => GetColumnString( "Description" ); set => SetColumnValueDirect( "Description", value ); }

		/// <summary>Character used to separate a hierarchy of Wbs Details</summary>
		/// <value>None</value>
		[DatabaseColumn( "HierarchySeparator", SqlDbType.NVarChar, 1, IsDisplayedInLookUpEdit = false )]
		public string HierarchySeparator {
			// The separator column holds at most one character.
			get => GetColumnString( "HierarchySeparator" );
			// The detail hierarchy is rebuilt only when SetColumnValueDirect returns true;
			// otherwise the details are left as they are.
			set { if( SetColumnValueDirect( "HierarchySeparator", value ) ) WbsDetailFactory.GetFactory().UpdateHierarchy( this ); }
		}

		/// <summary>Wbs Maximum Level of Detail</summary>
		/// <value>None</value>
		public int MaxLevel { get; set; }

		/// <summary>Wbs User Tag 1</summary>
		/// <value>A string that represents a TalvoNix.JobServices.UserTag</value>
		[DatabaseColumn( "UserTag1UID", SqlDbType.UniqueIdentifier, 16, HumanReadableIndex = 141.0f, FactoryName = "TalvoNix.JobServices.UserTagFactory" )]
		public Guid UserTag1UID { get => GetColumnGuid( "UserTag1UID" ); set => SetSafeDbGuidDirect( "UserTag1UID", value ); }

		/// <summary>Wbs User Tag 2</summary>
		/// <value>A string that represents a TalvoNix.JobServices.UserTag</value>
		[DatabaseColumn( "UserTag2UID", SqlDbType.UniqueIdentifier, 16, HumanReadableIndex = 142.0f, FactoryName = "TalvoNix.JobServices.UserTagFactory" )]
		public Guid UserTag2UID { get => GetColumnGuid( "UserTag2UID" ); set => SetSafeDbGuidDirect( "UserTag2UID", value ); }

		/// <summary>Wbs User Tag 3</summary>
		/// <value>A string that represents a TalvoNix.JobServices.UserTag</value>
		[DatabaseColumn( "UserTag3UID", SqlDbType.UniqueIdentifier, 16, HumanReadableIndex = 143.0f, FactoryName = "TalvoNix.JobServices.UserTagFactory" )]
		public Guid UserTag3UID { get => GetColumnGuid( "UserTag3UID" ); set => SetSafeDbGuidDirect( "UserTag3UID", value ); }

		/// <summary>Wbs User Defined 1</summary>
		/// <value>None</value>
		[DatabaseColumn( "UserDefined1", SqlDbType.NVarChar, 250, HumanReadableIndex = 151.0f, IsHyperlinkingAllowed = true )]
		public string UserDefined1 { get => GetColumnString( "UserDefined1" ); set => SetColumnValueDirect( "UserDefined1", value ); }

		/// <summary>Wbs User Defined 2</summary>
		/// <value>None</value>
		[DatabaseColumn( "UserDefined2", SqlDbType.NVarChar, 250, HumanReadableIndex = 152.0f, IsHyperlinkingAllowed = true )]
		public string UserDefined2 { get => GetColumnString( "UserDefined2" ); set => SetColumnValueDirect( "UserDefined2", value ); }

		/// <summary>Wbs User Defined 3</summary>
		/// <value>None</value>
		[DatabaseColumn( "UserDefined3", SqlDbType.NVarChar, 250, HumanReadableIndex = 153.0f, IsHyperlinkingAllowed = true )]
		public string UserDefined3 { get => GetColumnString( "UserDefined3" ); set => SetColumnValueDirect( "UserDefined3", value ); }

		/// <summary>Wbs Notes</summary>
		/// <value>None</value>
		[DatabaseColumn( "Notes", SqlDbType.NVarChar, 2000, HumanReadableIndex = 160.0f, IsDisplayedInLookUpEdit = false )]
		public string Notes { get => GetColumnString( "Notes" ); set => SetColumnValueDirect( "Notes", value ); }

		/// <summary>Last Changed</summary>
		/// <value>A datetime</value>
		[DatabaseColumn( "LastChanged", SqlDbType.DateTime, 8, HumanReadableIndex = 200.0f, IsReadOnly = true, IsDateDefaultNow = true, IsDisplayedInLookUpEdit = false )]
		public DateTime LastChanged { get => GetColumnDateTime( "LastChanged" ); set => SetColumnValueDirect( "LastChanged", value ); }

		/// <summary>Last Changed By</summary>
		/// <value>None</value>
		[DatabaseColumn( "LastChangedBy", SqlDbType.NVarChar, 50, HumanReadableIndex = 201.0f, IsReadOnly = true, IsDisplayedInLookUpEdit = false )]
		public string LastChangedBy { get => GetColumnString( "LastChangedBy" ); set => SetColumnValueDirect( "LastChangedBy", value ); }

		/// <inheritdoc />
		public override BusinessObject CloneTo( Job job, bool isMove, out bool cloned )
		{
			// The move flag is not passed on: the base clone and each detail clone receive false.
			var newWbs = (Wbs) base.CloneTo( job, false, out cloned );
			// Details are copied only if the record itself was copied, each one attached to the
			// new record through its WbsUID column, inside a single detail-factory batch.
			if( cloned )
				using( new BatchHelper( job, WbsDetailFactory.GetFactory() ) )
					foreach( var detail in GetDetails() )
						detail.CloneTo( job, false, out _, "WbsUID", newWbs );
			// Returns whatever the base clone produced, even when cloned is false.
			return newWbs;
		}

		#endregion Columns Properties
	}
}
