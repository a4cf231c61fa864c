/*
 * A hierarchical roll-up record whose place in the tree comes only from its Code: the factory's
 * hierarchy update splits each Code at its last separator, looks up the parent by the left part,
 * calls SetParent, and rebuilds HiddenSort, which CompareTo uses for ordering. Setting Code,
 * setting defaults, deleting and cloning all ask the factory for that update, which is queued per
 * job while a batch is open and runs once when the batch ends. Children and HasChildren read a
 * fast lookup keyed by ParentUID, so they depend on SetParent keeping ParentUID current. Display
 * style is derived from the depth found by walking Parent.
 */
using System;
using System.Collections;
using System.Data;//SqlDbType

using TalvoNix.JobServices;
using TalvoNix.JobServices.GUI;
using TalvoNix.UserInterface;//ValidationResult
using TalvoNix.UtilityServices.Configuration;//ICurrency
using TalvoNix.UnitConversionServices;//CurrencyFactory



namespace TalvoNix.DataFoundationServices
{
	/// <summary>Provides <see cref="QuantityRollUp"/> instances of <see cref="BusinessObject"/>.</summary>
	public class QuantityRollUp : BusinessObject, TalvoNix.JobServices.GUI.ICollapsibleItem
	{
		#region Business Logic Additions

		/// <summary>Used internally by the TalvoNix Framework.</summary>
		protected internal QuantityRollUp() { }
		/// <summary>Used internally by the TalvoNix Framework.</summary>
		protected internal QuantityRollUp( Job job, object[] columnValues, QuantityRollUpFactory factory ) : base( job, columnValues, factory ) { }
		/// <summary>Used internally by the TalvoNix Framework.</summary>
		protected internal QuantityRollUp( Job job, QuantityRollUpFactory factory ) : base( job, factory ) { }

		/// <inheritdoc />
		protected override void Dispose()
		{
			base.Dispose();
		}

		#endregion

		#region Custom Code

		/// <inheritdoc />
		protected override void SetDefaultValues()
		{
			try
			{
				// While this batch is open, the factory's UpdateHierarchy only records the job, so
				// the rebuild runs once when the batch is ended in the finally block.
				Factory.BeginBatchOperation( mJob );

				// New records start in the job's "each" unit of measure.
				SetColumnValueDirect("UnitOfMeasureUID", UnitConversionServices.UnitOfMeasureFactory.GetFactory().GetEachUM(mJob).UID );
				// Must follow the line above: it copies the UnitOfMeasureUID that was just set, so
				// both unit columns start equal.
				SetColumnValueDirect("AlternateUnitOfMeasureUID", UnitOfMeasureUID );
				Currency = (ICurrency)TalvoNix.UnitConversionServices.CurrencyFactory.GetFactory().GetDefaultCurrency( mJob );

				base.SetDefaultValues();

				// A new record's Code must be linked to its parent and given a sort key; inside
				// the batch this call is only queued.
				QuantityRollUpFactory.GetFactory().UpdateHierarchy( mJob );
			}
			finally
			{
				// Runs even if a default fails, so the batch is never left open and the queued
				// hierarchy update still runs.
				Factory.EndBatchOperation( mJob );
			}
		}

		/// <inheritdoc />
		public override Type GetRecordDialogType()
		{
			return typeof( TalvoNix.DataFoundationServices.GUI.QuantityRollUpRecordDialog );
		}

		/// <inheritdoc />
		public override BusinessObject GetLikeInstance( Job job, BusinessObject parent ) 
		{
			// Matching across jobs goes by Code, which the column attribute marks unique, rather
			// than by UID.
			return ((QuantityRollUpFactory) mFactory ).GetQuantityRollUp( job, this.Code );
		}

		/// <inheritdoc />
		public override int CompareTo( object obj )
		{
			// Any object that is not a QuantityRollUp, null included, leaves -1, so this item
			// sorts before it.
			int compare = -1;

			QuantityRollUp c = obj as QuantityRollUp;

			if( c != null )
				compare = HiddenSort.CompareTo( c.HiddenSort );

			return compare;
		}

		/// <inheritdoc />
		protected override void PostDelete( object caller, object[] args )
		{
			// Parent links and sort keys are rebuilt from the codes that remain after the delete.
			QuantityRollUpFactory.GetFactory().UpdateHierarchy( mJob );
		}
		/// <inheritdoc />
		public override BusinessObject CloneTo( Job job, bool isMove, out bool cloned, String parentColumnName, BusinessObject newParent )
		{
			// The base clone reports through cloned whether a copy was made; the rebuild below
			// runs only in that case.
			QuantityRollUp rtn = (QuantityRollUp) base.CloneTo( job, isMove, out cloned, parentColumnName, newParent );

			// Uses the target job, not this item's job, because the copy's Code has to be linked
			// among the target job's items.
			if( cloned )
				QuantityRollUpFactory.GetFactory().UpdateHierarchy( job );

			return rtn;
		}
		/// <inheritdoc />
		public override bool PreProcessDataColumnEvent( String columnName, InputSource inputSource, ref object proposedValue, ref ValidationResult validationResult )
		{
			// Prevent circular stuff.
			if( columnName == "Code" && ! QuantityRollUpFactory.GetFactory().OnIsMoveAllowed( mJob, this, proposedValue as string ) )
				return false;

			// A Code change reaches the base handler only after the factory's move check passes;
			// returning false rejects the proposed value.
			return base.PreProcessDataColumnEvent( columnName, inputSource, ref proposedValue, ref validationResult );
		}
		/// <inheritdoc />
		public override DisplayStyle GetDisplayStyle( string columnName )
		{
			// Adds bold and a colour to the base style according to this item's depth.
			return GetDisplayStyle( base.GetDisplayStyle( columnName ), HierarchyLevel );
		}
		/// <summary>Returns the display style for the provided level</summary>
		/// <param name="style">The original display style</param>
		/// <param name="level">Hierarchy level</param>
		/// <returns>A new display style used to display the Hierarchy</returns>
		public static DisplayStyle GetDisplayStyle( DisplayStyle style, int level ) 
		{
			// Bold is tested before the modulo, so only true top-level items are bold, not levels
			// 6, 11 and so on.
			if( level == 1 ) style = (style | DisplayStyle.BoldFont);
			// Colours repeat every five levels: level 7 gives 2 and red, level 5 gives 0 and
			// green; a negative level matches no branch and gets no colour.
			level = level % 5; 
			if( level == 1 ) style = (style | DisplayStyle.ForecolorBlack);
				else if( level == 2 ) style = (style | DisplayStyle.ForecolorRed);
				else if( level == 3 ) style = (style | DisplayStyle.ForecolorBlue);
				else if( level == 4 ) style = (style | DisplayStyle.ForecolorCyan);
				else if( level == 0 ) style = (style | DisplayStyle.ForecolorGreen);
			return style;
		}

		/// <summary>Gets the depth of this item in the hierarchy, starting at 1 for a top level item.</summary>
		public int HierarchyLevel
		{
			get
			{
				// Counts this item plus each ancestor reached through Parent: a top-level item
				// gives 1, its grandchild gives 3.
				int level = 0;
				for( BusinessObject item = this; item != null; item = item.Parent )
					level++;
				return level;
			}
		}

		#endregion

		#region Columns Properties

		/// <summary>Code</summary>
		/// <value>None</value>
		[TalvoNix.JobServices.DatabaseColumn( "Code", System.Data.SqlDbType.NVarChar, 50, HumanReadableIndex=0.1f, IsDisplayField=true, IsUnique=true, IsUniqueDescriptor=true )]
		public	String Code
		{
			get
            {
				return GetColumnString("Code");
            }
			set
            {
                // Stay aware of circular stuff.
                if( QuantityRollUpFactory.GetFactory().OnIsMoveAllowed( mJob, this, value ) )
                {
				    // Reached only when the move check passes; otherwise the assignment is dropped
				    // without an error.
				    SetColumnValueDirect("Code", value);
				    // Keeps parent and HiddenSort in step with the new code; inside a batch the
				    // rebuild waits until the batch ends.
				    QuantityRollUpFactory.GetFactory().UpdateHierarchy( mJob );
                }
            }
		}

		/// <summary>Hidden Sort</summary>
		/// <value>None</value>
		[TalvoNix.JobServices.DatabaseColumn( "HiddenSort", System.Data.SqlDbType.NVarChar, 1000, IsDatabaseColumn=false )]

		public	String HiddenSort
		{
			get
				{
				// Filled by the factory's hierarchy update from Code and not stored as a database
				// column.
				return GetColumnString("HiddenSort");
				}
			set
				{
				SetColumnValueDirect("HiddenSort", value);
				}
		}

		/// <summary>Description</summary>
		/// <value>None</value>
		[TalvoNix.JobServices.DatabaseColumn( "Description", System.Data.SqlDbType.NVarChar, 300, HumanReadableIndex=1.0f, Fixed=FixedColumn.Sortable )]
		public	String Description
		{
			get
				{
				return GetColumnString("Description");
				}
			set
				{
				SetColumnValueDirect("Description", value);
				}
		}

		/// <summary>Unit Of Measure</summary>
		/// <value>A string that represents a TalvoNix.UnitConversionServices.UnitOfMeasure</value>
		[TalvoNix.JobServices.DatabaseColumn( "UnitOfMeasureUID", System.Data.SqlDbType.UniqueIdentifier, 16, HumanReadableIndex=3.0f, FactoryName="TalvoNix.UnitConversionServices.UnitOfMeasureFactory", IsNullAllowed=false, IsUnitOfMeasureColumn=true )]
		public	 override System.Guid UnitOfMeasureUID
		{
			get
				{
				// Reads the column by the factory's cached index instead of by name, unlike the
				// other getters.
				return GetColumnGuid( mFactory.mUnitOfMeasureColumnIndex );
				}
			set
				{
				SetSafeDbGuidDirect("UnitOfMeasureUID", value );
				}
		}

		/// <summary>Alternate Unit Of Measure</summary>
		/// <value>A string that represents a UnitConversionServices.UnitOfMeasure</value>
		[TalvoNix.JobServices.DatabaseColumn( "AlternateUnitOfMeasureUID", System.Data.SqlDbType.UniqueIdentifier, 16, FactoryName="TalvoNix.UnitConversionServices.UnitOfMeasureFactory" )]
		public	 override System.Guid AlternateUnitOfMeasureUID
		{
			get
				{
				return GetColumnGuid("AlternateUnitOfMeasureUID");
				}
			set
				{
				SetSafeDbGuidDirect("AlternateUnitOfMeasureUID", value );	
				}
		}

		/// <summary>Notes</summary>
		/// <value>None</value>
		[TalvoNix.JobServices.DatabaseColumn( "Notes", System.Data.SqlDbType.NVarChar, 4000, HumanReadableIndex=50.0f, IsDisplayedInLookUpEdit=false )]
		public	String Notes
		{
			get
				{
				return GetColumnString("Notes");
				}
			set
				{
				SetColumnValueDirect("Notes", value);
				}
		}

		/// <inheritdoc />
		public	override Boolean IsOkToAskWhenChangingUnitOfMeasure
		{
			get
			{
				// Returns false, unlike a prompt-on-change default.
				return false;
			}
		}

		/// <summary>Last Changed</summary>
		/// <value>A datetime</value>
		[TalvoNix.JobServices.DatabaseColumn( "LastChanged", System.Data.SqlDbType.DateTime, 8, HumanReadableIndex=60.0f, IsDateDefaultNow=true, IsReadOnly=true, IsDisplayedInLookUpEdit=false )]
		public	DateTime LastChanged
		{
			get
				{
				return GetColumnDateTime("LastChanged");
				}
			set
				{
				// Stored as UTC; the getter returns the stored value without converting back.
				SetColumnValueDirect("LastChanged", value.ToUniversalTime());
				}
		}

		/// <summary>Last Changed By</summary>
		/// <value>None</value>
		[TalvoNix.JobServices.DatabaseColumn( "LastChangedBy", System.Data.SqlDbType.NVarChar, 50, HumanReadableIndex=61.0f, IsReadOnly=true, IsDisplayedInLookUpEdit=false )]
		public	String LastChangedBy
		{
			get
				{
				return GetColumnString("LastChangedBy");
				}
			set
				{
				SetColumnValueDirect("LastChangedBy", value);
				}
		}

		/// <inheritdoc />
		public override bool IsOkToAskWhenChangingCurrency
		{
			get { return false; }
		}

		#endregion Columns Properties

		#region Other Variables

        /// <summary>
        /// The ParentUID fast lookup is registered in the factory's Initialize; this table is
        /// fetched on first use and then kept for this instance.
        /// </summary>
        private System.Collections.Hashtable FastParentUIDInstances
        {
            get
            {
                if( mFastParentUIDInstances == null )
                    mFastParentUIDInstances = mFactory.GetFastInstances( mJob, mFactory.GetColumnInfo( "ParentUID" ) );

                return mFastParentUIDInstances;
            }
        }

        /// <summary>
        /// The key value is read straight from the current column values and used as the lookup key
        /// for this item's children.
        /// </summary>
        private object UIDObject { get { return ((object[])this.mCurrentColumnValues)[ this.mFactory.mKeyColumnIndex ]; } }

        private System.Collections.Hashtable mFastParentUIDInstances;

		#endregion Other Variables

		#region Other Custom Operations

        /// <summary>Gets the parent item in the hierarchy</summary>
        public QuantityRollUp ParentQuantityRollUp { get; private set; }

        internal void SetParent( QuantityRollUp parent ) {
            // The old parent is kept so its chain can be refreshed after the link moves.
            var oldParent = ParentQuantityRollUp;
            ParentQuantityRollUp = parent;
            // ParentUID follows the parent object, with Guid.Empty for a top-level item, so the
            // ParentUID lookup behind Children and HasChildren stays consistent.
            ParentUID = parent == null ? Guid.Empty : parent.UID;
            // Both the former parent's chain and the new one are refreshed.
            if( oldParent != null ) oldParent.RefreshIsUtilized();
            RefreshIsUtilized();
        }

        /// <inheritdoc/>
        public override BusinessObject Parent { get { return ParentQuantityRollUp; } }

        /// <inheritdoc/>
        public override string ToString()
        {
            // For example, ReadableName followed by the Code in quotes, such as Name 'A.1'.
            return String.Format( "{0} '{1}'", ReadableName, Code );
        }

        #endregion Other Custom Operations

        #region TalvoNix.JobServices.GUI.ICollapsibleItem Members

        internal void RefreshIsUtilized()
        {
            // Walks up the parent chain one level per call and stops at a top-level item.
            if( ParentQuantityRollUp == null ) return;
            ParentQuantityRollUp.RefreshIsUtilized();
        }

        #endregion

		#region Columns Properties

		/// <summary>ParentUID</summary>
		/// <value>None</value>
		[TalvoNix.JobServices.DatabaseColumn( "ParentUID", System.Data.SqlDbType.UniqueIdentifier, 16, FactoryName="TalvoNix.DataFoundationServices.QuantityRollUpFactory", IsDatabaseColumn=false )]
		public Guid ParentUID
		{
			get
			{
				// Not a database column; it is written by SetParent during the hierarchy update.
				return GetColumnGuid("ParentUID");
			}
			set
			{
				SetColumnValueDirect("ParentUID", value);
			}
		}

		#endregion Columns Properties

		#region TalvoNix.JobServices.GUI.ICollapsibleItem Members

        #region Properties

        /// <inheritdoc/>
        public ICollapsibleItem ParentCollapsibleItem { get { return ParentQuantityRollUp; } }

        /// <inheritdoc/>
        public ArrayList Children
        {
            get
            {
                // Entries in the lookup are lists of items whose ParentUID equals this item's UID.
                ArrayList arr = (ArrayList)FastParentUIDInstances[ UIDObject ];
                ArrayList rtn;

                // The copy is taken under the list's SyncRoot, so callers get a snapshot that
                // later changes to the lookup do not alter.
                if( arr != null )
                    lock( arr.SyncRoot )
                        rtn = (ArrayList)arr.Clone();
                else
                    return TalvoNix.JobServices.BusinessObjectFactory.mEmptyArrayList;

                // When there are no children, a shared empty list from the factory is returned
                // instead, so callers must not add to it.
                return rtn;
            }
        }

        /// <inheritdoc/>
        public bool HasChildren { get { return ( FastParentUIDInstances[ this.UIDObject ] != null ); } }

        /// <summary>
        /// The interface member only forwards to the base deleted state.
        /// </summary>
        bool ICollapsibleItem.IsDeleted { get { return base.IsDeleted; } }

        /// <summary>Whether the given item belongs to this roll-up and its quantity can be contributed.</summary>
        public bool CanRollUp( IQuantityRollUpItem item ) => item.QuantityRollUpUID == this.UID && Account.CanContributeQuantity( UnitOfMeasure, item.UnitOfMeasure );

        #endregion

        #endregion TalvoNix.JobServices.GUI.ICollapsibleItem Members
	}
}
