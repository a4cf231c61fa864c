/*
 * Runs named data-server operations remotely. Each public static method packs its arguments into
 * an object array and passes them to SendRequest with an operation name. SendRequest wraps these
 * in a WorkRequest inside a Request built from the server proxy's ClientUID, sends it, and waits
 * up to TIMEOUT. The reply comes back as object and is cast to the type the caller expects.
 * DataSets travel as XML strings in both directions.
 */
using TalvoNix.NetworkServices.Common;
using TalvoNix.JobServices;
using System.Collections.Generic;
using System.IO;
using System.Data;

namespace TalvoNix.API.Server
{
	public class DataServerPluginProxy
	{
		/// <summary>
		/// 100*1000 = 100000, used as the timeout argument of every Send call.
		/// </summary>
		public const int TIMEOUT = 100*1000;

		/// <summary>
		/// Request type string given to every Request built in SendRequest.
		/// </summary>
		public const string RequestType = "DataServerPluginRequest";

        public static List<object[]> ExecuteQuery (string database, string sql)
        {
            object[] args = { database, sql };
            return (List<object[]>) SendRequest("ExecuteQuery", args);
        }

        public static DataSet ExecuteQueryToDataSet(string database, string sql, string databaseTableName)
        {
            DataSet dataset = null;

            object[] args = { database, sql, databaseTableName };
            // The result arrives as an XML string with its schema, so unboxing is not needed here;
            // it is parsed locally below.
            string xml = (string) SendRequest("ExecuteQueryToXmlDataSet", args);

            StringReader sr = new StringReader(xml);
            try
            {
                dataset = new DataSet();
                // ReadSchema builds tables and columns from the inline schema before loading rows.
                dataset.ReadXml(sr, XmlReadMode.ReadSchema);
                // Marks all loaded rows Unchanged, so a later DiffGram of this DataSet carries
                // only edits made after loading.
                dataset.AcceptChanges();
            }
            finally
            {
                sr.Dispose();
            };
            return dataset;
        }

        public static int ExecuteNonQuery(string database, string sql)
        {
            object[] args = { database, sql };
            return (int) SendRequest("ExecuteNonQuery", args);
        }

        public static int UpdateDatabaseFromXmlDataset(string database, DataSet dataset)
        {
            string changes = null;
            string xsd = null;
            StringWriter asw = new StringWriter();
            StringWriter sw = new StringWriter();
            try
            {
                dataset.WriteXmlSchema(asw);
                // The DiffGram keeps current and original row values with row states, so the
                // receiver can tell inserts, updates and deletes apart.
                dataset.WriteXml(sw, XmlWriteMode.DiffGram);
                xsd = asw.ToString();
                changes = sw.ToString();
            }
            finally
            {
                asw.Close();
                sw.Close();
            }

            object[] args = { database, xsd, changes };
            return (int) SendRequest("UpdateDatabaseFromXmlDataset", args);
        }

        public static bool Test ()
        {
            string s = "ok";
            object[] args = { s };
            // The reply is ignored, so a failure shows only as an exception from Send; otherwise
            // the method returns true.
            SendRequest("Test", args);
            return true;
        }

        public static void CreateDatabase (string databaseName)
        {
            object[] args = { databaseName };
            SendRequest("CreateDatabase", args);
        }
        // Create database with specified file sizes (KB) and growth sizes (percent of file size).
        // Growth percentage may be 0 percent if fixed file growth size is desired.
        public static void CreateDatabase (string databaseName, int mdfSizeKB, int mdfGrowthPct, int logSizeKB, int logGrowthPct)
        {
            object[] args = { databaseName, mdfSizeKB, mdfGrowthPct, logSizeKB, logGrowthPct };
            // Both overloads send the same operation name; only the length of the argument array
            // differs.
            SendRequest("CreateDatabase", args);
        }

        public static bool MdfExistsInJobsFolder (string databaseName)
        {
            object[] args = { databaseName };
            return (bool) SendRequest("MdfExistsInJobsFolder", args);
        }

        public static string GetJobsFolderPath (string databaseName)
        {
            object[] args = { databaseName };
            return (string) SendRequest("GetJobsFolderPath", args);
        }

        public static int AttachDatabase (string databaseName)
        {
            object[] args = { databaseName };
            return (int) SendRequest("AttachDatabase", args);
        }

        static object SendRequest(string methodName, object[] args)
        {
            // The proxy is fetched from the factory on every call rather than cached.
            IServerProxy serverProxy = BusinessObjectFactory.ServerProxy;
            Request request = new Request(serverProxy.ClientUID, RequestType, false, (System.Guid[])null, new System.Guid[] { serverProxy.ClientUID }, (System.Guid[])null, (System.Guid[])null);
            request.Data = new WorkRequest((object)null, methodName, (string)null, (string)null, args);
            // Unboxing a null reply to int or bool in the callers throws.
            return serverProxy.Send(request, false, TIMEOUT);
        }
	}
}
