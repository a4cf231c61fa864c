/*
 * Supplies the options form to the XML provider and, when the user chose overwrite, rewrites the
 * outgoing XML before it is sent. PreProcessXml walks each Jobs/Job element. For each
 * TrackingDetail under a CreateOrUpdate element, it builds or completes an ObjectRef from the
 * detail's Start, End and TrackingItemRef children, then moves a copy of the detail into a Delete
 * element appended to the same Job. Jobs with no such details get no Delete element, and with
 * overwrite off the XML is returned unchanged.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.Xml.Linq;

using TalvoNix.ServiceProviders.Common;
using TalvoNix.ServiceProviders.Common.Controls;
using TalvoNix.ServiceProviders.Common.SimpleXmlProvider;

namespace TalvoNix.ServiceProviders.CostAccountDetailXmlImport
{
	[HDServiceTag("ImportJT", "XML", "AccountingInterface|EmploymentTracking")]
	public class CostAccountDetailXmlImport : SimpleXmlProvider
	{
        /// <summary>
        /// Returning this form type is what lets PreProcessXml later read OverwriteExistingEntries
        /// from it.
        /// </summary>
        protected override BaseXmlForm CreateForm(Settings settings)
        {
            return new CostAccountDetailXmlForm(settings);
        }

        protected override string PreProcessXml(BaseXmlForm form, string xml)
        {
            // Overwrite applies only when there is XML and the form is this import's form;
            // otherwise the text passes through untouched.
            bool overwrite = 
                !String.IsNullOrEmpty(xml) &&
                form is CostAccountDetailXmlForm && 
                ((CostAccountDetailXmlForm)form).OverwriteExistingEntries;

            if (overwrite) //Means "Overwrite Existing Entries"
            {
                // The tracking details are moved from the CreateOrUpdate operation
                // into a Delete operation of the same job, keyed by their ObjectRef.
                XElement root = XElement.Parse(xml);

                //In this service we are only addressing the Jobs node
                foreach (XElement jobsNode in root.Elements("Jobs"))
                {
                    foreach (XElement jobNode in jobsNode.Elements("Job"))
                    {
                        // One Delete element per Job collects details from all of that Job's
                        // CreateOrUpdate elements.
                        XElement deleteNode = new XElement(Operation.Delete.ToString());

                        foreach (XElement op in jobNode.Elements(Operation.CreateOrUpdate.ToString()))
                        {
                            //This is for the CostAccountDetail (TrackingDetail) elements
                            foreach (XElement td in op.Elements("TrackingDetail"))
                            {
                                // A missing ObjectRef is created detached here and attached to the
                                // detail further down.
                                XElement objectRef = td.Element("ObjectRef");

                                if (objectRef == null)
                                {
                                    objectRef = new XElement("ObjectRef");
                                }

                                XElement partStartKey = null;
                                XElement partEndKey = null;
                                XElement trackingItemRefKey = null;

                                // Existing keys are found first so that a Start, End or
                                // TrackingItemRef key already present in the ObjectRef is not
                                // added a second time.
                                IEnumerable<XElement> objectRefKeys = objectRef.Elements("Key");

                                if (objectRefKeys != null)
                                {
                                    partStartKey = objectRefKeys.FirstOrDefault(e => 
                                        e.Attribute("Name") != null && e.Attribute("Name").Value == "Start" && 
                                        e.Attribute("Value") != null);

                                    partEndKey = objectRefKeys.FirstOrDefault(e => 
                                        e.Attribute("Name") != null && e.Attribute("Name").Value == "End" && 
                                        e.Attribute("Value") != null);

                                    trackingItemRefKey = objectRefKeys.FirstOrDefault(e => 
                                        e.Attribute("Ref") != null && e.Attribute("Ref").Value == "TrackingItemRef");
                                }
                                
                                // Example: a detail with <Start>S1</Start> and no Start key gets
                                // <Key Name="Start" Value="S1"/> added to its ObjectRef; End is
                                // handled the same way.
                                if (partStartKey == null)
                                {
                                    XElement partStart = td.Element("Start");

                                    if (partStart != null)
                                    {
                                        partStartKey = new XElement("Key", new XAttribute("Name", "Start"), new XAttribute("Value", partStart.Value));
                                        objectRef.Add(partStartKey);
                                    }
                                }

                                if (partEndKey == null)
                                {
                                    XElement partEnd = td.Element("End");

                                    if (partEnd != null)
                                    {
                                        partEndKey = new XElement("Key", new XAttribute("Name", "End"), new XAttribute("Value", partEnd.Value));
                                        objectRef.Add(partEndKey);
                                    }
                                }

                                // Each Key under TrackingItemRef is copied and tagged
                                // Ref="TrackingItemRef"; for instance, <Key Name="Code"
                                // Value="X"/> becomes <Key Name="Code" Value="X"
                                // Ref="TrackingItemRef"/>. This only happens if no key tagged that
                                // way is already in the ObjectRef.
                                if (trackingItemRefKey == null)
                                {
                                    XElement trackingItemRef = td.Element("TrackingItemRef");
                                    if (trackingItemRef != null)
                                    {
                                        foreach (XElement key in trackingItemRef.Elements("Key"))
                                        {
                                            XElement newKey = new XElement(key);
                                            newKey.Add(new XAttribute("Ref", "TrackingItemRef"));
                                            objectRef.Add(newKey);
                                        }
                                    }
                                }

                                // Only a newly created ObjectRef still lacks a parent; it is
                                // inserted as the detail's first child, while an existing one was
                                // extended in place.
                                if (objectRef != null && td.Element("ObjectRef") == null)
                                {
                                    td.AddFirst(objectRef);
                                }

                                // A copy goes into Delete, so it survives when the originals are
                                // removed from the CreateOrUpdate element.
                                deleteNode.Add(new XElement(td));
                            }
                            
                            // Removal waits until the loop has finished, because removing elements
                            // while iterating the lazy Elements sequence would disturb the
                            // enumeration.
                            op.Elements("TrackingDetail").Remove();
                        }

                        if (deleteNode.HasElements)
                        {
                            jobNode.Add(deleteNode);
                        }
                    }
                }

                // The result is serialized without indentation, and no XML declaration is written.
                xml = root.ToString(SaveOptions.DisableFormatting);
            }

            return xml;
        }

        public override bool ProcessResponseXml(string responseXml)
        {
            //Return true if the response from EW has been processed or false if 
            //it hasn’t and the launcher must process it
            return base.ProcessResponseXml(responseXml);
        }
    }
}
