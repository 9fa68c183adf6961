/*
 * Builds an HTML statistics report for a list of model variables over a date range, then opens it
 * in a viewer form. RunReport first narrows the range to the first and last ModelData timestamps
 * inside it. For each variable, processVar then runs a fixed chain: count the non-null rows, load
 * and sort the values inside the variable's limits, derive percentiles and moments, and write a
 * statistics table and a histogram. The steps pass their results through instance fields, not
 * return values, so each step reads what the previous one left, and the fields are overwritten for
 * every variable. Each database step stores a connection index from the DB manager in the shared
 * connidx field and hands it back when its reader is done.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Linq;
using System.Windows.Forms;
using System.IO;
using System.Globalization;
using static System.Math;

namespace DetectorThinClient.Reports
{
    public class VarPropertiesReport
    {
        /// <summary>
        /// Gives access to the DB manager, the log manager and the model repository used by every
        /// step.
        /// </summary>
        private Program owner;
        /// <summary>
        /// Output path. The StreamWriter opened on it replaces any existing file, and the same path
        /// is passed to the viewer form.
        /// </summary>
        private string htmlfileName;
        private string ModelName;
        /// <summary>
        /// Index into owner.myDataRepository.Models, used to look up each variable's user and valid
        /// limits by name.
        /// </summary>
        private int ModelIndex;
        private StreamWriter htmlfile;
        /// <summary>
        /// Shared by every query method, each of which stores the index it gets from GetFreeDBConn
        /// here. A -1 result ends that step early.
        /// </summary>
        private int connidx = -1;
        /// <summary>
        /// These per-variable statistics are filled by calclimits from the sorted varvals. The
        /// fields ending in 001, 005, 095 and 099 take the values at the 1%, 5%, 95% and 99%
        /// positions.
        /// </summary>
        private double vardataMin;
        private double vardataMax;
        private double vardatamedian;
        private double vardata001;
        private double vardata005;
        private double vardata095;
        private double vardata099;
        private double vardataavg;
        private double vardatastd;
        /// <summary>
        /// Holds the number of values getVarVals loaded, not their total, and is printed as the
        /// Valid column.
        /// </summary>
        private double vardatasum;
        /// <summary>
        /// Bounds for the out-of-limits count and the histogram range, set by calclimits.
        /// </summary>
        private double varUserMin;
        private double varUserMax;
        /// <summary>
        /// Valid limits copied by getVarVals; they are only printed in the statistics table.
        /// </summary>
        private double varValidMin;
        private double varValidMax;
        /// <summary>
        /// Values of the current variable, left in ascending order by getVarVals. calclimits reads
        /// the minimum, maximum and percentiles by position, so it relies on that order.
        /// </summary>
        private double[] varvals = new double[1];
        /// <summary>
        /// Histogram counts. printHistogram replaces this with a fresh 21-slot array on each call.
        /// </summary>
        private int[] bincount = new int[20];
        /// <summary>
        /// Number of loaded values strictly below varUserMin or strictly above varUserMax.
        /// </summary>
        private int outofLimits;
        /// <summary>
        /// Non-null rows for the variable in the range, counted before any limit filter.
        /// </summary>
        private int varRecordsCount;

        /// <summary>
        /// Only stores its arguments; no file or connection is opened until RunReport.
        /// </summary>
        public VarPropertiesReport(Program obj, string filename, string mname, int indx)
        {
            owner = obj;
            ModelName = mname;
            ModelIndex = indx;
            htmlfileName = filename;
        }

        /// <summary>
        /// Entries equal to "*" are skipped, so only named variables get a section. Returns true
        /// once the file is closed and the viewer shown; an exception escaping any step is logged
        /// and returns false. Failures inside one variable are caught in processVar, so the
        /// remaining variables are still reported.
        /// </summary>
        public bool RunReport(DateTime fromDate, DateTime toDate, List<String> VarList)
        {
            DateTime MinDate = new DateTime();
            DateTime MaxDate = new DateTime();

            try
            {
                htmlfile = new StreamWriter(htmlfileName);
                // The narrowed dates, not the requested ones, bound every per-variable query. The
                // header still prints the requested range.
                getMinMaxDates(fromDate, toDate, ref MinDate, ref MaxDate);
                printHeader(fromDate, toDate, VarList.Count);
                foreach (string vvar in VarList)
                {
                    if (vvar.Equals("*"))
                        continue;
                    processVar(vvar, MinDate, MaxDate);
                }
                printFooter();
                // Closing flushes the buffered text, so the viewer opened next reads the complete
                // file.
                htmlfile.Close();
                // Show is non-modal, so RunReport returns while the viewer stays open.
                frmXMLDisplay frm = new frmXMLDisplay(htmlfileName, true, owner);
                frm.Show();
                frm.Text = htmlfileName;
                frm.StartPosition = FormStartPosition.CenterScreen;
                frm.BringToFront();
                return true;
            }

            catch (Exception ex)
            {
                owner.myLogManager.AddLine2LogFile(ex.Message, this.GetType().Name, System.Reflection.MethodBase.GetCurrentMethod().Name, 4, System.Threading.Thread.CurrentThread.Name);
                return false;
            }
        }

        /// <summary>
        /// Narrows the requested range to the first and last ModelData timestamps inside it. If no
        /// rows match, the aggregate is NULL and the cast throws. The catch then leaves both dates
        /// at their default values, and the reader and connection are released.
        /// </summary>
        private bool getMinMaxDates(DateTime fromDate, DateTime toDate, ref DateTime minDate, ref DateTime maxDate)
        {
            string SQLcmd = "";
            SqlDataReader dr = null;

            try
            {
                SQLcmd = "Select Min(TimeStamp) as MinDate, Max(TimeStamp) as MaxDate from [dbo].[ModelData] with(nolock)";
                // These bounds are strict. The per-variable queries then use >= and <= on the
                // returned dates, so rows stamped exactly at the first and last timestamp are
                // included there.
                SQLcmd = SQLcmd + " where TimeStamp >'" + fromDate.ToString("yyyy/MM/dd HH:mm:ss", CultureInfo.InvariantCulture) + "'";
                SQLcmd = SQLcmd + " and TimeStamp <'" + toDate.ToString("yyyy/MM/dd HH:mm:ss", CultureInfo.InvariantCulture) + "'";
                // On -1 the method returns false before any reader exists, and minDate and maxDate
                // stay as the caller passed them.
                connidx = owner.myDBManager.GetFreeDBConn("getMinMaxDates", ModelName);
                if (connidx == -1)
                {
                    return false;
                }
                if (owner.myDBManager.GetDataReader(SQLcmd, connidx, ref dr) == false)
                {
                    owner.myDBManager.FreeDBConn(connidx);
                    return false;
                }

                // An aggregate with no GROUP BY yields exactly one row, so the result of Read is
                // not tested.
                dr.Read();
                minDate = (DateTime)dr["MinDate"];
                maxDate = (DateTime)dr["MaxDate"];
                dr.Close();
                owner.myDBManager.FreeDBConn(connidx);
                return true;

            }

            catch (Exception ex)
            {
                if (dr != null && !dr.IsClosed) { dr.Close(); owner.myDBManager.FreeDBConn(connidx); }
                owner.myLogManager.AddLine2LogFile(ex.Message, this.GetType().Name, System.Reflection.MethodBase.GetCurrentMethod().Name, 4, System.Threading.Thread.CurrentThread.Name);
                return false;
            }
        }

        /// <summary>
        /// The order is required. getVarVals leaves varvals sorted for calclimits, and calclimits
        /// sets the varUserMin and varUserMax that printHistogram bins against. printstatistics
        /// prints the valid limits that getVarVals stored.
        /// </summary>
        private void processVar(string ivar, DateTime fromDate, DateTime toDate)
        {
            try
            {
                getRecordsCount(ivar, fromDate, toDate);
                getVarVals(ivar, fromDate, toDate);
                calclimits(ivar);
                printstatistics(ivar);
                printHistogram(ivar);
                htmlfile.WriteLine("<p style=\"page -break-before: always\">");
            }
            catch (Exception ex)
            {
                owner.myLogManager.AddLine2LogFile(ex.Message, this.GetType().Name, System.Reflection.MethodBase.GetCurrentMethod().Name, 4, System.Threading.Thread.CurrentThread.Name);
            }
        }
        /// <summary>
        /// Scans every variable of the model by exact, case-sensitive name. If several names match,
        /// the last one wins; if none match, the ref arguments keep the values the caller gave
        /// them.
        /// </summary>
        public void getVarUserLimits(string varname, ref double minval, ref double maxval)
        {
            try
            {
                for (int mi = 0; mi < owner.myDataRepository.Models[ModelIndex].Variables.Length; mi++)
                {
                    if (varname.Equals(owner.myDataRepository.Models[ModelIndex].Variables[mi].Name))
                    {
                        minval = owner.myDataRepository.Models[ModelIndex].Variables[mi].UserLow;
                        maxval = owner.myDataRepository.Models[ModelIndex].Variables[mi].UserHigh;
                    }
                }
            }
            catch (Exception ex)
            {
                owner.myLogManager.AddLine2LogFile(ex.Message, this.GetType().Name, System.Reflection.MethodBase.GetCurrentMethod().Name, 5, System.Threading.Thread.CurrentThread.Name);
            }
        }
        /// <summary>
        /// Same lookup as getVarUserLimits, but it returns ValidLow and ValidHigh.
        /// </summary>
        public void getVarValidLimits(string varname, ref double minval, ref double maxval)
        {
            try
            {
                for (int mi = 0; mi < owner.myDataRepository.Models[ModelIndex].Variables.Length; mi++)
                {
                    if (varname.Equals(owner.myDataRepository.Models[ModelIndex].Variables[mi].Name))
                    {
                        minval = owner.myDataRepository.Models[ModelIndex].Variables[mi].ValidLow;
                        maxval = owner.myDataRepository.Models[ModelIndex].Variables[mi].ValidHigh;
                    }
                }
            }
            catch (Exception ex)
            {
                owner.myLogManager.AddLine2LogFile(ex.Message, this.GetType().Name, System.Reflection.MethodBase.GetCurrentMethod().Name, 5, System.Threading.Thread.CurrentThread.Name);
            }
        }
        /// <summary>
        /// Loads the variable's non-null values in the range, keeping those inside the valid
        /// limits, or inside the user limits when the valid pair is not ordered low below high. On
        /// success varvals holds the values in ascending order and vardatasum their count; on an
        /// exception both are reset to empty and zero.
        /// </summary>
        private void getVarVals(string ivar, DateTime fromDate, DateTime toDate)
        {
            string SQLcmd = "";
            SqlDataReader dr = null;
            int rcount = 0;
            double varLow = 0;
            double varHigh = 0;
            double varUlow = 0;
            double varUhigh = 0;

            try
            {
                getVarValidLimits(ivar, ref varLow, ref varHigh);
                getVarUserLimits(ivar, ref varUlow, ref varUhigh);
                varValidMin = varLow;
                varValidMax = varHigh;
                // Brackets make the name a quoted identifier, and doubling ] keeps a name such as
                // a]b as the single identifier [a]]b].
                string col = "[" + ivar.Replace("]", "]]") + "]";
                SQLcmd = "Select " + col + " from ModelData ";
                SQLcmd = SQLcmd + "with(nolock) where TimeStamp >='" + fromDate.ToString("yyyy/MM/dd HH:mm:ss", CultureInfo.InvariantCulture) + "'";
                SQLcmd = SQLcmd + " and TimeStamp <='" + toDate.ToString("yyyy/MM/dd HH:mm:ss", CultureInfo.InvariantCulture) + "' ";
                SQLcmd = SQLcmd + " and " + col + " IS NOT NULL ";
                if (varLow < varHigh)         // For identify a var the limits have been defined. Then use them to filter.
                {
                    // The limits go in through double.ToString under the invariant culture, so the
                    // decimal separator is always a point.
                    SQLcmd = SQLcmd + " and " + col + " >= " + varLow.ToString(CultureInfo.InvariantCulture);
                    SQLcmd = SQLcmd + " and " + col + " <= " + varHigh.ToString(CultureInfo.InvariantCulture);
                }
                else
                {
                    // Taken when varLow >= varHigh, for example ValidLow = ValidHigh = 0. If the
                    // variable is missing from the model, all four limits stay 0, so only rows
                    // equal to 0 pass.
                    SQLcmd = SQLcmd + " and " + col + " >= " + varUlow.ToString(CultureInfo.InvariantCulture);
                    SQLcmd = SQLcmd + " and " + col + " <= " + varUhigh.ToString(CultureInfo.InvariantCulture);
                }

                connidx = owner.myDBManager.GetFreeDBConn("getVarVals", ModelName);
                if (connidx == -1)
                {
                    return;
                }
                if (owner.myDBManager.GetDataReader(SQLcmd, connidx, ref dr) == false)
                {
                    owner.myDBManager.FreeDBConn(connidx);
                    return;
                }
                // Starts with room for 10,000,000 values and grows by 10,000 whenever it is full,
                // so the 10,000,001st row triggers the first resize.
                varvals = new double[10000000];
                while (dr.Read())
                {
                    if (rcount > (varvals.Length - 1))
                    {
                        Array.Resize(ref varvals, varvals.Length + 10000);  // if there are 100 M records this routine is heavy
                    }
                    // The value is converted to double, so any numeric column type is accepted.
                    varvals[rcount] = Convert.ToDouble(dr[0]);
                    rcount++;
                }
                dr.Close();
                owner.myDBManager.FreeDBConn(connidx);
                // Trims the spare capacity so Length equals the rows read. calclimits and
                // printHistogram use Length as the value count.
                Array.Resize(ref varvals, rcount);
                vardatasum = varvals.Length;
                // Ascending order makes varvals[0] the minimum and the last element the maximum
                // for calclimits.
                Array.Sort(varvals);

            }

            catch (Exception ex)
            {
                if (dr != null && !dr.IsClosed) { dr.Close(); owner.myDBManager.FreeDBConn(connidx); }
                varvals = new double[0];
                vardatasum = 0;
                owner.myLogManager.AddLine2LogFile(ex.Message, this.GetType().Name, System.Reflection.MethodBase.GetCurrentMethod().Name, 4, System.Threading.Thread.CurrentThread.Name);
            }
        }

        /// <summary>
        /// Counts every non-null value of the variable in the range without the limit filter that
        /// getVarVals applies, so the Records column can exceed the Valid column. SQL count(*)
        /// returns an int, which matches the (int) cast.
        /// </summary>
        private void getRecordsCount(string ivar, DateTime fromDate, DateTime toDate)
        {
            string SQLcmd = "";
            SqlDataReader dr = null;

            try
            {
                SQLcmd = "Select count(*) as NN from [dbo].[ModelData] with(nolock)";
                SQLcmd = SQLcmd + " where TimeStamp >='" + fromDate.ToString("yyyy/MM/dd HH:mm:ss", CultureInfo.InvariantCulture) + "'";
                SQLcmd = SQLcmd + " and TimeStamp <='" + toDate.ToString("yyyy/MM/dd HH:mm:ss", CultureInfo.InvariantCulture) + "' ";
                SQLcmd = SQLcmd + " and [" + ivar.Replace("]", "]]") + "] is not null";
                connidx = owner.myDBManager.GetFreeDBConn("getRecordsCount", ModelName);

                if (connidx == -1)
                {
                    return;
                }
                if (owner.myDBManager.GetDataReader(SQLcmd, connidx, ref dr) == false)
                {
                    owner.myDBManager.FreeDBConn(connidx);
                    return;
                }
                if (dr.Read() && dr["NN"] != DBNull.Value)
                    varRecordsCount = (int)dr["NN"];
                dr.Close();
                owner.myDBManager.FreeDBConn(connidx);
                return;
            }

            catch (Exception ex)
            {
                owner.myLogManager.AddLine2LogFile(ex.Message, this.GetType().Name, System.Reflection.MethodBase.GetCurrentMethod().Name, 4, System.Threading.Thread.CurrentThread.Name);
                return;
            }
            finally
            {
                if (dr != null) dr.Close();
                owner.myDBManager.FreeDBConn(connidx);
            }
        }

        /// <summary>
        /// Percentiles are taken by index with no interpolation, at floor(p*(n-1)). For n=101 the
        /// 5% value is varvals[5] and the median is varvals[50]. For an empty array the statistics
        /// are set to zero and only the user limits are loaded.
        /// </summary>
        private void calclimits(string ivar)
        {
            int ix = 0;
            double avg = 0;

            try
            {
                // Resetting first means a variable with no loaded values reports zeros, not the
                // previous variable's statistics.
                vardataMin = vardataMax = vardata001 = vardata005 = vardatamedian = vardata095 = vardata099 = vardataavg = vardatastd = 0;
                varUserMin = varUserMax = 0;
                getVarUserLimits(ivar, ref varUserMin, ref varUserMax);
                outofLimits = 0;
                if (varvals.Length == 0)
                    return;
                vardataMin = varvals[0];
                vardataMax = varvals[varvals.Length - 1];
                ix = (int)(0.01 * (varvals.Length - 1));
                vardata001 = varvals[ix];
                ix = (int)(0.05 * (varvals.Length - 1));
                vardata005 = varvals[ix];
                ix = (int)(0.50 * (varvals.Length - 1));
                vardatamedian = varvals[ix];
                ix = (int)(0.95 * (varvals.Length - 1));
                vardata095 = varvals[ix];
                ix = (int)(0.99 * (varvals.Length - 1));
                vardata099 = varvals[ix];
                for (int ii = 0; ii < varvals.Length; ii++)
                {
                    avg += varvals[ii];

                }
                vardataavg = avg / varvals.Length;
                avg = 0;
                for (int ii = 0; ii < varvals.Length; ii++)
                {
                    avg += (varvals[ii] - vardataavg) * (varvals[ii] - vardataavg);

                }
                // Population variance: the sum is divided by n, not n-1. For the values 2 and 4
                // the average is 3, the variance (1+1)/2 = 1 and the std 1.
                avg /= varvals.Length;
                vardatastd = Math.Sqrt(avg);
                for (int mi = 0; mi < owner.myDataRepository.Models[ModelIndex].Variables.Length; mi++)
                {
                    if (ivar.Equals(owner.myDataRepository.Models[ModelIndex].Variables[mi].Name))
                    {
                        varUserMin = owner.myDataRepository.Models[ModelIndex].Variables[mi].UserLow;
                        varUserMax = owner.myDataRepository.Models[ModelIndex].Variables[mi].UserHigh;
                    }
                }
                outofLimits = 0;
                for (int ii = 0; ii < varvals.Length; ii++)
                {
                    // The comparisons are strict, so a value equal to a user limit counts as
                    // inside. With limits 0..100, the values -1, 0, 100 and 101 give outofLimits =
                    // 2.
                    if (varvals[ii] > varUserMax || varvals[ii] < varUserMin)
                        outofLimits++;
                }
            }

            catch (Exception ex)
            {
                owner.myLogManager.AddLine2LogFile(ex.Message, this.GetType().Name, System.Reflection.MethodBase.GetCurrentMethod().Name, 4, System.Threading.Thread.CurrentThread.Name);
            }
        }

        /// <summary>
        /// A fromDate in or before 1950 is printed as All history rather than as a range. These
        /// dates use the current culture, so the / in the format becomes that culture's date
        /// separator.
        /// </summary>
        private void printHeader(DateTime fromDate, DateTime toDate, int varcount)
        {
            try
            {
                htmlfile.WriteLine("<!DOCTYPE html>");
                htmlfile.WriteLine("<html>");
                htmlfile.WriteLine("<head>");
                htmlfile.WriteLine("<meta charset=\"utf-8\" />");
                htmlfile.WriteLine("<title> EDS - Model Variables Statistics</title>");
                htmlfile.WriteLine("</head>");
                htmlfile.WriteLine("<body>");
                htmlfile.WriteLine("<h1> Report 5 : EDS - Var Model properties</h1>");
                htmlfile.WriteLine("<h4>Site:" + ModelName + "     [ Server:" + owner.myDBManager.ServerName + "]</h4>");
                htmlfile.WriteLine("<h4>Report date:" + DateTime.Now.ToString("yyyy/MM/dd HH:mm:ss") + "</h4>");
                if (fromDate.Year > 1950)
                    htmlfile.WriteLine("<h4>From date:" + fromDate.ToString("yyyy/MM/dd HH:mm:ss") + "     to date:" + toDate.ToString("yyyy/MM/dd HH:mm:ss") + "</h4>");
                else
                    htmlfile.WriteLine("<h4>All history</h4>");
            }
            catch (Exception ex)
            {
                owner.myLogManager.AddLine2LogFile(ex.Message, this.GetType().Name, System.Reflection.MethodBase.GetCurrentMethod().Name, 4, System.Threading.Thread.CurrentThread.Name);
            }
        }

        /// <summary>
        /// Writes one header row and one value row from the fields left by getVarVals and
        /// calclimits. Counts use ###,000, so 1234567 prints as 1,234,567 and 0 as 000. The User
        /// Limits column is vardatasum minus outofLimits, the number of values inside the user
        /// limits.
        /// </summary>
        private void printstatistics(string ivar)
        {
            try
            {
                htmlfile.WriteLine("<H2>Var name:" + ivar + "</H2>");
                htmlfile.WriteLine("<table border='1'  BORDERCOLOR=GRAY>");
                htmlfile.WriteLine("<hr width = '100%' >");
                htmlfile.WriteLine("<tr>");      // Header
                htmlfile.WriteLine("<th>Records</th>");
                htmlfile.WriteLine("<th>Valid</th>");
                htmlfile.WriteLine("<th>User Limits</th>");
                htmlfile.WriteLine("<th>1%</th>");
                htmlfile.WriteLine("<th>5%</th>");
                htmlfile.WriteLine("<th>50%</th>");
                htmlfile.WriteLine("<th>95%</th>");
                htmlfile.WriteLine("<th>99%</th>");
                htmlfile.WriteLine("<th>Average</th>");
                htmlfile.WriteLine("<th>std</th>");
                htmlfile.WriteLine("<th>User Min</th>");
                htmlfile.WriteLine("<th>User Max</th>");
                htmlfile.WriteLine("<th>Data Min</th>");
                htmlfile.WriteLine("<th>Data Max</th>");
                htmlfile.WriteLine("<th>Valid Min</th>");
                htmlfile.WriteLine("<th>Valid Max</th>");
                htmlfile.WriteLine("</tr>");
                htmlfile.WriteLine("<tr>");
                htmlfile.WriteLine("<td>" + varRecordsCount.ToString("###,000") + "</td>"); // total records
                htmlfile.WriteLine("<td>" + vardatasum.ToString("###,000") + "</td>");      // Valid
                htmlfile.WriteLine("<td>" + (vardatasum - outofLimits).ToString("###,000") + "</td>");   // Within user limits
                htmlfile.WriteLine("<td>" + vardata001.ToString("0.00") + "</td>");
                htmlfile.WriteLine("<td>" + vardata005.ToString("0.00") + "</td>");
                htmlfile.WriteLine("<td>" + vardatamedian.ToString("0.00") + "</td>");
                htmlfile.WriteLine("<td>" + vardata095.ToString("0.00") + "</td>");
                htmlfile.WriteLine("<td>" + vardata099.ToString("0.00") + "</td>");
                htmlfile.WriteLine("<td>" + vardataavg.ToString("0.00") + "</td>");
                htmlfile.WriteLine("<td>" + vardatastd.ToString("0.00") + "</td>");
                htmlfile.WriteLine("<td>" + varUserMin.ToString("0.00") + "</td>");
                htmlfile.WriteLine("<td>" + varUserMax.ToString("0.00") + "</td>");
                htmlfile.WriteLine("<td>" + vardataMin.ToString("0.00") + "</td>");
                htmlfile.WriteLine("<td>" + vardataMax.ToString("0.00") + "</td>");
                htmlfile.WriteLine("<td>" + varValidMin.ToString("0.00") + "</td>");
                htmlfile.WriteLine("<td>" + varValidMax.ToString("0.00") + "</td>");
                htmlfile.WriteLine("</tr>");
                htmlfile.WriteLine("</table>");
            }
            catch (Exception ex)
            {
                owner.myLogManager.AddLine2LogFile(ex.Message, this.GetType().Name, System.Reflection.MethodBase.GetCurrentMethod().Name, 4, System.Threading.Thread.CurrentThread.Name);
            }
        }

        /// <summary>
        /// Puts each loaded value that lies within the user limits into one of 21 bins by rounding
        /// its position in that range, scaled to 0..20. With limits 0..100, a value of 37 scales to
        /// 7.4 and lands in bin 7, and only values from 97.5 up reach bin 20. Math.Round rounds
        /// halves to even, so 12.5 (2.5) goes to bin 2. Values outside the limits are left out, so
        /// the Total row counts only in-limit values.
        /// </summary>
        private void printHistogram(string ivar)
        {
            int ix = 0;
            double val = 0;
            int bcountwidth = 0;
            int maxcount = 0;
            int count = 0;
            try
            {

                // A fresh 21-slot array per call keeps counts from carrying over between
                // variables; indices 0..20 match the scaled range.
                bincount = new int[21];
                for (int ii = 0; ii < bincount.Length; ii++)
                {
                    bincount[ii] = 0;
                }
                for (int ii = 0; ii < varvals.Length; ii++)
                {
                    if (varvals[ii] >= varUserMin && varvals[ii] <= varUserMax)
                    {
                        ix = (int)Round((varvals[ii] - varUserMin) / (varUserMax - varUserMin) * 20);  // scale the bin  0 - 20
                        if (ix < 0)
                            ix = 0;
                        bincount[ix]++;
                    }
                }
                for (int ii = 0; ii < bincount.Length; ii++)
                {
                    if (bincount[ii] > maxcount)
                        maxcount = bincount[ii];
                    count += bincount[ii];
                }
                htmlfile.WriteLine("<H2> Histogram </H2>");
                htmlfile.WriteLine("<table border='1'>");
                htmlfile.WriteLine("<tr>");   // Header
                htmlfile.WriteLine("<th>....Bin...</th>");
                htmlfile.WriteLine("<th>...Frequency...</th>");
                htmlfile.WriteLine("<th>...Frequency%..</th>");
                htmlfile.WriteLine("<th>...Chart...</th>");
                htmlfile.WriteLine("</tr>");
                for (int ii = 0; ii < bincount.Length; ii++)
                {
                    htmlfile.WriteLine("<tr>");
                    // The label is the value that scales exactly to this bin, which is the bin's
                    // centre. With limits 0..100, bin 7 is labelled 35.
                    val = varUserMin + ii * (varUserMax - varUserMin) / 20;
                    htmlfile.WriteLine("<td align='Left'>" + val.ToString() + "</td>");    // Limits
                    htmlfile.WriteLine("<td align='right'>" + bincount[ii].ToString("###,###") + "</td>");     // Bin count
                    // Fraction of the in-limit total: 30 of 200 prints 0.15000. With no values the
                    // column shows 0 instead of dividing by zero.
                    if (count > 0)
                        htmlfile.WriteLine("<td align='right'>" + ((double)bincount[ii] / count).ToString("0.00000") + "</td>");
                    else
                        htmlfile.WriteLine("<td align='right'>" + 0.ToString("0.0####") + "</td>");
                    // Bar length relative to the fullest bin, using integer division. The fullest
                    // bin gets 100 bars, and a bin of 30 against a maximum of 120 gets 25.
                    bcountwidth = maxcount > 0 ? 100 * bincount[ii] / maxcount : 0;
                    htmlfile.WriteLine("<td>" + "".PadRight(bcountwidth, '|') + "</td>");
                    htmlfile.WriteLine("</tr>");
                }
                htmlfile.WriteLine("<tr>");
                htmlfile.WriteLine("<td>Total</td>");
                // The 000,000 format pads the total, so 42 prints as 000,042.
                htmlfile.WriteLine("<td>" + count.ToString("000,000") + "</td>");     // Bin count
                htmlfile.WriteLine("</tr>");
                htmlfile.WriteLine("</table>");
            }
            catch (Exception ex)
            {
                owner.myLogManager.AddLine2LogFile(ex.Message, this.GetType().Name, System.Reflection.MethodBase.GetCurrentMethod().Name, 4, System.Threading.Thread.CurrentThread.Name);
            }
        }

        /// <summary>
        /// Closes the body and html elements opened by printHeader; RunReport closes the file after
        /// this.
        /// </summary>
        private void printFooter()
        {
            try
            {
                htmlfile.WriteLine("</body>");
                htmlfile.WriteLine("</html>");
            }
            catch (Exception ex)
            {
                owner.myLogManager.AddLine2LogFile(ex.Message, this.GetType().Name, System.Reflection.MethodBase.GetCurrentMethod().Name, 4, System.Threading.Thread.CurrentThread.Name);
            }
        }
    }
}
