/*
 * Represents one member row of a resource assembly. The member points to a Resource through
 * ResourceUID and copies the resource's code, description, cost driver, units of measure and unit
 * cost into its own columns. It then follows the resource's unit-of-measure and currency changes
 * through event handlers that it subscribes on that resource. AttachOrUpdateResource is the shared
 * path used by the constructors, cloning, MoveTo and the ResourceUID setter, and it moves those
 * subscriptions from the previous resource to the current one. Assembly membership is the
 * ResourceAssemblyUID column; assigning ResourceAssembly runs MoveTo, which renumbers and recosts
 * both the old and new assemblies. Deleting the last labor on the job's default maintenance
 * assembly, or setting its quantity to zero, is refused.
 */
using System;

using System.Data;

using System.Collections;

using TalvoNix.JobServices;
using TalvoNix.UserInterface;


namespace TalvoNix.ResourceServices
{
	/// <summary>
	/// Represents a specific class of labor used in an assembly of resources (<see cref=" TalvoNix.ResourceServices.ResourceAssembly"/>).
	/// </summary>
	public class ResourceAssemblyMember : BusinessObject
	{
		/// <summary>
		/// Resource whose values were last copied into this member; it also supplies CurrencyUID
		/// and DefaultCurrencyProvider. It stays null until AttachOrUpdateResource attaches a
		/// non-null resource.
		/// </summary>
		private Resource mResourceAttachedTo = null;

		/// <summary>
		/// When true, the next attach that copies resource values sets Quantity to the resource's
		/// DefaultQuantity and then clears this flag. When false, that attach keeps the member's
		/// current quantity value.
		/// </summary>
		private bool mSetQuantity = false;

		/// <summary>
		/// The delegates are kept in fields so that the same instances can later be removed with -=
		/// from a resource; they are created lazily in AddResourceViewColumnUpdatedHandlers.
		/// </summary>
		private EventHandler<ViewColumnUpdatedEventArgs> mUnitOfMeasureColumnUpdatedHandler = null;

		private EventHandler<ViewColumnUpdatedEventArgs> mCurrencyColumnUpdatedHandler = null;

		/// <summary>
		/// Static, so it applies to every member whose defaults are set while it is true; in that
		/// case SetDefaultValues leaves the assembly unassigned.
		/// </summary>
		protected internal static bool mSkipDefaultAssemblyAssignment = false;

		protected internal ResourceAssemblyMember() : base()
		{
		}

		/// <summary>
		/// Releases all resources used by the
		/// <see cref="TalvoNix.ResourceServices.ResourceAssemblyMember"/>.
		/// </summary>
		protected override void Dispose()
		{
			// Drops the cached resource and the handler delegates before the base class disposes.
			this.mResourceAttachedTo = null;

			this.mUnitOfMeasureColumnUpdatedHandler = null;

			this.mCurrencyColumnUpdatedHandler = null;

			base.Dispose();
		}

		/// <summary>
		/// Builds a member for a given resource. mSetQuantity is set first so that the first attach
		/// replaces the quantity with the resource's default. ResourceUID is written directly,
		/// bypassing its setter, so attaching is left to the ResourceAssembly setter, which runs
		/// MoveTo.
		/// </summary>
		protected internal ResourceAssemblyMember(Job job, Guid resourceUID, ResourceAssembly assembly,
			ResourceAssemblyMemberFactory factory) : base(job, factory)
		{
			this.mSetQuantity = true;


			Resource resource = ResourceFactory.GetFactory().GetResource(job, resourceUID);

			this.SetColumnValueDirect("ResourceUID", resource.UID);

			this.ResourceAssembly = assembly;
		}

		/// <summary>
		/// Builds a member from stored column values and attaches it to the resource named by the
		/// loaded ResourceUID. This constructor does not set mSetQuantity.
		/// </summary>
		protected internal ResourceAssemblyMember(Job job, object[] columnValues,
			ResourceAssemblyMemberFactory factory) : base(job, columnValues, factory)
		{
			this.AttachOrUpdateResource(this.GetResource());
		}

		protected override void SetDefaultValues()
		{
			// Quantity starts at 1.0 before the base defaults run.
			this.SetColumnValueDirect("Quantity",
				this.CreateViewDependentValue("Quantity", 1.0, ViewDependentValueType.Value));

			base.SetDefaultValues();

			// When the factory supplies default parents, the first one becomes the assembly.
			// mSetQuantity is set so that the attach done by MoveTo replaces the 1.0 with the
			// resource's default quantity.
			if (ResourceAssemblyMember.mSkipDefaultAssemblyAssignment == false)
			{
				if (this.mFactory.DefaultParentBusinessObjects != null)
				{
					this.mSetQuantity = true;

					this.ResourceAssembly = (ResourceAssembly)this.mFactory.DefaultParentBusinessObjects[0];
				}
			}

			// The row number is assigned last because it depends on the assembly chosen above.
			this.AssignDefaultRowNumber();
		}

		/// <summary>
		/// Overrides the <see cref="CurrencyUID"/> if it should be based on another <see cref="BusinessObject"/>.
		/// </summary>
		public override TalvoNix.JobServices.BusinessObject DefaultCurrencyProvider
		{
			get
			{
				// Currency follows the attached resource; this returns null while no resource is
				// attached.
				return this.mResourceAttachedTo;
			}
		}

		private void AssignDefaultRowNumber()
		{
			// Places the member at the end. Without an assembly the value is Int32.MaxValue and is
			// stored unchanged. With an assembly it is the member count, which goes through
			// SetRowNumber and is clamped to the range 1 to Count; an assembly with 3 members
			// gives row 3.
			this.RowNumber = (this.ResourceAssembly == null) ? Int32.MaxValue : this.ResourceAssembly.Members.Count;
		}

		/// <summary>
		/// Returns the string representation of this <see cref="ResourceAssemblyMember"/>.
		/// </summary>
		/// <returns>The string representation.</returns>
		public override string ToString()
		{
			// Example output: the base text, then the code in quotes, then "on" and the assembly
			// text, or a placeholder when there is no assembly.
			return String.Format("{0} '{1}' on {2}", base.ToString(), this.Code,
				(this.ResourceAssembly == null) ? "[Assembly Not Found]" : this.ResourceAssembly.ToString());
		}

		public override bool IsDefaultDragMove
		{
			get
			{
				return true;
			}
		}

		/// <summary>
		/// The original assembly is captured before the base clone, because a move can change it.
		/// On success the clone keeps the copied quantity (mSetQuantity is cleared) and attaches to
		/// its resource in the target job. Its cost driver is looked up in the clone's job by this
		/// member's cost driver description. The clone is then placed last and security fields are
		/// stamped on its assembly. For a move, the assembly it left is stamped too.
		/// </summary>
		public override BusinessObject CloneTo(Job job, bool isMove, out bool cloned, string parentColumnName,
			BusinessObject newParent)
		{
			ResourceAssembly originalResourceAssembly = this.ResourceAssembly;

			ResourceAssemblyMember clonedRam = (ResourceAssemblyMember)base.CloneTo(job, isMove, out cloned,
				parentColumnName, newParent);

			if (cloned)
			{
				clonedRam.mSetQuantity = false;

				clonedRam.AttachOrUpdateResource(clonedRam.GetResource());

				clonedRam.CostDriver = CostDriverFactory.GetFactory().GetCostDriver(clonedRam.JobAttachedTo,
					this.CostDriver.Description);

				clonedRam.AssignDefaultRowNumber();

				if (clonedRam.ResourceAssembly != null)
				{
					clonedRam.ResourceAssembly.UpdateSecurityFields();
				}

				if (isMove && (originalResourceAssembly != null && originalResourceAssembly != clonedRam.ResourceAssembly))
				{
					originalResourceAssembly.UpdateSecurityFields();
				}
			}

			return clonedRam;
		}

		/// <summary>
		/// The member keeps no stamps of its own; they go to the owning assembly, and nothing
		/// happens when there is no assembly.
		/// </summary>
		public override void UpdateSecurityFields(string userName, System.DateTime time)
		{
			ResourceAssembly assembly = this.ResourceAssembly;

			if (assembly != null)
			{
				assembly.UpdateSecurityFields(userName, time);
			}
		}

		/// <summary>
		/// Reuses the stored delegates so that a later RemoveResourceViewColumnUpdatedHandlers
		/// detaches exactly these instances. AttachOrUpdateResource removes handlers from the
		/// previous resource before calling this, so re-attaching the same resource leaves one
		/// subscription.
		/// </summary>
		private void AddResourceViewColumnUpdatedHandlers()
		{
			if (this.mUnitOfMeasureColumnUpdatedHandler == null)
			{
				this.mUnitOfMeasureColumnUpdatedHandler = HandleUnitOfMeasureColumnUpdated;
			}

			if (this.mCurrencyColumnUpdatedHandler == null)
			{
				this.mCurrencyColumnUpdatedHandler = HandleCurrencyColumnUpdated;
			}

			if (this.mResourceAttachedTo != null)
			{
				this.mResourceAttachedTo.UnitOfMeasureColumnUpdated +=
					this.mUnitOfMeasureColumnUpdatedHandler;

				this.mResourceAttachedTo.CurrencyColumnUpdated +=
					this.mCurrencyColumnUpdatedHandler;
			}
		}

		/// <summary>
		/// Does nothing for a null resource or for delegates that were never created.
		/// </summary>
		private void RemoveResourceViewColumnUpdatedHandlers(Resource resource)
		{
			if (resource != null)
			{
				if (this.mUnitOfMeasureColumnUpdatedHandler != null)
				{
					resource.UnitOfMeasureColumnUpdated -= this.mUnitOfMeasureColumnUpdatedHandler;
				}

				if (this.mCurrencyColumnUpdatedHandler != null)
				{
					resource.CurrencyColumnUpdated -= this.mCurrencyColumnUpdatedHandler;
				}
			}
		}

		/// <summary>
		/// Events from a resource that is no longer attached are ignored. The unit of measure is
		/// derived again, and unless the event is refresh-only, unit-dependent values are converted
		/// by e.Factor.
		/// </summary>
		private void HandleUnitOfMeasureColumnUpdated(object sender, ViewColumnUpdatedEventArgs e)
		{
			if ((Resource)sender == this.mResourceAttachedTo)
			{
				this.SetUnitOfMeasure(this.mResourceAttachedTo);

				if (e.RefreshOnly == false)
				{
					this.ConvertUnitOfMeasureDependentColumnValues(this, e.Factor);
				}
			}
		}

		/// <summary>
		/// A real currency change converts currency-dependent values by e.Factor; a refresh-only
		/// event just redisplays them.
		/// </summary>
		private void HandleCurrencyColumnUpdated(object sender, ViewColumnUpdatedEventArgs e)
		{
			if ((Resource)sender == this.mResourceAttachedTo)
			{
				if (e.RefreshOnly == false)
				{
					this.ConvertCurrencyDependentColumnValues(this, e.Factor);
				}
				else
				{
					this.RefreshCurrencyDependentColumns();
				}
			}
		}

		/// <summary>
		/// For a resource measured in hours, the member uses Each when its cost driver is a
		/// duration and Hour otherwise, and the alternate unit is set to the same value. Example:
		/// an hourly resource with a duration cost driver gives Each/Each. Other resources have
		/// both units copied as they are. EndBatchOperation is in finally so the batch always
		/// closes.
		/// </summary>
		private void SetUnitOfMeasure(Resource resource)
		{
			if (resource != null)
			{
				try
				{
					this.mFactory.BeginBatchOperation(this.mJob);

					if (resource.UnitOfMeasure.IsHour == true)
					{
						if (this.CostDriver.IsDuration)
						{
							this.UnitOfMeasure = UnitConversionServices.UnitOfMeasureFactory.GetFactory().GetEachUM(this.mJob);
						}
						else
						{
							this.UnitOfMeasure = UnitConversionServices.UnitOfMeasureFactory.GetFactory().GetHourUM(this.mJob);
						}

						this.AlternateUnitOfMeasureUID = this.UnitOfMeasureUID;
					}
					else
					{
						this.UnitOfMeasureUID = resource.UnitOfMeasureUID;

						this.AlternateUnitOfMeasureUID = resource.AlternateUnitOfMeasureUID;
					}
				}
				finally
				{
					this.mFactory.EndBatchOperation(this.mJob);
				}
			}
		}

		/// <summary>
		/// Retrieves the <see cref=" TalvoNix.ResourceServices.Resource"/> that fulfills the requirements for this
		/// <see cref="TalvoNix.ResourceServices.ResourceAssemblyMember"/>.
		/// </summary>
		/// <returns>The requested <see cref="TalvoNix.ResourceServices.Resource">Resource</see>.</returns>
		public override BusinessObject GetRecordDialogBusinessObject()
		{
			// The record dialog shows the attached resource, not the member.
			return ResourceFactory.GetFactory().GetResource(this.mJob, this.ResourceUID);
		}

		public override Type GetRecordDialogType()
		{
			return null;
		}

		public override void VerifyCanBeDeleted()
		{
			// This check runs before the base checks. The message names the assembly code.
			if (this.IsLastLaborOnDefaultMaintenanceAssembly)
			{
				throw new BusinessObjectDeleteException(String.Format(
					UserInterface.UIContent.ResourceAssemblyMemberErrorDefaultMaintenanceLaborRequired,
					this.ResourceAssembly.Code));
			}

			base.VerifyCanBeDeleted();
		}

		/// <summary>
		/// Only a direct delete (null caller) hands the resource and assembly to PostDelete; a
		/// cascaded delete returns null.
		/// </summary>
		protected override object[] DeleteEx(object caller)
		{
			if (caller != null)
			{
				return null;
			}

			return new object[] { this.mResourceAttachedTo, this.ResourceAssembly };
		}

		protected override void PostDelete(object caller, object[] args)
		{
			if (caller == null)
			{
				// After a direct delete, the member unsubscribes from a resource that still
				// exists. A surviving assembly is renumbered, recosted and stamped.
				Resource resource = args[0] as Resource;

				ResourceAssembly assembly = args[1] as ResourceAssembly;

				if (resource != null && resource.IsDeleted == false)
				{
					this.RemoveResourceViewColumnUpdatedHandlers(resource);
				}

				if (assembly != null && assembly.IsDeleted == false)
				{
					assembly.UpdateRowNumbers();

					assembly.RefreshUnitCost();

					assembly.UpdateSecurityFields();
				}
			}
		}

		/// <summary>
		/// Returns true if this user labor on the job's default maintenance labor assembly is required and
		/// it is the only one that exists on the assembly.
		/// </summary>
		private bool IsLastLaborOnDefaultMaintenanceAssembly
		{
			// True only when this member is on the job's default maintenance labor assembly, its
			// resource is of the Labor type, and no other member there is Labor with a quantity
			// above 1e-08. Example: another labor member with quantity 0 still yields true, while
			// one with 2.0 yields false. This member's own quantity is not checked.
			get
			{
				// if this is not on the default maintenance assembly return false
				if (this.ResourceAssembly == null || this.ResourceAssembly.UID != this.mJob.DefaultMaintenanceLaborAssemblyUID)
				{
					return false;
				}

				// if the resource attached to the labor isn't a user return
				if (this.GetResource() == null ||
						this.GetResource().ResourceType != (int)FilterableObjectTypes.Labor)
				{
					return false;
				}

				// if there are other user labors on the default maintenance asseembly return
				foreach (ResourceAssemblyMember otherMember in this.ResourceAssembly.Members)
				{
					if (otherMember != this &&
							otherMember.GetResource() != null &&
							otherMember.GetResource().ResourceType == (int)FilterableObjectTypes.Labor &&
							otherMember.Quantity.Value > 1e-08)
					{
						return false;
					}
				}
				return true;
			}
		}

		/// <summary>
		/// Determines whether the column should be updated.
		/// </summary>
		/// <param name="columnName">Name of the attempted to be updated column.</param>
		/// <param name="inputSource">User, Polling, or Code.</param>
		/// <param name="proposedValue">The proposed value.</param>
		/// <param name="validationResult">An exhaustive list of the rules broken and warnings triggered by the value.</param>
		/// <returns>True if column should be updated. False otherwise.</returns>
		public override bool PreProcessDataColumnEvent(string columnName, InputSource inputSource,
			ref object proposedValue, ref ValidationResult validationResult)
		{
			bool baseIsValid = base.PreProcessDataColumnEvent(columnName, inputSource, ref proposedValue,
				ref validationResult);

			// A proposed quantity below 1e-08 counts as zero, and it is refused for the last
			// maintenance labor.
			if (baseIsValid &&
					columnName == "Quantity" &&
					proposedValue is Quantity &&
					((Quantity)proposedValue).Value < 1e-08 &&
					this.IsLastLaborOnDefaultMaintenanceAssembly)
			{
				baseIsValid = false;

				validationResult.AddError(
					"Quantity",
					this.mFactory.GetColumnInfo("Quantity").CleanCaption,
					String.Format(UIContent.ResourceAssemblyMemberErrorDefaultMaintenanceLaborRequired,
						this.ResourceAssembly.Code));
			}

			// if all previous validation checks pass we need to show the user a bubble help if the assembly is assigned to
			// any active employees
			if (baseIsValid && this.ResourceAssembly != null)
			{
				// This runs for any column that passes validation. The bubble appears only when
				// the assembly has non-maintenance employments and user interaction is allowed.
				IsEmployedEventArgs result = ResourceAssemblyMemberFactory.OnIsAssemblyEmployed(this.ResourceAssembly);

				if (result.HasNonMaintenanceEmployments && UIHelper.IsUserInteractionAllowed)
				{
					// register a bubble help showing that the field needs to be recalculated before the transaction can
					// be saved
					BubbleHelp.Show("AssemblyNeedsRefreshWarning", UIContent.AssemblyNeedsRefresh, null);
				}
			}

			return baseIsValid;
		}

        /// <summary>
        /// The raw link column. Its setter does not move, renumber or recost anything; use
        /// ResourceAssembly or MoveTo for that.
        /// </summary>
        [TalvoNix.JobServices.DatabaseColumn("ResourceAssemblyUID", System.Data.SqlDbType.UniqueIdentifier, 16, FactoryName = "TalvoNix.ResourceServices.ResourceAssemblyFactory", IsMainRelation = true)]
        public System.Guid ResourceAssemblyUID
        {
            get
            {
                return this.GetColumnGuid("ResourceAssemblyUID");
            }
            set
            {
                this.SetColumnValueDirect("ResourceAssemblyUID", ConvertGuid(value));
            }
        }
        /// <summary>
        /// The assembly is resolved through the factory on every read. The setter calls MoveTo and
        /// discards its result, so after a cross-job move the caller still holds this object, which
        /// may have been deleted.
        /// </summary>
        public global::TalvoNix.ResourceServices.ResourceAssembly ResourceAssembly
        {
            get
            {
                return global::TalvoNix.ResourceServices.ResourceAssemblyFactory.GetFactory().GetResourceAssembly(this.mJob, this.ResourceAssemblyUID);
            }
            set
            {
                this.MoveTo(value);
            }
        }

		/// <summary>
		/// Moves the resource assembly memeber to the given resource assembly
		/// </summary>
		/// <param name="newParent">new parent of the resource assembly memeber</param>
		public ResourceAssemblyMember MoveTo(ResourceAssembly newParent)
		{
			// When the parent changes, there are three cases. Null clears the link. A parent in
			// the same job is linked and has its unit cost refreshed. A parent in another job gets
			// a clone, built in a batch on that job, and this member is then deleted. Returns the
			// clone or this member.
			ResourceAssemblyMember result = this;

			ResourceAssembly original = this.ResourceAssembly;

			if (original != newParent)
			{
				if (newParent == null)
				{
					this.ResourceAssemblyUID = Guid.Empty;
				}
				else if (newParent.JobAttachedTo == this.mJob)
				{
					this.ResourceAssemblyUID = newParent.UID;

					newParent.RefreshUnitCost();
				}
				else
				{
					// The batch on the target job covers both the clone and the delete of this
					// member.
					this.mFactory.BeginBatchOperation(newParent.JobAttachedTo);

					bool cloned;

					result = (ResourceAssemblyMember)this.CloneTo(newParent.JobAttachedTo, false, out cloned, "ResourceAssemblyUID", newParent);

					if (cloned)
					{
						// The position is forced so the clone is inserted into its new assembly's
						// member list even though its number is unchanged.
						result.SetRowNumber(result.RowNumber, true);

						if (result.ResourceAssembly != null)
						{
							result.ResourceAssembly.RefreshUnitCost();
						}

						try
						{
							this.VerifyCanBeDeleted();

							this.Delete();
						}
						catch (BusinessObjectException exception)
						{
							// A failed delete leaves this member in place; the error is shown only
							// when the user can interact, otherwise it is dropped.
							if (UIHelper.IsUserInteractionAllowed)
							{
								ErrorHandler.Instance.ShowError(String.Format(UIContent.ErrorInUseTitle,
									this.ReadableName),
									exception.Message, exception.DetailedMessage);
							}
						}
					}

					this.mFactory.EndBatchOperation(newParent.JobAttachedTo);
				}

				// The member survives a clear, a same-job move or a refused delete. It is then
				// placed in its new position and re-attached to its resource.
				if (this.IsDeleted == false)
				{
					this.SetRowNumber(this.RowNumber, true);

					this.AttachOrUpdateResource(this.GetResource());
				}

				// The assembly that lost the member closes its row gap, recomputes its cost and is
				// stamped.
				if (original != null)
				{
					original.UpdateRowNumbers();

					original.RefreshUnitCost();

					original.UpdateSecurityFields();
				}
			}

			// The new parent is stamped even when the parent did not change.
			if (newParent != null)
			{
				newParent.UpdateSecurityFields();
			}

			return result;
		}

        [TalvoNix.JobServices.DatabaseColumn("RowNumber", System.Data.SqlDbType.Int, 4, HumanReadableIndex = (float)0, Fixed = FixedColumn.FixedWithAutoAssignment)]
        public int RowNumber
        {
            get
            {
                return this.GetColumnInt("RowNumber");
            }
            set
            {
                // User edits go through SetRowNumber without forcing, so the value is clamped and
                // the list is reordered only when the number changes.
                this.SetRowNumber(value, false);
            }
        }
        [TalvoNix.JobServices.DatabaseColumn("ResourceUID", System.Data.SqlDbType.UniqueIdentifier, 16, HumanReadableIndex = (float)0.1, Fixed = FixedColumn.FixedWithAutoAssignment, IsNullAllowed = false, IsDisplayField = true, FactoryName = "TalvoNix.ResourceServices.ResourceFactory", PickRegisterImageName = "Resources.svg")]
        public System.Guid ResourceUID
        {
            get
            {
                return this.GetColumnGuid("ResourceUID");
            }
            set
            {
                // When the write reports true, the new resource's default quantity is taken and
                // both update flags are forced. The cost driver is therefore replaced even if one
                // was already set.
                if (this.SetColumnValueDirect("ResourceUID", value))
                {
                    this.mSetQuantity = true;
                    // invalidate any cached references
                    this.AttachOrUpdateResource(this.GetResource(), true, true);
                }
            }
        }
        /// <summary>
        /// The getter reads the resource's code live and returns null without a resource. The
        /// setter fills the stored column that AttachOrUpdateResource writes.
        /// </summary>
        [TalvoNix.JobServices.DatabaseColumn("Code", System.Data.SqlDbType.NVarChar, 30, IsPlaceholder = true, IsDatabaseColumn = false, IsReadOnly = true, IsExcelLinkingAllowed = false)]
        /// <summary>
        /// The code for this <see cref="ResourceAssemblyMember"/>.
        /// </summary>
        /// <returns>The code of the attached resource.</returns>
        public System.String Code
        {
            get
            {
                global::TalvoNix.ResourceServices.Resource resource = this.GetResource();
                if (resource != null)
                {
                    return resource.Code;
                }
                return null;
            }
            set
            {
                this.SetColumnValueDirect("Code", value);
            }
        }
        /// <summary>
        /// A stored copy of the resource description, written on attach.
        /// </summary>
        [TalvoNix.JobServices.DatabaseColumn("Description", System.Data.SqlDbType.NVarChar, 1000, HumanReadableIndex = (float)1, IsReadOnly = true, UseMemoEditor = false)]
        public System.String Description
        {
            get
            {
                return this.GetColumnString("Description");
            }
            set
            {
                this.SetColumnValueDirect("Description", value);
            }
        }
        [TalvoNix.JobServices.DatabaseColumn("Quantity", System.Data.SqlDbType.Float, 8, HumanReadableIndex = (float)2, DecimalPrecision = TalvoNix.UserInterface.DecimalPrecision.Quantity, FieldFormat = TalvoNix.UserInterface.FieldFormat.Quantity)]
        [TalvoNix.JobServices.ViewDependentColumn("Quantity", global::TalvoNix.JobServices.ViewDependency.Value)]
        public global::TalvoNix.JobServices.Quantity Quantity
        {
            get
            {
                return this.GetColumnQuantity("Quantity");
            }
            set
            {
                // A quantity change feeds into the assembly total, so its unit cost is refreshed.
                this.SetColumnValueDirect("Quantity", value);
                if (this.ResourceAssembly != null)
                {
                    this.ResourceAssembly.RefreshUnitCost();
                }
            }
        }
        [TalvoNix.JobServices.DatabaseColumn("UnitOfMeasureUID", System.Data.SqlDbType.UniqueIdentifier, 16, HumanReadableIndex = (float)3, FactoryName = "TalvoNix.UnitConversionServices.UnitOfMeasureFactory", IsReadOnly = true, IsUnitOfMeasureColumn = true)]
        public override System.Guid UnitOfMeasureUID
        {
            get
            {
                return this.GetColumnGuid("UnitOfMeasureUID");
            }
            set
            {
                this.SetColumnValueDirect("UnitOfMeasureUID", ConvertGuid(value));
            }
        }
        [TalvoNix.JobServices.DatabaseColumn("AlternateUnitOfMeasureUID", System.Data.SqlDbType.UniqueIdentifier, 16, FactoryName = "TalvoNix.UnitConversionServices.UnitOfMeasureFactory", IsReadOnly = true)]
        public override System.Guid AlternateUnitOfMeasureUID
        {
            get
            {
                return this.GetColumnGuid("AlternateUnitOfMeasureUID");
            }
            set
            {
                this.SetColumnValueDirect("AlternateUnitOfMeasureUID", ConvertGuid(value));
            }
        }
        /// <summary>
        /// The value is read live from the attached resource and is not stored. It requires
        /// mResourceAttachedTo to be set.
        /// </summary>
        [TalvoNix.JobServices.DatabaseColumn("CurrencyUID", System.Data.SqlDbType.UniqueIdentifier, 16, IsDatabaseColumn = false, FactoryName = "TalvoNix.UnitConversionServices.CurrencyFactory", HumanReadableIndex = (float)3.01, IsNullAllowed = false, EnablingProperty = "IsCurrencyUIDEnabled", IsCurrencyColumn = true, IsReadOnly = true)]
        /// <summary>
        /// Gets the <see cref="Currency"/> UID of this <see cref="ResourceAssemblyMember"/> from the resource it's attached to .
        /// </summary>
        /// <returns>The <b>UID</b> of the requested <see cref="Currency"/> instance.</returns>
        public override System.Guid CurrencyUID
        {
            get
            {
                return this.mResourceAttachedTo.CurrencyUID;
            }
        }
        /// <summary>
        /// The setter works in a batch. When the value changes and the attached resource is hourly,
        /// the units are derived again with the rule used in SetUnitOfMeasure. Example: switching
        /// to a duration driver changes Hour to Each.
        /// </summary>
        [TalvoNix.JobServices.DatabaseColumn("CostDriverUID", System.Data.SqlDbType.UniqueIdentifier, 16, HumanReadableIndex = (float)4, FactoryName = "TalvoNix.ResourceServices.CostDriverFactory", IsNullAllowed = false)]
        public System.Guid CostDriverUID
        {
            get
            {
                return this.GetColumnGuid("CostDriverUID");
            }
            set
            {
                try
                {
                    this.Factory.BeginBatchOperation(this.mJob);

                    if (this.SetColumnValueDirect("CostDriverUID", ConvertGuid(value)) == true &&
                        this.mResourceAttachedTo != null &&
                        this.mResourceAttachedTo.UnitOfMeasure.IsHour == true)
                    {
                        if (this.CostDriver.IsDuration)
                        {
                            this.UnitOfMeasure = UnitConversionServices.UnitOfMeasureFactory.GetFactory().GetEachUM(this.mJob);
                        }
                        else
                        {
                            this.UnitOfMeasure = UnitConversionServices.UnitOfMeasureFactory.GetFactory().GetHourUM(this.mJob);
                        }

                        this.AlternateUnitOfMeasure = this.UnitOfMeasure;
                    }
                }
                finally
                {
                    this.Factory.EndBatchOperation(this.mJob);
                }
            }
        }
        public global::TalvoNix.ResourceServices.CostDriver CostDriver
        {
            get
            {
                return global::TalvoNix.ResourceServices.CostDriverFactory.GetFactory().GetCostDriver(this.mJob, this.CostDriverUID);
            }
            set
            {
                // A null cost driver is stored as Guid.Empty.
                if (value == null)
                {
                    this.CostDriverUID = System.Guid.Empty;
                }
                else
                {
                    this.CostDriverUID = value.UID;
                }
            }
        }
        [TalvoNix.JobServices.DatabaseColumn("UnitCost", System.Data.SqlDbType.Float, 8, HumanReadableIndex = (float)3.1, IsReadOnly = true, DecimalPrecision = TalvoNix.UserInterface.DecimalPrecision.UnitValue, FieldFormat = TalvoNix.UserInterface.FieldFormat.UnitValue)]
        [TalvoNix.JobServices.ViewDependentColumn("UnitCost", global::TalvoNix.JobServices.ViewDependency.UnitValue, IsUnitValue = true)]
        public global::TalvoNix.JobServices.UnitQuantity UnitCost
        {
            get
            {
                return this.GetColumnUnitQuantity("UnitCost");
            }
            set
            {
                // The unit cost also feeds the assembly total, so the assembly is recosted.
                this.SetColumnValueDirect("UnitCost", value);
                if (this.ResourceAssembly != null)
                {
                    this.ResourceAssembly.RefreshUnitCost();
                }
            }
        }
        [TalvoNix.JobServices.DatabaseColumn("ResourceFileUID", System.Data.SqlDbType.UniqueIdentifier, 16, IsDatabaseColumn = false, IsReadOnly = true, HumanReadableIndex = (float)5, FactoryName = "TalvoNix.ResourceServices.ResourceFileFactory")]
        public System.Guid ResourceFileUID
        {
            get
            {
                // ResourceFileUID, OrganizationalCategoryUID, GeographicAreaUID and WageZoneUID
                // are read live from the resource and are Guid.Empty when no ResourceUID is set.
                if (this.ResourceUID != System.Guid.Empty)
                {
                    return this.GetResource().ResourceFileUID;
                }
                else
                {
                    return System.Guid.Empty;
                }
            }
        }
        [TalvoNix.JobServices.DatabaseColumn("OrganizationalCategoryUID", System.Data.SqlDbType.UniqueIdentifier, 16, IsDatabaseColumn = false, IsReadOnly = true, HumanReadableIndex = (float)6, FactoryName = "TalvoNix.ResourceServices.OrganizationalCategoryFactory")]
        public System.Guid OrganizationalCategoryUID
        {
            get
            {
                if (this.ResourceUID != System.Guid.Empty)
                {
                    return this.GetResource().OrganizationalCategoryUID;
                }
                else
                {
                    return System.Guid.Empty;
                }
            }
        }
        [TalvoNix.JobServices.DatabaseColumn("GeographicAreaUID", System.Data.SqlDbType.UniqueIdentifier, 16, IsDatabaseColumn = false, IsReadOnly = true, HumanReadableIndex = (float)7, FactoryName = "TalvoNix.ResourceServices.GeographicAreaFactory")]
        public System.Guid GeographicAreaUID
        {
            get
            {
                if (this.ResourceUID != System.Guid.Empty)
                {
                    return this.GetResource().GeographicAreaUID;
                }
                else
                {
                    return System.Guid.Empty;
                }
            }
        }
        [TalvoNix.JobServices.DatabaseColumn("WageZoneUID", System.Data.SqlDbType.UniqueIdentifier, 16, IsDatabaseColumn = false, IsReadOnly = true, HumanReadableIndex = (float)8, FactoryName = "TalvoNix.ResourceServices.WageZoneFactory")]
        public System.Guid WageZoneUID
        {
            get
            {
                if (this.ResourceUID != System.Guid.Empty)
                {
                    return this.GetResource().WageZoneUID;
                }
                else
                {
                    return System.Guid.Empty;
                }
            }
        }

		public Resource GetResource()
		{
			// The resource is resolved through the factory on each call instead of using
			// mResourceAttachedTo.
			return ResourceFactory.GetFactory().GetResource(this.mJob, this.ResourceUID);
		}

		// signature designed for cloning to avoid caching the cloned resource object
		internal void AttachOrUpdateResource(Resource resource)
		{
			// No forced updates: values are copied only when no resource is attached yet or the
			// resource has changed.
			this.AttachOrUpdateResource(resource, false, false);
		}

		/// <summary>
		/// The cost driver is overwritten only if the member still holds the resource's old driver.
		/// Example: the resource changes from A to B and a member on A moves to B, while a member
		/// overridden to C stays on C. Other columns are always refreshed.
		/// </summary>
		internal void AttachOrUpdateResource(Resource resource, BusinessObjectUpdatedEventArgs resourceUpdatedArgs)
		{
			bool updateOverrideColumns = false;

			if (resourceUpdatedArgs != null && resourceUpdatedArgs.IsChanged("CostDriverUID") == true)
			{
				object oldValue = resourceUpdatedArgs.GetOldValue("CostDriverUID");

				updateOverrideColumns = this.CostDriverUID.Equals(oldValue);
			}

			this.AttachOrUpdateResource(resource, updateOverrideColumns, true);
		}

		internal void AttachOrUpdateResource(Resource resource, bool updateCostDriver, bool updateOtherColumns)
		{
			Resource originalResource = this.mResourceAttachedTo;

			// A different resource drops the cache so that the copy below runs.
			if (resource != this.mResourceAttachedTo && this.mResourceAttachedTo != null)
			{
				this.mResourceAttachedTo = null;
			}

			// Values are copied when a resource is newly attached or an update is forced, and only
			// for a non-null resource. Same resource with no flags copies nothing but still
			// re-subscribes the handlers.
			if ((this.mResourceAttachedTo == null | updateCostDriver | updateOtherColumns) && resource != null)
			{
				// The quantity is captured before the units and cost change so it can be stored
				// again as a plain value afterwards.
				double originalQuantity = this.Quantity.Value;

				this.mResourceAttachedTo = resource;

				this.Code = this.mResourceAttachedTo.Code;

				this.Description = this.mResourceAttachedTo.Description;
				Guid guidEmpty = System.Guid.Empty;

				// An empty cost driver is always filled from the resource; otherwise it is
				// replaced only when forced.
				if ((guidEmpty).Equals(this.CostDriverUID) | updateCostDriver)
				{
					this.CostDriverUID = this.mResourceAttachedTo.CostDriverUID;
				}

				this.SetUnitOfMeasure(this.mResourceAttachedTo);

				this.UnitCost = new UnitQuantity(this, this.mResourceAttachedTo.UnitCost);

				if (this.mSetQuantity == true)
				{
					this.Quantity = new Quantity(this, this.mResourceAttachedTo.DefaultQuantity);

					this.mSetQuantity = false;
				}
				else
				{
					this.Quantity = new Quantity(this, originalQuantity, ViewDependentValueType.Value);
				}
			}

			// Handlers move from the previously attached resource to the current one.
			this.RemoveResourceViewColumnUpdatedHandlers(originalResource);

			this.AddResourceViewColumnUpdatedHandlers();
		}

		/// <summary>
		/// Without an assembly, the number is stored as given. With one, it is clamped to 1 to
		/// Count and the member is reinserted in the list returned by Members, which the assembly
		/// then renumbers. Example: 4 members, a request of 9 gives 4 and a request of 0 gives 1.
		/// An unchanged, unforced number is only written back.
		/// </summary>
		private void SetRowNumber(int rowNumber, bool force)
		{
			if (this.ResourceAssembly == null)
			{
				this.SetColumnValueDirect("RowNumber", rowNumber);
			}
			else
			{
				ArrayList members = this.ResourceAssembly.Members;

				if (rowNumber > members.Count)
				{
					rowNumber = members.Count;
				}
				else if (rowNumber < 1)
				{
					rowNumber = 1;
				}

				if (force == true || rowNumber != this.RowNumber)
				{
					members.Remove(this);
					// Rows are 1-based while list indexes are 0-based, so row 2 goes to index 1.
					members.Insert((rowNumber - 1), this);

					this.ResourceAssembly.UpdateRowNumbers(members);
				}
				else
				{
					this.SetColumnValueDirect("RowNumber", rowNumber, true);
				}
			}
		}
	}
}
