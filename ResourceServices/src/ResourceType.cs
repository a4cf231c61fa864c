/*
 * Wraps a numeric resource type code and its name, and in the constructor maps the code to a
 * localized display name from UIContent and a sort position. The getters only return these stored
 * values. Sorting by DisplayOrder puts labor first, rented equipment third and unique material
 * last among the known codes.
 */
using System;

using UserInterface = TalvoNix.UserInterface;

namespace TalvoNix.ResourceServices
{
    public class ResourceType
    {

        public ResourceType(int type, string name)
        {
            mName = name;
            mType = type;
            // Must run after mType is assigned, because the switch reads it; the display fields
            // are not changed afterwards.
            SetDisplayNameAndOrder();
        }

        private void SetDisplayNameAndOrder()
        {
            // Display order does not follow the code order: for example, code 7 (rented equipment)
            // gets position 2, between equipment (1) and installed material (3).
            switch (mType)
            {
                case 1: // labor
                    mDisplayName = UserInterface.UIContent.ResourceTypeLabor;
                    mDisplayOrder = 0;
                    break;
                case 2: // equipment
                    mDisplayName = UserInterface.UIContent.ResourceTypeEquipment;
                    mDisplayOrder = 1;
                    break;
                case 3: // installed material
                    mDisplayName = UserInterface.UIContent.ResourceTypeInstalledMaterial;
                    mDisplayOrder = 3;
                    break;
                case 4: // supplies
                    mDisplayName = UserInterface.UIContent.ResourceTypeSupplies;
                    mDisplayOrder = 5;
                    break;
                case 5: // unique material
                    mDisplayName = UserInterface.UIContent.ResourceTypeUnique;
                    mDisplayOrder = 6;
                    break;
                case 6: // installed equipment
                    mDisplayName = UserInterface.UIContent.ResourceTypeInstalledEquipment;
                    mDisplayOrder = 4;
                    break;
                case 7: // rented equipment
                    mDisplayName = UserInterface.UIContent.ResourceTypeRented;
                    mDisplayOrder = 2;
                    break;
                // Unknown codes get an empty display name and int.MaxValue, so they sort after
                // every known type.
                default:
                    mDisplayName = "";
                    mDisplayOrder = int.MaxValue;
                    break;
            }
        }

        public string Name
        {
            get { return mName; }
        }

        public int Type
        {
            get { return mType; }
        }

        public string DisplayName
        {
            get { return mDisplayName; }
        }

        public int DisplayOrder
        {
            get { return mDisplayOrder; }
        }

        private string mName;
        private Int32 mType;
        private String mDisplayName;

        private int mDisplayOrder;
    }
}
