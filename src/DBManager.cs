/*
 * Manages a fixed pool of 199 SQL Server connection slots and runs commands, readers and table
 * fills through them, logging any failure through the owning Program instead of throwing. The
 * arrays dbConns, dbTran, dbConnNames, DBNames and connUsed are parallel and share one slot index.
 * Callers either claim a slot with GetFreeDBConn, use it and return it with FreeDBConn, or call
 * the ExeCmd and GetDataTable overloads that take a database name and borrow and release a slot
 * themselves. SetDBManagerConnParams must run first so that OpenDBConn builds connection strings
 * from the right server and credentials.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.IO;
using System.Reflection;
using System.Threading;
using System.Runtime.CompilerServices;

namespace DetectorThinClient {
    public class DBManager {
        #region TYPE_DEFINITIONS

        #endregion
        #region GLOBALS

        /// <summary>
        /// Used only to reach the log manager, the fMap connection-status fields and myDBManager;
        /// the constructor sets it first so that later catch blocks can log.
        /// </summary>
        private Program owner;
        /// <summary>
        /// Only written by SetDBManagerConnParams and shown in log text; the catalog actually
        /// opened comes from DBNames for the slot.
        /// </summary>
        public String DbName;
        /// <summary>
        /// When true and ServerName lacks "60850", the connection string appends ",60850" to the
        /// server name.
        /// </summary>
        public bool isremote;

        public string ServerName = "";
        /// <summary>
        /// Holds the lines of SQLFile, or stays an empty array when that file does not exist.
        /// </summary>
        public string[] Servers = new string[0];

        public string UserName = "";
        public string Password = "";
        public string SQLFile = @"C:\DetectorThinClient\Servers\Servers.txt";

        /// <summary>
        /// Holds the most recently built connection string, credentials included, and is
        /// overwritten on every open attempt.
        /// </summary>
        public string PublicConStr = "";
        public System.Data.SqlClient.SqlConnection[] dbConns  = new System.Data.SqlClient.SqlConnection[199];
        public System.Data.SqlClient.SqlTransaction[] dbTran  = new System.Data.SqlClient.SqlTransaction[199];
        public string[] dbConnNames = new string[199];
        public string[] DBNames = new string[199];
        /// <summary>
        /// True while a slot is handed out; it also serves as the lock object for the claim and
        /// release paths.
        /// </summary>
        bool[] connUsed = new bool[199];
        /// <summary>
        /// Holds the index of the slot most recently handed out by the name-based GetFreeDBConn,
        /// not a count; for example, it becomes 2 when slots 0 and 1 are busy and slot 2 is
        /// claimed.
        /// </summary>
        public int TotalConnectionsUsed = -1;

        #endregion

        #region INIT
        public DBManager(Program obj1) {
            try {
                this.owner = obj1;

                // Runs before the servers file is read, so every slot has an empty connection even
                // if the read fails.
                InitDbConns();

                // Read Servers File
                if (File.Exists(SQLFile)) {
                    string[] content = File.ReadAllLines(SQLFile);
                    Servers = content;
                }
            } catch (Exception ex) {
                owner.myLogManager.AddLine2LogFile(ex.Message, GetType().Name, MethodBase.GetCurrentMethod().Name, 5, Thread.CurrentThread.Name);
            }
        }
        //-------------------------------------
        public bool InitDbConns() {
            try {
                // Resets every slot to an unopened connection with no owner, but leaves DBNames
                // null, so OpenDBConn refuses a slot until a database name is assigned to it.
                for (int i = 0; i < 199; i++) {
                    dbConns[i] = new System.Data.SqlClient.SqlConnection();
                    connUsed[i] = false;
                    dbConnNames[i] = "";
                }

                return true;
            } catch (Exception ex) {
                owner.myLogManager.AddLine2LogFile(ex.Message, GetType().Name, MethodBase.GetCurrentMethod().Name, 5, Thread.CurrentThread.Name);
                return false;
            }
        }
        //-----------------------------------------
        public bool SetDBManagerConnParams(string ServerName, string DatabaseName, string UserName, string Password) {
            try {
                // Only stores values; nothing connects here, and the next OpenDBConn on any slot
                // picks them up.
                this.ServerName = ServerName;
                this.DbName = DatabaseName;
                this.UserName = UserName;
                this.Password = Password;

                return true;
            } catch (Exception ex) {
                owner.myLogManager.AddLine2LogFile(ex.Message, GetType().Name, MethodBase.GetCurrentMethod().Name, 5, Thread.CurrentThread.Name);
                return false;
            }
        }
        //--------------------------------------------
        public bool LoginOpenDBConn(int conIdx, string ConnOwner, string username, string password) {
            string conStr = "";
            try {
                // A slot without a database name fails at once, before any connection string is
                // built.
                if (DBNames[conIdx] == null)
                    return false;
                if (DBNames[conIdx].Equals(""))
                    return false;
                // A server name that already contains "60850" is used as given, so the suffix is
                // never added twice.
                if (ServerName.Contains("60850")) {
                    conStr = "Server = " + ServerName.Trim();
                } else {
                    if (isremote) {
                        conStr = "Server = " + ServerName.Trim() + "," + "60850";
                    } else {
                        conStr = "Server = " + ServerName.Trim();
                    }
                }
                // For example, ServerName "srv", isremote true and DBNames "Prod" produce "Server
                // = srv,60850; Initial Catalog =Prod" before the credentials are appended.
                conStr = conStr + "; Initial Catalog =" + DBNames[conIdx].Trim();
                // The builder formats the user and password keys and quotes values that contain
                // separators, so those characters cannot break the rest of the string.
                SqlConnectionStringBuilder credBuilder = new SqlConnectionStringBuilder();
                credBuilder.UserID = username;
                credBuilder.Password = password;
                conStr = conStr + ";" + credBuilder.ConnectionString + ";Connection Timeout=900; Max Pool Size = 1000";
                PublicConStr = conStr;
                if (dbConns[conIdx] == null)
                    dbConns[conIdx] = new SqlConnection(conStr);
                // SqlConnection rejects a new ConnectionString unless the connection is closed, so
                // an open slot is closed first.
                if (dbConns[conIdx].State != System.Data.ConnectionState.Closed)
                    dbConns[conIdx].Close();
                dbConns[conIdx].ConnectionString = conStr;
                // Up to three passes, but an exception from Open returns false at once, so another
                // pass happens only when Open returns without the connection being Open.
                for (int cnt = 0; cnt < 3; cnt++) {
                    try {
                        dbConns[conIdx].Open();
                    } catch (Exception _) {
                        return false;
                    }

                    if (dbConns[conIdx].State == System.Data.ConnectionState.Open) {
                        // The caller's credentials are used here instead of the stored UserName
                        // and Password.
                        dbConnNames[conIdx] = ConnOwner;
                        if (owner.fMap != null) {
                            owner.fMap.LastConnection = DateTime.Now;
                            owner.fMap.LastConnectionStatus = true;
                        }
                        return true;
                    } else {
                        owner.myLogManager.AddLine2LogFile("DatabaseName source is Not responding", GetType().Name, MethodBase.GetCurrentMethod().Name, 5, Thread.CurrentThread.Name);
                        dbConns[cnt] = null;
                        dbConns[cnt] = new SqlConnection();
                        Thread.Sleep(10);
                    }
                }
                return false;
            } catch (Exception ex) {
                owner.myLogManager.AddLine2LogFile(ex.Message, GetType().Name + "." + ConnOwner, "OpenDBConn Owner:" + ConnOwner + " Server:" + ServerName + " DB:" + DbName + "  User:" + UserName, 5, Thread.CurrentThread.Name);
                return false;
            }
        }
        //------------------------------------------
        [MethodImpl(MethodImplOptions.Synchronized)]
        public bool OpenDBConn(int conIdx, string ConnOwner) {
            string conStr = "";
            try {
                if (DBNames[conIdx] == null)
                    return false;
                if (DBNames[conIdx].Equals(""))
                    return false;
                if (ServerName.Contains("60850")) {
                    conStr = "Server = " + ServerName.Trim();
                } else {
                    if (isremote) {
                        conStr = "Server = " + ServerName.Trim() + "," + "60850";
                    } else {
                        conStr = "Server = " + ServerName.Trim();
                    }
                }
                conStr = conStr + "; Initial Catalog =" + DBNames[conIdx].Trim();
                SqlConnectionStringBuilder credBuilder = new SqlConnectionStringBuilder();
                credBuilder.UserID = UserName;
                credBuilder.Password = Password;
                conStr = conStr + ";" + credBuilder.ConnectionString + ";Connection Timeout=900; Max Pool Size = 1000";
                PublicConStr = conStr;
                if (dbConns[conIdx] == null)
                    dbConns[conIdx] = new SqlConnection(conStr);
                if (dbConns[conIdx].State != System.Data.ConnectionState.Closed)
                    dbConns[conIdx].Close();
                dbConns[conIdx].ConnectionString = conStr;
                for (int cnt = 0; cnt < 3; cnt++) {
                    // Open runs on a worker task, and a wait of more than 5000 ms raises
                    // TimeoutException; that exception, or one thrown by Open, reaches the outer
                    // catch, which logs and returns false.
                    if (!System.Threading.Tasks.Task.Run(() => {
                        dbConns[conIdx].Open();
                    }).Wait(5000)) {
                        throw new TimeoutException();
                    }
                        if (dbConns[conIdx].State == System.Data.ConnectionState.Open) {
                        dbConnNames[conIdx] = ConnOwner;
                        if (owner.fMap != null) {
                            owner.fMap.LastConnection = DateTime.Now;
                            owner.fMap.LastConnectionStatus = true;
                        }
                        return true;
                    } else {
                        owner.myLogManager.AddLine2LogFile("DatabaseName source is Not responding", GetType().Name, MethodBase.GetCurrentMethod().Name, 5, Thread.CurrentThread.Name);
                        dbConns[cnt] = null;
                        dbConns[cnt] = new SqlConnection();
                        Thread.Sleep(10);
                    }
                }
                return false;
            } catch (Exception ex) {
                owner.myLogManager.AddLine2LogFile(ex.Message, GetType().Name + "." + ConnOwner, "OpenDBConn Owner:" + ConnOwner + " Server:" + ServerName + " DB:" + DbName + "  User:" + UserName, 5, Thread.CurrentThread.Name);
                return false;
            }
        }
        //-------------------------------------------
        public int GetFreeDBConn(string connName) {
            // Claims a slot on the fixed default database name.
            return GetFreeDBConn(connName, "MindsetDetectorSystem");
        }
        //-------------------------------------------
        [MethodImpl(MethodImplOptions.Synchronized)]
        public int GetFreeDBConn(string connName, string DBName) {
            string ss = "";
            // An empty owner name is refused so that every claimed slot carries a label.
            if (connName.Equals(""))
                return -1;
            try {
                lock (connUsed) {
                    ss = "";
                    // Scans from slot 0 upward and takes the first unused one; a failed open
                    // returns -1 at once without trying later slots.
                    for (int i = 0; i < 199; i++) {
                        if (!connUsed[i]) {
                            if (dbConns[i] == null)
                                dbConns[i] = new System.Data.SqlClient.SqlConnection();
                            // The database name must be set before OpenDBConn, which refuses a
                            // slot whose name is empty or null.
                            DBNames[i] = DBName;    // PROD
                            if (!OpenDBConn(i, connName))
                                return -1;
                            // The slot counts as used only after a successful open, so a failed
                            // claim leaves it free.
                            connUsed[i] = true;
                            dbConnNames[i] = connName;
                            TotalConnectionsUsed = i;
                            return i;
                        } else {
                            if (dbConnNames[i] != null)
                                ss = ss + dbConnNames[i] + "  ;  ";
                            else
                                ss = ss + i.ToString() + "  ;  ";
                        }
                    }
                    // All 199 slots are in use.
                    return -1;
                }
            } catch (Exception ex) {
                owner.myLogManager.AddLine2LogFile(ex.Message, GetType().Name, MethodBase.GetCurrentMethod().Name, 5, Thread.CurrentThread.Name);
                return -1;
            }
        }
        //-----------
        [MethodImpl(MethodImplOptions.Synchronized)]
        public int GetFreeDBConn(string connName, int connIdx, string DBName) {
            try {
                lock (connUsed) {
                    // Claims one particular slot instead of scanning; a busy slot gives -1, and an
                    // index outside 0 to 198 throws inside the try and also gives -1.
                    if (!connUsed[connIdx]) {
                        if (dbConns[connIdx] == null)
                            dbConns[connIdx] = new System.Data.SqlClient.SqlConnection();
                        DBNames[connIdx] = DBName; // PROD
                        if (!OpenDBConn(connIdx, connName))
                            return -1;
                        connUsed[connIdx] = true;
                        dbConnNames[connIdx] = connName;
                        return connIdx;
                    } else {
                        return -1;
                    }
                }
            } catch (Exception ex) {
                owner.myLogManager.AddLine2LogFile(ex.Message, GetType().Name, " Server:" + ServerName + " DB:" + DbName + "  User:" + UserName, 5, Thread.CurrentThread.Name);
                return -1;
            }
        }
        //------------------------------------
        [MethodImpl(MethodImplOptions.Synchronized)]
        public void FreeDBConn(int i) {
            try {
                // Out-of-range indexes, including -1 from a failed claim, are ignored, so callers
                // may pass the result of GetFreeDBConn without checking it.
                if (i >= 0 && i < connUsed.Length) {
                    lock (connUsed) {
                        connUsed[i] = false;
                        dbConnNames[i] = "";
                        // ClearPool empties the pool that serves this connection string before
                        // Close, so the physical connection is not kept for reuse.
                        System.Data.SqlClient.SqlConnection.ClearPool(dbConns[i]);
                        dbConns[i].Close();
                        // Clearing the name makes OpenDBConn refuse this slot until a new claim
                        // assigns a database.
                        DBNames[i] = "";    // DEFAULT
                    }
                }
            } catch (Exception ex) {
                owner.myLogManager.AddLine2LogFile(ex.Message, GetType().Name, MethodBase.GetCurrentMethod().Name, 5, Thread.CurrentThread.Name);
            }
        }
        //--------------------------------------
        [MethodImpl(MethodImplOptions.Synchronized)]
        public bool StartTransaction(int idx) {
            try {
                // The transaction is stored per slot; of the command methods shown, only the
                // index-based ExeCmd attaches it.
                dbTran[idx] = dbConns[idx].BeginTransaction();
                return true;
            } catch (Exception ex1) {
                owner.myLogManager.AddLine2LogFile(ex1.Message, GetType().Name, MethodBase.GetCurrentMethod().Name, 5, Thread.CurrentThread.Name);
                return false;
            }
        }
        //-----------------
        [MethodImpl(MethodImplOptions.Synchronized)]
        public bool EndTransaction(int idx) {
            try {
                // The dbTran entry is not cleared after Commit.
                dbTran[idx].Commit();
                return true;
            } catch (Exception ex) {
                owner.myLogManager.AddLine2LogFile(ex.Message, GetType().Name, MethodBase.GetCurrentMethod().Name, 5, Thread.CurrentThread.Name);
                return false;
            }
        }
        //-------------
        public bool RollBackTransaction(int idx) {
            try {
                dbTran[idx].Rollback();
                return true;
            } catch (Exception ex) {
                owner.myLogManager.AddLine2LogFile(ex.Message, GetType().Name, MethodBase.GetCurrentMethod().Name, 5, Thread.CurrentThread.Name);
                return false;
            }
        }
        //---------------------
        public bool ExeCmd(string sqlcmd, int connIdx, ref int rows) {
            System.Data.SqlClient.SqlCommand cmd = null;
            try {
                cmd = new SqlCommand(sqlcmd, dbConns[connIdx]);
                // After Commit or Rollback, SqlTransaction.Connection becomes null, so a finished
                // transaction in this slot fails this test and the command runs without one.
                if (dbTran[connIdx] != null && dbTran[connIdx].Connection == dbConns[connIdx])
                    cmd.Transaction = dbTran[connIdx];
                // Timeout is in seconds.
                cmd.CommandTimeout = 30;
                // ExecuteNonQuery returns the affected row count, or -1 for statements that do not
                // report one.
                rows = cmd.ExecuteNonQuery();

                if (owner.fMap != null) {
                    owner.fMap.LastConnection = System.DateTime.Now;
                    owner.fMap.LastConnectionStatus = true;
                }
                return true;
            } catch (Exception ex) {
                owner.myLogManager.AddLine2LogFile(ex.Message, GetType().Name, MethodBase.GetCurrentMethod().Name, 5, Thread.CurrentThread.Name);
                return false;
            }
        }
        //--------
        public bool ExeCmd(string sqlcmd, ref int rows, string DBName) {
            int FreeConnIdx = -1;
            System.Data.SqlClient.SqlCommand cmd = null;
            try {
                // Borrows a slot labelled "exeCmd" for just this command and returns it on both
                // the success and failure paths.
                FreeConnIdx = GetFreeDBConn("exeCmd", DBName);
                if (FreeConnIdx == -1)
                    return false;
                cmd = new SqlCommand(sqlcmd, dbConns[FreeConnIdx]);
                cmd.CommandTimeout = 30;
                rows = cmd.ExecuteNonQuery();
                FreeDBConn(FreeConnIdx);

                if (owner.fMap != null) {
                    owner.fMap.LastConnection = DateTime.Now;
                    owner.fMap.LastConnectionStatus = true;
                }
                return true;
            } catch (Exception ex) {
                if (FreeConnIdx > -1)
                    FreeDBConn(FreeConnIdx);
                owner.myLogManager.AddLine2LogFile(ex.Message, GetType().Name, MethodBase.GetCurrentMethod().Name, 5, Thread.CurrentThread.Name);
                return false;
            }
        }
        //-------------------------------
        public bool GetDataReader(string sqlcmd, int connIdx, ref SqlDataReader dr) {
            System.Data.SqlClient.SqlCommand cmd = null;
            try {
                // A slot that is not Open, for example Closed or Broken, is closed and reopened
                // with its stored connection string before the command runs.
                if (dbConns[connIdx].State != System.Data.ConnectionState.Open) {
                    dbConns[connIdx].Close();
                    dbConns[connIdx].Open();
                }
                cmd = new SqlCommand(sqlcmd, dbConns[connIdx]);
                cmd.CommandTimeout = 30;
                DateTime TS1 = System.DateTime.Now;
                // The reader stays open and holds the connection; the caller must close it before
                // running another command on the same slot.
                dr = cmd.ExecuteReader();
                var TS2 = System.DateTime.Now - TS1;

                if (owner.fMap != null) {
                    owner.fMap.LastConnection = System.DateTime.Now;
                    owner.fMap.LastConnectionStatus = true;
                }
                return true;
            } catch (Exception ex) {
                owner.myLogManager.AddLine2LogFile(ex.Message, GetType().Name, MethodBase.GetCurrentMethod().Name, 5, Thread.CurrentThread.Name);
                return false;
            }
        }
        //--------------------------
        public bool GetDataReaderSP(string sqlcmd, int connIdx, ref SqlDataReader dr) {
            try {
                if (dbConns[connIdx].State != System.Data.ConnectionState.Open) {
                    dbConns[connIdx].Close();
                    dbConns[connIdx].Open();
                }
                // After its own reopen check, it delegates to GetDataReader on owner.myDBManager.
                if (!owner.myDBManager.GetDataReader(sqlcmd, connIdx, ref dr))
                    return false;
                owner.fMap.LastConnection = System.DateTime.Now;
                owner.fMap.LastConnectionStatus = true;
                return true;
            } catch (Exception ex) {
                owner.myLogManager.AddLine2LogFile(ex.Message, GetType().Name, MethodBase.GetCurrentMethod().Name, 5, Thread.CurrentThread.Name);
                return false;
            }
        }
        //--------------------
        public bool DBExists(string dbname) {
            System.Data.SqlClient.SqlDataReader dbExists = null;
            // Single quotes are doubled so the name stays one SQL string literal; a null name
            // becomes an empty literal.
            string dbSql = "SELECT database_id FROM sys.databases with(nolock) WHERE Name  = '" + dbname?.Replace("'", "''") + "'";

            try {
                // The lookup uses its own slot on the master database, released on each return
                // path.
                int conDbExists = owner.myDBManager.GetFreeDBConn("DBExists", "master"); // for db exists cmd
                if (owner.myDBManager.GetDataReader(dbSql, conDbExists, ref dbExists)) {
                    while (dbExists.Read()) {
                        // The first row with a non-null database_id makes the method return true
                        // after releasing the slot.
                        if (dbExists["database_id"] != DBNull.Value && !dbExists["database_id"].ToString().Equals(-1))
                        {
                            owner.myDBManager.FreeDBConn(conDbExists);
                            return true;
                        }
                    }
                }
                owner.myDBManager.FreeDBConn(conDbExists);
                return false;
            }
            catch(Exception _) {
                // Exceptions return false here without logging.
                return false;
            }
        }
        //--------------------
        public bool GetDataTable(string sqlcmd, int connIdx, ref DataTable dt) {
            try {
                // If the connection is closed, Fill opens it and closes it again afterwards; if it
                // is already open, Fill leaves it open.
                System.Data.SqlClient.SqlDataAdapter ad = new SqlDataAdapter(sqlcmd, dbConns[connIdx]);
                // Rows are added to the table the caller passes in, which must already exist; a
                // null table throws and the method returns false.
                ad.Fill(dt);

                if (owner.fMap != null) {
                    owner.fMap.LastConnection = System.DateTime.Now;
                    owner.fMap.LastConnectionStatus = true;
                }
                return true;
            } catch (Exception ex) {
                owner.myLogManager.AddLine2LogFile(ex.Message, GetType().Name, MethodBase.GetCurrentMethod().Name, 5, Thread.CurrentThread.Name);
                return false;
            }
        }
        //------
        public bool GetDataTable(string sqlcmd, ref DataTable dt, string DBName) {
            int FreeConnIdx = -1;
            try {
                // Borrows a slot labelled "GetDataTable", fills the table, then releases the slot.
                FreeConnIdx = GetFreeDBConn("GetDataTable", DBName);
                if (FreeConnIdx == -1)
                    return false;
                System.Data.SqlClient.SqlDataAdapter ad = new SqlDataAdapter(sqlcmd, dbConns[FreeConnIdx]);
                ad.Fill(dt);
                FreeDBConn(FreeConnIdx);

                if (owner.fMap != null) {
                    owner.fMap.LastConnection = System.DateTime.Now;
                    owner.fMap.LastConnectionStatus = true;
                }
                return true;
            } catch (Exception ex) {
                // FreeDBConn ignores -1, so this release is harmless when no slot was claimed.
                FreeDBConn(FreeConnIdx);
                owner.myLogManager.AddLine2LogFile(ex.Message, GetType().Name, MethodBase.GetCurrentMethod().Name, 5, Thread.CurrentThread.Name);
                return false;
            }
        }
        #endregion
    }
}
