/*
 * Supplies the one shared factory for quoted-price-type records, which are identified by their
 * Description. Initialize binds the shared instance to its prototype and table, and maps each of
 * the four fixed descriptions to localized display text. Lookups by description or UID go through
 * the base factory. The four named getters resolve the fixed descriptions. When older data is
 * upgraded, any fixed record missing from the table is added with a new UID.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Windows.Forms;

using TalvoNix;
using TalvoNix.DataAccess;
using TalvoNix.JobServices;
using TalvoNix.UtilityServices;
using TalvoNix.UtilityServices.Configuration;
using TalvoNix.UserInterface;
using TalvoNix.ResourceServices.GUI;

namespace TalvoNix.ResourceServices
{
    public class DefaultQuotedPriceTypeFactory : BareDescriptionFactory, IMergeableFactory, IStaticFactory,
        IBareBonesFactory, ILockedFactory
    {
        /// <summary>
        /// These four strings are the stored Description keys of the fixed records. Initialize
        /// repeats them as literals rather than using the constants, so a rename has to be made in
        /// both places.
        /// </summary>
        private const string CHARGERATE = "Use Charge Rate";
        private const string SELLERLISTPRICE = "Use Seller List Price";
        private const string PLUGVALUE = "Use Plug Value";
        private const string DEFAULTZERO = "Default to Zero";

        public static void Initialize()
        {
            // Binds the shared instance to a DefaultQuotedPriceType prototype and the
            // "DefaultQuotedPriceTypes" table.
            mInstance.Init(new DefaultQuotedPriceType(), "DefaultQuotedPriceTypes");

            // The array alternates stored description and localized text. The stored Description
            // stays the fixed key while the interface shows the translated text.
            mInstance.AddLocalizedColumnValues("Description",
                new string[]
                {
                    "Use Charge Rate", UIContent.DefaultQuotedPriceTypeUseChargeRate,
                    "Use Seller List Price", UIContent.DefaultQuotedPriceTypeUseSellerListPrice,
                    "Use Plug Value", UIContent.DefaultQuotedPriceTypeUsePlugValue,
                    "Default to Zero", UIContent.DefaultQuotedPriceTypeDefaultToZero
                });
        }

        /// <summary>
        /// The constructor is private, so mInstance, reached through GetFactory, is the only
        /// instance.
        /// </summary>
        private DefaultQuotedPriceTypeFactory()
        {
        }

        public static DefaultQuotedPriceTypeFactory GetFactory()
        {
            return mInstance;
        }

        protected override BusinessObject CreateDefaultBusinessObject(Job job)
        {
            // A default record is created with an empty description.
            return CreateDefaultQuotedPriceType(job, String.Empty);
        }

        public DefaultQuotedPriceType CreateDefaultQuotedPriceType(Job job, string description)
        {
            CreateCommand command = new CreateCommand(job, description);
            // The same description feeds both the create command, which builds the object, and the
            // GetCommand handed to the base CreateBusinessObject.
            return (DefaultQuotedPriceType)CreateBusinessObject(job, command, new GetCommand(description));
        }

        public DefaultQuotedPriceType GetDefaultQuotedPriceType(Job job, string description)
        {
            return (DefaultQuotedPriceType)GetBusinessObject(job, "Description", description);
        }

        public DefaultQuotedPriceType GetDefaultQuotedPriceType(Job job, Guid UID)
        {
            return (DefaultQuotedPriceType)GetBusinessObject(job, UID);
        }

        protected override BusinessObject CreateExistingBusinessObject(Job job, object[] columnValues)
        {
            return new DefaultQuotedPriceType(job, columnValues, this);
        }

        public DefaultQuotedPriceType GetChargeRateType(Job job)
        {
            return GetDefaultQuotedPriceType(job, CHARGERATE);
        }

        public DefaultQuotedPriceType GetSellerListPriceType(Job job)
        {
            return GetDefaultQuotedPriceType(job, SELLERLISTPRICE);
        }

        public DefaultQuotedPriceType GetPlugValueType(Job job)
        {
            return GetDefaultQuotedPriceType(job, PLUGVALUE);
        }

        public DefaultQuotedPriceType GetDefaultToZeroType(Job job)
        {
            return GetDefaultQuotedPriceType(job, DEFAULTZERO);
        }

        protected override void UpgradeData(Job job, string originalVersionNumber, bool isInternalRelease,
            DataTable table)
        {
            // Only data saved by a version older than "2005.2" gets the fixed records added; newer
            // data is left untouched.
            if (BidBuildVersion.IsVersionOlder(originalVersionNumber, "2005.2"))
            {
                // create all of the records
                CreateMissingDataRow(table, CHARGERATE);
                // Each call checks for an existing row first, so running the upgrade on a table
                // that already has some of the records adds no duplicates.
                CreateMissingDataRow(table, SELLERLISTPRICE);
                CreateMissingDataRow(table, PLUGVALUE);
                CreateMissingDataRow(table, DEFAULTZERO);
            }
        }

        private void CreateMissingDataRow(DataTable table, string description)
        {
            // A match count of zero means the record is absent. For example, if "Use Plug Value"
            // is missing, one row with a fresh GUID and that description is added; if it is
            // present, nothing happens.
            if (table.Select("Description=" + DataAccessManager.PrepForSql(description)).Length == 0)
            {
                // there are no rows in this table for this description, create it
                DataRow row = table.NewRow();

                // create the unique key for the row
                row["UID"] = Guid.NewGuid();

                // assign the description
                row["Description"] = description;

                // now add the row to the table
                table.Rows.Add(row);
            }
        }

        /// <summary>
        /// Created in the static field initializer, so GetFactory returns this object even before
        /// Initialize has configured it.
        /// </summary>
        private static readonly DefaultQuotedPriceTypeFactory mInstance = new DefaultQuotedPriceTypeFactory();

        private class CreateCommand : BareDescriptionFactory.CreateCommand
        {
            public CreateCommand(Job job, string description)
                : base(job, description)
            {
            }

            public override BusinessObject NewBusinessObject(BusinessObjectFactory factory)
            {
                // The base factory calls this to build the object; the cast assumes the factory
                // passed in is this one.
                return new DefaultQuotedPriceType(GetJob(), GetDescription(), (DefaultQuotedPriceTypeFactory)factory);
            }
        }
    }
}
