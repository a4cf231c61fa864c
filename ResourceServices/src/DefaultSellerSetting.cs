/*
 * Holds one seller setting per contact. Each setting ties a Contact to either a Resource or a
 * quote group, and carries a default quoted price type, a seller list price, an adjustment percent
 * and product reference fields. The related objects are cached in fields and reloaded when their
 * stored UID no longer matches. Several read-only columns pass values through from the Resource or
 * the Contact. Which quoted price type is allowed depends on the target: a Resource allows only
 * seller list price, and a quote group allows only default-to-zero.
 * EnforceValidDefaultQuotedPriceType applies this rule in the constructors and after a target
 * setter writes a value. PreProcessDataColumnEvent rejects disallowed types and duplicate targets.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Windows.Forms;

using TalvoNix;
using TalvoNix.ResourceServices.GUI;
using TalvoNix.DataAccess;
using TalvoNix.JobServices;
using TalvoNix.UtilityServices;
using TalvoNix.UserInterface;

namespace TalvoNix.ResourceServices
{
    [Serializable]
    public class DefaultSellerSetting : BusinessObject
    {
        protected internal DefaultSellerSetting()
        {
        }

        /// <summary>
        /// The contact must not be null, because its UID is read directly. With a null resource
        /// only the contact is set, and Validate later reports the missing target.
        /// </summary>
        protected internal DefaultSellerSetting(Job job, Contact contact, Resource resource,
            DefaultSellerSettingFactory factory)
            : base(job, factory)
        {
            SetColumnValueDirect("ContactUID", contact.UID);
            if (resource != null)
            {
                SetColumnValueDirect("ResourceUID", resource.UID);
                EnforceValidDefaultQuotedPriceType();
            }
        }

        /// <summary>
        /// When a quote group is given, EnforceValidDefaultQuotedPriceType selects the
        /// default-to-zero type.
        /// </summary>
        protected internal DefaultSellerSetting(Job job, Contact contact, QuoteGroupTag quoteGroup,
            DefaultSellerSettingFactory factory)
            : base(job, factory)
        {
            SetColumnValueDirect("ContactUID", contact.UID);
            if (quoteGroup != null)
            {
                SetColumnValueDirect("QuoteGroupUID", quoteGroup.UID);
                EnforceValidDefaultQuotedPriceType();
            }
        }

        protected internal DefaultSellerSetting(Job job, object[] columnValues, DefaultSellerSettingFactory factory)
            : base(job, columnValues, factory)
        {
            // On load, a stored type that does not fit the row's target is replaced with the first
            // valid one. A row with neither target keeps its stored type.
            EnforceValidDefaultQuotedPriceType();
        }

        protected override void Dispose()
        {
            // Drops the cached related objects before the base class disposes.
            mContact = null;
            mResource = null;
            mQuoteGroup = null;
            mDefaultQuotedPriceType = null;

            base.Dispose();
        }

        protected override void SetDefaultValues()
        {
            // Base defaults and the contact assignment run inside one batch. The contact is taken
            // from the first default parent, and the cast assumes that parent is a Contact.
            mFactory.BeginBatchOperation(mJob);
            base.SetDefaultValues();

            if (mFactory.DefaultParentBusinessObjects != null && mFactory.DefaultParentBusinessObjects.Count > 0)
            {
                SetColumnValueDirect("ContactUID", ((Contact)mFactory.DefaultParentBusinessObjects[0]).UID);
            }
            mFactory.EndBatchOperation(mJob);
        }

        public override Type GetRecordDialogType()
        {
            return typeof(DefaultSellerSettingRecordDialog);
        }

        public override bool IsColumnReadOnly(string columnName, InputSource inputSource)
        {
            bool isReadOnly = base.IsColumnReadOnly(columnName, inputSource);
            // Only adds restrictions; a column the base class marks read-only is never made
            // editable here.
            if (isReadOnly == false)
            {
                if (columnName == "DefaultQuotedPriceTypeUID")
                {
                    // this is settable via the DefaultQuotedPriceType property only
                    isReadOnly = true;
                }
                else if (columnName == "ResourceUID" || columnName == "QuoteGroupUID")
                {
                    // can only be set when the item has neither resource or quote group (indicating a new record)
                    isReadOnly = !(Resource == null && QuoteGroup == null);
                }
                else if (columnName == "SellerListPrice")
                {
                    // Seller List Price is locked until a Resource is specified
                    isReadOnly = Resource == null;
                }
            }
            return isReadOnly;
        }

        protected override object GetDisplayColumnValueEx(ColumnInfo info, string columnName)
        {
            if (columnName == "SellerListPrice")
            {
                // Shows no list price until a Resource is chosen.
                if (Resource == null)
                {
                    return null;
                }
            }

            if (columnName == "QuoteGroupUID")
            {
                // With a Resource set, the quote group shown is the resource's own QuoteGroupUID
                // value, not this row's stored column.
                if (Resource != null)
                {
                    return Resource.GetDisplayColumnValue(columnName);
                }
            }

            return base.GetDisplayColumnValueEx(info, columnName);
        }

        public override Filter GetValidChoicesFilter(ColumnInfo columnInfo)
        {
            Filter filter = null;
            // The type choices are the valid types OR-ed by Description. With a Resource, this
            // gives one condition for "Use Seller List Price". With no target, it gives a Filter
            // with no conditions and the base filter is not used.
            if (columnInfo.mColumnName == "DefaultQuotedPriceTypeUID")
            {
                // populate this with valid choices
                DefaultQuotedPriceType[] types = GetValidQuotedPriceTypes();
                filter = new Filter();
                foreach (DefaultQuotedPriceType type in types)
                {
                    filter.AddCondition("Description", Condition.OperatorType.Equal, Condition.BooleanType.Or,
                        type.Description);
                }
            }
            else
            {
                filter = base.GetValidChoicesFilter(columnInfo);
            }

            return filter;
        }

		public override BusinessObject DefaultCurrencyProvider
		{
			get
			{
				// Currency follows the Contact, in line with CurrencyUID.
				return Contact;
			}
		}

		private DefaultQuotedPriceType[] GetValidQuotedPriceTypes()
        {
            DefaultQuotedPriceTypeFactory factoryDispenser = DefaultQuotedPriceTypeFactory.GetFactory();
            // Resource is checked first, so if both targets are set, the resource rule wins.
            if (Resource != null)
            {
                return new DefaultQuotedPriceType[1] {factoryDispenser.GetSellerListPriceType(mJob)};
            }
            else if (QuoteGroup != null)
            {
                return new DefaultQuotedPriceType[1] {factoryDispenser.GetDefaultToZeroType(mJob)};
            }

            // An empty array means no target is set; callers then skip enforcement and type
            // checks.
            return new DefaultQuotedPriceType[0];
        }

        private void EnforceValidDefaultQuotedPriceType()
        {
            DefaultQuotedPriceType[] types = GetValidQuotedPriceTypes();
            // The type is replaced only when it is unset or not in the valid list, using
            // Array.IndexOf with the type's Equals. For example, a Resource row holding "Default
            // to Zero" is switched to "Use Seller List Price" through the property setter, which
            // rewrites DefaultQuotedPriceTypeUID.
            if (types.Length > 0)
            {
                if (DefaultQuotedPriceType == null || Array.IndexOf(types, DefaultQuotedPriceType) < 0)
                {
                    // choose the first item
                    DefaultQuotedPriceType = types[0];
                }
            }
        }

        public override BusinessObject CloneTo(Job job, bool isMove, out bool cloned, string parentColumnName,
            BusinessObject newParent)
        {
            DefaultSellerSetting setting = (DefaultSellerSetting)base.CloneTo(job, isMove, out cloned,
                parentColumnName, newParent);

            // clear the out of date column values
            setting.mContact = null;
            setting.mResource = null;
            setting.mQuoteGroup = null;

            return setting;
        }

        public BusinessObject GetLikeItem(Job job)
        {
            BusinessObject setting = null;
            // Returns the target's like instance in the other job, not a setting. It returns null
            // when the job is the same or no target is set.
            if (job != mJob)
            {
                if (Resource != null)
                {
                    setting = Resource.GetLikeInstance(job, null);
                }
                else if (QuoteGroup != null)
                {
                    setting = QuoteGroup.GetLikeInstance(job, null);
                }
            }

            return setting;
        }

        #region BusinessObject overrides

        public override bool IsValidated
        {
            get
            {
                return mIsValidated;
            }
        }

        public override void Validate(ValidationResult result)
        {
            base.Validate(result);

            // Both target columns get the same required error, so the message shows on whichever
            // one the user looks at.
            if (Resource == null && QuoteGroup == null)
            {
                result.AddError("ResourceUID", GetHumanReadableName("ResourceUID"),
                    String.Format(UIContent.ValidateRequired, GetHumanReadableName("ResourceUID")));
                result.AddError("QuoteGroupUID", GetHumanReadableName("QuoteGroupUID"),
                    String.Format(UIContent.ValidateRequired, GetHumanReadableName("QuoteGroupUID")));
            }
        }

        public override bool PreProcessDataColumnEvent(string columnName, InputSource inputSource,
            ref object proposedValue, ref ValidationResult validationResult)
        {
            // ensure that the default quoted price type is valid for the current selection
            if (columnName == "DefaultQuotedPriceTypeUID" && proposedValue is Guid)
            {
                // Only Guid proposals are checked, by comparing UIDs against the valid types. With
                // no target the list is empty and any Guid is accepted.
                DefaultQuotedPriceType[] types = GetValidQuotedPriceTypes();
                if (types.Length > 0)
                {
                    bool isValid = false;
                    for (int i = 0; isValid == false && i < types.Length; ++i)
                    {
                        if (types[i].UID.Equals(proposedValue))
                        {
                            isValid = true;
                        }
                    }
                    if (!isValid)
                    {
                        validationResult.AddError(columnName, GetHumanReadableName(columnName),
                            UIContent.ValidateInvalidValue);
                        return false;
                    }
                }
            }
            else if (columnName == "ResourceUID" || columnName == "QuoteGroupUID")
            {
                // Rejects the proposal if the factory already has a setting for this contact with
                // the proposed UID. The message names "Resource" or "Quote Group" according to the
                // column.
                if ((proposedValue is Guid) && Contact != null)
                {
                    // validate that the proposed resource doesn't already have a setting for this contact
                    DefaultSellerSetting setting = ((DefaultSellerSettingFactory)mFactory).GetDefaultSellerSetting(
                        mJob, Contact, (Guid)proposedValue);
                    if (setting != null)
                    {
                        validationResult.AddError(columnName, GetHumanReadableName(columnName),
                            String.Format(UIContent.DefaultSellerSettingsItemExists,
                                (columnName == "ResourceUID") ? "Resource" : "Quote Group"));
                        return false;
                    }
                }
            }

            // proceed with default processing
            return base.PreProcessDataColumnEvent(columnName, inputSource, ref proposedValue, ref validationResult);
        }

        #endregion

        #region Data columns

        /// <summary>
        /// The cache is cleared by the ContactUID setter and checked by UID in the Contact getter.
        /// </summary>
        private Contact mContact = null;
        [DatabaseColumn("ContactUID", SqlDbType.UniqueIdentifier, 16,
            FactoryName = "TalvoNix.ResourceServices.ContactFactory",
            IsNullAllowed = false, IsMainRelation = true)]
        public Guid ContactUID
        {
            get
            {
                return GetColumnGuid("ContactUID");
            }
            set
            {
                mContact = null;
                SetColumnValueDirect("ContactUID", ConvertGuid(value));
            }
        }

        public Contact Contact
        {
            get
            {
                // Reloads when nothing is cached or the cached UID differs from the stored one. An
                // empty UID skips the lookup.
                if (mContact == null || !mContact.UID.Equals(ContactUID))
                {
                    if (!ContactUID.Equals(Guid.Empty))
                    {
                        mContact = ContactFactory.GetFactory().GetContact(mJob, ContactUID);
                    }
                }
                return mContact;
            }
        }

        private QuoteGroupTag mQuoteGroup = null;
        [DatabaseColumn("QuoteGroupUID", SqlDbType.UniqueIdentifier, 16, HumanReadableIndex = 0,
            IsDisplayField = true, Fixed = FixedColumn.Row,
            FactoryName = "TalvoNix.JobServices.QuoteGroupTagFactory",
            PickRegisterImageName = "FoundationSetupData.svg",
            IsPickSettingColumnValue = true)]
        public Guid QuoteGroupUID
        {
            get
            {
                return GetColumnGuid("QuoteGroupUID");
            }
            set
            {
                mQuoteGroup = null;
                // The column write and any type change happen in one batch. Enforcement runs only
                // when SetColumnValueDirect returns true.
                mFactory.BeginBatchOperation(mJob);
                if (SetColumnValueDirect("QuoteGroupUID", ConvertGuid(value)))
                {
                    EnforceValidDefaultQuotedPriceType();
                }
                mFactory.EndBatchOperation(mJob);
            }
        }

        public QuoteGroupTag QuoteGroup
        {
            get
            {
                if (mQuoteGroup == null || !mQuoteGroup.UID.Equals(QuoteGroupUID))
                {
                    if (!QuoteGroupUID.Equals(Guid.Empty))
                    {
                        mQuoteGroup = QuoteGroupTagFactory.GetFactory().GetQuoteGroupTag(mJob, QuoteGroupUID);
                    }
                }
                return mQuoteGroup;
            }
        }

        private Resource mResource = null;
        [DatabaseColumn("ResourceUID", SqlDbType.UniqueIdentifier, 16, HumanReadableIndex = 1,
            Fixed = FixedColumn.Row,
            FactoryName = "TalvoNix.ResourceServices.ResourceFactory",
            PickRegisterImageName = "Resources.svg",
            IsPickSettingColumnValue = true)]
        public Guid ResourceUID
        {
            get
            {
                return GetColumnGuid("ResourceUID");
            }
            set
            {
                // Setting the resource clears both the resource and quote-group caches before the
                // write.
                mResource = null;
                mQuoteGroup = null;
                mFactory.BeginBatchOperation(mJob);
                if (SetColumnValueDirect("ResourceUID", ConvertGuid(value)))
                {
                    EnforceValidDefaultQuotedPriceType();
                }
                mFactory.EndBatchOperation(mJob);
            }
        }

        public Resource Resource
        {
            get
            {
                if (mResource == null || !mResource.UID.Equals(ResourceUID))
                {
                    if (!ResourceUID.Equals(Guid.Empty))
                    {
                        mResource = ResourceFactory.GetFactory().GetResource(mJob, ResourceUID);
                    }
                }
                return mResource;
            }
        }

        [DatabaseColumn("ResourceDescription", SqlDbType.NVarChar, 1000, HumanReadableIndex = 2,
            Fixed = FixedColumn.Row, IsDatabaseColumn = false, IsReadOnly = true,
            UseMemoEditor = false)]
        public string ResourceDescription
        {
            get
            {
                // This and the following pass-through columns return null or Guid.Empty when there
                // is no Resource.
                if (Resource == null)
                {
                    return null;
                }
                return Resource.Description;
            }
        }
        [DatabaseColumn("UnitOfMeasureUID", SqlDbType.UniqueIdentifier, 16, HumanReadableIndex = 3,
            FactoryName = "TalvoNix.UnitConversionServices.UnitOfMeasureFactory",
            IsDatabaseColumn = false, IsReadOnly = true, IsUnitOfMeasureColumn = true)]
        public override Guid UnitOfMeasureUID
        {
            get
            {
                if (Resource == null)
                {
                    return Guid.Empty;
                }
                return Resource.UnitOfMeasureUID;
            }
        }

        [DatabaseColumn("AlternateUnitOfMeasureUID", SqlDbType.UniqueIdentifier, 16,
            FactoryName = "TalvoNix.UnitConversionServices.UnitOfMeasureFactory",
            IsDatabaseColumn = false)]
        public override Guid AlternateUnitOfMeasureUID
        {
            get
            {
                if (Resource == null)
                {
                    return Guid.Empty;
                }
                return Resource.AlternateUnitOfMeasureUID;
            }
        }

        private DefaultQuotedPriceType mDefaultQuotedPriceType = null;
        [DatabaseColumn("DefaultQuotedPriceTypeUID", SqlDbType.UniqueIdentifier, 16, HumanReadableIndex = 4,
            FactoryName = "TalvoNix.ResourceServices.DefaultQuotedPriceTypeFactory")]
        public Guid DefaultQuotedPriceTypeUID
        {
            get
            {
                return GetColumnGuid("DefaultQuotedPriceTypeUID");
            }
            set
            {
                mDefaultQuotedPriceType = null;
                SetColumnValueDirect("DefaultQuotedPriceTypeUID", ConvertGuid(value));
            }
        }

        public DefaultQuotedPriceType DefaultQuotedPriceType
        {
            get
            {
                if (mDefaultQuotedPriceType == null || !mDefaultQuotedPriceType.UID.Equals(DefaultQuotedPriceTypeUID))
                {
                    if (!DefaultQuotedPriceTypeUID.Equals(Guid.Empty))
                    {
                        mDefaultQuotedPriceType = DefaultQuotedPriceTypeFactory.GetFactory().GetDefaultQuotedPriceType(mJob,
                            DefaultQuotedPriceTypeUID);
                    }
                }
                return mDefaultQuotedPriceType;
            }
            set
            {
                // A null value writes Guid.Empty. This setter is the route left open for the type,
                // since IsColumnReadOnly locks its UID column against direct input.
                mDefaultQuotedPriceType = null;
                if (value != null)
                {
                    DefaultQuotedPriceTypeUID = value.UID;
                }
                else
                {
                    DefaultQuotedPriceTypeUID = Guid.Empty;
                }
            }
        }

        /// <summary>
        /// Stored as a per-unit currency value, and editable only once a Resource is set.
        /// </summary>
        [DatabaseColumn("SellerListPrice", SqlDbType.Float, 8, HumanReadableIndex = 5,
            FieldFormat = FieldFormat.Currency)]
        [ViewDependentColumn("SellerListPrice", ViewDependency.Currency, IsUnitValue=true)]
        public UnitQuantity SellerListPrice
        {
            get
            {
                return GetColumnUnitQuantity("SellerListPrice");
            }
            set
            {
                SetColumnValueDirect("SellerListPrice", value);
            }
        }

        [DatabaseColumn("CurrencyUID", SqlDbType.UniqueIdentifier, 16, IsDatabaseColumn = false,
            FactoryName = "TalvoNix.UnitConversionServices.CurrencyFactory",
            HumanReadableIndex = 5.01f, IsNullAllowed = false,
            EnablingProperty = "IsCurrencyUIDEnabled", IsCurrencyColumn = true, IsReadOnly = true)]
        public override Guid CurrencyUID
        {
            get
            {
                // Uses the Contact's currency, or Guid.Empty when there is no contact.
                if( Contact == null )
                {
                    return Guid.Empty;
                }
                return Contact.CurrencyUID;
            }
        }

        [DatabaseColumn("SellerAdjustmentPercent", SqlDbType.Float, 8, HumanReadableIndex = 6,
            DecimalPrecision = DecimalPrecision.Percentage, FieldFormat = FieldFormat.Percent)]
        public double SellerAdjustmentPercent
        {
            get
            {
                return GetColumnDouble("SellerAdjustmentPercent");
            }
            set
            {
                SetColumnValueDirect("SellerAdjustmentPercent", value);
            }
        }

        [DatabaseColumn("SellerProductReference", SqlDbType.NVarChar, 100, HumanReadableIndex = 7)]
        public string SellerProductReference
        {
            get
            {
                return GetColumnString("SellerProductReference");
            }
            set
            {
                SetColumnValueDirect("SellerProductReference", value);
            }
        }

        [DatabaseColumn("SellerProductDescription", SqlDbType.NVarChar, 100, HumanReadableIndex = 8)]
        public string SellerProductDescription
        {
            get
            {
                return GetColumnString("SellerProductDescription");
            }
            set
            {
                SetColumnValueDirect("SellerProductDescription", value);
            }
        }

        // pass-thru columns for convenience so the user doesn't have to keep
        // jumping back to the default resource settings for related info
        [DatabaseColumn("ResourceFileUID", SqlDbType.UniqueIdentifier, 16, HumanReadableIndex = 9,
            FactoryName = "TalvoNix.ResourceServices.ResourceFileFactory",
            IsDatabaseColumn = false, IsReadOnly = true)]
        public Guid ResourceFileUID
        {
            get
            {
                if (Resource == null)
                {
                    return Guid.Empty;
                }
                return Resource.ResourceFileUID;
            }
        }

        [DatabaseColumn("GeographicAreaUID", SqlDbType.UniqueIdentifier, 16, HumanReadableIndex = 10,
            FactoryName = "TalvoNix.ResourceServices.GeographicAreaFactory",
            IsDatabaseColumn = false, IsReadOnly = true)]
        public Guid GeographicAreaUID
        {
            get
            {
                if (Resource == null)
                {
                    return Guid.Empty;
                }
                return Resource.GeographicAreaUID;
            }
        }

        [DatabaseColumn("OrganizationalCategoryUID", SqlDbType.UniqueIdentifier, 16, HumanReadableIndex = 11,
            FactoryName = "TalvoNix.ResourceServices.OrganizationalCategoryFactory",
            IsDatabaseColumn = false, IsReadOnly = true)]
        public Guid OrganizationalCategoryUID
        {
            get
            {
                if (Resource == null)
                {
                    return Guid.Empty;
                }
                return Resource.OrganizationalCategoryUID;
            }
        }

        [DatabaseColumn("WageZoneUID", SqlDbType.UniqueIdentifier, 16, HumanReadableIndex = 12,
            FactoryName = "TalvoNix.ResourceServices.WageZoneFactory",
            IsDatabaseColumn = false, IsReadOnly = true)]
        public Guid WageZoneUID
        {
            get
            {
                if (Resource == null)
                {
                    return Guid.Empty;
                }
                return Resource.WageZoneUID;
            }
        }

        [DatabaseColumn("Tag1UID", SqlDbType.UniqueIdentifier, 16, HumanReadableIndex = 13,
            FactoryName = "TalvoNix.JobServices.UserTagFactory",
            IsDatabaseColumn = false, IsReadOnly = true)]
        public Guid Tag1UID
        {
            get
            {
                if (Resource == null)
                {
                    return Guid.Empty;
                }
                return Resource.Tag1UID;
            }
        }

        [DatabaseColumn("Tag2UID", SqlDbType.UniqueIdentifier, 16, HumanReadableIndex = 14,
            FactoryName = "TalvoNix.JobServices.UserTagFactory",
            IsDatabaseColumn = false, IsReadOnly = true)]
        public Guid Tag2UID
        {
            get
            {
                if (Resource == null)
                {
                    return Guid.Empty;
                }
                return Resource.Tag2UID;
            }
        }

        [DatabaseColumn("Tag3UID", SqlDbType.UniqueIdentifier, 16, HumanReadableIndex = 15,
            FactoryName = "TalvoNix.JobServices.UserTagFactory",
            IsDatabaseColumn = false, IsReadOnly = true)]
        public Guid Tag3UID
        {
            get
            {
                if (Resource == null)
                {
                    return Guid.Empty;
                }
                return Resource.Tag3UID;
            }
        }

        #endregion

        public override string ToString()
        {
            // Produces "<name> for <resource>", then "<name> for Quote Group '<group>'", otherwise
            // just the readable name.
            if (Resource != null)
            {
                return String.Format("{0} for {1}", ReadableName, Resource);
            }
            else if (QuoteGroup != null)
            {
                return String.Format("{0} for Quote Group '{1}'", ReadableName, QuoteGroup);
            }
            return ReadableName;
        }
    }
}
