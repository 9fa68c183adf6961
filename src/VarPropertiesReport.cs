/*
 * Builds an HTML statistics report for selected variables of one model over a date range, then
 * opens it in a display form. RunReport writes the header, and for each variable runs processVar,
 * which counts rows and loads limit-filtered values into a sorted array. It then computes
 * percentiles, mean, spread and out-of-limit counts, and writes a table and a 21-bin histogram.
 * The steps pass results through fields (htmlfile, connidx, varvals and the statistics), so each
 * step relies on the one before it having run for the same variable.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data.SqlClient;
using System.Globalization;
using System.Windows.Forms;
using System.IO;
using System.Reflection;
using System.Threading;
using DetectorThinClient.Reports;
using ChartDirector;

namespace DetectorThinClient
{
   /// <summary>
   /// One instance is tied to one model name, one model slot and one output path for its whole
   /// life.
   /// </summary>
   public class VarPropertiesReport
    {
        private Program owner;
        private string htmlfileName;
        /// <summary>
        /// Opened by RunReport and written by every print method, so it must be open before any of
        /// them runs.
        /// </summary>
        private System.IO.StreamWriter htmlfile;
        private string ModelName;
        private int ModelIndex;
        /// <summary>
        /// Shared by every query method; each one overwrites it with the connection it borrows.
        /// </summary>
        int connidx = -1;
        /// <summary>
        /// Per-variable results set by getVarVals and calclimits and read by the print methods;
        /// vardatasum holds the count of loaded values, not their sum.
        /// </summary>
        double vardataMin, vardataMax, vardatamedian,
               vardata001, vardata005, vardata095, vardata099,
               vardataavg, vardatastd, vardatasum, varUserMin, varUserMax,varValidMin,varValidMax;
        /// <summary>
        /// Ascending-sorted values of the current variable, replaced by getVarVals for each
        /// variable.
        /// </summary>
        private double[] varvals = new double[1];
        private int[] bincount = new int[20];
        /// <summary>
        /// outofLimits counts loaded values outside the user limits; varRecordsCount is set only
        /// when its count query succeeds, otherwise it keeps the previous variable's value.
        /// </summary>
        private int outofLimits, varRecordsCount;
        public VarPropertiesReport(Program obj, string filename, string ModelN, int ModelIdx)
        {
            owner = obj;
            ModelName = ModelN;
            ModelIndex = ModelIdx;
            htmlfileName = filename;
        }
        /// <summary>
        /// Returns true once the file is written and the form is shown, and false if anything in
        /// this method throws. Failures inside the per-variable steps are logged there and do not
        /// change the result.
        /// </summary>
        public bool RunReport(DateTime fromDate, DateTime toDate, List<string> VarList)
        {
            DateTime MinDate = new DateTime(), MaxDate = new DateTime();

            try
            {
                // The writer replaces any existing file at that path; if it cannot be opened, the
                // catch returns false before anything is written.
                htmlfile = new StreamWriter(htmlfileName);
                // The per-variable queries use the requested bounds with the same strict
                // comparison as this query. If this call fails, both dates keep the
                // default DateTime value.
                getMinMaxDates(fromDate, toDate, ref MinDate, ref MaxDate);
                printHeader(fromDate, toDate, VarList.Count);
                foreach (string var in VarList)
                {
                    // An entry of "*" gets no section of its own.
                    if ( var.Equals("*") == false )
                    processVar(var, fromDate, toDate);
                }
                printFooter();
                // Closing flushes the writer before the form reads the file.
                htmlfile.Close();

                // Show does not block, so RunReport returns while the form stays open.
                frmXMLDisplay newfrmXMLDisplay = new frmXMLDisplay(htmlfileName, true ,owner);
                newfrmXMLDisplay.Show();
                newfrmXMLDisplay.Text = htmlfileName;
                newfrmXMLDisplay.StartPosition = FormStartPosition.CenterScreen;
                newfrmXMLDisplay.BringToFront();


                return true;
            }
            catch (Exception e)
            {
                owner.myLogManager.AddLine2LogFile(e.Message, this.GetType().Name,
                    MethodBase.GetCurrentMethod().Name, (int)Definitions.LoggingLevel.Medium, Thread.CurrentThread.Name);
                return false;
            }
        }

        /// <summary>
        /// Brackets a name as a SQL Server identifier and doubles any closing bracket, so a]b
        /// becomes [a]]b]; every query that names a variable column goes through it.
        /// </summary>
        private static string QuoteColumn(string name)
        {
            return "[" + name.Replace("]", "]]") + "]";
        }

        /// <summary>
        /// Reads the earliest and latest TimeStamp strictly inside the range. When no row matches,
        /// both aggregates are NULL and the DateTime cast throws, so the catch returns the
        /// connection and yields false with the ref dates unchanged.
        /// </summary>
        private bool getMinMaxDates(DateTime fromDate, DateTime toDate, ref DateTime minDate, ref DateTime maxDate)
        {
            string SqlQry = "";
            SqlDataReader RecordSet1 = null;

            try
            {
                SqlQry = "Select Min(TimeStamp) as MinDate, Max(TimeStamp) as MaxDate from [dbo].[ModelData] with(nolock)";
                SqlQry += " where TimeStamp >'" + fromDate.ToString("yyyy/MM/dd HH:mm:ss") + "'";
                SqlQry += " and TimeStamp <'" + toDate.ToString("yyyy/MM/dd HH:mm:ss") + "'";
                connidx = owner.myDBManager.GetFreeDBConn("getMinMaxDates", ModelName);
                if (connidx == -1) return false;
                if (!owner.myDBManager.GetDataReader(SqlQry, connidx, ref RecordSet1))
                {
                    // Each early exit returns the borrowed connection before leaving.
                    owner.myDBManager.FreeDBConn(connidx);
                    return false;
                }
                RecordSet1.Read();
                minDate = (DateTime)RecordSet1["MinDate"];
                maxDate = (DateTime)RecordSet1["MaxDate"];
                RecordSet1.Close();
                owner.myDBManager.FreeDBConn(connidx);
                return true;
            }
            catch (Exception e)
            {
                if (RecordSet1 != null && !RecordSet1.IsClosed)
                    RecordSet1.Close();
                if (connidx != -1)
                    owner.myDBManager.FreeDBConn(connidx);
                owner.myLogManager.AddLine2LogFile(e.Message, this.GetType().Name,
                    MethodBase.GetCurrentMethod().Name, (int)Definitions.LoggingLevel.Medium, Thread.CurrentThread.Name);
                return false;
            }
        }
        /// <summary>
        /// Runs the steps in the order their shared fields need: getVarVals fills and sorts
        /// varvals, calclimits reads them and sets the user limits, and both print steps read those
        /// results. An exception escaping here is logged, and the report moves on to the next
        /// variable.
        /// </summary>
        private void processVar(string var, DateTime fromDate, DateTime toDate)
        {
            try
            {
                // The requested bounds are passed on, and the queries are strict on both ends,
                // matching the range used by getMinMaxDates.
                getRecordsCount(var, fromDate, toDate);
                getVarVals(var, fromDate, toDate);
                calclimits(var);
                printstatistics(var);
                printHistogram(var);
                htmlfile.WriteLine("<p style=\"page -break-before: always\">");
            }
            catch (Exception e)
            {
                owner.myLogManager.AddLine2LogFile(e.Message, this.GetType().Name,
                    MethodBase.GetCurrentMethod().Name, (int)Definitions.LoggingLevel.Medium, Thread.CurrentThread.Name);

            }

        }
        /// <summary>
        /// Copies UserLow and UserHigh from the variable whose Name matches exactly
        /// (case-sensitive). Every entry is checked, so with duplicate names the last one wins;
        /// with no match, minval and maxval keep what the caller passed.
        /// </summary>
        public void getVarUserLimits(string varname, ref double minval, ref double maxval)
        {
            try
            {
                for (int i =0; i < owner.myDataRepository.Models[ModelIndex].Variables.Length; i++)
                {
                    if (owner.myDataRepository.Models[ModelIndex].Variables[i].Name.Equals(varname))
                    {
                        minval = owner.myDataRepository.Models[ModelIndex].Variables[i].UserLow;
                        maxval = owner.myDataRepository.Models[ModelIndex].Variables[i].UserHigh;
                    }

                }
               
            }
            catch (Exception e)
            {
                owner.myLogManager.AddLine2LogFile(e.Message, this.GetType().Name,
                    MethodBase.GetCurrentMethod().Name, (int)Definitions.LoggingLevel.High, Thread.CurrentThread.Name);

            }
        }
        /// <summary>
        /// Same search as getVarUserLimits, returning ValidLow and ValidHigh instead.
        /// </summary>
        public void getVarValidLimits(string varname, ref double minval, ref double maxval)
        {
            try
            {
                for (int i = 0; i < owner.myDataRepository.Models[ModelIndex].Variables.Length; i++)
                {
                    if (owner.myDataRepository.Models[ModelIndex].Variables[i].Name.Equals(varname))
                    {
                        minval = owner.myDataRepository.Models[ModelIndex].Variables[i].ValidLow;
                        maxval = owner.myDataRepository.Models[ModelIndex].Variables[i].ValidHigh;
                    }

                }

            }
            catch (Exception e)
            {
                owner.myLogManager.AddLine2LogFile(e.Message, this.GetType().Name,
                    MethodBase.GetCurrentMethod().Name, (int)Definitions.LoggingLevel.High, Thread.CurrentThread.Name);

            }
        }

        private void getVarVals(string var, DateTime fromDate, DateTime toDate)
        {
            string SqlQry = "";
           
            SqlDataReader RecordSet1 = null;
   
            int idx = 0;
            double userMin = 0, userMax = 0,validMin=0,validMax=0;

            try
            {
                // All four locals start at 0, so a variable missing from the model leaves 0 and 0
                // for both ranges.
                getVarValidLimits(var, ref validMin, ref validMax);
                getVarUserLimits(var, ref userMin, ref userMax);
                varValidMin = validMin;
                varValidMax = validMax;
                string column = QuoteColumn(var);
                SqlQry = "Select " + column + " from [dbo].[ModelData] with(nolock)";
                SqlQry += " where TimeStamp >'" + fromDate.ToString("yyyy/MM/dd HH:mm:ss") + "'";
                SqlQry += " and TimeStamp <'" + toDate.ToString("yyyy/MM/dd HH:mm:ss") + "' ";
                SqlQry += " and " + column + " IS NOT NULL ";
                // The valid range filters rows only when its low bound is below its high bound;
                // otherwise the user range is used. Example: valid 0..0 and user 10..50 give ">=
                // 10 and <= 50".
                if (validMin < validMax)
                {
                    // The limits are formatted with the invariant culture, so the decimal
                    // separator is always a period that SQL can parse.
                    SqlQry += " and " + column + " >= " + validMin.ToString(CultureInfo.InvariantCulture);
                    SqlQry += " and " + column + " <= " + validMax.ToString(CultureInfo.InvariantCulture);
                }
                else
                {
                    SqlQry += " and " + column + " >= " + userMin.ToString(CultureInfo.InvariantCulture);
                    SqlQry += " and " + column + " <= " + userMax.ToString(CultureInfo.InvariantCulture);
                }

                varvals = new double[0];
                vardatasum = 0;
                connidx = owner.myDBManager.GetFreeDBConn("getVarVals", ModelName);
                // On either early return, varvals is left empty, so no earlier variable's data is
                // reported under this variable's name.
                if (connidx == -1) return;
                if (!owner.myDBManager.GetDataReader(SqlQry, connidx, ref RecordSet1))
                {
                    owner.myDBManager.FreeDBConn(connidx);
                    return;
                }
                // Starts with room for ten million values and grows by 10,000 whenever full; the
                // resize after the loop trims it to the count actually read.
                varvals = new double[10000000];
                while (RecordSet1.Read())
                {
                    if (idx > varvals.Length - 1) Array.Resize(ref varvals, varvals.Length + 10000);
                    // The unboxing cast succeeds only when the column arrives as a boxed double;
                    // any other type throws, and the catch resets varvals to empty.
                    varvals[idx] = (double)RecordSet1[0];
                    idx++;
                }
                RecordSet1.Close();
                owner.myDBManager.FreeDBConn(connidx);

                Array.Resize(ref varvals, idx);
                // This count is what printstatistics shows in its Valid column.
                vardatasum = varvals.Length;
                // Ascending order is what lets calclimits read the minimum, maximum and
                // percentiles by index.
                Array.Sort(varvals);
                              
 
            }
            catch (Exception e)
            {
                owner.myLogManager.AddLine2LogFile(e.Message, this.GetType().Name,
                    MethodBase.GetCurrentMethod().Name, (int)Definitions.LoggingLevel.Medium, Thread.CurrentThread.Name);


                // An exception mid-read discards the partial array, so later steps see no values
                // rather than some of them.
                varvals = new double[0];
                vardatasum = 0;
                if (RecordSet1 != null && !RecordSet1.IsClosed)
                    RecordSet1.Close();
                if (connidx != -1)
                    owner.myDBManager.FreeDBConn(connidx);
            }
        }
        /// <summary>
        /// Counts rows in the range where the variable is not NULL, without the limit filter, so it
        /// can exceed the number getVarVals loads.
        /// </summary>
        private void getRecordsCount(string var, DateTime fromDate, DateTime toDate)
        {
            string SqlQry = "";
            SqlDataReader RecordSet1=null;

            try
            {
                SqlQry = "Select count(*) as NN from [dbo].[ModelData] with(nolock)";
                SqlQry += " where TimeStamp >'" + fromDate.ToString("yyyy/MM/dd HH:mm:ss") + "'";
                SqlQry += " and TimeStamp <'" + toDate.ToString("yyyy/MM/dd HH:mm:ss") + "' ";
                SqlQry += " and " + QuoteColumn(var) + " is not null ";
                connidx = owner.myDBManager.GetFreeDBConn("getRecordsCount", ModelName);
                if(connidx == -1) return;
                if (!owner.myDBManager.GetDataReader(SqlQry, connidx, ref RecordSet1))
                {
                    owner.myDBManager.FreeDBConn(connidx);
                    return;
                }

                if(RecordSet1.Read())
                    if (RecordSet1["NN"] != DBNull.Value)
                        varRecordsCount = (int)RecordSet1["NN"];
                RecordSet1.Close();
                owner.myDBManager.FreeDBConn(connidx);
            }
            catch (Exception e)
            {
                owner.myLogManager.AddLine2LogFile(e.Message, this.GetType().Name,
                    MethodBase.GetCurrentMethod().Name, (int)Definitions.LoggingLevel.Medium, Thread.CurrentThread.Name);
            }
            finally
            {
                if(RecordSet1!=null)
                    RecordSet1.Close();
                owner.myDBManager.FreeDBConn(connidx);
            }
        }
        /// <summary>
        /// Percentiles use the floor of p*(n-1) on the sorted array. For example, with n = 201, the
        /// 95% index is (int)(0.95*200) = 190. When n is 0, the varvals[0] read throws and the
        /// statistics fields stay NaN.
        /// </summary>
        private void calclimits(string var)
        {
            int idx = 0;
            double sum = 0;

            try
            {
                // Resetting first keeps a failed variable from showing the previous variable's
                // figures.
                vardataMin = vardataMax = vardata001 = vardata005 = vardatamedian = double.NaN;
                vardata095 = vardata099 = vardataavg = vardatastd = double.NaN;
                outofLimits = 0;
                // The user limits are set before the first array read, so they are current for
                // printing and the histogram even when varvals is empty and the next line throws.
                getVarUserLimits(var, ref varUserMin, ref varUserMax);
                vardataMin = varvals[0];
                vardataMax = varvals[varvals.Length - 1];
                // 1%
                idx = (int)(0.01 * (varvals.Length - 1));
                vardata001 = varvals[idx];
                // 5%
                idx = (int)(0.05 * (varvals.Length - 1));
                vardata005 = varvals[idx];
                // 50%
                idx = (int)(0.5 * (varvals.Length - 1));
                vardatamedian = varvals[idx];
                // 95%
                idx = (int)(0.95 * (varvals.Length - 1));
                vardata095 = varvals[idx];
                // 99%
                idx = (int)(0.99 * (varvals.Length - 1));
                vardata099 = varvals[idx];
                for (int i = 0; i < varvals.Length; i++)
                {
                    sum = sum + varvals[i];
                }
                // Mean and spread use the population form, dividing by n: values 2, 4 and 6 give
                // mean 4 and std sqrt(8/3), about 1.63.
                vardataavg = sum / varvals.Length;
                sum = 0;
                for (int i = 0; i < varvals.Length; i++)
                {
                    sum = sum + (varvals[i] - vardataavg) * (varvals[i] - vardataavg);
                }
                sum = sum / varvals.Length;
                vardatastd = Math.Sqrt(sum);
                // Repeats the lookup done by getVarUserLimits above, with the same last-match
                // rule.
                for (int i = 0; i < owner.myDataRepository.Models[ModelIndex].Variables.Length; i++)
                {
                    if (owner.myDataRepository.Models[ModelIndex].Variables[i].Name.Equals(var))
                    {
                        varUserMin = owner.myDataRepository.Models[ModelIndex].Variables[i].UserLow;
                        varUserMax = owner.myDataRepository.Models[ModelIndex].Variables[i].UserHigh;
                    }

                }
                // calculate number of out of limits
                outofLimits = 0;
                // Only values strictly above UserHigh or strictly below UserLow count; with limits
                // 10..50, the values 5, 10, 50 and 60 give 2.
                for (int i =0; i < varvals.Length; i++)
                {
                    if ((varvals[i] > varUserMax) || (varvals[i] < varUserMin)) outofLimits++;

                }
            }
            catch (Exception e)
            {
                owner.myLogManager.AddLine2LogFile(e.Message, this.GetType().Name,
                    MethodBase.GetCurrentMethod().Name, (int)Definitions.LoggingLevel.Medium, Thread.CurrentThread.Name);
            }
        }
        /// <summary>
        /// Writes the document opening and title lines; a fromDate in 1950 or earlier is treated as
        /// no lower bound and prints "All history" instead of the range.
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
                    htmlfile.WriteLine("<h4>From date:" + fromDate.ToString("yyyy/MM/dd HH:mm:ss") + "     to date:"
                        + toDate.ToString("yyyy/MM/dd HH:mm:ss") + "</h4>");
                else
                    htmlfile.WriteLine("<h4>All history</h4>");
            }
            catch (Exception e)
            {
                owner.myLogManager.AddLine2LogFile(e.Message, this.GetType().Name,
                    MethodBase.GetCurrentMethod().Name, (int)Definitions.LoggingLevel.Medium, Thread.CurrentThread.Name);
            }
        }
        /// <summary>
        /// Writes one table from the fields set by getRecordsCount, getVarVals and calclimits.
        /// Records is the non-null row count, Valid is the number of values loaded through the
        /// limit filter, and User Limits subtracts the out-of-limit count: 1,200 loaded with 30
        /// outside gives 1,170.
        /// </summary>
        private void printstatistics(string var)
        {
            try
            {
                htmlfile.WriteLine("<H2>Var name:" + var + "</H2>");
                htmlfile.WriteLine("<table border='1'  BORDERCOLOR=GRAY>");
                htmlfile.WriteLine("<hr width = '100%' >");
                htmlfile.WriteLine("<tr>");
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
                // The "###,000" format always shows at least three digits with the culture's group
                // separator, so 7 prints as 007 and 1234 as 1,234.
                htmlfile.WriteLine("<td>" + varRecordsCount.ToString("###,000") + "</td>");
                htmlfile.WriteLine("<td>" + vardatasum.ToString("###,000") + "</td>");
                htmlfile.WriteLine("<td>" + (vardatasum - outofLimits).ToString("###,000") + "</td>");
                // A statistic left at NaN prints as the culture's NaN text, which is how an empty
                // variable appears in the table.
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
            catch (Exception e)
            {
                owner.myLogManager.AddLine2LogFile(e.Message, this.GetType().Name,
                    MethodBase.GetCurrentMethod().Name, (int)Definitions.LoggingLevel.Medium, Thread.CurrentThread.Name);



            }
        }
        /// <summary>
        /// Counts values inside the user limits into 21 bins by rounding each value's position in
        /// the range to the nearest twentieth; the extra bin holds values at the top limit.
        /// Example: limits 0..100 put 52 in bin round(10.4) = 10 and 100 in bin 20.
        /// </summary>
        private void printHistogram(string var)
        {
            int idx;
            double currbin = 0;
            int BarLen = 0, maxcount = 0, totalcount=0;
            try
            {
                bincount = new int[21];
                for (int i = 0; i < varvals.Length; i++)
                {
                    if ((varvals[i] >= varUserMin) && (varvals[i] <= varUserMax))
                    {
                        // Math.Round rounds halves to even by default, so with limits 0..100 a
                        // value of 12.5 (2.5 twentieths) lands in bin 2 and 17.5 lands in bin 4.
                        idx = (int)Math.Round((varvals[i] - varUserMin) / (varUserMax - varUserMin) * 20);
                        bincount[idx]++;
                    }
                }
                for (int j = 0; j < bincount.Length; j++)
                {
                    // maxcount scales the bars and totalcount the fractions; values outside the
                    // limits are in neither.
                    if (bincount[j] > maxcount) maxcount = bincount[j];
                    totalcount += bincount[j];
                }
                htmlfile.WriteLine("<H2> Histogram </H2>");

                htmlfile.WriteLine("<table border='1'>");
                htmlfile.WriteLine("<tr>");
                htmlfile.WriteLine("<th>....Bin...</th>");
                htmlfile.WriteLine("<th>...Frequency...</th>");
                htmlfile.WriteLine("<th>...Frequency%..</th>");
                htmlfile.WriteLine("<th>...Chart...</th>");
                htmlfile.WriteLine("</tr>");
                for (int i = 0; i < bincount.Length; i++)
                {
                    htmlfile.WriteLine("<tr>");
                    // The label is the value that rounds exactly to this bin: with limits 0..100,
                    // bin 3 is labelled 15.
                    currbin = varUserMin  + i * (varUserMax- varUserMin) / 20;
                    htmlfile.WriteLine("<td align='Left'>" + currbin.ToString() + "</td>");
                    htmlfile.WriteLine("<td align='right'>" + bincount[i].ToString("###,###") + "</td>");
                    // The Frequency% column holds a fraction of in-limit values, not a percentage:
                    // 30 of 120 prints as 0.25000.
                    if (totalcount > 0)
                        htmlfile.WriteLine("<td align='right'>" + ((double)bincount[i] / (double)totalcount).ToString("0.00000") + "</td>");
                    else
                        htmlfile.WriteLine("<td align='right'>" + (0).ToString("0.0####") + "</td>");

                    // The fullest bin gets 100 characters, and integer division truncates, so 3
                    // against a maximum of 7 gives 42.
                    if (maxcount > 0)
                        BarLen = 100 * bincount[i] / maxcount;
                    else
                        BarLen = 0;

                    htmlfile.WriteLine("<td>" + "".PadRight(BarLen,'|') + "</td>");
                    htmlfile.WriteLine("</tr>");
                }
                htmlfile.WriteLine("<tr>");
                htmlfile.WriteLine("<td>Total</td>");
                // "000,000" pads the total to six digits, so 45 prints as 000,045.
                htmlfile.WriteLine("<td>" + totalcount.ToString("000,000") + "</td>");
                htmlfile.WriteLine("</tr>");
                htmlfile.WriteLine("</table>");



            }
            catch (Exception e)
            {
                owner.myLogManager.AddLine2LogFile(e.Message, this.GetType().Name,
                    MethodBase.GetCurrentMethod().Name, (int)Definitions.LoggingLevel.Medium, Thread.CurrentThread.Name);



            }
        }
        /// <summary>
        /// Closes the body and html elements opened by printHeader; RunReport calls it once, after
        /// all variables are written.
        /// </summary>
        private void printFooter()
        {
            try
            {
                htmlfile.WriteLine("</body>");
                htmlfile.WriteLine("</html>"); 

            }
            catch (Exception e)
            {
                owner.myLogManager.AddLine2LogFile(e.Message, this.GetType().Name,
                    MethodBase.GetCurrentMethod().Name, (int)Definitions.LoggingLevel.Medium, Thread.CurrentThread.Name);



            }
        }
    }
}
