/*
 * Builds a map from each concrete ItemData subclass to its XML table binding, using reflection at
 * type initialization. It also gives every parsed item an ID, a parent ID, sorted child-ID lists
 * grouped by table name, and a record of which property bindings were applied to it. The static
 * constructor runs LoadMappings over every type in the assembly and fills one shared dictionary.
 * The static and instance lookup methods then read that dictionary to resolve a type, or a type
 * plus an XML node name, to its binding. Items order by parent ID, then by ID.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Xml.Serialization;
using TalvoNix.ServiceProviders.Common;

namespace TalvoNix.ServiceProviders.BidBuild
{
    /// <summary>
    /// A based class for all XML parsing classes.
    /// </summary>
    public abstract class ItemData : IComparable<ItemData>
    {
        /// <summary>
        /// Static field initializers run before this body, so the bindings dictionary already
        /// exists when the assembly scan starts filling it.
        /// </summary>
        static ItemData()
        {
            // Get all the classes in this assembly and find the mappings for classes that contain them.
            Type[] types = Assembly.GetExecutingAssembly().GetTypes();
            foreach (Type type in types)
            {
                LoadMappings(type);
            }
        }
        
        /// <summary>
        /// Abstract types, interfaces, types outside the ItemData hierarchy and types without a
        /// table mapping with a non-empty TableName get no entry, so GetTableBinding returns null
        /// for them. Only public, writable instance properties that carry XmlPropertyMapping are
        /// bound, and each is keyed by the XML name its mapping reports rather than by the property
        /// name.
        /// </summary>
        protected static void LoadMappings(Type type)
        {
            if (!type.IsAbstract && !type.IsInterface && type.IsSubclassOf(typeof(ItemData)))
            {
                XmlTableMapping tableMapping = Attribute.GetCustomAttribute(type, typeof(XmlTableMapping), true) as XmlTableMapping;
                if (tableMapping != null && !string.IsNullOrEmpty(tableMapping.TableName))
                {
                    XmlTableBinding tableBinding = new XmlTableBinding(type, tableMapping);

                    PropertyInfo[] properties = type.GetProperties(BindingFlags.Instance | BindingFlags.Public);
                    foreach (PropertyInfo property in properties)
                    {
                        if (property.CanWrite)
                        {
                            XmlPropertyMapping propertyMapping = Attribute.GetCustomAttribute(property, typeof(XmlPropertyMapping), true)
                                as XmlPropertyMapping;
                            if (propertyMapping != null)
                            {
                                tableBinding.Bindings.Add(propertyMapping.GetXmlName(property),
                                    new XmlPropertyBinding(property, propertyMapping));
                            }
                        }
                    }

                    // The indexer assignment means calling this again for the same type replaces
                    // its entry instead of failing on a duplicate key.
                    mTableBindingsByItemType[type] = tableBinding;
                }
            }
        }

        protected ItemData()
        {
            // Both IDs start at -1 until a parser assigns them.
            mID = -1;
            mParentID = -1;
            mChildIDsByTable = new SortedDictionary<string, List<int>>();
            mProcessedProperties = new Dictionary<string, IXmlPropertyBinding>();
        }

        [XmlIgnore]
        public int ID { get { return mID; } set { mID = value; } }
        [XmlIgnore]
        public int ParentID { get { return mParentID; } set { mParentID = value; } }

        public List<int> GetChildIDs(string tableName)
        {
            List<int> childIDs = null;
            if (tableName != null)
            {
                // Creates and stores an empty list on first request, so the returned list is the
                // stored one and a caller's changes show up in later calls; a null table name
                // yields null.
                if (!mChildIDsByTable.TryGetValue(tableName, out childIDs) || childIDs == null)
                {
                    childIDs = new List<int>();
                    mChildIDsByTable[tableName] = childIDs;
                }
            }
            return childIDs;
        }

        public void AddChildID(string tableName, int id)
        {
            List<int> childIDs = null;
            if (tableName != null)
            {
                if (!mChildIDsByTable.TryGetValue(tableName, out childIDs) || childIDs == null)
                {
                    childIDs = new List<int>();
                    mChildIDsByTable[tableName] = childIDs;
                }
            }
            // When the ID is absent, BinarySearch returns the bitwise complement of the insertion
            // point, which keeps the list sorted and free of duplicates. For example, in [2, 5,
            // 9], adding 7 gives -3, and ~(-3) is 2, so the list becomes [2, 5, 7, 9]. Adding 5
            // again finds index 1 and changes nothing.
            int index = childIDs.BinarySearch(id);
            if (index < 0)
                childIDs.Insert(~index, id);
        }

        /// <summary>
        /// Copies the keys, in the SortedDictionary's key order, so callers get a snapshot rather
        /// than a live view.
        /// </summary>
        public string[] ChildTableNames { get { return (new List<string>(mChildIDsByTable.Keys)).ToArray(); } }

        public void AddProcessedProperty(IXmlPropertyBinding propertyBinding)
        {
            // A later binding with the same property name replaces the earlier one.
            mProcessedProperties[propertyBinding.PropertyName] = propertyBinding;
        }

        public IXmlPropertyBinding GetProcessedProperty(string propertyName)
        {
            IXmlPropertyBinding value;
            if (!mProcessedProperties.TryGetValue(propertyName, out value))
                return null;
            return value;
        }

        /// <summary>
        /// True when at least one of the names is processed; with no names given it returns false.
        /// </summary>
        public bool IsPropertyProcessed(params string[] propertyNames)
        {
            foreach (string name in propertyNames)
            {
                if (mProcessedProperties.ContainsKey(name))
                    return true;
            }
            return false;
        }

        public object GetPropertyValue(string propertyName)
        {
            IXmlPropertyBinding propertyBinding = GetProcessedProperty(propertyName);
            // Null means either the property was never processed or its value is null; the two
            // cases are not told apart here.
            return propertyBinding != null ? propertyBinding.GetValue(this) : null;
        }

        /// <summary>
        /// Both collections are live views over the dictionary, so they change as properties are
        /// added.
        /// </summary>
        public ICollection<string> ProcessedPropertyNames { get { return mProcessedProperties.Keys; } }

        public ICollection<IXmlPropertyBinding> ProcessedProperties { get { return mProcessedProperties.Values; } }

        public static IXmlTableBinding GetTableBinding(Type type)
        {
            IXmlTableBinding binding;
            if (!mTableBindingsByItemType.TryGetValue(type, out binding))
                return null;
            return binding;
        }

        public static IXmlPropertyBinding GetPropertyBinding(Type type, string propertyName)
        {
            IXmlBinding result = null;
            IXmlTableBinding tableBinding = GetTableBinding(type);
            if (tableBinding != null)
            {
                // The key lookup uses the XML name; when it misses, the loop falls back to
                // matching each bound property's own name. If the key finds a binding that is not
                // a property binding, the method returns null without scanning.
                if (!tableBinding.Bindings.TryGetValue(propertyName, out result) || result == null)
                {
                    // maybe this is the node name, an overload (such as UID-Type), and not the true propertyname (such as UID).
                    // if the propertyName passed in is the node name it will fail on the first lookup, so we need to 
                    // check all the XmlPropertyMappings for a match to the propertyName
                    foreach (IXmlBinding binding in tableBinding.Bindings.Values)
                    {
                        if (binding is IXmlPropertyBinding && ((IXmlPropertyBinding)binding).PropertyName == propertyName)
                        {
                            result = binding;
                            break;
                        }
                    }
                }
            }

            return result as IXmlPropertyBinding;
        }

        public IXmlTableBinding GetTableBinding()
        {
            return GetTableBinding(this.GetType());
        }

        public IXmlPropertyBinding GetNodePropertyBinding(string nodeName)
        {
            IXmlPropertyBinding result = null;
            IXmlBinding binding;
            IXmlTableBinding tableBinding = GetTableBinding(this.GetType());
            // Matches on the XML node name only, without the property-name fallback that
            // GetPropertyBinding applies.
            if (tableBinding != null && tableBinding.Bindings.TryGetValue(nodeName, out binding))
                result = binding as IXmlPropertyBinding;
            return result;
        }

        public int CompareTo(ItemData other)
        {
            if (other == this)
                return 0;
            if (other == null)
                return -1;
            // Items that share a parent order by their own ID, and all others by parent ID. For
            // example, (parent 3, ID 10) against (parent 3, ID 4) gives 1, while (parent 2, ID 99)
            // against (parent 3, ID 1) gives -1. A null other gives -1.
            if (other.ParentID == ParentID)
                return ID.CompareTo(other.ID);
            return ParentID.CompareTo(other.ParentID);
        }

        private int mID;
        private int mParentID;
        private SortedDictionary<string, List<int>> mChildIDsByTable;
        private Dictionary<string, IXmlPropertyBinding> mProcessedProperties;
        private static Dictionary<Type, IXmlTableBinding> mTableBindingsByItemType = new Dictionary<Type, IXmlTableBinding>();
    }
}
