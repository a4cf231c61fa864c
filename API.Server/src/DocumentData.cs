using System.Xml.Linq;

namespace TalvoNix.ServiceProviders.Api
{
	/// <summary>
	/// An API request document as read from its XML.
	/// </summary>
	public class DocumentData
	{
		private readonly XDocument mDocument;

		private DocumentData(XDocument document)
		{
			mDocument = document;
		}

		/// <summary>
		/// Reads the document; throws XmlException (with line and position) when the XML is not
		/// well formed.
		/// </summary>
		public static DocumentData Load(string xml)
		{
			return new DocumentData(XDocument.Parse(xml, LoadOptions.SetLineInfo));
		}
	}
}
