/*
 * Keeps an in-memory copy of one model's ModelAlertPolicy rows and keeps it in step with the
 * database. The constructor loads every active policy row into alarmPolicyRecords. It then learns
 * each record's per-week alert counts, mean and standard deviation from the past year of
 * ModelAlerts. Last, it records how many of the last seven weeks rose against the week before.
 * Callers look records up by alarm type and key, and the setters change a record in memory and
 * write the same change back with an UPDATE. Database work borrows a connection from
 * owner.myDBManager by model name, and failures are caught and logged through owner.myLogManager.
 */
using static DetectorThinClient.Definitions;
using System;
using System.Threading;
using System.Data.SqlClient;
using System.Reflection;
using System.Globalization;

namespace DetectorThinClient.GUI
{
    //contain alert policy for each detector
    public class AlertPolicyManager
    {
        /// <summary>
        /// Supplies the database manager, log manager, data repository and DetectorsOffExists flag
        /// used throughout; it is set first in the constructor so even its catch block can log
        /// through it.
        /// </summary>
        private Program owner;
        #region Variables
        /// <summary>
        /// Starts with one empty slot and is rebuilt by LoadAlertPolicy; a slot whose Key is still
        /// null is the placeholder the next active row fills, so the array is never empty even when
        /// no row is active.
        /// </summary>
        public AlarmPolictRecord[] alarmPolicyRecords = new AlarmPolictRecord[1];
        /// <summary>
        /// Passed to GetFreeDBConn so connections are taken for this model.
        /// </summary>
        private string _modelname;
        /// <summary>
        /// Index into owner.myDataRepository.Models, used only to flag the model as ERROR when
        /// loading throws.
        /// </summary>
        private int _modelindex;
        /// <summary>
        /// Counts every row LoadAlertPolicy reads, active or not.
        /// </summary>
        public int TotalDefinedDetectors;
        #endregion
        #region Procs
        public AlertPolicyManager(Program obj, string modelname, int modelindex)
        {
            try
            {
                owner = obj;
                _modelname = modelname;
                _modelindex = modelindex;
                // Order matters: LearMTBE works on the slots LoadAlertPolicy builds, and
                // checkFreqChanges reads the CountPerWeek tables LearMTBE fills.
                LoadAlertPolicy();
                LearMTBE();
                checkFreqChanges();
            }
            catch (Exception ex)
            {
                owner.myLogManager.AddLine2LogFile(ex.Message, this.GetType().Name, MethodBase.GetCurrentMethod().Name, 4, Thread.CurrentThread.Name);
            }
        }

        /// <summary>
        /// Reads the whole ModelAlertPolicy table with NOLOCK and rebuilds alarmPolicyRecords from
        /// its active rows. If no connection or reader can be had, it logs and returns with the
        /// previous array untouched; an exception frees the connection and marks the model's status
        /// as ERROR.
        /// </summary>
        public void LoadAlertPolicy()
        {
            string sSQL = "";
            SqlDataReader drAlert = null;
            int thidx = -1;
            int iRcdCntr = 0;
            try
            {
                //load all alert for all detectors
                sSQL = "Select * from ModelAlertPolicy WITH(NOLOCK) ";
                thidx = owner.myDBManager.GetFreeDBConn("LoadAlertPolicy",_modelname);
                if (thidx == -1)
                {
                    owner.myLogManager.AddLine2LogFile("Unable to get free DB connection", this.GetType().Name, MethodBase.GetCurrentMethod().Name, 4, Thread.CurrentThread.Name);
                    return;
                }
                if (!owner.myDBManager.GetDataReader(sSQL, thidx, ref drAlert))
                {
                    owner.myDBManager.FreeDBConn(thidx);
                    owner.myLogManager.AddLine2LogFile("Unable to load alarm policy data", this.GetType().Name, MethodBase.GetCurrentMethod().Name, 4, Thread.CurrentThread.Name);
                    return;
                }
                // Reset to a single placeholder slot before reading, so records from an earlier
                // load do not survive a reload.
                alarmPolicyRecords = new AlarmPolictRecord[1];
                owner.DetectorsOffExists = false;
                while (drAlert.Read())
                {
                    TotalDefinedDetectors++;
                    if ((int)drAlert["Active"] == 1)
                    {
                        // The first active row fills the initial slot and each later one grows the
                        // array by one. For rows A active, B inactive, C active: A goes to slot 0,
                        // B only sets DetectorsOffExists, and C resizes the array to length 2 and
                        // goes to slot 1.
                        if (alarmPolicyRecords[alarmPolicyRecords.Length - 1].Key != null)
                        {
                            Array.Resize(ref alarmPolicyRecords, alarmPolicyRecords.Length + 1);
                        }
                        // iRcdCntr - 1 is the last slot, either the one just added or the
                        // untouched placeholder.
                        iRcdCntr = alarmPolicyRecords.Length;
                        alarmPolicyRecords[iRcdCntr - 1].AlarmTypeKey = (AlarmType)drAlert["AlarmTypeKey"];
                        alarmPolicyRecords[iRcdCntr - 1].Key = (string)drAlert["AlertKey"];
                        alarmPolicyRecords[iRcdCntr - 1].Active = true;
                        alarmPolicyRecords[iRcdCntr - 1].DelayBeforeTrigger = (int)drAlert["Delay"];
                        alarmPolicyRecords[iRcdCntr - 1].DelayAfterOperationalChange = (int)drAlert["OperationWait"];
                        alarmPolicyRecords[iRcdCntr - 1].DelayBetweenEvents = (int)drAlert["DelayAfterClose"];
                        // A null BaseSeverity becomes 0, while null P1–P3, block rules,
                        // calibration string, AutoTune and history columns are simply not
                        // assigned.
                        if (drAlert["BaseSeverity"] != System.DBNull.Value) { alarmPolicyRecords[iRcdCntr - 1].BaseSeverity = (int)drAlert["BaseSeverity"]; }
                        else { alarmPolicyRecords[iRcdCntr - 1].BaseSeverity = 0; }
                        alarmPolicyRecords[iRcdCntr - 1].NotificationPolicy = (NotificationPolicy)drAlert["NotificationPolicy"];
                        if (drAlert["P1"] != System.DBNull.Value) { alarmPolicyRecords[iRcdCntr - 1].Parameter1 = (double)drAlert["P1"]; }
                        if (drAlert["P2"] != System.DBNull.Value) { alarmPolicyRecords[iRcdCntr - 1].Parameter2 = (double)drAlert["P2"]; }
                        if (drAlert["P3"] != System.DBNull.Value) { alarmPolicyRecords[iRcdCntr - 1].Parameter3 = (double)drAlert["P3"]; }
                        if (drAlert["BlockOnRule"] != System.DBNull.Value) { alarmPolicyRecords[iRcdCntr - 1].BlockOnRule = (string)drAlert["BlockOnRule"]; }
                        if (drAlert["BlockOffRule"] != System.DBNull.Value) { alarmPolicyRecords[iRcdCntr - 1].BlockOffRule = (string)drAlert["BlockOffRule"]; }
                        //get the autocalibration string
                        if (drAlert["AutoCalibrationStr"] != DBNull.Value) { alarmPolicyRecords[iRcdCntr - 1].autocalibration = (string)drAlert["AutoCalibrationStr"]; }
                        if (drAlert["AutoTune"] != System.DBNull.Value)
                        {
                            // Any AutoTune value other than 1 counts as false.
                            if ((int)drAlert["AutoTune"] == 1) { alarmPolicyRecords[iRcdCntr - 1].AutoTune = true; }
                            else { alarmPolicyRecords[iRcdCntr - 1].AutoTune = false; }
                        }
                        if (drAlert["History_TP"] != System.DBNull.Value) { alarmPolicyRecords[iRcdCntr - 1].History_TP = (int)drAlert["History_TP"]; }
                        if (drAlert["History_FP"] != System.DBNull.Value) { alarmPolicyRecords[iRcdCntr - 1].History_FP = (int)drAlert["History_FP"]; }
                        if (drAlert["History_FN"] != System.DBNull.Value) { alarmPolicyRecords[iRcdCntr - 1].History_FN = (int)drAlert["History_FN"]; }
                        if (drAlert["History_NC"] != System.DBNull.Value) { alarmPolicyRecords[iRcdCntr - 1].History_NC = (int)drAlert["History_NC"]; }
                        if (drAlert["History_OT"] != System.DBNull.Value) { alarmPolicyRecords[iRcdCntr - 1].History_OT = (int)drAlert["History_OT"]; }
                    }
                    else { owner.DetectorsOffExists = true; }
                }
                owner.myDBManager.FreeDBConn(thidx);
            }
            catch (Exception ex)
            {
                owner.myDBManager.FreeDBConn(thidx);
                owner.myLogManager.AddLine2LogFile(ex.Message, this.GetType().Name, MethodBase.GetCurrentMethod().Name, 4, Thread.CurrentThread.Name);
                owner.myDataRepository.Models[_modelindex].Status = Convert.ToInt32(ModelStatus.ERROR);
            }

        }

        /// <summary>
        /// Returns true and sets alertrecord to the first record whose alarm type matches and whose
        /// key equals alertkey ignoring case, since both sides are upper-cased. If the only slot is
        /// the null-key placeholder and its type matches, ToUpper throws and the catch returns
        /// false.
        /// </summary>
        public bool GetAlertPolicy(AlarmType alerttype, string alertkey, ref AlarmPolictRecord alertrecord)
        {
            try
            {
                for (int i = 0; i < alarmPolicyRecords.Length; i++)
                {
                    if (alarmPolicyRecords[i].AlarmTypeKey == alerttype)
                    {
                        if (alarmPolicyRecords[i].Key.ToUpper().Equals(alertkey.ToUpper()))
                        {
                            alertrecord = alarmPolicyRecords[i];
                            return true;
                        }
                    }
                }
                return false;
            }
            catch (Exception ex)
            {
                owner.myLogManager.AddLine2LogFile(ex.Message, this.GetType().Name, MethodBase.GetCurrentMethod().Name, 4, Thread.CurrentThread.Name);
                return false;
            }
        }

        /// <summary>
        /// Collects every record of the given alarm type into a fresh array sized to the number of
        /// matches, so three matches give length 3. With no match the caller still gets a one-slot
        /// array holding a default record, and the method returns false.
        /// </summary>
        public bool GetAlertPolicyArray(AlarmType alerttype, ref AlarmPolictRecord[] alertrecord)

        {
            alertrecord = new AlarmPolictRecord[1];
            int iRcdCntr = 0;
            try
            {
                //get just cases related to the requested alert type
                for (int i = 0; i < alarmPolicyRecords.Length; i++)
                {
                    if (alarmPolicyRecords[i].AlarmTypeKey == alerttype)
                    {
                        iRcdCntr++;
                        // The array starts at length 1, so it grows only from the second match on;
                        // each match is then written to the last slot.
                        if (iRcdCntr>alertrecord.Length) { Array.Resize(ref alertrecord,alertrecord.Length+1);}
                            alertrecord[alertrecord.Length - 1] = alarmPolicyRecords[i];
                        
                    }
                }
                if (iRcdCntr > 0) { return true;}
                else
                {
                    return false;
                }
            }
            catch (Exception ex)
            {
                owner.myLogManager.AddLine2LogFile(ex.Message, this.GetType().Name, MethodBase.GetCurrentMethod().Name, 4, Thread.CurrentThread.Name);
                return false;
            }
        }

        /// <summary>
        /// Same walk as GetAlertPolicyArray but also requires Active and returns only keys; with no
        /// match the result is a one-element array holding null and the return is false.
        /// </summary>
        public bool GetAlertPolicyKeyArray(AlarmType alerttype, ref string[] alertrecordkeys)
        {
            alertrecordkeys = new string[1];
            int iRcdCntr = 0;
            try
            {
                //get just cases related to the requested alert type
                for (int i = 0; i < alarmPolicyRecords.Length; i++)
                {
                    if (alarmPolicyRecords[i].AlarmTypeKey == alerttype && alarmPolicyRecords[i].Active)
                    {
                        iRcdCntr++;
                        if (iRcdCntr > alertrecordkeys.Length) { Array.Resize(ref alertrecordkeys, alertrecordkeys.Length + 1); }
                        alertrecordkeys[alertrecordkeys.Length - 1] = alarmPolicyRecords[i].Key;

                    }
                }
                if (iRcdCntr > 0) { return true; }
                else
                {
                    return false;
                }
            }
            catch (Exception ex)
            {
                owner.myLogManager.AddLine2LogFile(ex.Message, this.GetType().Name, MethodBase.GetCurrentMethod().Name, 4, Thread.CurrentThread.Name);
                return false;
            }
        }

        /// <summary>
        /// The key comparison here is case-sensitive, unlike GetAlertPolicy. On a match the slot is
        /// replaced and the row is written back, and true reflects only the in-memory match, not
        /// whether the UPDATE touched a row.
        /// </summary>
        public bool SetAlertPolicy(AlarmType alerttype, string alertkey, AlarmPolictRecord alertrecord)
        {
            try
            {
                for (int i = 0; i < alarmPolicyRecords.Length; i++)
                {
                    if (alarmPolicyRecords[i].AlarmTypeKey == alerttype)
                    {
                        if (alarmPolicyRecords[i].Key == alertkey)
                        {
                            alarmPolicyRecords[i] = alertrecord;
                            doUpdateAlertPolicyItem(alertrecord);
                            return true;
                        }
                    }
                }
                return false;
            }
            catch (Exception ex)
            {
                owner.myLogManager.AddLine2LogFile(ex.Message, this.GetType().Name, MethodBase.GetCurrentMethod().Name, 4, Thread.CurrentThread.Name);
                return false;
            }
        }

        /// <summary>
        /// Changes only the calibration string of the matching record and writes that one column
        /// back; as in SetAlertPolicy, true means a record matched, whatever the database write
        /// returned.
        /// </summary>
        public bool SetAlertPolicyAutoCalibration(AlarmType alerttype, string alertkey, string autocalibrationStr)
        {
            try
            {
                for (int i = 0; i < alarmPolicyRecords.Length; i++)
                {
                    if (alarmPolicyRecords[i].AlarmTypeKey == alerttype)
                    {
                        if (alarmPolicyRecords[i].Key == alertkey)
                        {
                            alarmPolicyRecords[i].autocalibration = autocalibrationStr;
                            doUpdateAlertPolicyItemAutoCalibration((int)alarmPolicyRecords[i].AlarmTypeKey, alarmPolicyRecords[i].Key, alarmPolicyRecords[i].autocalibration);
                            return true;
                        }
                    }
                }
                return false;
            }
            catch (Exception ex)
            {
                owner.myLogManager.AddLine2LogFile(ex.Message, this.GetType().Name, MethodBase.GetCurrentMethod().Name, 4, Thread.CurrentThread.Name);
                return false;
            }
        }

        /// <summary>
        /// Prepares a value for a single-quoted SQL literal: null becomes an empty string and each
        /// single quote is doubled, so it's becomes it''s.
        /// </summary>
        private static string SqlText(string value)
        {
            return value == null ? "" : value.Replace("'", "''");
        }

        /// <summary>
        /// Writes every editable field of the record to the row with the same AlarmTypeKey and
        /// AlertKey and always resets Autotune to 0. Returns true only when at least one row was
        /// affected.
        /// </summary>
        private bool doUpdateAlertPolicyItem(AlarmPolictRecord alertrecord)
        {
            string sSql;
            int ra = 0;
            try
            {
                sSql = "Update ModelAlertPolicy set ";
                sSql += " [Delay] = " + alertrecord.DelayBeforeTrigger.ToString() + ",";
                sSql += " [OperationWait] = " + alertrecord.DelayAfterOperationalChange.ToString() + ",";
                sSql += " [DelayAfterClose] = " + alertrecord.DelayBetweenEvents.ToString() + ",";
                sSql += " [NotificationPolicy] = " + ((int)alertrecord.NotificationPolicy).ToString() + ",";
                // Doubles use the invariant culture so the SQL gets a point as decimal separator,
                // e.g. 0.5 rather than 0,5, whatever the machine's locale.
                sSql += " [P1] = " + alertrecord.Parameter1.ToString(CultureInfo.InvariantCulture) + ",";
                sSql += " [P2] = " + alertrecord.Parameter2.ToString(CultureInfo.InvariantCulture) + ",";
                sSql += " [P3] = " + alertrecord.Parameter3.ToString(CultureInfo.InvariantCulture) + ",";
                sSql += " [BaseSeverity] = " + alertrecord.BaseSeverity.ToString() + ",";
                sSql += "BlockOnRule = '" + SqlText(alertrecord.BlockOnRule) + "',";
                sSql += "BlockOffRule = '" + SqlText(alertrecord.BlockOffRule) + "', ";
                sSql += " [Autotune] = 0 ";
                sSql += " Where [AlarmTypeKey] = " + ((int)alertrecord.AlarmTypeKey).ToString();
                sSql += " and [AlertKey] = '" + SqlText(alertrecord.Key) + "'";

                int thidx = owner.myDBManager.GetFreeDBConn("doUpdateAlertPolicyItem" + _modelname, _modelname);
                owner.myDBManager.ExeCmd(sSql, thidx, ref ra);
                if (ra > 0) { owner.myDBManager.FreeDBConn(thidx); return true; }
                else { owner.myDBManager.FreeDBConn(thidx); ; return false; }

            }
            catch (Exception ex)
            {
                owner.myLogManager.AddLine2LogFile(ex.Message, this.GetType().Name, MethodBase.GetCurrentMethod().Name, 4, Thread.CurrentThread.Name);
                return false;
            }
        }

        /// <summary>
        /// Updates only AutoCalibrationStr for the row matching type and key; true when a row was
        /// affected.
        /// </summary>
        private bool doUpdateAlertPolicyItemAutoCalibration(int AlertTypeKey, string alertkey, string autocalibration)
        {
            string sSql;
            int ra = 0;
            try
            {
                sSql = "Update ModelAlertPolicy set ";
                sSql += " [AutoCalibrationStr] = '" + SqlText(autocalibration) + "'";
                sSql += " Where [AlarmTypeKey] = " + AlertTypeKey.ToString();
                sSql += " and [AlertKey] = '" + SqlText(alertkey) + "'";
                int thidx = owner.myDBManager.GetFreeDBConn("doUpdateAlertPolicyItemAutoCalibration" + _modelname, _modelname);
                owner.myDBManager.ExeCmd(sSql, thidx, ref ra);
                if (ra > 0) { owner.myDBManager.FreeDBConn(thidx); return true; }
                else { owner.myDBManager.FreeDBConn(thidx); return false; }

            }
            catch (Exception ex)
            {
                owner.myLogManager.AddLine2LogFile(ex.Message, this.GetType().Name, MethodBase.GetCurrentMethod().Name, 4, Thread.CurrentThread.Name);
                return false;
            }
        }

        /// <summary>
        /// Runs the weekly learner for every slot by index, then recomputes FreqUp from the new
        /// counts.
        /// </summary>
        public void LearMTBE()
        {
            try
            {
                for (int i = 0; i < alarmPolicyRecords.Length; i++)
                {
                    LearnMTBEDetector(i);
                }
                checkFreqChanges();
            }
            catch (Exception ex)
            {
                owner.myLogManager.AddLine2LogFile(ex.Message, this.GetType().Name, MethodBase.GetCurrentMethod().Name, 4, Thread.CurrentThread.Name);
            }
        }

        /// <summary>
        /// Counts this record's alerts per SQL Server week number, where age exceeds its
        /// DelayBeforeTrigger, from one year back up to the start of today. It stores the counts in
        /// CountPerWeek along with the weekly mean and standard deviation, then writes all three to
        /// ModelAlertPolicy. With no reader or no rows it returns early, and the record keeps
        /// whatever statistics it had.
        /// </summary>
        public void LearnMTBEDetector(int DetectorIndex)
        {
            string sSql;
            SqlDataReader learnerdata = null;
            int thidx = -1;
            int iWeekNumber = 0;
            int iWeekCount = 0;
            double dTmpRsd = 0;
            int ra = 0;
            string mystring = "";
            try
            {
                sSql = "select  DatePart(ww,TimeStamp) as WeekNumber,count(*) as NN from [ModelAlerts] WITH(NOLOCK) ";
                sSql += " where age >" + alarmPolicyRecords[DetectorIndex].DelayBeforeTrigger.ToString();
                sSql += " and AlertKey = '" + SqlText(alarmPolicyRecords[DetectorIndex].Key) + "'";
                sSql += " and AlertTypeKey = " + ((int)alarmPolicyRecords[DetectorIndex].AlarmTypeKey).ToString();
                // Dates are formatted yyyy/MM/dd with the invariant culture so the literal does
                // not depend on local separators or calendar.
                sSql += " and TimeStamp < '" + DateTime.Now.ToString("yyyy/MM/dd", CultureInfo.InvariantCulture) + "'";
                sSql += " and TimeStamp > '" + DateTime.Now.AddYears(-1).ToString("yyyy/MM/dd", CultureInfo.InvariantCulture) + "'";
                sSql += " group by DatePart(ww,TimeStamp) ";
                sSql += " order by DatePart(ww, TimeStamp) ";
                thidx = owner.myDBManager.GetFreeDBConn("LearnMTBEDetector",_modelname);
                if (thidx == -1)
                {
                    owner.myLogManager.AddLine2LogFile("Unable to get free DB Conection", this.GetType().Name, MethodBase.GetCurrentMethod().Name, 4, Thread.CurrentThread.Name);
                    return;
                }
                owner.myDBManager.GetDataReader(sSql, thidx, ref learnerdata);
                if (learnerdata == null) { owner.myDBManager.FreeDBConn(thidx); return; }
                if (learnerdata.IsClosed) { owner.myDBManager.FreeDBConn(thidx); return; }
                if (!learnerdata.HasRows) { owner.myDBManager.FreeDBConn(thidx); return; }
                // The row index is the week number, and weeks 1 to 53 are read later; column 0
                // holds the week number and column 1 its count. Weeks with no alerts stay 0.
                alarmPolicyRecords[DetectorIndex].CountPerWeek = new int[54, 2];
                while (learnerdata.Read())
                {
                    iWeekNumber = (int)learnerdata["WeekNumber"];
                    iWeekCount = (int)learnerdata["NN"];
                    alarmPolicyRecords[DetectorIndex].CountPerWeek[iWeekNumber, 0] = iWeekNumber;
                    alarmPolicyRecords[DetectorIndex].CountPerWeek[iWeekNumber, 1] = iWeekCount;
                }
                for (int i = 1; i <= 53; i++)
                {
                    dTmpRsd += alarmPolicyRecords[DetectorIndex].CountPerWeek[i, 1];
                    // mystring becomes 53 counts, each followed by a pipe, such as 0|3|0|…|, and
                    // is stored as the CountPerWeek text.
                    mystring = mystring + alarmPolicyRecords[DetectorIndex].CountPerWeek[i, 1].ToString() + "|";
                } 
                // The sum over weeks 1–53 is divided by 52, so 104 alerts in the year give an
                // AvgPerWeek of 2.
                alarmPolicyRecords[DetectorIndex].AvgPerWeek = (double)dTmpRsd / 52;
                dTmpRsd = 0;
                for (int i = 1; i <= 53; i++)
                {
                    // Squared deviations over the same 53 weeks, also divided by 52, then
                    // square-rooted. For one week with 52 alerts and 52 empty weeks: mean 1, sum
                    // 51² + 52 = 2653, 2653/52 ≈ 51.02, standard deviation ≈ 7.14.
                    dTmpRsd += Math.Pow((alarmPolicyRecords[DetectorIndex].AvgPerWeek - alarmPolicyRecords[DetectorIndex].CountPerWeek[i, 1]), 2);
                }
                dTmpRsd = (double)(dTmpRsd / 52);
                alarmPolicyRecords[DetectorIndex].StDevPerWeek = Math.Pow(dTmpRsd, 0.5);
                sSql = "Update ModelAlertPolicy set AvgPerWeek = " + alarmPolicyRecords[DetectorIndex].AvgPerWeek.ToString(CultureInfo.InvariantCulture);
                sSql = sSql + " , StDevPerWeek = " + alarmPolicyRecords[DetectorIndex].StDevPerWeek.ToString(CultureInfo.InvariantCulture);
                sSql = sSql + " , CountPerWeek = '" + mystring + "'";
                sSql = sSql + " where AlertKey = '" + SqlText(alarmPolicyRecords[DetectorIndex].Key) + "'";
                sSql = sSql + " and AlarmTypeKey = " + ((int)alarmPolicyRecords[DetectorIndex].AlarmTypeKey).ToString();
                // The reader is closed before ExeCmd is given the same connection index, since a
                // SqlConnection cannot run another command while a reader is open on it unless
                // multiple active result sets are enabled.
                learnerdata.Close();
                owner.myDBManager.ExeCmd(sSql, thidx, ref ra);
                learnerdata.Close();
                owner.myDBManager.FreeDBConn(thidx);
            }
            catch (Exception ex)
            {
                
                owner.myDBManager.FreeDBConn(thidx);
                owner.myLogManager.AddLine2LogFile(ex.Message, this.GetType().Name, MethodBase.GetCurrentMethod().Name, 4, Thread.CurrentThread.Name);
                
            }
        }

        /// <summary>
        /// For each record, walks back seven weeks from the current week and counts the weeks with
        /// more alerts than the week before, storing that count (0–7) in FreqUp. A record without
        /// CountPerWeek gets 0.
        /// </summary>
        private void checkFreqChanges()
        {
            int thisweek = -1;
            int thisindex = 0;
            int incfreqcount = 0;
            try
            {
                thisweek = getWeekOfYear();
                if (alarmPolicyRecords != null)
                {
                    for (int i = 0; i < alarmPolicyRecords.Length; i++)
                    {
                        thisindex = thisweek;
                        incfreqcount = 0;
                        for (int j = 0; j <= 6; j++)
                        {
                            if (thisindex > 0)
                            {
                                if (alarmPolicyRecords[i].CountPerWeek!=null && alarmPolicyRecords[i].CountPerWeek[thisindex, 1] > alarmPolicyRecords[i].CountPerWeek[thisindex - 1, 1]) { incfreqcount++; }
                            }
                            thisindex--;
                            // Below week 1 the walk wraps to 52: from week 2 it checks 2 against
                            // 1, then 1 against 0, then 52 against 51 down to 48 against 47.
                            if (thisindex < 1) { thisindex = 52; }
                        }
                        alarmPolicyRecords[i].FreqUp = incfreqcount;
                    }
                        
                }
            }
            catch (Exception ex)
            {
                owner.myLogManager.AddLine2LogFile(ex.Message, this.GetType().Name, MethodBase.GetCurrentMethod().Name, 4, Thread.CurrentThread.Name);
            }
        }

        /// <summary>
        /// Returns the current week number from the current culture's calendar, where week 1 starts
        /// on 1 January and later weeks start on Monday; -1 if that fails.
        /// </summary>
        private int getWeekOfYear()
        {
            try
            {
                DateTime locDate = DateTime.Now;
                CultureInfo ciCurr = CultureInfo.CurrentCulture;
                ciCurr.Calendar.GetWeekOfYear(locDate, CalendarWeekRule.FirstDay, DayOfWeek.Sunday);
                int weekNum = ciCurr.Calendar.GetWeekOfYear(locDate, CalendarWeekRule.FirstDay, DayOfWeek.Monday);
                if (weekNum == 52 && locDate.Month == 1) { int curYear = locDate.Year; }
                else { int curYear = locDate.Year; }
                return weekNum;
            }
            catch (Exception ex)
            {
                owner.myLogManager.AddLine2LogFile(ex.Message, this.GetType().Name, MethodBase.GetCurrentMethod().Name, 4, Thread.CurrentThread.Name);
                return -1;
            }
        }

        #endregion
    }
}
