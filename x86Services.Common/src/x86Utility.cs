/*
 * Runs OleDb database work through an Ix86Session: each public extension method wraps a private
 * worker in a Func delegate and hands it, with its arguments, to the session's ExecuteFunction.
 * Each worker opens its own connection from the connection string, runs one operation, and
 * disposes the command and connection before returning. Results are fully materialized as a
 * DataSet, a list of row arrays, a DataTable, an int or an object, so nothing needs an open
 * connection afterward. The class also checks the process pointer size and turns objects into byte
 * arrays and back with one shared BinaryFormatter.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.OleDb;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;

namespace TalvoNix.x86Services.Common
{
    public static class x86Utility
    {
        public static bool Is32BitProcess
        {
            // IntPtr.Size is 4 in a 32-bit process and 8 in a 64-bit one.
            get { return 4 == IntPtr.Size; }
        }

        public static DataSet FillOleDbDataSet(this Ix86Session session,           string connectionString, string selectCommand)
        {
            // The arguments are passed as an object array in the delegate's parameter order, so
            // reordering either side breaks the call.
            return session.ExecuteFunction<DataSet>(new Func<string, string, DataSet>(FillOleDbDataSetWork), connectionString, selectCommand);
        }

        public static List<object[]> FillOleDbDataList(this Ix86Session session, string connectionString, string selectCommand)
        {
            return session.ExecuteFunction<List<object[]>>(new Func<string, string, List<object[]>>(FillOleDbDataListWork), connectionString, selectCommand);
        }

        public static DataTable FillOleDbSchemaTable(this Ix86Session session, string connectionString, Guid schema, object[] restrictions)
        {
            // Because three arguments are given, restrictions travels as a single array element
            // and is not spread out, and the Guid is boxed.
            return session.ExecuteFunction<DataTable>(new Func<string, Guid, object[], DataTable>(FillOleDbSchemaTableWork), connectionString, schema, restrictions);
        }

        public static int ExecuteOleDbNonQuery(this Ix86Session session, string connectionString, string sql)
        {
            return session.ExecuteFunction<int>(new Func<string, string, int>(ExecuteOleDbNonQueryWork), connectionString, sql);
        }

        public static object ExecuteOleDbScalar(this Ix86Session session, string connectionString, string sql)
        {
            return session.ExecuteFunction<object>(new Func<string, string, object>(ExecuteOleDbScalarWork), connectionString, sql);
        }

        private static DataSet FillOleDbDataSetWork(string connectionString, string selectCommandText)
        {
            DataSet dataset = null;

            using (OleDbConnection connection = new OleDbConnection(connectionString)) { connection.Open();

                using (OleDbCommand command = new OleDbCommand(selectCommandText, connection)) {

                    using (OleDbDataAdapter adapter = new OleDbDataAdapter())
                    {
                        dataset = new DataSet();
                        {
                            // With the Binary remoting format, a formatter serializes the DataSet
                            // in binary instead of XML.
                            dataset.RemotingFormat = SerializationFormat.Binary;
                        }

                        adapter.SelectCommand = command;
                        // The connection is already open, so Fill leaves it open for the using
                        // block to close; the first result set lands in a table named "Table".
                        adapter.Fill(dataset);
                        return dataset;
                    }
                }
            }
        }

        private static List<object[]> FillOleDbDataListWork(string connectionString, string selectCommandText)
        {
            List<object[]> rows = null;

            using (OleDbConnection connection = new OleDbConnection(connectionString)) { connection.Open();

                using (OleDbCommand command = new OleDbCommand(selectCommandText, connection)) {

                    using (OleDbDataReader reader = command.ExecuteReader())
                    {
                        // The column count is read once and sizes every row array.
                        int columns = reader.FieldCount;
                        rows = new List<object[]>();

                        while (reader.Read())
                        {
                            // Each row gets a new array so stored rows never share storage; null
                            // database values stay as DBNull.Value.
                            object[] values = new object[columns]; reader.GetValues(values);
                            rows.Add(values);
                        }

                        // A query that returns no rows gives an empty list, not null.
                        return rows;
                    }
                }
            }
        }

        private static DataTable FillOleDbSchemaTableWork(string connectionString, Guid schema, object[] restrictions)
        {
            DataTable dataTable = null;

            using (OleDbConnection connection = new OleDbConnection(connectionString))
            {
                connection.Open();
                // Each restrictions entry filters one restriction column of the chosen schema, and
                // a null entry leaves that column unfiltered.
                dataTable = connection.GetOleDbSchemaTable(schema, restrictions);
            }

            return dataTable;
        }

        private static int ExecuteOleDbNonQueryWork(string connectionString, string commandText)
        {
            using (OleDbConnection connection = new OleDbConnection(connectionString)) { connection.Open();

                using (OleDbCommand command = new OleDbCommand(commandText, connection)) {
                    // Returns the number of rows affected, or -1 for statements that change no
                    // rows.
                    return command.ExecuteNonQuery();
                }
            }
        }

        private static object ExecuteOleDbScalarWork(string connectionString, string commandText)
        {
            using (OleDbConnection connection = new OleDbConnection(connectionString)) { connection.Open();

                using (OleDbCommand command = new OleDbCommand(commandText, connection)) {
                    // Returns the first column of the first row, or null when there are no rows.
                    return command.ExecuteScalar();
                }
            }
        }

        public static byte[] SerializeObject(object x)
        {
            using (MemoryStream stream = new MemoryStream())
            {
                // Throws a SerializationException if the object graph has a type not marked
                // serializable.
                mFormatter.Serialize(stream, x);
                return stream.ToArray();
            }
        }

        public static object DeserializeObject(byte[] buffer)
        {
            using (MemoryStream stream = new MemoryStream(buffer))
            {
                return mFormatter.Deserialize(stream);
            }
        }

        /// <summary>
        /// A single formatter instance is reused by both SerializeObject and DeserializeObject.
        /// </summary>
        private static BinaryFormatter mFormatter = new BinaryFormatter();
    }
}
