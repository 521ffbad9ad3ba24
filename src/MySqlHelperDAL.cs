/*
 * Runs raw SQL text or stored procedures against MySQL, using the connection string in
 * Helper.Config.ConString. Each call builds its own connection and command inside using blocks, so
 * nothing outlives the call and no state is shared between calls. The read methods fill a
 * DataTable or DataSet through MySqlDataAdapter. The write methods open the connection themselves
 * and return the count from ExecuteNonQuery. On an exception, each method writes the method name
 * and message through Helper.Helper.WriteLog and returns what it held at that point.
 */
using MySql.Data.MySqlClient;
using RalleLor.TMS.SIData;
using System;
using System.Collections.Generic;
using System.Data;

namespace RalleLor.TMS.SIData
{
    public class MySqlHelperDAL
    {
        #region Select Query Function
        /// <summary>
        /// The query runs as plain text with no parameters attached. Filling a DataTable keeps only
        /// the first result set.
        /// </summary>
        public static DataTable GetDataTableByQuery(string query, int type = 0)
        {
            DataTable _dt = new DataTable();
            try
            {
                using (MySqlConnection con = new MySqlConnection(Helper.Config.ConString))
                {
                    using (MySqlCommand cmd = new MySqlCommand(query, con))
                    {
                        cmd.CommandType = CommandType.Text;
                        using (MySqlDataAdapter da = new MySqlDataAdapter(cmd))
                        {
                            // Fill opens a closed connection itself and closes it again
                            // afterwards, which is why this method never calls Open.
                            da.Fill(_dt);
                        }
                    }
                }

            }
            catch (Exception ex)
            {
                Helper.Helper.WriteLog("GetDataTableByQuery. Error: ", ex.Message);
            }

            // If Fill throws, _dt is returned empty or partly filled rather than null.
            return _dt;
        }


        #endregion

        #region Procedure Function
        /// <summary>
        /// Filling a DataSet adds one table for each result set, named Table, Table1 and so on. For
        /// example, a procedure that ends with two SELECT statements gives _ds.Tables.Count == 2.
        /// </summary>
        public static DataSet GetDataTableByProcedure(Dictionary<string, string> prams, string ProcedureName, int type = 0)
        {
            DataSet _ds = new DataSet();
            try
            {
                using (MySqlConnection con = new MySqlConnection(Helper.Config.ConString))
                {
                    using (MySqlCommand cmd = new MySqlCommand(ProcedureName, con))
                    {
                        cmd.CommandType = CommandType.StoredProcedure;
                        // Both checks must pass before any parameter is added. Keys are used
                        // verbatim as parameter names, so they must match the names the procedure
                        // declares.
                        if (prams != null)
                        {
                            if (prams.Count > 0)
                            {
                                foreach (KeyValuePair<string, string> val in prams)
                                {
                                    // AddWithValue infers the parameter type from the value, and
                                    // every value here is a string.
                                    cmd.Parameters.AddWithValue(val.Key, val.Value);
                                }
                            }
                        }
                        using (MySqlDataAdapter da = new MySqlDataAdapter(cmd))
                        {
                            da.Fill(_ds);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Helper.Helper.WriteLog("GetDataTableByProcedure. Error: ", ex.Message);
            }

            return _ds;
        }

        public static int ExecuteProcedure(Dictionary<string, string> prams, string ProcedureName, int type = 0)
        {
            int affectedRows = 0;
            try
            {
                using (MySqlConnection con = new MySqlConnection(Helper.Config.ConString))
                {
                    using (MySqlCommand cmd = new MySqlCommand(ProcedureName, con))
                    {
                        cmd.CommandType = CommandType.StoredProcedure;
                        if (prams != null)
                        {
                            if (prams.Count > 0)
                            {
                                foreach (KeyValuePair<string, string> val in prams)
                                {
                                    cmd.Parameters.AddWithValue(val.Key, val.Value);
                                }
                            }
                        }
                        // ExecuteNonQuery needs an open connection, unlike Fill. The using block
                        // also disposes the connection if the call throws before Close runs.
                        if (con.State == ConnectionState.Closed) con.Open();
                        // The reported count is returned unchanged. If an exception is thrown
                        // before this line, the method returns 0.
                        affectedRows = cmd.ExecuteNonQuery();
                        if (con.State == ConnectionState.Open) con.Close();
                    }
                }
            }
            catch (Exception ex)
            {
                Helper.Helper.WriteLog("ExecuteProcedure. Error: ", ex.Message);
            }

            return affectedRows;
        }


        #endregion

        #region Insert/Update/Delete Function

        /// <summary>
        /// The whole statement must be complete SQL text, because no parameters are added to the
        /// command.
        /// </summary>
        public static int ExecuteIUQuery(string Query, int type = 0)
        {
            int affectedRows = 0;
            try
            {
                using (MySqlConnection con = new MySqlConnection(Helper.Config.ConString))
                {
                    using (MySqlCommand cmd = new MySqlCommand(Query, con))
                    {
                        cmd.CommandType = CommandType.Text;
                        if (con.State == ConnectionState.Closed) con.Open();
                        affectedRows = cmd.ExecuteNonQuery();
                        // Closing here returns the connection before the using block disposes it.
                        // The result is the same either way.
                        if (con.State == ConnectionState.Open) con.Close();
                    }
                }
            }
            catch (Exception ex)
            {
                Helper.Helper.WriteLog("ExecuteIUQuery. Error: ", ex.Message);
            }

            return affectedRows;
        }
        #endregion
    }
}
