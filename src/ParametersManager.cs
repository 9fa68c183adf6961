/*
 * Keeps the ModelParameters table in step with the Definitions.Parameters enum, and reads and
 * writes single parameter values. The constructor runs CheckParameters at once, inserting each
 * enum member missing from the table with a default value. For that reason the owner's DBManager
 * and LogManager must already exist when a ParametersManager is created. Each database method
 * borrows a connection index from the owner's DBManager, builds SQL text with string inputs passed
 * through EscapeSql, runs it and frees the index. Failure is reported by a false result and a log
 * entry rather than an exception.
 */
using System;

namespace DetectorThinClient {
    using System.Data;
    using System.Data.SqlClient;
    using System.Reflection;
    using System.Threading;

    public class ParametersManager {
        Program owner;
        /// <summary>
        /// Passed to GetFreeDBConn with each request, and used to build the default log file name.
        /// </summary>
        string ModelName;
        private int modelindex;

        public ParametersManager(Program obj, string name) {
            this.owner = obj;
            this.ModelName = name;
            this.CheckParameters();
        }

        /// <summary>
        /// An existing row, matched by description, is never overwritten. Defaults therefore only
        /// fill gaps, and values set earlier keep their settings.
        /// </summary>
        public void CheckParameters() {
            int myEnumVal;

            // Not reset on each pass. An enum member with no case below is inserted with the value
            // left from the previous insert, so every new member needs its own case.
            string valueToSet = "";

            try {
                // Each enum name serves as the ParameterDescription key, and its numeric value
                // becomes the ParameterId.
                foreach (string myEnum in Enum.GetNames(typeof(Definitions.Parameters))) {
                    // CheckIfParameterExists also returns false when no connection is free or the
                    // query fails, so an insert is attempted in those cases too.
                    if (!this.CheckIfParameterExists(myEnum)) {
                        // Enum.Parse turns the name back into its member, and the int cast gives
                        // that member's underlying value.
                        myEnumVal = (int)Enum.Parse(typeof(Definitions.Parameters), myEnum);

                        switch (myEnumVal) {
                            case (int)Definitions.Parameters.LogFile:
                                // A per-model file name; for example, model "M1" gives
                                // "M1_Logfile.txt".
                                valueToSet = this.ModelName + "_Logfile.txt";
                                break;
                            case (int)Definitions.Parameters.LOGdir:
                                valueToSet = @"c:\temp\";
                                break;
                            case (int)Definitions.Parameters.WorkingDirectory:
                                valueToSet = "";
                                break;
                            case (int)Definitions.Parameters.UpdateAllLimits:
                                valueToSet = "0";
                                break;
                            case (int)Definitions.Parameters.IghBaseline:
                                valueToSet = "60";
                                break;
                            case (int)Definitions.Parameters.IghLastDate:
                                // Date-like defaults are stored as plain text in yyyy/MM/dd
                                // HH:mm:ss form, so the code reading them must parse them.
                                valueToSet = "2001/01/01 00:00:00";
                                break;
                            case (int)Definitions.Parameters.IghWindow:
                                valueToSet = "30";
                                break;
                            case (int)Definitions.Parameters.STDlimit:
                                valueToSet = "30";
                                break;
                            case (int)Definitions.Parameters.ezPlan:
                                valueToSet = "0";
                                break;
                            case (int)Definitions.Parameters.RecycleInterval:
                                valueToSet = "30";
                                break;
                            case (int)Definitions.Parameters.RecyckeStatistics:
                                valueToSet = "1440";
                                break;
                            case (int)Definitions.Parameters.RepopulationDataWindow:
                                valueToSet = "50";
                                break;
                            case (int)Definitions.Parameters.HighHighPredictionPeriod:
                                valueToSet = "1440";
                                break;
                            case (int)Definitions.Parameters.LowLowPredictionPeriod:
                                valueToSet = "15";
                                break;
                            case (int)Definitions.Parameters.LowLowLastDate:
                                valueToSet = "2000/01/01 00:00:00";
                                break;
                            case (int)Definitions.Parameters.HighHighLastDate:
                                valueToSet = "2100/01/01 00:00:00";
                                break;
                            case (int)Definitions.Parameters.BenchMarkingInterval:
                                valueToSet = "60";
                                break;
                            case (int)Definitions.Parameters.DefaultContribution1:
                                valueToSet = "0";
                                break;
                            case (int)Definitions.Parameters.BenchMarkingGoOnUntil:
                                valueToSet = "60";
                                break;
                            case (int)Definitions.Parameters.LastStatRecyckeTime:
                                valueToSet = "2001/01/01";
                                break;
                            case (int)Definitions.Parameters.MaximumDiagnosticLevel:
                                valueToSet = "1";
                                break;
                            case (int)Definitions.Parameters.MaximumDiagnosticLevelDiagnostics:
                                valueToSet = "6";
                                break;
                            case (int)Definitions.Parameters.MaximumDiagChaser:
                                valueToSet = "4";
                                break;
                            case (int)Definitions.Parameters.PowerShellLastDate:
                                valueToSet = "2018/01/01 00:00:00";
                                break;
                            case (int)Definitions.Parameters.SF_StartingValue:
                                valueToSet = "900";
                                break;
                            case (int)Definitions.Parameters.LastParameter:
                                valueToSet = "-9999";
                                break;
                            case (int)Definitions.Parameters.LastDummy_:
                                valueToSet = "000";
                                break;
                            case (int)Definitions.Parameters.Dummy_PowerShellLenskTimeout:
                                valueToSet = "30";
                                break;
                            case (int)Definitions.Parameters.Dummy_PowerShellFFTime:
                                valueToSet = "60";
                                break;
                            case (int)Definitions.Parameters.Dummy_EmailQuery:
                                valueToSet = "alerts@corvex.example";
                                break;
                            case (int)Definitions.Parameters.RecyckeStatistics2:
                                valueToSet = "2001/01/01";
                                break;
                        }

                        // AddParameterValue catches its own errors, so one failed insert does not
                        // stop the loop.
                        this.AddParameterValue(myEnumVal, myEnum, valueToSet);
                    }
                }
            } catch (System.Exception ex) {
                owner.myLogManager.AddLine2LogFile(ex.Message, this.GetType().Name, System.Reflection.MethodBase.GetCurrentMethod().Name, 4, System.Threading.Thread.CurrentThread.Name);
            }
        }



        //************************************************************
        //
        // GetAllParameters
        //
        public bool GetAllParameters(ref DataTable dt) {
            // -1 means no connection slot. It is also the value passed to FreeDBConn if the call
            // fails before a slot is taken.
            int myOwnDbConnection = -1;
            string comm = "";

            try {
                myOwnDbConnection = this.owner.myDBManager.GetFreeDBConn(
                                                MethodBase.GetCurrentMethod().Name,
                                                this.ModelName);

                if (myOwnDbConnection == -1) {
                    // Severity 5 falls outside the LogManager's ErrorCounters range, so these
                    // lines are logged but not counted.
                    this.owner.myLogManager.AddLine2LogFile("Unable to get free db connection", "DBManager",
                         MethodBase.GetCurrentMethod().Name, 5, Thread.CurrentThread.Name); //0 - Info, 1 - Warning, 2 - Error,3- Fatal, 4- Exception

                    return false;
                }

                comm = "Select * from ModelParameters";

                // dt is replaced rather than filled. The caller's variable ends up pointing at the
                // new table, and the previous table object is left unchanged.
                dt = new DataTable();

                this.owner.myDBManager.GetDataTable(comm, myOwnDbConnection, ref dt);

                // The connection index is returned on both the success and the failure path.
                this.owner.myDBManager.FreeDBConn(myOwnDbConnection);
                return true;
            } catch (Exception excep) {
                this.owner.myDBManager.FreeDBConn(myOwnDbConnection);
                this.owner.myLogManager.AddLine2LogFile(excep.Message, this.GetType().Name, MethodBase.GetCurrentMethod().Name, 4, Thread.CurrentThread.Name);
                //0 - Info, 1 - Warning, 2 - Error,3- Fatal, 4- Exception
                return false;
            }
        }

        //************************************************************
        //
        // GetParameterValue
        //
        public bool GetParameterValue(string parameterdescription, ref string paramVal) {
            int myOwnDbConnection = -1;
            string comm = "";
            SqlDataReader rst = null;

            try {
                // A missing DBManager gives false without any log entry.
                if (this.owner.myDBManager == null) {
                    return false;
                }

                myOwnDbConnection = this.owner.myDBManager.GetFreeDBConn(
                                                MethodBase.GetCurrentMethod().Name,
                                                this.ModelName);

                if (myOwnDbConnection == -1) {
                    this.owner.myLogManager.AddLine2LogFile("Unable to get free db connection", "DBManager",
                         MethodBase.GetCurrentMethod().Name, 5, Thread.CurrentThread.Name); //0 - Info, 1 - Warning, 2 - Error,3- Fatal, 4- Exception
                    return false;
                }

                // NOLOCK lets SQL Server read without waiting on other sessions' locks, at the
                // cost of possibly seeing uncommitted values.
                comm = "Select * from ModelParameters WITH(NOLOCK) where ParameterDescription = '" + EscapeSql(parameterdescription) + "'";

                this.owner.myDBManager.GetDataReader(comm, myOwnDbConnection, ref rst);

                // A null, closed or empty reader all end with paramVal "" and false, so the caller
                // cannot tell a missing row from a failed read.
                if (rst == null) {
                    paramVal = "";
                    this.owner.myDBManager.FreeDBConn(myOwnDbConnection);
                    return false;
                }
                if (rst.IsClosed) {
                    paramVal = "";
                    this.owner.myDBManager.FreeDBConn(myOwnDbConnection);
                    return false;
                }

                if (!rst.HasRows) {
                    paramVal = "";
                    this.owner.myDBManager.FreeDBConn(myOwnDbConnection);
                    return false;
                }

                // Only the first matching row is used. The cast throws if ParameterValue is NULL;
                // the catch then returns false and leaves paramVal as the caller passed it.
                if (rst.Read()) {
                    paramVal = (string)rst["ParameterValue"];
                    this.owner.myDBManager.FreeDBConn(myOwnDbConnection);
                    return true;
                }

                paramVal = "";
                this.owner.myDBManager.FreeDBConn(myOwnDbConnection);
                return false;
            } catch (Exception excep) {
                this.owner.myDBManager.FreeDBConn(myOwnDbConnection);
                this.owner.myLogManager.AddLine2LogFile(excep.Message, this.GetType().Name, MethodBase.GetCurrentMethod().Name, 4, Thread.CurrentThread.Name);
                //0 - Info, 1 - Warning, 2 - Error,3- Fatal, 4- Exception
                return false;
            }
        }


        //************************************************************
        //
        // AddParameterValue
        //
        public bool AddParameterValue(int paremeterId, string parameterdescription, string paramVal) {
            int myOwnDbConnection = -1;
            string comm = "";
            int o = 0;

            try {
                myOwnDbConnection = this.owner.myDBManager.GetFreeDBConn(
                                                MethodBase.GetCurrentMethod().Name,
                                                this.ModelName);

                if (myOwnDbConnection == -1) {
                    this.owner.myLogManager.AddLine2LogFile("Unable to get free db connection", "DBManager",
                         "getParameterValue", 4, Thread.CurrentThread.Name); //0 - Info, 1 - Warning, 2 - Error,3- Fatal, 4- Exception
                    return false;
                }

                // For example, id 3, description "LogFile" and value "it's" build: values
                // (3,'LogFile','it''s').
                comm = "Insert into ModelParameters (ParameterId,ParameterDescription,ParameterValue) values (" +
                          paremeterId.ToString() + ",'" + EscapeSql(parameterdescription) + "','" + EscapeSql(paramVal) + "')";

                this.owner.myDBManager.ExeCmd(comm, myOwnDbConnection, ref o);

                this.owner.myDBManager.FreeDBConn(myOwnDbConnection);

                // Success means ExeCmd left o above 0. A count of 0 gives false.
                if (o > 0) {
                    return true;
                } else {
                    return false;
                }
            } catch (Exception excep) {
                this.owner.myDBManager.FreeDBConn(myOwnDbConnection);
                this.owner.myLogManager.AddLine2LogFile(excep.Message, this.GetType().Name, MethodBase.GetCurrentMethod().Name, 4, Thread.CurrentThread.Name);
                //0 - Info, 1 - Warning, 2 - Error,3- Fatal, 4- Exception
                return false;
            }
        }

        /// <summary>
        /// Rows are matched by ParameterId, not by description. The result is true when at least
        /// one row changed, so an id not yet in the table gives false and inserts nothing.
        /// </summary>
        public bool UpdteParameterValue(int ParameterId, string paramVal) {

            string comm = "";

            int t = 0;
            int myOwnDbConnection = -1;

            try {

                myOwnDbConnection = this.owner.myDBManager.GetFreeDBConn(
                                                MethodBase.GetCurrentMethod().Name, this.ModelName);

                comm = "Update ModelParameters set [ParameterValue] = '" +
                           EscapeSql(paramVal) + "' where [ParameterId] = " + ParameterId.ToString();

                this.owner.myDBManager.ExeCmd(comm, myOwnDbConnection, ref t);

                this.owner.myDBManager.FreeDBConn(myOwnDbConnection);

                if (t > 0) {
                    return true;
                } else {
                    return false;
                }
            } catch (Exception excep) {
                this.owner.myDBManager.FreeDBConn(myOwnDbConnection);
                this.owner.myLogManager.AddLine2LogFile(excep.Message, this.GetType().Name, MethodBase.GetCurrentMethod().Name, 4, Thread.CurrentThread.Name);
                //0 - Info, 1 - Warning, 2 - Error,3- Fatal, 4- Exception
                return false;
            }
        }

        //************************************************************
        //
        // CheckIfParameterExists
        //
        public bool CheckIfParameterExists(string parameterdescription) {
            // Only checks whether a row with this description exists; its value is not read.
            int myOwnDbConnection = -1;
            string comm = "";
            SqlDataReader rst = null;

            try {
                myOwnDbConnection = this.owner.myDBManager.GetFreeDBConn(
                                                MethodBase.GetCurrentMethod().Name,
                                                this.ModelName);

                if (myOwnDbConnection == -1) {
                    this.owner.myLogManager.AddLine2LogFile("Unable to get free db connection", "DBManager",
                         "getParameterValue", 4, Thread.CurrentThread.Name); //0 - Info, 1 - Warning, 2 - Error,3- Fatal, 4- Exception
                    return false;
                }

                comm = "Select * from ModelParameters where ParameterDescription = '" + EscapeSql(parameterdescription) + "'";

                this.owner.myDBManager.GetDataReader(comm, myOwnDbConnection, ref rst);

                // HasRows is checked without calling Read. If the reader came back null, the
                // resulting exception leads to the false result in the catch.
                if (rst.HasRows) {
                    this.owner.myDBManager.FreeDBConn(myOwnDbConnection);
                    return true;
                } else {
                    this.owner.myDBManager.FreeDBConn(myOwnDbConnection);
                    return false;
                }

            } catch (Exception excep) {
                this.owner.myDBManager.FreeDBConn(myOwnDbConnection);
                this.owner.myLogManager.AddLine2LogFile(excep.Message, this.GetType().Name, MethodBase.GetCurrentMethod().Name, 4, Thread.CurrentThread.Name);
                //0 - Info, 1 - Warning, 2 - Error,3- Fatal, 4- Exception
                return false;
            }
        }

        /// <summary>
        /// Doubles each single quote so the value stays one SQL string literal; for example, it's
        /// becomes it''s. Null stays null, and concatenating null into the command gives the empty
        /// literal ''.
        /// </summary>
        private static string EscapeSql(string value) {
            return value == null ? null : value.Replace("'", "''");
        }
    }
}
