/*
 * Defines a geographic area as a plain description record, together with a singleton factory that
 * creates areas and finds them by description or by UID. Creation pairs a local create command
 * with the description-based get command from BareDescriptionFactory. Rows read from storage go
 * through the loading constructor.
 */
using System;
using System.Data.SqlTypes;

using TalvoNix.UtilityServices;
using TalvoNix.UtilityServices.Configuration;
using TalvoNix.UnitConversionServices;
using TalvoNix.UserInterface;
using TalvoNix.CommonStrings;
using TalvoNix.JobServices;
using TalvoNix.DataAccess;
using TalvoNix.ResourceServices.GUI;


namespace TalvoNix.ResourceServices
{
    [Serializable]
    public class GeographicArea : BareDescription
    {
        #region Ctors

        protected internal GeographicArea()
        {
        }

        protected internal GeographicArea(Job job, string description, GeographicAreaFactory factory)
            : base(job, description, factory)
        {
        }

        protected internal GeographicArea(Job job, object[] columnValues, GeographicAreaFactory factory)
            : base(job, columnValues, factory)
        {
        }
        #endregion // Ctors


        /// <summary>
        /// Matches an area in the given job by its description.
        /// </summary>
        public override BusinessObject GetLikeInstance(Job job, BusinessObject parent)
        {
            return ((GeographicAreaFactory)mFactory).GetGeographicArea(job, Description);
        }

        /// <summary>
        /// Geographic areas are edited in GeographicAreaRecordDialog.
        /// </summary>
        public override Type GetRecordDialogType()
        {
            return typeof(GeographicAreaRecordDialog);
        }
    }

    public class GeographicAreaFactory : BareDescriptionFactory, IMergeableFactory
    {
        #region Ctors/Initialization

        /// <summary>
        /// Registers a bare GeographicArea as the prototype under the name GeographicAreas.
        /// </summary>
        public static void Initialize()
        {
            mInstance.Init(new GeographicArea(), "GeographicAreas");
        }

        private GeographicAreaFactory()
        {
        }

        /// <summary>
        /// Created once when the type loads; GetFactory is the only way to reach it.
        /// </summary>
        private static readonly GeographicAreaFactory mInstance = new GeographicAreaFactory();

        public static GeographicAreaFactory GetFactory()
        {
            return mInstance;
        }
        #endregion // Ctors/Initialization


        #region CreateObject

        /// <summary>
        /// A default area has an empty description.
        /// </summary>
        protected override BusinessObject CreateDefaultBusinessObject(Job job)
        {
            return CreateGeographicArea(job, "");
        }

        /// <summary>
        /// Reuses the base command's stored job and description and only decides which concrete
        /// type gets built.
        /// </summary>
        private class CreateCommand : BareDescriptionFactory.CreateCommand
        {
            public CreateCommand(Job job, string description)
                : base(job, description)
            {
            }

            public override BusinessObject NewBusinessObject(BusinessObjectFactory factory)
            {
                return new GeographicArea(GetJob(), GetDescription(), (GeographicAreaFactory)factory);
            }
        }

        public GeographicArea CreateGeographicArea(Job job, string description)
        {
            return (GeographicArea)CreateBusinessObject(job, new CreateCommand(job, description), new BareDescriptionFactory.GetCommand(description));
        }

        #endregion // CreateObject

        /// <summary>
        /// Finds the area by matching the kDescription column.
        /// </summary>
        public GeographicArea GetGeographicArea(Job job, string description)
        {
            return (GeographicArea)GetBusinessObject(job, kDescription, description);
        }

        public GeographicArea GetGeographicArea(Job job, Guid UID)
        {
            return (GeographicArea)GetBusinessObject(job, UID);
        }

        protected override BusinessObject CreateExistingBusinessObject(Job job, object[] columnValues)
        {
            return new GeographicArea(job, columnValues, this);
        }
    }
}
