// Stand-in for Microsoft.Web.Administration: a collection of like-named child elements of one
// element in the applicationHost.config-style file, looked up by their key attribute (no case).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;

namespace Microsoft.Web.Administration
{
    public abstract class ConfigurationElementCollectionBase<T> : IEnumerable<T> where T : ConfigurationElement
    {
        private readonly XElement mParent;
        private readonly string mElementName;
        private readonly string mKeyAttribute;

        internal ConfigurationElementCollectionBase(XElement parent, string elementName, string keyAttribute)
        {
            mParent = parent;
            mElementName = elementName;
            mKeyAttribute = keyAttribute;
        }

        internal abstract T CreateElement(XElement element);

        internal XElement Parent
        {
            get { return mParent; }
        }

        /// <summary>
        /// Null when no element has that key.
        /// </summary>
        public T this[string key]
        {
            get
            {
                var element = mParent.Elements(mElementName)
                    .FirstOrDefault(e => string.Equals((string)e.Attribute(mKeyAttribute), key, StringComparison.OrdinalIgnoreCase));
                return element == null ? null : CreateElement(element);
            }
        }

        public void Remove(T element)
        {
            element.Element.Remove();
        }

        /// <summary>
        /// Adds the element after the last one of its kind; a second element with the same key is
        /// refused as IIS refuses it.
        /// </summary>
        internal T AddElement(XElement element)
        {
            var key = (string)element.Attribute(mKeyAttribute);
            if (this[key] != null)
            {
                throw new InvalidOperationException(string.Format(
                    "Cannot add duplicate collection entry of type '{0}' with unique key attribute '{1}' set to '{2}'",
                    mElementName, mKeyAttribute, key));
            }
            var last = mParent.Elements(mElementName).LastOrDefault();
            if (last != null)
            {
                last.AddAfterSelf(element);
            }
            else
            {
                mParent.AddFirst(element);
            }
            return CreateElement(element);
        }

        public IEnumerator<T> GetEnumerator()
        {
            return mParent.Elements(mElementName).Select(CreateElement).ToList().GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }
}
