/*
 * Creates, validates, reorders and restores the members that tie a resource to a resource
 * assembly, through one shared factory instance. Whether a resource may join an assembly, and
 * whether an assembly is employed, are decided by whatever handlers subscribe to two static
 * events; with no subscribers, additions are allowed and employment checks are skipped. Once a job
 * has loaded, the factory listens for changes to resources, assemblies and members. It passes
 * resource cost changes on to members and their assemblies, and marks employed assemblies as
 * needing a refresh. Insert handling checks every parent and object pair first, then copies,
 * clones or moves members, and old data tables are upgraded step by step by version.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using TalvoNix.JobServices;
using TalvoNix.UnitConversionServices;
using TalvoNix.UtilityServices;
using TalvoNix.UserInterface;
using TalvoNix.JobServices.GUI;
using TalvoNix.DataAccess;
using TalvoNix.ResourceServices.GUI;
using Configuration = TalvoNix.UtilityServices.Configuration;

namespace TalvoNix.ResourceServices {
	/// <summary>
	/// Evaluates resource and resource assembly relationships during new 
	/// resource assembly member create events.
	/// </summary>
	public class ResourceAssemblyMemberFactory : BusinessObjectFactory {
		/// <summary>
		/// The constructor is private, so GetFactory always hands out this one object; Initialize
		/// binds it to the "ResourceAssemblyMembers" table through Init, using a template member.
		/// </summary>
		static ResourceAssemblyMemberFactory mInstance = new ResourceAssemblyMemberFactory();

		/// <summary>
		/// Sets the ResourceUID column value, and CreateResourceAssemblyMember passes it to the
		/// base factory next to a CreateCommand.
		/// </summary>
		protected class GetCommand : GetBusinessObjectCommand {
            public GetCommand(Guid resourceUID)
                : base() {
				mColumnValues["ResourceUID"] = resourceUID;
			}
		}

		/// <summary>
		/// Holds the job, resource UID and owning assembly until the base factory asks for the
		/// object. NewBusinessObject then casts the factory argument back to this type for the
		/// member constructor.
		/// </summary>
		protected class CreateCommand : CreateBusinessObjectCommand {
			private Job mJob;
			private Guid mResourceUID;
			private ResourceAssembly mResourceAssembly;

			public CreateCommand(Job job, Guid resourceUID, ResourceAssembly assembly)
				: base() {
				mJob = job;
				mResourceUID = resourceUID;
				mResourceAssembly = assembly;
			}

			public override BusinessObject NewBusinessObject(BusinessObjectFactory factory) {
				return new ResourceAssemblyMember(mJob, mResourceUID, mResourceAssembly, (ResourceAssemblyMemberFactory) factory);
			}

			public override bool IsAlwaysCreateNew {
				get { return true; }
			}
		}

		/// <summary>
		/// Raised by OnIsAssemblyEmployed with a null sender; handlers report employment by setting
		/// the flags on the arguments. The member change handler skips all of its work when nothing
		/// subscribes, and the assembly handler skips only its employment checks.
		/// </summary>
		public static event EventHandler<IsEmployedEventArgs> IsEmployed;
		/// <summary>
		/// Raised with the shared instance as sender; handlers reject a pairing by adding
		/// offenders. With no subscriber, CanCreateAssemblyMember allows every pairing.
		/// </summary>
		public static event EventHandler<CanAddResourceToAssemblyEventArgs> CanAddResourceToAssembly;

		public static void Initialize() {
			mInstance.Init(new ResourceAssemblyMember(), "ResourceAssemblyMembers");
		}

		private ResourceAssemblyMemberFactory() {
			// empty
		}

		public static ResourceAssemblyMemberFactory GetFactory() {
			return mInstance;
		}

		protected override BusinessObjectFactoryActionConsumer CreateActionConsumer() {
			return new ResourceAssemblyMemberFactoryActionConsumer(this);
		}

		/// <summary>
		/// Returns null, so no default member is made for a job.
		/// </summary>
		protected override BusinessObject CreateDefaultBusinessObject(Job job) {
			return null;
		}

		public override bool HasSecurityFields {
			get { return true; }
		}

		/// <summary>
		/// The cast relies on the base factory returning the object built by
		/// CreateCommand.NewBusinessObject.
		/// </summary>
		public ResourceAssemblyMember CreateResourceAssemblyMember(Job job, Guid resourceUID, ResourceAssembly resourceAssembly) {
			return (ResourceAssemblyMember) CreateBusinessObject(job, new CreateCommand(job, resourceUID, resourceAssembly), new GetCommand(resourceUID));
		}

        /// <summary>
        /// Members are matched on the assembly's UID and sorted by row number, so callers get them
        /// in display order; a null assembly throws when its UID is read.
        /// </summary>
        public ArrayList GetResourceAssemblyMembers(Job job, ResourceAssembly resourceAssembly) {
            ArrayList members = new ArrayList(base.GetBusinessObjects(job, "ResourceAssemblyUID", resourceAssembly.UID));
            members.Sort(BusinessObjectFieldComparer.RowNumberComparer);
            
            return members;
        }

        protected override BusinessObject CreateExistingBusinessObject(Job job, object[] columnValues) {
            return new ResourceAssemblyMember(job, columnValues, this);
        }

		/// <summary>
		/// Only a proposed ResourceUID can go ahead; every other column leaves aborted true, and
		/// the method always returns null. A null or empty Guid, or no default parents, passes
		/// without a check. Otherwise the first default parent is taken as the assembly and the
		/// resource is looked up by the Guid. A parent that is not a ResourceAssembly, or a Guid
		/// with no resource, gives null, which the non-silent check rejects, so creation is
		/// aborted.
		/// </summary>
		protected override List<BusinessObject> PreCreateBusinessObjects(Job job, ArrayList defaultParents, string columnName, ref object proposedValue, out bool aborted) {
			aborted = true;

			if (columnName == "ResourceUID") {
				aborted = false;

				if (proposedValue != null) {
					Guid emptyUID = Guid.Empty;

					if (!emptyUID.Equals(proposedValue) && defaultParents != null && defaultParents.Count > 0) {
						ResourceAssembly assembly = defaultParents[0] as ResourceAssembly;
						Resource resource = ResourceFactory.GetFactory().GetResource(job, (Guid)proposedValue);

						if (!CanCreateAssemblyMember(assembly, resource, false)) {
							aborted = true;
						}
					}
				}
			}

			return null;
		}

		/// <summary>
		/// Each upgrade step runs when the stored version is older than that step's version, so a
		/// table from the oldest version goes through all three steps in order. The steps read
		/// sibling tables from the same DataSet: resources, cost drivers, units of measure and
		/// assemblies.
		/// </summary>
		protected override void UpgradeData(Job job, string originalVersionNumber, bool isInternalRelease, System.Data.DataTable table) {
			System.Data.DataSet set = table.DataSet;
			System.Data.DataTable resources = set.Tables["Resources"];

			if (Configuration.BidBuildVersion.IsVersionOlder(originalVersionNumber, "2003.2")) {
				// Relinks each live member row to a resource by matching Code, or Description when
				// the table has no Code column. Rows with no match are collected and deleted only
				// after the loop, so the Rows collection is not changed while it is being
				// enumerated.
				ArrayList deletedRows = new ArrayList();

				string resourceCodeOrDescriptionColumnName = (table.Columns.Contains("Code") ? "Code" : "Description");
				foreach (System.Data.DataRow row in table.Rows) {
					if (row.RowState != System.Data.DataRowState.Deleted && row.RowState != System.Data.DataRowState.Detached) {
                        string resourceCodeOrDescription = DataAccessManager.GetSafeDbString(row[resourceCodeOrDescriptionColumnName]);
                        System.Data.DataRow[] select = resources.Select(resourceCodeOrDescriptionColumnName + "=" + DataAccessManager.PrepForSql(resourceCodeOrDescription));

						if (select.Length > 0) {
							// When several resources match, the first row Select returns wins.
							row["ResourceUID"] = (Guid) select[0]["UID"];
						}
						else {
							deletedRows.Add(row);
						}
					}
				}

				foreach (System.Data.DataRow row in deletedRows) {
					row.Delete();
				}
			}

			// For members whose resource is measured in Hour, members with the "CI Duration" cost
			// driver get Each as their unit and alternate unit, and all others get Hour. The
			// stored unit column is also set, if the table has it.
			if (Configuration.BidBuildVersion.IsVersionOlder(originalVersionNumber, "2004.1")) {
				System.Data.DataTable costDrivers = set.Tables[CostDriverFactory.GetFactory().TableName];
				System.Data.DataRow[] durationCostDriver = costDrivers.Select("Description=" + DataAccessManager.PrepForSql("CI Duration"));
				System.Data.DataRow[] quantityCostDriver = costDrivers.Select("Description=" + DataAccessManager.PrepForSql("CI Quantity"));
				System.Data.DataRow[] fixedCostDriver = costDrivers.Select("Description=" + DataAccessManager.PrepForSql("Fixed"));
				// Indexing [0] needs the named cost driver and unit rows to exist; an empty Select
				// result would throw here.
				Guid durationUID = (Guid) durationCostDriver[0]["UID"];
				Guid quantityUID = (Guid) quantityCostDriver[0]["UID"];
				Guid fixedUID = (Guid) fixedCostDriver[0]["UID"];

				System.Data.DataTable unitsOfMeasure = set.Tables[UnitOfMeasureFactory.GetFactory().TableName];
				System.Data.DataRow[] eachUOM = unitsOfMeasure.Select("Name=" + DataAccessManager.PrepForSql("Each"));
				System.Data.DataRow[] hourUOM = unitsOfMeasure.Select("Name=" + DataAccessManager.PrepForSql("Hour"));
				Guid eachUID = (Guid) eachUOM[0]["UID"];
				Guid hourUID = (Guid) hourUOM[0]["UID"];

				string unitOfMeasureColumnName = UnitOfMeasureColumnName;
				string alternateUnitOfMeasureColumnName = AlternateUnitOfMeasureColumnName;
				// A null column name marks that the table has no stored unit column for this
				// version, and the loop below then skips it.
				string storedUnitOfMeasureColumnName = GetStoredUnitOfMeasureColumnName(originalVersionNumber);
				if (!table.Columns.Contains(storedUnitOfMeasureColumnName)) {
					storedUnitOfMeasureColumnName = null;
				}
				foreach (System.Data.DataRow row in table.Rows) {
					if (row.RowState != System.Data.DataRowState.Deleted) {

                        Guid resourceUID = DataAccessManager.GetSafeDbGuid(row["ResourceUID"]);
                        System.Data.DataRow[] resourceSelect = resources.Select("UID=" + DataAccessManager.PrepForSql(resourceUID));

						if (resourceSelect.Length > 0 && object.Equals(resourceSelect[0]["UnitOfMeasureUID"], hourUID)) {
							if (object.Equals(row["CostDriverUID"], durationUID)) {
								row[unitOfMeasureColumnName] = row[alternateUnitOfMeasureColumnName] = eachUID;

								if (storedUnitOfMeasureColumnName != null) {
									row[storedUnitOfMeasureColumnName] = eachUID;
								}
							}
							else {
								row[unitOfMeasureColumnName] = row[alternateUnitOfMeasureColumnName] = hourUID;

								if (storedUnitOfMeasureColumnName != null) {
									row[storedUnitOfMeasureColumnName] = hourUID;
								}
							}
						}
					}
				}
			}

			// For each live assembly, its live members are renumbered only if at least one of them
			// has a null RowNumber. Example: live members with 4, null and 2 become 1, 2 and 3 in
			// the order Select returns them. Deleted or detached rows are skipped and not counted.
			if (Configuration.BidBuildVersion.IsVersionOlder(originalVersionNumber, "2005.1")) {
				foreach (System.Data.DataRow assemblyRow in table.DataSet.Tables[ResourceAssemblyFactory.GetFactory().TableName].Rows) {
					if (assemblyRow.RowState != System.Data.DataRowState.Deleted && assemblyRow.RowState != System.Data.DataRowState.Detached) {
						// The filter compares against the string form of the assembly UID, quoted.
						System.Data.DataRow[] rows = table.Select("ResourceAssemblyUID='" + assemblyRow["UID"].ToString() + "'");
						bool hasNullRowNumbers = false;
						for (int i = 0; !hasNullRowNumbers && i < rows.Length; i++) {
							if (rows[i].RowState != System.Data.DataRowState.Deleted && rows[i].RowState != System.Data.DataRowState.Detached && System.Convert.IsDBNull(rows[i]["RowNumber"])) {
								hasNullRowNumbers = true;
							}
						}

						if (hasNullRowNumbers) {
							int c;
							int rn;
							for (c = 0, rn = 1; c < rows.Length; c++) {
								if (rows[c].RowState != System.Data.DataRowState.Deleted && rows[c].RowState != System.Data.DataRowState.Detached) {
									rows[c]["RowNumber"] = rn++;
								}
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// Batching members also batches the assembly factory, and EndBatchOperationEx closes it
		/// again, so the two must stay paired.
		/// </summary>
		protected override void BeginBatchOperationEx(Job job) {
			ResourceAssemblyFactory.GetFactory().BeginBatchOperation(job);
		}

		protected override void EndBatchOperationEx(Job job) {
			ResourceAssemblyFactory.GetFactory().EndBatchOperation(job);
		}

		/// <summary>
		/// Subscribes three handlers for the job; HandleJobClosing removes the same three, so the
		/// two lists must be kept matching.
		/// </summary>
		public override void PostJobLoaded(Job job) {
			ResourceFactory.GetFactory().AddBusinessObjectsUpdatedEventHandler(job, HandleResourcesUpdated);
			AddBusinessObjectsChangedEventHandler(job, HandleAssemblyMembersChanged);
			ResourceAssemblyFactory.GetFactory().AddBusinessObjectsChangedEventHandler(job, HandleAssembliesUpdated);

			base.PostJobLoaded(job);
		}

		public override void HandleJobClosing(Job job) {
			ResourceFactory.GetFactory().RemoveBusinessObjectsUpdatedEventHandler(job, HandleResourcesUpdated);
			RemoveBusinessObjectsChangedEventHandler(job, HandleAssemblyMembersChanged);
			ResourceAssemblyFactory.GetFactory().RemoveBusinessObjectsChangedEventHandler(job, HandleAssembliesUpdated);

			base.HandleJobClosing(job);
		}

		protected override void RestoreDeletedObjects(System.Collections.ArrayList undeleteInfos) {
			// The job is taken from the first entry, so the list must not be empty and is treated
			// as belonging to one job.
			Job job = ((UndeleteInfo) undeleteInfos[0]).Job;

			// Each deleted member is rebuilt through CreateResourceAssemblyMember, which gives it
			// a new UID; OnBusinessObjectUidChanged reports old key to new UID so references can
			// follow. A member whose assembly no longer exists is skipped, with an error shown
			// when user interaction is allowed.
			using (new BatchHelper(job, this)) {
				foreach (UndeleteInfo info in undeleteInfos) {
					object[] columnValues = info.ColumnValues;

					ResourceAssembly assembly = ResourceAssemblyFactory.GetFactory().GetResourceAssembly(job, (Guid) columnValues[(int) mColumnValueIndices["ResourceAssemblyUID"]]);

					if (assembly == null) {
						if (UIHelper.IsUserInteractionAllowed) {
							ErrorHandler.Instance.ShowError(UIContent.ResourceAssemblyMemberFactoryErrorCannotRestoreDeleted, null);
						}

						continue;
					}

					ResourceAssemblyMember member = CreateResourceAssemblyMember(job, (Guid) columnValues[(int) mColumnValueIndices["ResourceUID"]], assembly);
					member.RestoreGuid("CostDriverUID", (Guid) columnValues[(int) mColumnValueIndices["CostDriverUID"]]);
					Quantity oldQuantity = (Quantity) columnValues[(int) mColumnValueIndices["Quantity"]];
					// The quantity is rebuilt from the saved stored value with the new member as
					// its owner, instead of reusing the old Quantity object.
					member.Quantity = new Quantity(member, oldQuantity.StoredValue, ViewDependentValueType.Quantity);

					member.CreateInputControls(info.ProtectedColumnNames);

					OnBusinessObjectUidChanged(job, this, (Guid) columnValues[mKeyColumnIndex], member.UID);
				}
			}
		}

		/// <summary>
		/// Works in two passes over the update list. The first handles changes to cost, code,
		/// description, cost driver or units, and the second handles employment-related columns.
		/// </summary>
		private void HandleResourcesUpdated(BusinessObjectsUpdatedEventArgs e) {
			List<BusinessObjectUpdatedEventArgs> filteredArgs = new List<BusinessObjectUpdatedEventArgs>();
			foreach (BusinessObjectUpdatedEventArgs args in e.UpdatedArgsList) {
				if (args.Contains("UnitCost") || args.Contains("Code") || args.Contains("Description")
					|| args.Contains("CostDriverUID") || args.Contains("UnitOfMeasureUID") || args.Contains("AlternateUnitOfMeasureUID")) {

					filteredArgs.Add(args);
				}
			}

			#region Refresh Affected Assembly Member UnitCosts
			if (filteredArgs.Count > 0) {
				using (BatchHelper helper = new BatchHelper(e.Job, this)) {
					// Kept sorted and free of duplicates through BinarySearch and Insert at the
					// complement index, so each assembly is refreshed once. Example: two updated
					// resources in the same assembly still cause one RefreshUnitCost call.
					List<ResourceAssembly> assembliesToRefresh = new List<ResourceAssembly>();
					foreach (BusinessObjectUpdatedEventArgs args in filteredArgs) {
						ArrayList relatedMembers = GetBusinessObjects(e.Job, "ResourceUID", ((Resource) args.UpdatedObject).UID);
						foreach (ResourceAssemblyMember member in relatedMembers) {
							// Each member using the updated resource is reattached or updated
							// before its assembly's unit cost is recomputed after the loop.
							member.AttachOrUpdateResource((Resource) args.UpdatedObject, args);
							ResourceAssembly assembly = member.ResourceAssembly;

							if (assembly != null) {
								int index = assembliesToRefresh.BinarySearch(assembly);
								if (index < 0) {
									assembliesToRefresh.Insert(~index, assembly);
								}
							}
						}
					}

					foreach (ResourceAssembly assembly in assembliesToRefresh) {
						assembly.RefreshUnitCost();
					}
				}
			}
			#endregion
			#region Refresh Affected Assembly Employments
			// For each changed employment column on a resource, the same column is raised as an
			// update on every member that uses it, with null old and new values.
			if (e.UpdatedArgsList.Count > 0) {
				using (BatchHelper helper = new BatchHelper(e.Job, this)) {
					foreach (BusinessObjectUpdatedEventArgs args in e.UpdatedArgsList) {
						if (args.Contains("ResourceFileUID") || args.Contains("OrganizationalCategoryUID") || args.Contains("GeographicAreaUID") || args.Contains("WageZoneUID")) {
							ArrayList relatedMembers = GetBusinessObjects(e.Job, "ResourceUID", ((Resource) args.UpdatedObject).UID);
							foreach (ResourceAssemblyMember member in relatedMembers) {
								foreach (string columnName in args.ColumnNames) {
									if (columnName == "ResourceFileUID" || columnName == "OrganizationalCategoryUID" || columnName == "GeographicAreaUID" || columnName == "WageZoneUID") {
										member.OnBusinessObjectUpdated(columnName, null, null, true);
									}
								}
							}
						}
					}
				}
			}
			#endregion
		}

		/// <summary>
		/// "... A ResourceAssembly is employed if it is directly or indirectly associated with a labor resource as per the labor resources set and indirectly via NEM"
		/// </summary>
		private void HandleAssembliesUpdated(BusinessObjectsChangedEventArgs e) {
			// Does nothing while a job is importing. Assemblies whose quantity or units changed
			// and which report any employment are collected, together with newly created
			// assemblies whose UID equals the job's default maintenance labor assembly. All of
			// them are then marked with the message requested.
			if (!JobFactory.GetFactory().IsImporting) {
				HashSet<ResourceAssembly> updatedAssemblies = new HashSet<ResourceAssembly>();
				if (IsEmployed != null) {
					foreach (BusinessObjectUpdatedEventArgs args in e.UpdatedArgsList) {
						if (args.IsChanged("Quantity", "UnitOfMeasureUID", "AlternateUnitOfMeasureUID")) {
							ResourceAssembly assembly = args.UpdatedObject as ResourceAssembly;
							if (assembly != null && !assembly.IsDeleting && !assembly.IsDeleted) {
								IsEmployedEventArgs assemblyEmployment = OnIsAssemblyEmployed(assembly);
								if (assemblyEmployment.HasEmployments) {
									updatedAssemblies.Add(assembly);
								}
							}
						}
					}
				}

				#region Resources Default Maintenance Labor Assembly
				foreach (BusinessObjectCreatedEventArgs boce in e.CreatedArgsList) {
					// The default maintenance labor UID is read from the created object's own job.
					if (boce.AffectedBusinessObject != null && boce.AffectedBusinessObject.UID == boce.AffectedBusinessObject.JobAttachedTo.DefaultMaintenanceLaborAssemblyUID) {
						updatedAssemblies.Add((ResourceAssembly) boce.AffectedBusinessObject);
					}
				}
				#endregion

				SetAssembliesNeedRefresh(e.Job, updatedAssemblies, true);
			}
		}

		/// <summary>
		/// Runs only outside import and when IsEmployed has subscribers. Created and deleted
		/// members decide displayWarning before updated members are added, so updates alone never
		/// show the message. Example: a quantity edit on one member of an employed assembly marks
		/// that assembly but shows no message. OnIsAssemblyEmployed is raised again for each
		/// collected assembly while computing the flag.
		/// </summary>
		private void HandleAssemblyMembersChanged(BusinessObjectsChangedEventArgs e) {
			if (!JobFactory.GetFactory().IsImporting && IsEmployed != null) {
				HashSet<ResourceAssembly> affectedAssemblies = new HashSet<ResourceAssembly>();

				foreach (BusinessObjectCreatedEventArgs args in e.CreatedArgsList) {
					ResourceAssembly assembly = ((ResourceAssemblyMember) args.CreatedObject).ResourceAssembly;
					if (assembly != null && !assembly.IsDeleting && !assembly.IsDeleted) {
						IsEmployedEventArgs assemblyEmployment = OnIsAssemblyEmployed(assembly);
						if (assemblyEmployment.HasEmployments) {
							affectedAssemblies.Add(assembly);
						}
					}
				}

				foreach (BusinessObjectDeletedEventArgs args in e.DeletedArgsList) {
					ResourceAssembly assembly = ((ResourceAssemblyMember) args.DeletedObject).ResourceAssembly;
					if (assembly != null && !assembly.IsDeleting && !assembly.IsDeleted) {
						IsEmployedEventArgs assemblyEmployment = OnIsAssemblyEmployed(assembly);
						if (assemblyEmployment.HasEmployments) {
							affectedAssemblies.Add(assembly);
						}
					}

				}

				bool displayWarning = affectedAssemblies.Any(a => OnIsAssemblyEmployed(a).HasNonMaintenanceEmployments);

				foreach (BusinessObjectUpdatedEventArgs args in e.UpdatedArgsList) {
					ResourceAssembly assembly = ((ResourceAssemblyMember) args.UpdatedObject).ResourceAssembly;
					if (assembly != null && !assembly.IsDeleting && !assembly.IsDeleted) {
						IsEmployedEventArgs assemblyEmployment = OnIsAssemblyEmployed(assembly);
						if (assemblyEmployment.HasEmployments) {
							affectedAssemblies.Add(assembly);
						}
					}
				}

				SetAssembliesNeedRefresh(e.Job, affectedAssemblies, displayWarning);
			}
		}

		/// <summary>
		/// An empty sequence does nothing. Otherwise each assembly gets NeedsRefresh, and every
		/// equipment resource whose actual maintenance labor assembly is that assembly is sent an
		/// update of that column with the unchanged value. The batch spans both factories, and the
		/// message is shown once after the batch ends. The sequence is enumerated twice, by Any and
		/// by foreach.
		/// </summary>
		public void SetAssembliesNeedRefresh(Job job, IEnumerable<ResourceAssembly> assemblies, bool displayUpdateMessage) {
			if (assemblies.Any()) {
				using (new BatchHelper(job, ResourceAssemblyFactory.GetFactory(), ResourceFactory.GetFactory())) {
					foreach (ResourceAssembly assembly in assemblies) {
						assembly.NeedsRefresh = true;

						// Scans every resource in the job for each assembly, so the work grows
						// with resources times assemblies.
						IEnumerable<Resource> resources = ResourceFactory.GetFactory().GetBusinessObjects(job).Cast<Resource>().Where(r => r is IEquipmentResource && r.ActualMaintenanceLaborAssemblyUID == assembly.UID);
						foreach (Resource resource in resources) {
							resource.OnBusinessObjectUpdated("ActualMaintenanceLaborAssemblyUID", resource.ActualMaintenanceLaborAssemblyUID, resource.ActualMaintenanceLaborAssemblyUID, true);
						}
					}
				}

				if (displayUpdateMessage && UIHelper.IsUserInteractionAllowed) {
					BubbleHelp.Show("AssemblyNeedsRefreshWarning", UIContent.AssemblyNeedsRefresh, null);
				}
			}
		}

		/// <summary>
		/// The arguments are returned even with no subscriber; both flags are then false, so
		/// HasEmployments is false.
		/// </summary>
		internal static IsEmployedEventArgs OnIsAssemblyEmployed(ResourceAssembly assembly) {
			IsEmployedEventArgs e = new IsEmployedEventArgs(assembly);

			if (IsEmployed != null) {
				IsEmployed(null, e);
			}

			return e;
		}

		/// <summary>
		/// Returns true with offenders null when nothing subscribes. Otherwise the result is
		/// IsAllowed, which is true only when no handler added an offender. Both arguments must be
		/// non-null and from the same job, or the event arguments constructor throws.
		/// </summary>
		internal static bool CanCreateAssemblyMember(ResourceAssembly assembly, Resource resource, out IEnumerable<BusinessObject> offenders) {
			offenders = null;
			if (CanAddResourceToAssembly == null) {
				return true;
			}
			else {
				CanAddResourceToAssemblyEventArgs e = new CanAddResourceToAssemblyEventArgs(assembly, resource);
				CanAddResourceToAssembly(mInstance, e);
				offenders = e.GetOffenders();
				return e.IsAllowed;
			}
		}

		/// <summary>
		/// Checks for null first, so the static overload is never called with null; either argument
		/// null gives false without a message. A rejection always has at least one offender,
		/// because IsAllowed is false only then. The message names the first offender, the resource
		/// and the assembly, and lists every offender one per line; silent suppresses it.
		/// </summary>
		public bool CanCreateAssemblyMember(ResourceAssembly assembly, Resource resource, bool silent) {
			bool canAdd = false;

			if (assembly != null && resource != null) {
				IEnumerable<BusinessObject> offenders;
				if (CanCreateAssemblyMember(assembly, resource, out offenders)) {
					canAdd = true;
				}
				else if (!silent && UIHelper.IsUserInteractionAllowed && offenders != null && offenders.Any()) {
					string message = String.Format(UIContent.ResourceAssemblyMemberFactoryErrorCannotAddResourceToAssembly, offenders.First().ReadableName, resource, assembly);
                    string additionalInfo = string.Join("\n", offenders.Select(bo => bo.ToString()).ToArray());

					ErrorHandler.Instance.ShowError(message, additionalInfo);
				}
			}

			return canAdd;
		}

		/// <summary>
		/// The target assembly is the destination itself or the destination member's assembly. A
		/// Resource source gives a copy insert, a member with a resource gives a move, and anything
		/// else stays InvalidAction; InsertExistingResource is never chosen here.
		/// </summary>
		public override InsertActionFlags GetAllowedInsertAction(Job job, object source, object dest) {
			InsertActionFlags actions = InsertActionFlags.InvalidAction;
			ResourceAssembly assembly = null;

			if (dest is ResourceAssembly) {
				assembly = (ResourceAssembly) dest;
			}
			else if (dest is ResourceAssemblyMember) {
				assembly = ((ResourceAssemblyMember) dest).ResourceAssembly;
			}

			if (assembly != null) {
				if (source is Resource) {
					actions = InsertActionFlags.InsertCopyOfExternalResource;
				}
				else if (source is ResourceAssemblyMember && ((ResourceAssemblyMember) source).GetResource() != null) {
					actions = InsertActionFlags.MoveExisting;
				}
			}
			
			return actions;
		}

		/// <summary>
		/// Every parent and object pair is checked even after one fails, so each rejected pair can
		/// show its own error; any failure makes the result false. Resources are first mapped into
		/// this job with GetLikeInstance, and a pair with no such instance is not checked.
		/// </summary>
		protected override bool PreInsertBusinessObjects(Job job, ArrayList parentObjects, ArrayList objects, InsertActionFlags action, Hashtable userResponses) {
			try {
				bool continueInsert = true;

				foreach (object parentBO in parentObjects) {
					ResourceAssembly assembly = null;

					if (parentBO is ResourceAssembly) {
						assembly = (ResourceAssembly) parentBO;
					}
					else if (parentBO is ResourceAssemblyMember) {
						assembly = ((ResourceAssemblyMember) parentBO).ResourceAssembly;
					}

					if (assembly != null) {

						foreach (object toInsert in objects) {
							// Actions are tested as bit flags, copy first; move and existing
							// inserts share the second branch.
							if ((action & InsertActionFlags.InsertCopyOfExternalResource) > 0) {
								Resource externalResource = toInsert as Resource;

								if (externalResource != null) {
									externalResource = externalResource.GetLikeInstance(job, null) as Resource;
								}

								if (externalResource != null) {
									if (!CanCreateAssemblyMember(assembly, externalResource, false)) {
										continueInsert = false;
									}
								}
							}
							else if ((action & InsertActionFlags.InsertExistingResource) > 0 || (action & InsertActionFlags.MoveExisting) > 0) {
								ResourceAssemblyMember member = toInsert as ResourceAssemblyMember;

								if (member != null) {
									Resource resource = member.GetResource();

									if (resource != null) {
										resource = resource.GetLikeInstance(job, null) as Resource;
									}

									if (resource != null) {
										if (!CanCreateAssemblyMember(assembly, resource, false)) {
											continueInsert = false;
										}
									}
								}
							}
						}
					}
				}

				return continueInsert;
			}
			catch (BusinessObjectException exc) {
				if (UIHelper.IsUserInteractionAllowed) {
					ErrorHandler.Instance.ShowError(exc.Message, exc.DetailedMessage);
				}

				return false;
			}
		}

		protected override ArrayList InsertBusinessObjects(Job job, ArrayList parentObjects, ArrayList objects, InsertActionFlags action, Hashtable userResponses) {
			using (new BatchHelper(job, this)) {
				ResourceAssemblyMember member = null;
				ArrayList insertedObjects = new ArrayList();
				// Stays -1 until the first member parent is seen; from then on each inserted
				// object takes the next number. Example: dropping two resources onto a member at
				// row 5 gives them rows 5 and 6. With only assembly parents, row numbers are left
				// as the insert calls set them.
				int rn = -1;

				foreach (object toInsert in objects) {
					foreach (object parentBO in parentObjects) {
						ResourceAssembly assembly = null;

						if (parentBO is ResourceAssembly) {
							assembly = (ResourceAssembly) parentBO;
						}
						else if (parentBO is ResourceAssemblyMember) {
							assembly = ((ResourceAssemblyMember) parentBO).ResourceAssembly;
							if (rn == -1) {
								rn = ((ResourceAssemblyMember) parentBO).RowNumber;
							}
						}

						if (assembly != null) {
							if ((action & InsertActionFlags.InsertCopyOfExternalResource) > 0) {
								if (toInsert is Resource) {
									ResourceAssemblyMember insertedMember = assembly.InsertResource((Resource) toInsert);

									if (insertedMember != null) {
										if (rn != -1) {
											insertedMember.RowNumber = rn++;
										}

										insertedObjects.Add(insertedMember);
									}
								}
							}
							else if ((action & InsertActionFlags.InsertExistingResource) > 0) {
								if (toInsert is ResourceAssemblyMember) {
									bool aborted;
									// Clones the member into the job with its ResourceAssemblyUID
									// set to the target assembly; a null result adds nothing.
									member = ((ResourceAssemblyMember) toInsert).CloneTo(job, false, out aborted, "ResourceAssemblyUID", assembly) as ResourceAssemblyMember;

									if (member != null) {
										if (rn != -1) {
											member.RowNumber = rn++;
										}

										insertedObjects.Add(member);
									}
								}
							}
							else if ((action & InsertActionFlags.MoveExisting) > 0) {
								if (toInsert is ResourceAssemblyMember) {
									ResourceAssemblyMember insertedMember = ((ResourceAssemblyMember) toInsert).MoveTo(assembly);
									
									if (rn != -1) {
										insertedMember.RowNumber = rn++;
									}
								}
							}
						}
					}
				}

				return insertedObjects;
			}
		}
	}

	/// <summary>
	/// The constructor rejects a null assembly or resource and an assembly and resource from
	/// different jobs. Offenders are created lazily and kept sorted and unique.
	/// </summary>
	[Serializable]
	public class CanAddResourceToAssemblyEventArgs : EventArgs {
		private List<BusinessObject> mOffenders;

		public CanAddResourceToAssemblyEventArgs(ResourceAssembly assembly, Resource resource) {
			if (assembly == null) {
				throw new ArgumentNullException("assembly");
			}

			if (resource == null) {
				throw new ArgumentNullException("resource");
			}

			if (assembly.JobAttachedTo != resource.JobAttachedTo) {
				throw new ArgumentException(String.Format("Different jobs. Assembly: '{0}'. Resource: '{1}'.", assembly.JobAttachedTo.ReadableCode, resource.JobAttachedTo.ReadableCode));
			}

			this.Assembly = assembly;
			this.Resource = resource;
		}

		public ResourceAssembly Assembly { get; private set; }
		public Resource Resource { get; private set; }

		public bool IsAllowed {
			get { return mOffenders == null || !mOffenders.Any(); }
		}

		/// <summary>
		/// Returns null until the first offender is added; after that it returns a read-only view
		/// of the list.
		/// </summary>
		public IList<BusinessObject> GetOffenders() {
			if (mOffenders == null) {
				return null;
			}
			else {
				return mOffenders.AsReadOnly();
			}
		}

		public void AddOffender(BusinessObject bo) {
			if (mOffenders == null) {
				mOffenders = new List<BusinessObject>();
			}

			// A business object added twice is found by BinarySearch and kept only once.
			int index = mOffenders.BinarySearch(bo);
			if (index < 0) {
				mOffenders.Insert(~index, bo);
			}
		}
	}

	/// <summary>
	/// Handlers of IsEmployed set the two flags, and HasEmployments is true when either flag is
	/// set.
	/// </summary>
	public class IsEmployedEventArgs : EventArgs {

		public ResourceAssembly ResourceAssembly { get; private set; }

		public bool HasMaintenanceEmployments { get; set; }
		public bool HasNonMaintenanceEmployments { get; set; }
		public bool HasEmployments { get { return HasMaintenanceEmployments || HasNonMaintenanceEmployments; } }

        public IsEmployedEventArgs(ResourceAssembly assembly) {
            this.ResourceAssembly = assembly;
        }
	}
}
