/*
 * Sends each data request to the database helper selected by Helper.Config.DbType, so that callers
 * use one static entry point instead of a specific driver. Every method starts with an empty
 * result (a new DataTable, a new DataSet or 0). Only the MySql branch replaces that result with
 * the value from MySqlHelperDAL. The type argument is passed through unchanged.
 */
using RalleLor.TMS.SIData.Helper;
using System;
using System.Data;
using System.Collections.Generic;

namespace RalleLor.TMS.SIData
{
    public class Logic
    {
        #region Select Query Function

        /// <summary>
        /// The query text goes to the helper as written. On the MySql branch the caller gets back
        /// the table that the helper filled from the first result set.
        /// </summary>
        public static DataTable GetDataTableByQuery(string query, int type = 0)
        {
            DataTable dt = new DataTable();
            switch (Config.DbType)
            {
                case DbConnectionType.SqlServer:
                    break;
                case DbConnectionType.MySql:

                    // MySqlHelperDAL.GetDataTableByQuery always returns its own DataTable
                    // instance, so dt remains non-null even when the query fails.
                    dt = MySqlHelperDAL.GetDataTableByQuery(query, type);
                    break;
            }

            return dt;
        }

        #endregion

        #region Procedure Function
        /// <summary>
        /// Each key in prams becomes a parameter name for the stored procedure, and each value is
        /// sent as a string. A null or empty dictionary calls the procedure with no parameters.
        /// </summary>
        public static DataSet GetDataTableByProcedure(Dictionary<string, string> prams, string ProcedureName, int type = 0)
        {
            DataSet ds = new DataSet();
            try
            {


                switch (Config.DbType)
                {
                    case DbConnectionType.SqlServer:
                        break;
                    case DbConnectionType.MySql:
                        // The DataSet holds one table for each result set the procedure returns.
                        ds = MySqlHelperDAL.GetDataTableByProcedure(prams, ProcedureName, type);
                        break;
                }
            }
            catch (Exception ex)
            {

            }
            return ds;
        }

        /// <summary>
        /// Returns the count that MySqlCommand.ExecuteNonQuery reports for the procedure call.
        /// </summary>
        public static int ExecuteProcedure(Dictionary<string, string> prams, string ProcedureName, int type = 0)
        {
            int affectedRows=0;
            try
            {
                switch (Config.DbType)
                {
                    case DbConnectionType.SqlServer:
                        break;
                    case DbConnectionType.MySql:
                        affectedRows = MySqlHelperDAL.ExecuteProcedure(prams, ProcedureName, type);
                        break;
                }
            }
            catch (Exception ex)
            {

            }
            return affectedRows;
        }

        #endregion

        #region Insert/Update/Delete Function
        /// <summary>
        /// The result is the affected-row count from the helper, not a generated id.
        /// </summary>
        public static int ExecuteIUQuery(string Query,int type=0)
        {
            int affectedRows = 0;
            try
            {
                switch (Config.DbType)
                {
                    case DbConnectionType.SqlServer:
                        break;
                    case DbConnectionType.MySql:
                        // The helper opens and closes its own connection, so no connection carries
                        // over between calls to this method.
                        affectedRows = MySqlHelperDAL.ExecuteIUQuery(Query, type);
                        break;
  
                }
            }
            catch (Exception ex)
            {

            }
            return affectedRows;
        }


        #endregion
    }
}
