/*
 * Holds one contact record as a business object whose persisted columns are read and written
 * through the base column helpers. Contacts live either in a library job or in other jobs, and a
 * copy pulled from the library is tied back to its source by storing the library UID in
 * OutlookEntryID, which GetLikeInstance, CloneTo and VerifyCanBeDeleted all depend on. The
 * FirstName, LastName and CompanyName setters rebuild the stored ContactDescriptor inside a
 * factory batch. A saved library contact is deactivated rather than deleted, and deactivation
 * clears tags, resets currency and deletes the contact's default seller settings. IsColumnReadOnly
 * locks detail fields until their matching flag is set.
 */
using System;
using System.Collections;
using System.Text;
using System.Data;
using System.Linq;
using System.Windows.Forms;

using TalvoNix.UtilityServices.Configuration;
using TalvoNix.JobServices;
using TalvoNix.UnitConversionServices;
using TalvoNix.UserInterface;


namespace TalvoNix.ResourceServices
{
	//********************************************************************************************
	//********************************************************************************************

	[Serializable]
	//********************************************************************************************
	//********************************************************************************************
	public class Contact : BusinessObject
	{
		public const String UnkownCompanyName = "Unknown";

		//********************************************************************************************
		//********************************************************************************************
		protected internal Contact() : base()
		{
		}

		//********************************************************************************************
		//********************************************************************************************
		protected internal Contact( Job job, String outlookEntryID, ContactFactory factory )  : base( job, factory )
		{
			// A new contact takes the job's default currency, and OutlookEntryID is set directly,
			// without the name setters' descriptor logic.
			Currency = CurrencyFactory.GetFactory().GetDefaultCurrency( job );
			SetColumnValueDirect( "OutlookEntryID", outlookEntryID );
		}

		/// <summary>
		/// Adds nothing beyond the base constructor, which receives the row's column values, so
		/// unlike the job constructor it does not assign a default currency or an OutlookEntryID
		/// here.
		/// </summary>
		protected internal Contact(Job job, Object[] columnValues, ContactFactory factory) : base(job, columnValues, factory)
		{
		}

		//********************************************************************************************
		//********************************************************************************************
		public override System.Type GetRecordDialogType()
		{
			// Returns the dialog class as a type, not an instance, so the caller decides when and
			// how to create it.
			return typeof( GUI.ContactRecordDialog );
		}


		//********************************************************************************************
		//********************************************************************************************
		public override BusinessObject GetLikeInstance( Job job, BusinessObject parent )
		{
			// The same job always yields this object itself, before any library or lookup checks
			// run.
			if ( mJob == job ) return this;

			// Between two library jobs there is no counterpart, so null is returned rather than
			// matching contacts across libraries.
			if ( mJob.IsLibraryJob && job.IsLibraryJob ) return null;

			// In other jobs the match goes through OutlookEntryID, which holds the library
			// contact's UID in copies made from the library.
			return GetLikeInstance( UID, OutlookEntryID, job );
		}

        /// <summary>
        /// Fixed at false for every contact, whatever its job or state.
        /// </summary>
        public override bool IsOkToAskWhenChangingCurrency => false;

		//********************************************************************************************
		//********************************************************************************************
		public static Contact GetLikeInstance( Guid uid, String outlookId, Job job )
		{
			// Stays null when no match is found, so callers must handle a null result.
			Contact product = null;

			// In the library, the outlookId passed in is treated as the UID of the library
			// contact. A value that is not a valid Guid throws in the Guid constructor, and the
			// empty catch turns that into a null result.
			if ( job.IsLibraryJob )
			{
				try
				{
					// Only the outlookId argument is used on this branch; the uid argument is
					// ignored when the target job is the library.
					product = ContactFactory.GetFactory().GetContact( job, new Guid( outlookId ) );
				}
				catch
				{
				}
			}
			else
			{
				// Outside the library, a copy is found by its OutlookEntryID matching the library
				// UID. When several rows match, the first one wins.
				ArrayList products = ContactFactory.GetFactory().GetBusinessObjects( job, "OutlookEntryID", uid.ToString() );

				// An empty result list leaves product null, so a job holding no copy of the
				// library contact gives null.
				if ( products.Count > 0 )
				{
					// The factory's list order decides which duplicate is returned.
					product = (Contact)products[ 0 ];
				}
			}

			// The result is null, a library contact, or a copy in an estimate, depending on the
			// branch taken.
			return product;
		}

		//********************************************************************************************
		//********************************************************************************************
		protected override bool IsAllowedToCloneRelation( Job job, BusinessObject existingParent, String columnName )
		{
			// When cloning into a different job that is a library, the currency relation is not
			// cloned. Every other column, and every clone within the same job or into a
			// non-library job, defers to the base rule.
			return ( mJob == job || !job.IsLibraryJob || columnName != "CurrencyUID" ) && base.IsAllowedToCloneRelation( job, existingParent, columnName );
		}

		//********************************************************************************************
		//********************************************************************************************
		public override BusinessObject CloneTo( Job job, bool isMove, out bool cloned, String parentColumnName, BusinessObject newParent )
		{
			// The using block disposes the helper on every exit, including the return from inside
			// it.
			using ( BatchHelper helper = new BatchHelper( job, mFactory ) )
			{
				// When cloned comes back false, none of the follow-up steps below run and the base
				// result is returned unchanged.
				Contact newContact = (Contact)base.CloneTo( job, isMove, out cloned, parentColumnName, newParent );

				if ( cloned )
				{
					// A copy pulled from the library into an estimate keeps the library UID in
					// OutlookEntryID. GetLikeInstance depends on this to find the copy again
					// later.
					if ( mJob != job && mJob.IsLibraryJob )
					{
						// For example, cloning library contact with UID A into an estimate gives a
						// copy whose OutlookEntryID is A's string form, which the static
						// GetLikeInstance later matches.
						newContact.OutlookEntryID = UID.ToString();
					}
					else if ( mJob != job && job.IsLibraryJob )
					{
						// Going through the IsActive setter, not a direct column write, so the new
						// library copy also loses its tags, gets the system base currency and has
						// its default seller settings deleted.
						newContact.IsActive = false;
					}
					else if ( mJob == job && job.IsLibraryJob )
					{
						// The seller list is read before the batch begins, so the clones made in
						// the loop are not in the list being iterated.
						ArrayList sellers = DefaultSellerSettings;
						// Seller settings get a separate batch on their own factory, opened only
						// for a clone inside the same library job.
						DefaultSellerSettingFactory.GetFactory().BeginBatchOperation( job );
						bool sellerCloned;
						foreach ( DefaultSellerSetting seller in sellers )
						{
							// Each setting is re-parented to the new contact through its
							// ContactUID column; the per-setting cloned flag is not checked.
							seller.CloneTo( job, isMove, out sellerCloned, "ContactUID", newContact );
						}
						DefaultSellerSettingFactory.GetFactory().EndBatchOperation( job );
					}
				}
			
				// Returned from inside the using block, so the helper is disposed after the value
				// is chosen.
				return newContact;
			}
		}

		//********************************************************************************************
		//********************************************************************************************
		protected override Object[] DeleteEx(Object caller )
		{
			// The list is copied first because each Delete changes the factory's set of settings
			// while the loop runs.
			ArrayList sellers = new ArrayList( DefaultSellerSettings );
			// Always taking element zero and removing it walks the copied list front to back until
			// it is empty.
			while ( sellers.Count > 0 )
			{
				( (DefaultSellerSetting)sellers[ 0 ] ).Delete(this);

				// Removing from the copy, not the factory set, is what moves the loop forward.
				sellers.RemoveAt( 0 );
			}
			// Returns null once every default seller setting has been deleted with this contact
			// passed as the caller.
			return null;
		}

		//********************************************************************************************
		//********************************************************************************************
		protected override void SetDefaultValues()
		{
			// The base defaults run first, so the IsActive value set next overrides whatever the
			// base left there.
			base.SetDefaultValues();
			// New contacts start active.
			SetColumnValueDirect( "IsActive", true );
		}

		//********************************************************************************************
		//********************************************************************************************
		protected override Boolean PreDelete()
		{
			// A saved library contact is never removed; it is deactivated instead, and returning
			// false stops the delete. Deactivating also clears its tags and seller settings.
			if ( IsNew == false && mJob.IsLibraryJob )
			{
				// Assigning false runs the full deactivation path of the IsActive setter inside
				// its own batch.
				this.IsActive = false;
				return false;
			}
			// New library contacts and every contact outside the library take the normal base
			// delete check.
			return base.PreDelete();
		}

		//********************************************************************************************
		//********************************************************************************************
		public bool TryDelete()
		{
			// A contact already deleted or in the middle of deleting returns false at once,
			// without querying any factory.
			if ( IsDeleted == false && IsDeleting == false )
			{
				// Deletion goes ahead only when no ContactUserFactory holds a row whose ContactUID
				// points at this contact. Any exception from the delete results in false instead
				// of being thrown.
				var allUsedFactories = BusinessObjectManager.Instance.GetAllFactories().OfType<BusinessObjectFactory>()
					.Where( f => f is ContactUserFactory );

				// All is true on an empty sequence, so when no ContactUserFactory is registered
				// the usage check passes and deletion is attempted.
				bool allFactoriesNoUsage = allUsedFactories.All( f => f.GetBusinessObjectsCount( mJob, "ContactUID", UID ) == 0 );

				if ( allFactoriesNoUsage )
				{
					try
					{
						// This runs the base delete path, including PreDelete, so a saved library
						// contact only becomes inactive here.
						base.Delete();
						// The result comes from IsDeleted, because the library PreDelete path can
						// stop the delete without raising an error.
						return base.IsDeleted;
					}
					catch
					{
					}
				}
			}
			// Reached when the contact is already deleted or deleting, when some factory still
			// counts a reference, or when the delete threw.
			return false;
		}

		//********************************************************************************************
		//********************************************************************************************
		public ArrayList DefaultSellerSettings
		{
			get
			{
				// Queried from the factory on each read by ContactUID equal to this UID; callers
				// that delete while iterating copy it first, as DeleteEx and the IsActive setter
				// do.
				return DefaultSellerSettingFactory.GetFactory().GetBusinessObjects( mJob, "ContactUID", UID );
			}
		}

		//********************************************************************************************
		//********************************************************************************************
		public override void VerifyCanBeDeleted()
		{
			// On a business-object thread the scan of other loaded jobs is skipped. Otherwise,
			// deletion is refused while any loaded full estimate job other than this one holds a
			// like instance of this contact.
			if ( !BusinessObjectFactory.IsBusinessObjectThread )
			{
				// Every loaded job is examined, and the first matching job stops the loop with an
				// exception.
				foreach ( Job job in JobFactory.GetFactory().GetLoadedJobs() )
				{
					// Thin jobs, library jobs and this contact's own job are skipped; for an
					// estimate job the check finds a row whose OutlookEntryID equals this UID.
					if ( job != mJob && !job.IsThin && !job.IsLibraryJob && GetLikeInstance( job, null ) != null )
					{
						// The message names the job by its Code, so the user sees which estimate
						// still holds the contact.
						throw new BusinessObjectDeleteException( string.Format( UIContent.ContactErrorCannotDeleteInUse, job.Code ) );
					}
				}
			}

			// The base checks run only after the cross-job scan passes, or immediately on a
			// business-object thread.
			base.VerifyCanBeDeleted();
		}

		//********************************************************************************************
		//********************************************************************************************
		protected override ArrayList GetCurrencyLinkedObjects()
		{
			// Default seller settings are the objects tied to this contact's currency.
			return DefaultSellerSettings;
		}


		//********************************************************************************************
		//********************************************************************************************
		public void PopulateFields( OutlookContact contact )
		{
			try
			{
				// The batch wraps every field assigned from the e-mail client contact. The name
				// setters open their own nested batches, and the finally ends the batch even when
				// an assignment throws.
				mFactory.BeginBatchOperation( mJob );

				// OutlookEntryID is written first through its plain setter, which touches no other
				// column.
				OutlookEntryID = contact.mOutlookEntryID;
				// Each name setter rebuilds the descriptor, so after FirstName only the old last
				// and company names are combined with it.
				FirstName = contact.mFirstName;
				LastName = contact.mLastName;
				Email = contact.mEmail;
				// CompanyName is set after both names, so the descriptor built here is the one
				// left when the copy finishes.
				CompanyName = contact.mCompanyName;
				BusinessAddressStreet = contact.mBusinessAddressStreet;
				BusinessAddressCity = contact.mBusinessAddressCity;
				BusinessAddressState = contact.mBusinessAddressState;
				BusinessAddressPostalCode = contact.mBusinessAddressPostalCode;
				BusinessAddressCountry = contact.mBusinessAddressCountry;
				BusinessPhoneNumber = contact.mBusinessPhoneNumber;
				MobilePhoneNumber = contact.mMobilePhoneNumber;
				BusinessFaxNumber = contact.mBusinessFaxNumber;
				// The fields are read straight from the OutlookContact members, with no trimming
				// or null handling in this method.
				WebSiteURL = contact.mWebSiteURL;
			}
			finally
			{
				mFactory.EndBatchOperation( mJob );
			}
		}

		/// <summary>
		/// Length 200 leaves room for a 36-character Guid string written by CloneTo as well as
		/// longer external identifiers.
		/// </summary>
		[DatabaseColumn( "OutlookEntryID", SqlDbType.NVarChar, 200 )]
		public String OutlookEntryID
		{
			get
			{
				return GetColumnString( "OutlookEntryID" );
			}
			set
			{
				// Writes directly without rebuilding the descriptor, since OutlookEntryID plays no
				// part in it.
				SetColumnValueDirect( "OutlookEntryID", value );
			}
		}

		[DatabaseColumn("ReferenceNumber", SqlDbType.NVarChar, 100, HumanReadableIndex = 999999)]
		public String ReferenceNumber
		{
			get
			{
				return GetColumnString("ReferenceNumber");
			}
			set
			{
				// Stored directly with no side effects on any other column.
				SetColumnValueDirect("ReferenceNumber", value);
			}
		}

		[DatabaseColumn( "FirstName", SqlDbType.NVarChar, 30, HumanReadableIndex = 1 )]
		public String FirstName
		{
			get
			{
				return GetColumnString( "FirstName" );
			}
			set
			{
				try
				{
					// The batch wraps both the name write and the descriptor write, so the two
					// changes go out together.
					mFactory.BeginBatchOperation( mJob );
					// The descriptor is rebuilt only when the stored value actually changed.
					if ( SetColumnValueDirect( "FirstName", value ) )
					{
						// The descriptor is always stored in last-first form, because the argument
						// passed is true.
						SetColumnValueDirect( "ContactDescriptor", GetContactDescriptor( true ) );
					}
				}
				finally
				{
					mFactory.EndBatchOperation( mJob );
				}
			}
		}

		[DatabaseColumn( "LastName", SqlDbType.NVarChar, 50, HumanReadableIndex = 2 )]
		public String LastName
		{
			get
			{
				return GetColumnString( "LastName" );
			}
			set
			{
				try
				{
					mFactory.BeginBatchOperation( mJob );

					// Setting LastName to the value it already holds leaves ContactDescriptor as
					// it was.
					if ( SetColumnValueDirect( "LastName", value ) )
					{
						// For example, with CompanyName Acme and FirstName Jane, setting LastName
						// to Lee stores Acme -- Jane Lee, because true selects first-then-last
						// order.
						SetColumnValueDirect( "ContactDescriptor", GetContactDescriptor( true ) );
					}

				}
				finally
				{
					mFactory.EndBatchOperation( mJob );
				}
			}
		}

		[DatabaseColumn( "Email", SqlDbType.NVarChar, 75, HumanReadableIndex = 3, IsDisplayedInLookUpEdit = false )]
		public String Email
		{
			get
			{
				return GetColumnString( "Email" );
			}
			set
			{
				SetColumnValueDirect( "Email", value );
			}
		}

		/// <summary>
		/// IsNullAllowed is false here, and the column also feeds UniqueDescriptor and the
		/// descriptor text.
		/// </summary>
		[DatabaseColumn( "CompanyName", SqlDbType.NVarChar, 200, HumanReadableIndex = 0, IsNullAllowed = false, IsDefaultSearchColumn = true, IsLocalized = true )]
		public String CompanyName
		{
			get
			{
				return GetColumnString( "CompanyName" );
			}
			set
			{
				try
				{
					mFactory.BeginBatchOperation( mJob );

					// Unlike the name setters, this always rebuilds the descriptor, even when the
					// company name is unchanged.
					SetColumnValueDirect( "CompanyName", value );
					// The descriptor is rebuilt even if the name is unchanged, so each assignment
					// writes ContactDescriptor again.
					SetColumnValueDirect( "ContactDescriptor", GetContactDescriptor( true ) );

				}
				finally
				{
					mFactory.EndBatchOperation( mJob );
				}
			}
		}

		[DatabaseColumn( "ContactDescriptor", SqlDbType.NVarChar, 250, IsReadOnly = true, IsDisplayField = true )]
		public String ContactDescriptor
		{
			get
			{
				return GetColumnString( "ContactDescriptor" );
			}
			set
			{
				// Writing here stores the text as given; the next name or company assignment
				// replaces it with a rebuilt value.
				SetColumnValueDirect( "ContactDescriptor", value );
			}
		}

		[DatabaseColumn( "BusinessAddressStreet", SqlDbType.NVarChar, 200, HumanReadableIndex = 4 )]
		public String BusinessAddressStreet
		{
			get
			{
				return GetColumnString( "BusinessAddressStreet" );
			}
			set
			{
				// Address, phone and web columns below are stored directly and trigger no
				// descriptor or batch work.
				SetColumnValueDirect( "BusinessAddressStreet", value );
			}
		}

		[DatabaseColumn( "BusinessAddressCity", SqlDbType.NVarChar, 50, HumanReadableIndex = 5 )]
		public String BusinessAddressCity
		{
			get
			{
				return GetColumnString( "BusinessAddressCity" );
			}
			set
			{
				SetColumnValueDirect( "BusinessAddressCity", value );
			}
		}

		[DatabaseColumn( "BusinessAddressState", SqlDbType.NVarChar, 30, HumanReadableIndex = 6 )]
		public String BusinessAddressState
		{
			get
			{
				return GetColumnString( "BusinessAddressState" );
			}
			set
			{
				SetColumnValueDirect( "BusinessAddressState", value );
			}
		}

		[DatabaseColumn( "BusinessAddressPostalCode", SqlDbType.NVarChar, 10, HumanReadableIndex = 7, IsDisplayedInLookUpEdit = false )]
		public String BusinessAddressPostalCode
		{
			get
			{
				return GetColumnString( "BusinessAddressPostalCode" );
			}
			set
			{
				SetColumnValueDirect( "BusinessAddressPostalCode", value );
			}
		}

		[DatabaseColumn( "BusinessAddressCountry", SqlDbType.NVarChar, 50, HumanReadableIndex = 8 )]
		public String BusinessAddressCountry
		{
			get
			{
				return GetColumnString( "BusinessAddressCountry" );
			}
			set
			{
				SetColumnValueDirect( "BusinessAddressCountry", value );
			}
		}

		[DatabaseColumn( "BusinessPhoneNumber", SqlDbType.NVarChar, 25, HumanReadableIndex = 9, IsDisplayedInLookUpEdit = false )]
		public String BusinessPhoneNumber
		{
			get
			{
				return GetColumnString( "BusinessPhoneNumber" );
			}
			set
			{
				SetColumnValueDirect( "BusinessPhoneNumber", value );
			}
		}

		[DatabaseColumn( "MobilePhoneNumber", SqlDbType.NVarChar, 25, HumanReadableIndex = 10, IsDisplayedInLookUpEdit = false )]
		public String MobilePhoneNumber
		{
			get
			{
				return GetColumnString( "MobilePhoneNumber" );
			}
			set
			{
				SetColumnValueDirect( "MobilePhoneNumber", value );
			}
		}

		[DatabaseColumn( "BusinessFaxNumber", SqlDbType.NVarChar, 25, HumanReadableIndex = 11, IsDisplayedInLookUpEdit = false )]
		public String BusinessFaxNumber
		{
			get
			{
				return GetColumnString( "BusinessFaxNumber" );
			}
			set
			{
				SetColumnValueDirect( "BusinessFaxNumber", value );
			}
		}

		[DatabaseColumn( "WebSiteURL", SqlDbType.NVarChar, 200, HumanReadableIndex = 12, IsDisplayedInLookUpEdit = false )]
		public String WebSiteURL
		{
			get
			{
				return GetColumnString( "WebSiteURL" );
			}
			set
			{
				SetColumnValueDirect( "WebSiteURL", value );
			}
		}

		[DatabaseColumn("IsLicensed", SqlDbType.Bit, 1)]
		public Boolean IsLicensed
		{
			get
			{
				return GetColumnBool("IsLicensed");
			}
			set
			{
				// Turning this flag on or off decides whether Licensor, LicenseClass and LicenseID
				// are editable, through IsColumnReadOnly.
				SetColumnValueDirect("IsLicensed", value);
			}
		}

		[DatabaseColumn( "Licensor", SqlDbType.NVarChar, 200 )]
		public String Licensor
		{
			get
			{
				return GetColumnString( "Licensor" );
			}
			set
			{
				SetColumnValueDirect( "Licensor", value );
			}
		}

		[DatabaseColumn( "LicenseClass", SqlDbType.NVarChar, 200 )]
		public String LicenseClass
		{
			get
			{
				return GetColumnString( "LicenseClass" );
			}
			set
			{
				SetColumnValueDirect( "LicenseClass", value );
			}
		}

		[DatabaseColumn( "LicenseID", SqlDbType.NVarChar, 200 )]
		public String LicenseID
		{
			get
			{
				return GetColumnString( "LicenseID" );
			}
			set
			{
				SetColumnValueDirect( "LicenseID", value );
			}
		}

		[DatabaseColumn("IsBonded", SqlDbType.Bit, 1)]
		public Boolean IsBonded
		{
			get
			{
				return GetColumnBool("IsBonded");
			}
			set
			{
				// Governs whether BondCompany, BondAgent, BondPhoneNumber and BondRate are
				// editable.
				SetColumnValueDirect("IsBonded", value);
			}
		}

		[DatabaseColumn( "BondCompany", SqlDbType.NVarChar, 200 )]
		public String BondCompany
		{
			get
			{
				return GetColumnString( "BondCompany" );
			}
			set
			{
				SetColumnValueDirect( "BondCompany", value );
			}
		}

		[DatabaseColumn( "BondAgent", SqlDbType.NVarChar, 200 )]
		public String BondAgent
		{
			get
			{
				return GetColumnString( "BondAgent" );
			}
			set
			{
				SetColumnValueDirect( "BondAgent", value );
			}
		}

		[DatabaseColumn( "BondPhoneNumber", SqlDbType.NVarChar, 25 )]
		public String BondPhoneNumber
		{
			get
			{
				return GetColumnString( "BondPhoneNumber" );
			}
			set
			{
				SetColumnValueDirect( "BondPhoneNumber", value );
			}
		}

		[DatabaseColumn( "BondRate", SqlDbType.Float, 8 )]
		public Double BondRate
		{
			get
			{
				return GetColumnDouble( "BondRate" );
			}
			set
			{
				// Stored as a double with no range check in this setter.
				SetColumnValueDirect( "BondRate", value );
			}
		}

		[DatabaseColumn("IsInsured", SqlDbType.Bit, 1)]
		public Boolean IsInsured
		{
			get
			{
				return GetColumnBool("IsInsured");
			}
			set
			{
				// Governs whether the three insurance detail columns are editable.
				SetColumnValueDirect("IsInsured", value);
			}
		}

		[DatabaseColumn( "InsuranceCompany", SqlDbType.NVarChar, 200 )]
		public String InsuranceCompany
		{
			get
			{
				return GetColumnString( "InsuranceCompany" );
			}
			set
			{
				SetColumnValueDirect( "InsuranceCompany", value );
			}
		}

		[DatabaseColumn( "InsuranceAgent", SqlDbType.NVarChar, 200 )]
		public String InsuranceAgent
		{
			get
			{
				return GetColumnString( "InsuranceAgent" );
			}
			set
			{
				SetColumnValueDirect( "InsuranceAgent", value );
			}
		}

		[DatabaseColumn( "InsurancePhoneNumber", SqlDbType.NVarChar, 25 )]
		public String InsurancePhoneNumber
		{
			get
			{
				return GetColumnString( "InsurancePhoneNumber" );
			}
			set
			{
				SetColumnValueDirect( "InsurancePhoneNumber", value );
			}
		}

		[DatabaseColumn("IsDBE", SqlDbType.Bit, 1, HumanReadableIndex = 50, IsCaptionDynamic = true)]
		public Boolean IsDBE
		{
			get
			{
				return GetColumnBool("IsDBE");
			}
			set
			{
				// Governs whether DBENumber is editable; the MBE, WBE and other certification
				// flags each govern their number column in the same way.
				SetColumnValueDirect("IsDBE", value);
			}
		}

		[DatabaseColumn("DBENumber", SqlDbType.NVarChar, 200, HumanReadableIndex = 51, IsCaptionDynamic = true)]
		public String DBENumber
		{
			get
			{
				return GetColumnString("DBENumber");
			}
			set
			{
				SetColumnValueDirect("DBENumber", value);
			}
		}

		[DatabaseColumn("IsMBE", SqlDbType.Bit, 1, HumanReadableIndex = 52, IsCaptionDynamic = true)]
		public Boolean IsMBE
		{
			get
			{
				return GetColumnBool("IsMBE");
			}
			set
			{
				SetColumnValueDirect("IsMBE", value);
			}
		}

		[DatabaseColumn("MBENumber", SqlDbType.NVarChar, 200, HumanReadableIndex = 53, IsCaptionDynamic = true)]
		public String MBENumber
		{
			get
			{
				return GetColumnString("MBENumber");
			}
			set
			{
				SetColumnValueDirect("MBENumber", value);
			}
		}

		[DatabaseColumn("IsWBE", SqlDbType.Bit, 1, HumanReadableIndex = 54, IsCaptionDynamic = true)]
		public Boolean IsWBE
		{
			get
			{
				return GetColumnBool("IsWBE");
			}
			set
			{
				SetColumnValueDirect("IsWBE", value);
			}
		}

		[DatabaseColumn("WBENumber", SqlDbType.NVarChar, 200, HumanReadableIndex = 55, IsCaptionDynamic = true)]
		public String WBENumber
		{
			get
			{
				return GetColumnString("WBENumber");
			}
			set
			{
				SetColumnValueDirect("WBENumber", value);
			}
		}

		[DatabaseColumn("IsOtherCertification1", SqlDbType.Bit, 1, HumanReadableIndex = 56, IsCaptionDynamic = true)]
		public Boolean IsOtherCertification1
		{
			get
			{
				return GetColumnBool("IsOtherCertification1");
			}
			set
			{
				// Each numbered certification flag pairs only with its own number column, so flag
				// 1 does not unlock number 2.
				SetColumnValueDirect("IsOtherCertification1", value);
			}
		}

		[DatabaseColumn("OtherCertification1Number", SqlDbType.NVarChar, 200, HumanReadableIndex = 57, IsCaptionDynamic = true)]
		public String OtherCertification1Number
		{
			get
			{
				return GetColumnString("OtherCertification1Number");
			}
			set
			{
				SetColumnValueDirect("OtherCertification1Number", value);
			}
		}

		[DatabaseColumn("IsOtherCertification2", SqlDbType.Bit, 1, HumanReadableIndex = 58, IsCaptionDynamic = true)]
		public Boolean IsOtherCertification2
		{
			get
			{
				return GetColumnBool("IsOtherCertification2");
			}
			set
			{
				SetColumnValueDirect("IsOtherCertification2", value);
			}
		}

		[DatabaseColumn("OtherCertification2Number", SqlDbType.NVarChar, 200, HumanReadableIndex = 59, IsCaptionDynamic = true)]
		public String OtherCertification2Number
		{
			get
			{
				return GetColumnString("OtherCertification2Number");
			}
			set
			{
				SetColumnValueDirect("OtherCertification2Number", value);
			}
		}

		[DatabaseColumn("IsOtherCertification3", SqlDbType.Bit, 1, HumanReadableIndex = 60, IsCaptionDynamic = true)]
		public Boolean IsOtherCertification3
		{
			get
			{
				return GetColumnBool("IsOtherCertification3");
			}
			set
			{
				SetColumnValueDirect("IsOtherCertification3", value);
			}
		}

		[DatabaseColumn("OtherCertification3Number", SqlDbType.NVarChar, 200, HumanReadableIndex = 61, IsCaptionDynamic = true)]
		public String OtherCertification3Number
		{
			get
			{
				return GetColumnString("OtherCertification3Number");
			}
			set
			{
				SetColumnValueDirect("OtherCertification3Number", value);
			}
		}

		[DatabaseColumn("IsOtherCertification4", SqlDbType.Bit, 1, HumanReadableIndex = 62, IsCaptionDynamic = true)]
		public Boolean IsOtherCertification4
		{
			get
			{
				return GetColumnBool("IsOtherCertification4");
			}
			set
			{
				SetColumnValueDirect("IsOtherCertification4", value);
			}
		}

		[DatabaseColumn("OtherCertification4Number", SqlDbType.NVarChar, 200, HumanReadableIndex = 63, IsCaptionDynamic = true)]
		public String OtherCertification4Number
		{
			get
			{
				return GetColumnString("OtherCertification4Number");
			}
			set
			{
				SetColumnValueDirect("OtherCertification4Number", value);
			}
		}

		[DatabaseColumn("IsOtherCertification5", SqlDbType.Bit, 1, HumanReadableIndex = 64, IsCaptionDynamic = true)]
		public Boolean IsOtherCertification5
		{
			get
			{
				return GetColumnBool("IsOtherCertification5");
			}
			set
			{
				SetColumnValueDirect("IsOtherCertification5", value);
			}
		}

		[DatabaseColumn("OtherCertification5Number", SqlDbType.NVarChar, 200, HumanReadableIndex = 65, IsCaptionDynamic = true)]
		public String OtherCertification5Number
		{
			get
			{
				return GetColumnString("OtherCertification5Number");
			}
			set
			{
				SetColumnValueDirect("OtherCertification5Number", value);
			}
		}

		[DatabaseColumn("IsOtherCertification6", SqlDbType.Bit, 1, HumanReadableIndex = 66, IsCaptionDynamic = true)]
		public Boolean IsOtherCertification6
		{
			get
			{
				return GetColumnBool("IsOtherCertification6");
			}
			set
			{
				SetColumnValueDirect("IsOtherCertification6", value);
			}
		}

		[DatabaseColumn("OtherCertification6Number", SqlDbType.NVarChar, 200, HumanReadableIndex = 67, IsCaptionDynamic = true)]
		public String OtherCertification6Number
		{
			get
			{
				return GetColumnString("OtherCertification6Number");
			}
			set
			{
				SetColumnValueDirect("OtherCertification6Number", value);
			}
		}

		[DatabaseColumn("IsOtherCertification7", SqlDbType.Bit, 1, HumanReadableIndex = 68, IsCaptionDynamic = true)]
		public Boolean IsOtherCertification7
		{
			get
			{
				return GetColumnBool("IsOtherCertification7");
			}
			set
			{
				SetColumnValueDirect("IsOtherCertification7", value);
			}
		}

		[DatabaseColumn("OtherCertification7Number", SqlDbType.NVarChar, 200, HumanReadableIndex = 69, IsCaptionDynamic = true)]
		public String OtherCertification7Number
		{
			get
			{
				return GetColumnString("OtherCertification7Number");
			}
			set
			{
				SetColumnValueDirect("OtherCertification7Number", value);
			}
		}

		[DatabaseColumn("CertificationComment", SqlDbType.NVarChar, 1000, HumanReadableIndex = 70)]
		public String CertificationComment
		{
			get
			{
				return GetColumnString("CertificationComment");
			}
			set
			{
				// The comment text has no matching flag and is never locked by IsColumnReadOnly.
				SetColumnValueDirect("CertificationComment", value);
			}
		}

		[DatabaseColumn( "Tag1UID", SqlDbType.UniqueIdentifier, 16, HumanReadableIndex = 13, FactoryName = "TalvoNix.JobServices.UserTagFactory", IsDisplayedInLookUpEdit = false)]
		public Guid Tag1UID
		{
			get
			{
				return GetColumnGuid("Tag1UID");
			}
			set
			{
				// The tag UID columns are written through SetSafeDbGuidDirect rather than
				// SetColumnValueDirect.
				SetSafeDbGuidDirect("Tag1UID", value);
			}
		}

		public UserTag Tag1
		{
			get
			{
				// Looked up through UserTagFactory on every read rather than cached on the
				// contact.
				return UserTagFactory.GetFactory().GetUserTag( mJob, Tag1UID );
			}
			set
			{
				// A null tag is stored as Guid.Empty.
				if ( value == null )
				{
					Tag1UID = Guid.Empty;
				}
				else
				{
					// Only the tag's UID is stored, so the tag object is resolved again on the
					// next read.
					Tag1UID = value.UID;
				}
			}
		}

		[DatabaseColumn( "Tag2UID", SqlDbType.UniqueIdentifier, 16, HumanReadableIndex = 14, FactoryName = "TalvoNix.JobServices.UserTagFactory", IsDisplayedInLookUpEdit = false)]
		public Guid Tag2UID
		{
			get
			{
				return GetColumnGuid("Tag2UID");
			}
			set
			{
				SetSafeDbGuidDirect("Tag2UID", value);
			}
		}

		public UserTag Tag2
		{
			get
			{
				return UserTagFactory.GetFactory().GetUserTag( mJob, Tag2UID );
			}
			set
			{
				// Same null-to-Guid.Empty rule as Tag1.
				if ( value == null )
				{
					Tag2UID = Guid.Empty;
				}
				else
				{
					Tag2UID = value.UID;
				}
			}
		}

		[DatabaseColumn( "Tag3UID", SqlDbType.UniqueIdentifier, 16, HumanReadableIndex = 15, FactoryName = "TalvoNix.JobServices.UserTagFactory", IsDisplayedInLookUpEdit = false)]
		public Guid Tag3UID
		{
			get
			{
				return GetColumnGuid("Tag3UID");
			}
			set
			{
				SetSafeDbGuidDirect("Tag3UID", value);
			}
		}

		public UserTag Tag3
		{
			get
			{
				return UserTagFactory.GetFactory().GetUserTag( mJob, Tag3UID );
			}
			set
			{
				// Same null-to-Guid.Empty rule as Tag1.
				if ( value == null )
				{
					Tag3UID = Guid.Empty;
				}
				else
				{
					Tag3UID = value.UID;
				}
			}
		}

		[DatabaseColumn( "Notes", SqlDbType.NVarChar, 2000, HumanReadableIndex = 16, IsExcelLinkingAllowed = false, IsDisplayedInLookUpEdit = false)]
		public String Notes
		{
			get
			{
				return GetColumnString( "Notes" );
			}
			set
			{
				// Stored directly; the column attribute excludes it from Excel linking and from
				// the look-up editor.
				SetColumnValueDirect( "Notes", value );
			}
		}

		[ DatabaseColumn("CurrencyUID", SqlDbType.UniqueIdentifier, 16, FactoryName="TalvoNix.UnitConversionServices.CurrencyFactory",HumanReadableIndex=30, IsNullAllowed = false, EnablingProperty = "IsCurrencyUIDEnabled", IsCurrencyColumn=true)]
		public override Guid CurrencyUID
		{
			get
			{
				return GetColumnGuid("CurrencyUID");
			}
			set
			{
				// Written directly with no conversion of the linked seller settings in this
				// setter.
				SetColumnValueDirect("CurrencyUID", value);
			}
		}

		/// <summary>
		/// This is a display-only column, not stored in the database. It always reads as empty, and
		/// any value assigned to it is ignored.
		/// </summary>
		[DatabaseColumn("FilterByResource", SqlDbType.NVarChar, 50, IsDatabaseColumn = false, IsReadOnly = true, HumanReadableIndex = 99999)]
		public String FilterByResource
		{
			get
			{
				return "";
			}
			set
			{
			}
		}

		[DatabaseColumn("FilterByQuoteGroup", SqlDbType.NVarChar, 50, IsDatabaseColumn = false, IsReadOnly = true, HumanReadableIndex = 99999)]
		public String FilterByQuoteGroup
		{
			get
			{
				// Like FilterByResource, always reads as empty and discards any assigned value.
				return "";
			}
			set
			{
			}
		}

		//******************************************************************************************			
		[DatabaseColumn( "IsActive", SqlDbType.Bit, 1 )]
		public Boolean IsActive
		{
			get
			{
				return GetColumnBool("IsActive");
			}
			set
			{
				// Reactivating sets only the flag; tags, currency and seller settings cleared by
				// deactivation are not restored.
				if ( value )
				{
					// Reactivating does not open a batch, since only one column changes.
					SetColumnValueDirect( "IsActive", true );
				}
				else
				{
					// Deactivation clears the tags, resets the currency to the system base
					// currency and deletes every default seller setting. All of this runs in one
					// batch across both factories.
					using ( BatchHelper helper = new BatchHelper( mJob, mFactory, DefaultSellerSettingFactory.GetFactory() ) )
					{
						SetColumnValueDirect( "IsActive", false );
						Tag1UID = Guid.Empty;
						Tag2UID = Guid.Empty;
						Tag3UID = Guid.Empty;
						// Uses the system base currency, which may differ from the job default
						// currency the job constructor assigns to a new contact.
						CurrencyUID = CurrencyFactory.GetFactory().GetSystemBaseCurrency( mJob ).UID;
						// The copy keeps the loop stable while settings are being deleted from the
						// underlying set.
						ArrayList objects = new ArrayList( DefaultSellerSettings );
						while ( objects.Count > 0 )
						{
							((DefaultSellerSetting)objects[ 0 ]).Delete();
							// Removing from the copy moves the loop forward while each Delete
							// changes the factory's own set.
							objects.RemoveAt( 0 );
						}
					}
				}
			}
		}

		[DatabaseColumn("DoNotUse", SqlDbType.Bit, 1, HumanReadableIndex = 31)]
		public Boolean DoNotUse
		{
			get
			{
				return GetColumnBool( "DoNotUse" );
			}
			set
			{
				// Stored independently of IsActive; setting it clears nothing and deletes nothing.
				SetColumnValueDirect( "DoNotUse", value );
			}
		}

		//******************************************************************************************				
		public String GetFullName( Boolean firstThenLast )
		{
			// Uses the currently stored first and last names, read through their getters.
			return GetFullName( FirstName, LastName, firstThenLast );
		}

		//******************************************************************************************						
		public String GetContactDescriptor( Boolean firstThenLast )
		{
			// Built from the current stored values, so it matches what the setters write when true
			// is passed.
			return GetContactDescriptor( CompanyName, FirstName, LastName, firstThenLast );
		}

		//******************************************************************************************						
		public static String GetFullName( String firstName, String lastName, Boolean firstThenLast )
		{
			StringBuilder nameIn = new StringBuilder();
			
			if ( firstName == null )
			{
				// With no first name the last name is used alone; if both are null, nothing is
				// appended and the result is the empty string.
				nameIn.Append( lastName );
			}
			else if ( lastName == null )
			{
				// With no last name the first name is used alone, whatever the order flag says.
				nameIn.Append( firstName );
			}
			else if ( firstThenLast ) 
			{
				// Jane and Lee give Jane Lee; the space is added even when one part is an empty
				// string, so an empty first name gives a leading space before Lee.
				nameIn.AppendFormat( "{0} {1}", firstName, lastName );
			}
			else if ( firstName == String.Empty || lastName == String.Empty ) 
			{
				// In last-first order an empty part drops the comma, so Lee with an empty first
				// name gives just Lee.
				nameIn.Append( lastName ).Append( firstName );
			}
			else
			{
				// Jane and Lee in last-first order give Lee, Jane.
				nameIn.AppendFormat( "{0}, {1}", lastName, firstName );
			}

			return nameIn.ToString();
		}

		//******************************************************************************************						
		public static String GetContactDescriptor( String companyName, String firstName, String lastName, Boolean firstThenLast )
		{
			// The company name does not affect the person-name part, which follows the same null
			// and empty rules as GetFullName.
			String fullname = GetFullName( firstName, lastName, firstThenLast );
			String contactDescriptor = null;

			// The descriptor falls back to the company name alone when no person name is present,
			// so "Acme" with no names gives "Acme", while "Acme" with Jane Lee gives "Acme -- Lee,
			// Jane" in last-first order.
			if ( fullname == null || fullname.Trim() == String.Empty )
			{
				// A name made only of spaces also counts as absent, because the check trims before
				// comparing.
				contactDescriptor = companyName;
			}
			else
			{
				// The company name is inserted even when it is null or empty, in which case the
				// text starts with the separator.
				contactDescriptor = String.Format( "{0} -- {1}", companyName, fullname );
			}

			return contactDescriptor;
		}

		//******************************************************************************************								
		public override string ToString()
		{
			// The stored descriptor is returned as is and is not rebuilt from the name fields
			// here.
			return this.ContactDescriptor;
		}


		//********************************************************************************************
		//********************************************************************************************
		public override String UniqueDescriptor
		{
			// Reads the stored CompanyName through its getter, with no fallback when it is empty.
			get
			{
				// The company name is the unique descriptor, so two contacts at one company share
				// it.
				return this.CompanyName;
			}
		}

        //********************************************************************
        //********************************************************************
        public override bool IsColumnReadOnly( String columnName, InputSource inputSource )
        {
            // The base result is computed first and only ever tightened below.
            bool isColumnReadOnly = base.IsColumnReadOnly( columnName, inputSource );

            // The base read-only result is never loosened. Detail fields become read-only while
            // their matching flag is off; for example, BondRate stays read-only until IsBonded is
            // true.
            if ( !isColumnReadOnly )
            {
                // An unknown column name matches no branch and keeps the base result.
                if ( columnName == "BondAgent" ||
                        columnName == "BondCompany" ||
                        columnName == "BondPhoneNumber" ||
                        columnName == "BondRate" )
                {
                    // With IsBonded false and a base result of editable, all four bond columns
                    // report read-only.
                    isColumnReadOnly = !this.IsBonded;
                }
                else if ( columnName == "DBENumber" )
                {
                    // For example, DBENumber is editable only when the base allows it and IsDBE is
                    // true.
                    isColumnReadOnly = !this.IsDBE;
                }
                else if ( columnName == "InsuranceAgent" ||
                        columnName == "InsuranceCompany" ||
                        columnName == "InsurancePhoneNumber" )
                {
                    // The three insurance columns share the one IsInsured flag.
                    isColumnReadOnly = !this.IsInsured;
                }
                else if ( columnName == "LicenseClass" ||
                        columnName == "LicenseID" ||
                        columnName == "Licensor" )
                {
                    // The three license columns share the one IsLicensed flag.
                    isColumnReadOnly = !this.IsLicensed;
                }
                else if ( columnName == "MBENumber" )
                {
                    isColumnReadOnly = !this.IsMBE;
                }
                else if ( columnName == "OtherCertification1Number" )
                {
                    isColumnReadOnly = !this.IsOtherCertification1;
                }
                else if ( columnName == "OtherCertification2Number" )
                {
                    isColumnReadOnly = !this.IsOtherCertification2;
                }
                else if ( columnName == "OtherCertification3Number" )
                {
                    isColumnReadOnly = !this.IsOtherCertification3;
                }
                else if ( columnName == "OtherCertification4Number" )
                {
                    isColumnReadOnly = !this.IsOtherCertification4;
                }
                else if ( columnName == "OtherCertification5Number" )
                {
                    isColumnReadOnly = !this.IsOtherCertification5;
                }
                else if ( columnName == "OtherCertification6Number" )
                {
                    isColumnReadOnly = !this.IsOtherCertification6;
                }
                else if ( columnName == "OtherCertification7Number" )
                {
                    // Each of the seven other-certification number columns follows only its own
                    // numbered flag.
                    isColumnReadOnly = !this.IsOtherCertification7;
                }
                else if ( columnName == "WBENumber" )
                {
                    isColumnReadOnly = !this.IsWBE;
                }
            }

            // True when the base locked the column or when its governing flag is currently off.
            return isColumnReadOnly;
        }
    }
}
