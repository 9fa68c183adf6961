/*
 * Decides whether a given moment should be processed by counting the events in a named database's
 * ModelEvents table whose pending-to-close window contains that moment, narrowed by a filtering
 * policy. IsDateProcessable is the only public entry point. It stores the date, database name and
 * policy in fields, then calls buildConStr, openDB and buildSQLCommand in that order, because each
 * step reads state that an earlier one wrote. The server name and credentials come from the
 * owner's owner. Failures are written to that owner's log manager and reported as false rather
 * than thrown.
 */
using System;
using System.Data.SqlClient;
using System.Reflection;

namespace DetectorThinClient
{
    public class PatternsDataFilterManager
    {

        private string connectionStr = null;
        private string sqlcmd = null;
        /// <summary>
        /// Both instances are replaced before they are used: openDB assigns a new connection and
        /// IsDateProcessable assigns a new command.
        /// </summary>
        private SqlConnection con = new SqlConnection();
        private SqlCommand com = new SqlCommand();
        private SqlDataReader dr;
        /// <summary>
        /// These hold the arguments of the current IsDateProcessable call so the private builders
        /// can read them without parameters.
        /// </summary>
        private DateTime theDate;
        private string DatabaseName;
        private int filteringPolicy;
        private PatternsManager owner;

        public PatternsDataFilterManager( PatternsManager obj)
        {
            try
            {
                owner = obj;
            }
            catch (Exception ex)
            {
                owner.owner.myLogManager.AddLine2LogFile(ex.Message, GetType().Name, System.Reflection.MethodBase.GetCurrentMethod().Name, (int)ErrorLogManager.Severity.success, System.Threading.Thread.CurrentThread.Name);
            }
        }

        /// <summary>
        /// Returns true when at least one matching event exists. For example, a count of 3 gives
        /// true and a count of 0 gives false. Any exception, including a failed connection, is
        /// logged and gives false.
        /// </summary>
        public bool IsDateProcessable(DateTime aDate, string databaseName , int theFilteringPolicy)
        {
            try
            {
                // AllPatterns needs no filtering, so it returns before any fields are set or any
                // database access happens.
                if (theFilteringPolicy == (int)PatternsManager.pfp.AllPatterns) return true;
                theDate = aDate;
                DatabaseName = databaseName;
                filteringPolicy = theFilteringPolicy;
                // The order matters: openDB needs the connectionStr built here, and the command
                // text depends on the filteringPolicy stored above.
                buildConStr();
                openDB();
                buildSQLCommand();
                com = new SqlCommand(sqlcmd, con);
                // The date is passed once as a parameter, and both comparisons in the query read
                // that same value.
                com.Parameters.AddWithValue("@theDate", theDate);
                dr = com.ExecuteReader();
                if (dr == null)
                {
                    return false;
                }
                if (dr.HasRows)
                {
                    dr.Read();
                    // A COUNT(*) with no GROUP BY returns exactly one row, so this branch is the
                    // usual path, and SQL Server types the count as int, which matches the cast.
                    int n = (int)dr["NN"];
                    con.Close();
                    if (n > 0) return true;
                    return false;
                }
                else
                {
                    con.Close();
                    return false;
                }
            }
            catch (Exception ex)
            {
                owner.owner.myLogManager.AddLine2LogFile(ex.Message, GetType().Name, System.Reflection.MethodBase.GetCurrentMethod().Name, (int)ErrorLogManager.Severity.success, System.Threading.Thread.CurrentThread.Name);
                return false;
            }
        }
        private void buildConStr()
        {
            try
            {
                // The server and catalog are concatenated directly. Only the user ID and password
                // go through SqlConnectionStringBuilder, and the connect timeout is 60 seconds.
                connectionStr = "Server = " + owner.owner.ServerName.Trim();
                connectionStr = connectionStr + "; Initial Catalog = " + DatabaseName;
                connectionStr = connectionStr + ";" + new SqlConnectionStringBuilder { UserID = owner.owner.myDBManager.UserName, Password = owner.owner.myDBManager.Password }.ConnectionString + ";" +
                                                "Connection Timeout=60";
            }
            catch (Exception ex)
            {
                owner.owner.myLogManager.AddLine2LogFile(ex.Message, GetType().Name, System.Reflection.MethodBase.GetCurrentMethod().Name, (int)ErrorLogManager.Severity.success, System.Threading.Thread.CurrentThread.Name);
            }
        }
        private bool openDB()
        {
            try
            {
                // A new connection is opened on every call. IsDateProcessable ignores this
                // method's result, so a failed open surfaces as an exception at ExecuteReader,
                // which it catches and turns into false.
                con = new SqlConnection(connectionStr);
                con.Open();
                return true;
            }
            catch (Exception ex)
            {
                owner.owner.myLogManager.AddLine2LogFile(ex.Message, GetType().Name, System.Reflection.MethodBase.GetCurrentMethod().Name, (int)ErrorLogManager.Severity.error, System.Threading.Thread.CurrentThread.Name);
                return false;
            }
        }
        private void buildSQLCommand()
        {
            try
            {
                // The window is inclusive at both ends, so a date equal to PendingTimeStamp or to
                // CloseTimeStamp is counted.
                sqlcmd = "Select count(*) as NN from ModelEvents where @theDate" +
                    " >= PendingTimeStamp ";
                sqlcmd = sqlcmd + " and @theDate" +
                    " <= CloseTimeStamp ";  

                // The policy is a single value, so at most one of these status conditions is
                // appended. Any other non-AllPatterns value adds none, and every event whose
                // window covers the date is counted.
                if (filteringPolicy == (int)PatternsManager.pfp.ExcludeBP) sqlcmd = sqlcmd + " and EventStatus = 4 ";
                if (filteringPolicy == (int)PatternsManager.pfp.ExcludeSMF) sqlcmd = sqlcmd + " and EventStatus >= 4 "; 
                if (filteringPolicy == (int)PatternsManager.pfp.ExcludeSCF) sqlcmd = sqlcmd + " and EventStatus >= 3 "; 
            }
            catch (Exception ex)
            {
                owner.owner.myLogManager.AddLine2LogFile(ex.Message, GetType().Name, System.Reflection.MethodBase.GetCurrentMethod().Name, (int)ErrorLogManager.Severity.error, System.Threading.Thread.CurrentThread.Name);
            }
        }

    }
}
