using System;
using System.Collections.Generic;
using System.Xml;

using TalvoNix.ServiceProviders.BidBuild;

namespace TalvoNix.ServiceProviders.Common
{
    /// <summary>
    /// Reads one XML element into an item. Parsers form a tree that follows the XML: a child
    /// parser is given its parent, and its item records the parent item's ID.
    /// </summary>
    public abstract class XmlParser
    {
        private static List<System.Action> mClearHandlers = new List<System.Action>();

        private XmlParser mParent;

        protected XmlParser(XmlParser parent)
        {
            mParent = parent;
        }

        /// <summary>
        /// The ID of the item this parser fills, unique among the items of its type until they are
        /// cleared.
        /// </summary>
        public abstract int ItemID { get; }

        public abstract void Parse(XmlNode node);

        /// <summary>
        /// Empties the item tables of every parser type.
        /// </summary>
        public static void ClearAll()
        {
            lock (mClearHandlers)
            {
                foreach (System.Action clear in mClearHandlers)
                    clear();
            }
        }

        protected static void RegisterClearHandler(System.Action clear)
        {
            lock (mClearHandlers)
            {
                mClearHandlers.Add(clear);
            }
        }
    }

    /// <summary>
    /// Reads an element into a new T: mapped attributes and child elements set the item's
    /// properties through its bindings; any other child element goes to ParseNodeEx. Each item is
    /// kept in the table of its type (Items) until Clear or ClearAll.
    /// </summary>
    public class XmlParser<T> : XmlParser where T : ItemData, new()
    {
        private static SortedDictionary<int, T> mItems = new SortedDictionary<int, T>();
        private static int mNextID;

        protected T mItem;

        static XmlParser()
        {
            RegisterClearHandler(Clear);
        }

        public XmlParser(XmlParser parent)
            : base(parent)
        {
            mItem = new T();
            lock (mItems)
            {
                mItem.ID = mNextID++;
                mItems[mItem.ID] = mItem;
            }
            if (parent != null)
                mItem.ParentID = parent.ItemID;
        }

        public T Item
        {
            get { return mItem; }
        }

        public override int ItemID
        {
            get { return mItem.ID; }
        }

        public static IDictionary<int, T> Items
        {
            get { return mItems; }
        }

        public static void Clear()
        {
            lock (mItems)
            {
                mItems.Clear();
            }
        }

        public override void Parse(XmlNode node)
        {
            if (node.Attributes != null)
            {
                foreach (XmlAttribute attribute in node.Attributes)
                {
                    IXmlPropertyBinding binding = mItem.GetNodePropertyBinding(attribute.LocalName);
                    if (binding != null && binding.IsXmlAttribute)
                    {
                        binding.SetValue(mItem, attribute.Value);
                        mItem.AddProcessedProperty(binding);
                    }
                }
            }

            List<XmlNode> parentNodes = new List<XmlNode>();
            parentNodes.Add(node);
            foreach (XmlNode child in node.ChildNodes)
            {
                if (child.NodeType == XmlNodeType.Element)
                {
                    IXmlPropertyBinding binding = mItem.GetNodePropertyBinding(child.LocalName);
                    if (binding != null && !binding.IsXmlAttribute)
                    {
                        binding.SetValue(mItem, child.InnerText);
                        mItem.AddProcessedProperty(binding);
                    }
                    else
                    {
                        ParseNodeEx(child, parentNodes);
                    }
                }
            }
        }

        /// <summary>
        /// Reads a child element that no property binding takes; parentNodes holds the elements
        /// above it, nearest last. The base ignores it.
        /// </summary>
        protected virtual void ParseNodeEx(XmlNode node, List<XmlNode> parentNodes)
        {
        }
    }
}
