using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Xml;
using System.Xml.Linq;
using System.Xml.Schema;
using TalvoNix.DataFoundationServices;
using TalvoNix.JobServices;
using TalvoNix.ServiceProviders.BidBuild;
using TalvoNix.ServiceProviders.Common;
using TalvoNix.UtilityServices.Configuration;

namespace TalvoNix.ServiceProviders.Api
{
	/// <summary>
	/// The API's engine: applies the records of each job of a request and answers with the HD root
	/// (Timestamp, RequestID, Status, Errors/Warnings) holding, per job, the result of each operation
	/// and record:
	/// &lt;HD&gt;&lt;Jobs&gt;&lt;Job Code="J1"&gt;&lt;Insert&gt;&lt;LaborBurdenClass XmlID="1"&gt;&lt;Code&gt;LB1&lt;/Code&gt;...&lt;/LaborBurdenClass&gt;&lt;/Insert&gt;
	/// &lt;Update|Delete&gt;&lt;LaborBurdenClass&gt;&lt;ObjectRef&gt;&lt;Key Name="Code" Value="LB1"/&gt;&lt;/ObjectRef&gt;...
	/// A record's element name is its type; its other child elements are the columns it sets.
	/// </summary>
	public static class APIXmlProcessor
	{
		private const string kStatusCompleted = "Completed";
		private const string kStatusCompletedWithErrors = "CompletedWithErrors";

		/// <summary>The operations a job of a request may hold (those the response carries).</summary>
		private static readonly Operation[] kOperations = { Operation.Insert, Operation.Update, Operation.Delete };

		/// <summary>
		/// The record types whose business objects are in this build, with the table of their factory.
		/// Account, WBS and quantity roll-up records are left out: they need the account utilizations,
		/// cost items and employments, whose parts are not in the build.
		/// </summary>
		private static readonly Dictionary<string, string> mTablesByRecordType = new Dictionary<string, string>
		{
			{ "PriceCategory", "PriceCategories" },
			{ "LaborBurdenClass", "LaborBurdenClasses" },
			{ "UnitOfMeasure", "UnitsOfMeasure" },
			{ "Currency", "Currencies" },
		};

		private static readonly object mLock = new object();
		private static bool mAreFactoriesInitialized;

		/// <summary>
		/// Processes the request XML and returns the response XML.
		/// </summary>
		public static string Process(string xml)
		{
			var errors = new List<string>();
			XElement jobsXml = null;
			XElement requestIDXml = null;
			try
			{
				XElement root = XElement.Parse(xml, LoadOptions.SetLineInfo);
				XElement requestID = root.Element("Settings") == null ? null : root.Element("Settings").Element("RequestID");
				if (requestID != null)
				{
					requestIDXml = new XElement("RequestID", requestID.Value);
				}

				lock (mLock)
				{
					InitializeFactories();
					foreach (XElement jobs in root.Elements("Jobs"))
					{
						jobsXml = jobsXml ?? new XElement("Jobs");
						foreach (XElement job in jobs.Elements("Job"))
						{
							jobsXml.Add(ProcessJob(job, errors));
						}
					}
				}
			}
			catch (Exception ex)
			{
				LogManager.Log(ex);
				errors.Add(GetValidationMessageFromException(ex, xml));
			}

			XElement response = ResponseXmlBuilder.GetRootXml();
			response.Add(requestIDXml, new XElement("Status", errors.Count == 0 ? kStatusCompleted : kStatusCompletedWithErrors),
				ResponseXmlBuilder.GetErrorsXml(errors), jobsXml);
			return ResponseXmlBuilder.ToUTF8(response);
		}

		/// <summary>
		/// The message of the exception and its inner ones; for an XML or schema error it is followed
		/// by the request text from the line of the error.
		/// </summary>
		public static string GetValidationMessageFromException(Exception exception, string apiRequestXml)
		{
			string message = exception.Message;
			for (Exception inner = exception.InnerException; inner != null; inner = inner.InnerException)
			{
				message += (Environment.NewLine + inner.Message);
			}

			int lineNumber = 0;
			int linePosition = 0;
			XmlSchemaException schemaValidationException = exception as XmlSchemaException;
			XmlException xmlException = exception as XmlException;
			if (schemaValidationException != null)
			{
				lineNumber = schemaValidationException.LineNumber;
				linePosition = schemaValidationException.LinePosition;
			}
			if (xmlException != null)
			{
				lineNumber = xmlException.LineNumber;
				linePosition = xmlException.LinePosition;
			}

			if ((schemaValidationException != null || xmlException != null) && apiRequestXml != null)
			{
				string fragment;
				using (var reader = new StringReader(apiRequestXml))
				{
					for (int lineCounter = 1; lineCounter < lineNumber && reader.ReadLine() != null; lineCounter++)
					{
					}
					fragment = reader.ReadToEnd();

					// At least 60 characters, so the brackets of the element show.
					int limit = Math.Max(linePosition + 20, 60);
					if (!String.IsNullOrEmpty(fragment))
					{
						if (fragment.Length > limit)
						{
							fragment = fragment.Remove(limit);
						}
						fragment = fragment.Trim();
					}
				}
				if (!String.IsNullOrEmpty(fragment))
				{
					message = String.Format("{0}\r\n({1}......)", message, fragment);
				}
			}
			return message;
		}

		#region Private

		/// <summary>
		/// The factories of the record types start once, as the program's start starts the others.
		/// </summary>
		private static void InitializeFactories()
		{
			if (!mAreFactoriesInitialized)
			{
				PriceCategoryFactory.Initialize();
				PriceCategoryAssignmentFactory.Initialize();
				LaborBurdenClassFactory.Initialize();
				mAreFactoriesInitialized = true;
			}
		}

		/// <summary>
		/// Opens the job, applies each operation's records in order, saves the job when a record was
		/// applied and closes it; the job's result is its CompleteJobStatus (errors, then per
		/// operation its errors and records).
		/// </summary>
		private static XElement ProcessJob(XElement jobXml, List<string> documentErrors)
		{
			string code = (string)jobXml.Attribute("Code");
			CompleteJobStatus status = new CompleteJobStatus();

			Job job = (String.IsNullOrEmpty(code) ? null : Job.LoadJob(code));
			if (job == null)
			{
				status.AddError(String.IsNullOrEmpty(code) ? "A Job element has no Code." : String.Format("Job '{0}' was not found.", code));
			}
			else
			{
				bool isChanged = false;
				foreach (XElement operationXml in jobXml.Elements())
				{
					Operation operation;
					if (!Enum.TryParse(operationXml.Name.LocalName, out operation) || Array.IndexOf(kOperations, operation) < 0)
					{
						status.AddError(String.Format("'{0}' is not a supported operation.", operationXml.Name.LocalName));
						continue;
					}

					foreach (XElement recordXml in operationXml.Elements())
					{
						string error;
						BusinessObject bo = ApplyRecord(job, operation, recordXml, out error);
						isChanged |= (error == null);
						status.AddRecord(operation, GetRecord(recordXml, bo, error));
						if (error != null)
						{
							status.AddError(operation, error);
						}
					}
				}

				if (isChanged)
				{
					job.Save();
				}
				job.Close();
			}

			if (status.JobStatus.Errors.Count > 0)
			{
				documentErrors.Add(String.Format("Job '{0}' has errors.", code));
			}
			return new XElement("Job", new XAttribute("Code", code ?? String.Empty), status.GetXml());
		}

		/// <summary>
		/// Applies one record; the business object it made, changed or deleted, or null with the error.
		/// </summary>
		private static BusinessObject ApplyRecord(Job job, Operation operation, XElement recordXml, out string error)
		{
			error = null;
			string type = recordXml.Name.LocalName;
			string tableName;
			BusinessObjectFactory factory = (mTablesByRecordType.TryGetValue(type, out tableName) ? BusinessObjectManager.Instance.GetFactory(tableName) : null);
			if (factory == null)
			{
				error = String.Format("Record type '{0}' is not available on this server.", type);
				return null;
			}

			try
			{
				BusinessObject bo;
				if (operation != Operation.Delete)
				{
					// The columns are checked before any change, so a bad record makes or changes nothing.
					foreach (XElement column in recordXml.Elements().Where(e => e.Name.LocalName != "ObjectRef"))
					{
						ConvertValue(GetColumn(factory, column.Name.LocalName), column.Value);
					}
				}
				if (operation == Operation.Insert)
				{
					using (new BatchHelper(job, factory))
					{
						List<BusinessObject> created = factory.InsertNewObjects(job, null, null, null, false);
						bo = (created == null ? null : created.FirstOrDefault());
						if (bo == null)
						{
							error = String.Format("{0} record could not be created.", type);
							return null;
						}
						SetColumns(bo, recordXml);
					}
					return bo;
				}

				XElement objectRef = recordXml.Element("ObjectRef");
				if (objectRef == null)
				{
					error = String.Format("{0} record has no ObjectRef.", type);
					return null;
				}
				bo = Find(job, factory, objectRef);
				if (bo == null)
				{
					error = String.Format("{0} record was not found.", type);
					return null;
				}

				if (operation == Operation.Delete)
				{
					bo.Delete();
				}
				else
				{
					using (new BatchHelper(job, factory))
					{
						SetColumns(bo, recordXml);
					}
				}
				return bo;
			}
			catch (Exception ex)
			{
				LogManager.Log(ex);
				error = String.Format("{0} record: {1}", type, ex.Message);
				return null;
			}
		}

		/// <summary>
		/// The object whose columns hold every Key's Value (Key Name="column" Value="text").
		/// </summary>
		private static BusinessObject Find(Job job, BusinessObjectFactory factory, XElement objectRef)
		{
			var keys = objectRef.Elements("Key").Select(k => new { Info = GetColumn(factory, (string)k.Attribute("Name")), Value = (string)k.Attribute("Value") }).ToList();
			if (keys.Count == 0)
			{
				return null;
			}
			foreach (BusinessObject bo in factory.GetBusinessObjects(job))
			{
				if (!bo.IsDeleted && keys.All(k => Object.Equals(Normalize(bo.GetPropertyValue(k.Info)), ConvertValue(k.Info, k.Value))))
				{
					return bo;
				}
			}
			return null;
		}

		private static void SetColumns(BusinessObject bo, XElement recordXml)
		{
			foreach (XElement column in recordXml.Elements().Where(e => e.Name.LocalName != "ObjectRef"))
			{
				ColumnInfo info = GetColumn(bo.Factory, column.Name.LocalName);
				bo.SetColumnValue(info.mColumnName, ConvertValue(info, column.Value), -1, true, false);
			}
		}

		private static ColumnInfo GetColumn(BusinessObjectFactory factory, string columnName)
		{
			ColumnInfo info = (columnName == null ? null : factory.GetColumnInfo(columnName));
			if (info == null)
			{
				throw new ArgumentException(String.Format("'{0}' is not a column of {1}.", columnName, factory.TableName));
			}
			return info;
		}

		/// <summary>
		/// The text as the column's type (invariant culture); empty text is no value.
		/// </summary>
		private static object ConvertValue(ColumnInfo info, string text)
		{
			if (String.IsNullOrEmpty(text))
			{
				return null;
			}
			Type type = Nullable.GetUnderlyingType(info.mDotNetType) ?? info.mDotNetType;
			if (type == typeof(Guid))
			{
				return new Guid(text);
			}
			if (type.IsEnum)
			{
				return Enum.Parse(type, text);
			}
			return Convert.ChangeType(text, type, CultureInfo.InvariantCulture);
		}

		/// <summary>
		/// A view-dependent value (a quantity) compares as its stored number.
		/// </summary>
		private static object Normalize(object value)
		{
			Quantity quantity = value as Quantity;
			return (quantity != null ? (object)quantity.StoredValue : value);
		}

		/// <summary>
		/// The record's result: its type, XmlID and OrigKey as the request gave them, the object's UID
		/// and display field (Descriptor), or the error.
		/// </summary>
		private static Record GetRecord(XElement recordXml, BusinessObject bo, string error)
		{
			ColumnInfo displayField = (bo == null ? null : bo.Factory.ColumnInfos.FirstOrDefault(i => i.IsDisplayField));
			Record record = new Record(recordXml.Name.LocalName, bo == null ? Guid.Empty : bo.UID, (string)recordXml.Attribute("XmlID"),
				(string)recordXml.Attribute("OrigKey"), null, displayField == null ? null : bo.GetColumnValueText(displayField.mColumnName));
			record.Error = error;
			return record;
		}

		#endregion
	}
}
