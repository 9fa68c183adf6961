/*
 * Builds four ChartDirector charts for the ChartsViewer control from rows read out of the
 * ModelData and ModelMulti tables: a histogram of how long the checked variable keeps repeating
 * one value, a scatter of two checked variables, a box plot of percentile bands, and a time line
 * of similarity with optional topology and distance axes. Each method reads its choices from
 * clbVars and the check boxes, builds a SQL string, takes a connection index from
 * owner.myDBManager, and streams rows through a SqlDataReader into arrays. It then assigns the
 * finished chart to theChart and frees the connection. Three of the methods take their time window
 * either from the model's last record time minus LastXDays and LastXHoures, or from the two date
 * pickers. The shared stopReport flag ends any reader loop early and is set back to false when it
 * does. Exceptions are caught per method, logged through owner.myLogManager, and shown as "Error."
 * in lblLoadingMsg.
 */
using ChartDirector;
using System;
using System.Data.SqlClient;
using System.Drawing;
using System.Windows.Forms;
using System.Collections.Generic;
using System.Reflection;
using System.Threading;
using System.Globalization;

namespace DralaLia.Panels
{
    public partial class ChartsViewer : UserControl
    {


        /// <summary>
        /// Measures runs of identical consecutive readings of one variable in time order and
        /// charts, for each run length from 1 to 1439 samples, the share of all rows that reached
        /// it. A run of k equal readings adds one to each bin 1 through k-1. Example: the values
        /// 5,5,5,7 add one to bin 1 and one to bin 2, and with 4 rows each of those bins ends at
        /// 25%.
        /// </summary>
        private void displayBarDistributionChartFixTime(bool makePDF, bool yaslog)
        {
          
            // Holds the name of the checked variable; if several are checked, the loop leaves the
            // last checked one here.
            string xxv = "";
            int recordcounter = 0;
            int connection2 = -1;
            string sSQLfixtime;
            SqlDataReader RecordSetFixTime = null;
            DateTime OnlineStartTime = new DateTime();
            DateTime OnlineEndTime = new DateTime();
            int binvalue = 0;
          
             double HistogramDataValue = 0.0;
             // One bin per run length; the 24 * 60 size matches the label positions built further
             // down.
             double[] Histogram = new double[24 * 60];
             double dataval = 0.0;
            try
            {
                this.Cursor = Cursors.WaitCursor;
                Chart.setLicenseCode("YOUR-CHARTDIRECTOR-LICENSE-CODE");
                for (int i = 0; i < clbVars.Items.Count; i++)
                {
                    if (clbVars.GetItemCheckState(i) == CheckState.Checked)
                    {
                        xxv = clbVars.Items[i].ToString();
                    }
                }

                // An empty name means nothing was checked, so the method stops before touching the
                // database.
                if (xxv.Equals(""))
                {
                    this.Cursor = Cursors.Default;
                    MessageBox.Show("Please select a variable");
                    lblLoadingMsg.Text = "Ready.";
                    return;
                }

                double LowLimit = 0.0;
                double HighLimit = 0.0;
                for (int i = 0; i < owner.myDataRepository.Models[modelindex].Variables.Length; i++)
                {
                    if (owner.myDataRepository.Models[modelindex].Variables[i].Name != null & xxv != null)
                    {
                        if (xxv.ToString().Trim().Equals(owner.myDataRepository.Models[modelindex].Variables[i].Name.Trim().ToString()))
                        {
                            LowLimit = owner.myDataRepository.Models[modelindex].Variables[i].UserLow;
                            HighLimit = owner.myDataRepository.Models[modelindex].Variables[i].UserHigh;
                        }
                    }
                }


                // The connection index is freed in the catch block, or once the chart is shown.
                connection2 = owner.myDBManager.GetFreeDBConn("displayBarDistributionChart", modelname);
                if (connection2 == -1)
                {
                    MessageBox.Show("Unable to get free database connection");
                    return;
                }

                // The checked item's text becomes the column name here and the reader index below,
                // so it must match a ModelData column exactly.
                sSQLfixtime = "Select TimeStamp, " + xxv + " from ModelData with(nolock)";
                // With cbHistogramALData checked no WHERE clause is added, so the whole table is
                // read.
                if (!cbHistogramALData.Checked)
                {
                    if (rbOnLineChart.Checked)
                    {
                        
                        // Online mode counts back from the model's last stored record, not from
                        // the clock. Example: a last record at 10:00 with LastXDays 1 and
                        // LastXHoures 2 gives a window from 08:00 the previous day to 10:00.
                        OnlineEndTime = owner.myDataRepository.Models[modelindex].LastRecordTimeStamp;
                        OnlineStartTime = OnlineEndTime.AddDays(-1.0 * (double)this.LastXDays.Value);
                        OnlineStartTime = OnlineStartTime.AddHours(-1.0 * (double)this.LastXHoures.Value);
                        // The invariant culture keeps the literal in yyyy/MM/dd form whatever the
                        // user's regional settings are.
                        sSQLfixtime = sSQLfixtime + " where TimeStamp >='" + OnlineStartTime.ToString("yyyy/MM/dd HH:mm:ss", CultureInfo.InvariantCulture) + "'";
                        sSQLfixtime = sSQLfixtime + " and TimeStamp <='" + OnlineEndTime.ToString("yyyy/MM/dd HH:mm:ss", CultureInfo.InvariantCulture) + "'";
                    }
                    else
                    {
                        sSQLfixtime = sSQLfixtime + " where TimeStamp >='" + dtStartTime.Value.ToString("yyyy/MM/dd HH:mm:ss", CultureInfo.InvariantCulture) + "'";
                        sSQLfixtime = sSQLfixtime + " and TimeStamp <='" + dtEnddate.Value.ToString("yyyy/MM/dd HH:mm:ss", CultureInfo.InvariantCulture) + "'";
                    }
                }
                // Ordering by TimeStamp is required, because run detection compares each row only
                // with the row read just before it.
                sSQLfixtime = sSQLfixtime + " order by TimeStamp";

                lblLoadingMsg.Text = "Going to database...";
                // DoEvents lets the label repaint before the blocking query runs on the UI thread.
                Application.DoEvents();
                if (!owner.myDBManager.GetDataReader(sSQLfixtime, connection2, ref RecordSetFixTime))
                {
                    MessageBox.Show("Unable to Read selected data. See log file for details");
                    this.Cursor = Cursors.Default;

                }


                recordcounter = 0;
                // Each row is compared with the previous value; HistogramDataValue carries that
                // value from one iteration to the next.
                while (RecordSetFixTime.Read())
                {

                    // Another handler can set stopReport to cut the read short; the rows counted
                    // so far are still charted.
                    if (stopReport == true)
                    {
                        stopReport = false;
                        break;
                    }
                   

                    // A NULL leaves dataval at the previous reading, so it counts as a repeat of
                    // that value. The cast requires the column to hold a SQL float; any other type
                    // throws into the catch block.
                    if (RecordSetFixTime[xxv] != DBNull.Value)
                    {
                        dataval = (double)RecordSetFixTime[xxv];

                    }


                    // HistogramDataValue starts at 0.0, so leading zero readings already count as
                    // a run from the first row on.
                    if (dataval == HistogramDataValue)
                    {
                        binvalue++;
                        // Runs longer than 1439 samples stop adding to the bins once they pass the
                        // last index.
                        if (binvalue < 24 * 60)
                        {
                            Histogram[binvalue]++;
                        }

                    }
                    else
                    {
                        binvalue = 0;
                    }
                    HistogramDataValue = dataval;
                    recordcounter++;



                }
              
                    
                
                // Bins are divided by the total row count, not by the number of runs. Example: a
                // bin of 3 with 200 rows becomes 1.5%, and with yaslog set it becomes ln(2.5),
                // about 0.92. Empty bins stay 0, and with no rows every bin stays 0.
                for(int i =0; i<Histogram.Length;i++)
                {
                    if (recordcounter > 0)
                    {
                        Histogram[i] = 100 * ((Histogram[i] / recordcounter));
                        // The +1 keeps the logged value positive for bins below 1%.
                        if (   yaslog == true)
                        {
                            if (Histogram[i] > 0)
                                Histogram[i] = Math.Log(Histogram[i] + 1);
                        }
                    }
                }

                // Only five of the 1440 positions get text; the rest stay empty so the axis shows
                // just those marks.
                string[] labels1 = new string[24 * 60];
                for(int i = 0; i<24*60; i++)
                {
                    labels1[i] = "";
                }
                labels1[1] = "1";
                labels1[6 * 60] = "6 Hr";
                labels1[12 * 60] = "12 Hr";
                labels1[18 * 60 ] = "18 Hr";
                labels1[24 * 60 -1] = "24 Hr";
                // Copies the index of each labelled position into the HistogramBins field, as long
                // as the index fits in that array.
                for(int i=0; i<labels1.Length; i++)
                {
                    if (!labels1[i].Equals("") & i< this.HistogramBins.Length)
                    {
                        this.HistogramBins[i] = i;
                    }
                }
                // The 540 x 500 plot area at (45, 30) leaves a margin for the axis titles inside
                // the 600 x 580 image.
                XYChart c1 = new XYChart(600, 580);
                c1.setPlotArea(45, 30, 540, 500);
                c1.addTitle("Distribution of time for fixed value for Var:" + xxv);
                c1.yAxis().setTitle("%", "Arial Bold Italic", 8);
                c1.xAxis().setTitle("Value", "Arial Bold Italic", 8);
                 // One bar per run length; the bar's index on the x axis is the run length in
                 // samples.
                 c1.addBarLayer(  Histogram, 0x00FF00);
                c1.xAxis().setLabels(labels1 );
                //  Display the chart on WinChartViewer
                theChart.Chart = c1 ;
                // The image map gives each bar a tooltip with its x label and percentage; bars
                // without a label show only the value.
                theChart.ImageMap = c1.getHTMLImageMap("clickable", "",
     									"title='{xLabel}: {value}'");
                // The connection is released only after the chart has been built from the reader's
                // data.
                owner.myDBManager.FreeDBConn(connection2);

                lblLoadingMsg.Text = "Ready.";
                this.Cursor = Cursors.Default;

            }
             catch (Exception ex)
            {
                // Only ex.Message is logged, so the stack trace of the failure is not kept.
                this.Cursor = Cursors.Default;
                owner.myDBManager.FreeDBConn(connection2);
                owner.myLogManager.AddLine2LogFile(ex.Message, this.GetType().Name, MethodBase.GetCurrentMethod().Name, 4, Thread.CurrentThread.Name);
                lblLoadingMsg.Text = "Error.";
            }
        }


            /// <summary>
            /// Plots the first two checked variables against each other as a scatter chart, with
            /// the first on the x axis and the second on the y axis. Rows are paired by position,
            /// so point i takes both of its values from the same ModelData row. When
            /// cbShowValidOnly is checked, a value outside its variable's UserLow to UserHigh range
            /// becomes NaN.
            /// </summary>
            private void displayCorrRawDataCharts(bool makePDF)
        {
            int connection = -1;
            int count = 0;
            string vars = "";
            int y = 0;
            string sSQLrawdata;
            SqlDataReader RecordSetRawData = null;
            DateTime OnlineStartTime = new DateTime();
            DateTime OnlineEndTime = new DateTime();
           
            // Room for a million points is preallocated. Past that, both arrays grow by one slot
            // per row, and after reading they are trimmed to the row count.
            double[] xdata = new double[1000000];
            double[] ydata = new double[1000000];
            // Holds the x and y column names in the order they were checked.
            string[] xx1 = new string[2];
            double[] lowlimit = new double[2];
            double[] highlimit = new double[2];
            try
            {
                this.Cursor = Cursors.WaitCursor;
                Chart.setLicenseCode("YOUR-CHARTDIRECTOR-LICENSE-CODE");

                // Builds vars as a comma list for the SELECT and fills xx1. The break at the
                // second name keeps xx1, which has two slots, from overflowing.
                for (int i = 0; i < clbVars.Items.Count; i++)
                {
                    if (clbVars.GetItemCheckState(i) == CheckState.Checked)
                    {
                        if (!vars.Equals(""))
                        {
                            vars = vars + ",";
                        }

                        if (count < 4)//Plot x agains y only
                        {
                            vars = vars + clbVars.Items[i].ToString();
                            xx1[count] = clbVars.Items[i].ToString();
                            count++;
                            if (count == 2)
                            {
                                break;
                            }
                        }
                    }
                }



                // Fewer than two checked items leaves a null slot, so the chart is refused.
                if (xx1[0] == null || xx1[1] == null)
                {
                    this.Cursor = Cursors.Default;
                    MessageBox.Show("Please select two variables");
                    lblLoadingMsg.Text = "Ready.";
                    return;
                }
                // Finds each variable's user limits by trimmed name. If no model variable matches,
                // both limits stay 0.0, and with cbShowValidOnly checked only readings of exactly
                // 0 are kept.
                for (int i = 0; i < 2; i++)
                {
                    if (xx1[i] != null)
                    {
                        for (y = 0; y < owner.myDataRepository.Models[modelindex].Variables.Length; y++)
                        {
                            if (owner.myDataRepository.Models[modelindex].Variables[y].Name != null & xx1[i] != null)
                            {
                                if (xx1[i].ToString().Trim().Equals(owner.myDataRepository.Models[modelindex].Variables[y].Name.Trim().ToString()))
                                {
                                    lowlimit[i] = owner.myDataRepository.Models[modelindex].Variables[y].UserLow;
                                    highlimit[i] = owner.myDataRepository.Models[modelindex].Variables[y].UserHigh;
                                }
                            }
                        }
                    }
                }


                // The SELECT reads the two checked columns by name, so both item texts must be
                // ModelData column names.
                sSQLrawdata = "Select TimeStamp, " + vars + " from ModelData with(nolock)";
                if (!cbHistogramALData.Checked)
                {
                    if (rbOnLineChart.Checked)
                    {
                        
                        OnlineEndTime = owner.myDataRepository.Models[modelindex].LastRecordTimeStamp;
                        OnlineStartTime = OnlineEndTime.AddDays(-1.0 * (double)this.LastXDays.Value);
                        OnlineStartTime = OnlineStartTime.AddHours(-1.0 * (double)this.LastXHoures.Value);

                        sSQLrawdata = sSQLrawdata + " where TimeStamp >='" + OnlineStartTime.ToString("yyyy/MM/dd HH:mm:ss", CultureInfo.InvariantCulture) + "'";
                        sSQLrawdata = sSQLrawdata + " and TimeStamp <='" + OnlineEndTime.ToString("yyyy/MM/dd HH:mm:ss", CultureInfo.InvariantCulture) + "'";
                    }
                    else
                    {
                        sSQLrawdata = sSQLrawdata + " where TimeStamp >='" + dtStartTime.Value.ToString("yyyy/MM/dd HH:mm:ss", CultureInfo.InvariantCulture) + "'";
                        sSQLrawdata = sSQLrawdata + " and TimeStamp <='" + dtEnddate.Value.ToString("yyyy/MM/dd HH:mm:ss", CultureInfo.InvariantCulture) + "'";
                    }
                }
                sSQLrawdata = sSQLrawdata + " order by TimeStamp";
                // The connection is taken only after the query text is ready, so an early return
                // for missing selections holds no connection.
                connection = owner.myDBManager.GetFreeDBConn("displayCorrRawDataCharts", modelname);
                if (connection == -1)
                {
                    MessageBox.Show("Unable to get free database connection");
                    return;
                }
                lblLoadingMsg.Text = "Going to database...";
                Application.DoEvents();
                if (!owner.myDBManager.GetDataReader(sSQLrawdata, connection, ref RecordSetRawData))
                {
                    MessageBox.Show("Unable to Read selected data. See log file for details");
                    this.Cursor = Cursors.Default;

                }


                count = 0;
                // count is both the number of rows read and, minus one, the slot written for the
                // current row.
                while (RecordSetRawData.Read())
                {

                    if (stopReport == true)
                    {
                        stopReport = false;
                        break;
                    }
                    count++;

                    // Both arrays are resized together so the x and y values always stay the same
                    // length.
                    if (xdata.Length < count)
                    {
                        Array.Resize(ref xdata, count);
                        Array.Resize(ref ydata, count);
                    }


                    // With the box unchecked the value is unboxed directly, which requires a
                    // non-NULL SQL float in the column.
                    if (this.cbShowValidOnly.CheckState == CheckState.Unchecked)
                    {
                        xdata[count - 1] = (double)RecordSetRawData[xx1[0]];
                    }
                    else if (RecordSetRawData[xx1[0]] != DBNull.Value && (double)RecordSetRawData[xx1[0]] <= highlimit[0] && (double)RecordSetRawData[xx1[0]] >= lowlimit[0])
                    {
                        xdata[count - 1] = (double)RecordSetRawData[xx1[0]];
                    }
                    else
                    {
                        xdata[count - 1] = double.NaN;
                    }

                    if (this.cbShowValidOnly.CheckState == CheckState.Unchecked)
                    {
                        ydata[count - 1] = (double)RecordSetRawData[xx1[1]];
                    }
                    else if (RecordSetRawData[xx1[1]] != DBNull.Value && (double)RecordSetRawData[xx1[1]] <= highlimit[1] && (double)RecordSetRawData[xx1[1]] >= lowlimit[1])
                    {
                        ydata[count - 1] = (double)RecordSetRawData[xx1[1]];
                    }
                    else
                    {
                        ydata[count - 1] = double.NaN;
                    }

                }

                // Trimming drops the unused preallocated tail so only real rows are passed to the
                // scatter layer.
                Array.Resize(ref xdata, count);
                Array.Resize(ref ydata, count);


                lblLoadingMsg.Text = "Charting....";

                // A 600 x 500 image with a 500 x 400 plot area starting at (75, 40), leaving room
                // for the 12-point axis titles.
                XYChart c = new XYChart(600, 500);
                c.addTitle("Correlation Chart", "Arial Bold Italic", 15);

                c.setPlotArea(75, 40, 500, 400, -1, -1, -1, c.dashLineColor(unchecked((int)0x80000000), 0x0202), -1);
                // The axis titles are the column names, in the same order as xdata and ydata.
                c.xAxis().setTitle(xx1[0], "Arial Bold Italic", 12);
                c.yAxis().setTitle(xx1[1], "Arial Bold Italic", 12);
                c.xAxis().setLabelStyle("Arial Bold");
                c.yAxis().setLabelStyle("Arial Bold");
                c.yAxis().setTickDensity(40);
                c.xAxis().setTickDensity(40);
                c.xAxis().setColors(unchecked((int)0xFF000000));
                c.yAxis().setColors(unchecked((int)0xFF000000));
                // The scatter layer pairs xdata[i] with ydata[i]; its data set name is empty.
                c.addScatterLayer(xdata, ydata, "", 2, 13, 0xFF9933);

                //  Display the chart on WinChartViewer
                theChart.Chart = c;
                // The connection is freed only after the arrays are filled, since the reader
                // depends on it.
                owner.myDBManager.FreeDBConn(connection);

                lblLoadingMsg.Text = "Ready.";
                this.Cursor = Cursors.Default;

            }
             catch (Exception ex)
            {
                // The catch resets the cursor and label and releases the connection, so a failed
                // draw does not leave the pool short.
                this.Cursor = Cursors.Default;
                lblLoadingMsg.Text = "Error.";
                owner.myDBManager.FreeDBConn(connection);
                owner.myLogManager.AddLine2LogFile(ex.Message, this.GetType().Name, MethodBase.GetCurrentMethod().Name, 4, Thread.CurrentThread.Name);
            }
        }

        /// <summary>
        /// Draws four stacked box bands for each of the first two series read from column 6 onward
        /// of ModelData, over the date pickers' range. Each series is sorted, and the bands run
        /// from its smallest value through the 5%, 50% and 95% positions to its largest value. The
        /// online and all-data options are not read here, and the connection is requested under a
        /// fixed model name rather than modelname.
        /// </summary>
        private void displayPlotBoxCharts()
        {
            int var_count = 0;
            int count = 0;
            int connection = -1;
            string sSQL;
            SqlDataReader drX = null;
            int ndx = 0;
            // Ten parallel arrays, one per ModelData column from index 6 to 15, each with one
            // entry per row.
            var MinValues = new double[1000000];
            var DownStdDev = new double[1000000];
            var DownQ2 = new double[1000000];
            var MaxValues = new double[1000000];
            var UpStdDev = new double[1000000];
            var UpQ2 = new double[1000000];
            var Q3 = new double[1000000];
            var Q4 = new double[1000000];
            var MinLimit = new double[1000000];
            var MaxLimit = new double[1000000];
            // Receives the x-axis labels; box i is drawn above label xx1[i].
            string[] xx1 = new string[10];
            double[] ymax = new double[1];
            double[] ydown5 = new double[1];
            double[] ydown25 = new double[1];
            double[] yup75 = new double[1];
            double[] yup95 = new double[1];



            try
            {
                this.Cursor = Cursors.WaitCursor;
                Chart.setLicenseCode("YOUR-CHARTDIRECTOR-LICENSE-CODE");

                // Every item in the list is taken whether it is checked or not, and only the first
                // ten items fit in xx1.
                for (int i = 0; i < clbVars.Items.Count && var_count < xx1.Length; i++)
                {

                    xx1[var_count] = clbVars.Items[i].ToString();
                    var_count++;
                }



                // var_count is set to 2, so only MinValues and DownStdDev are sorted and
                // summarised below, and xx1 keeps its first two names.
                var_count = 2;

                ymax = new double[var_count];
                ydown5 = new double[var_count];
                ydown25 = new double[var_count];
                yup75 = new double[var_count];
                yup95 = new double[var_count];
                Array.Resize(ref xx1, var_count);

                // Every column is read because the values are picked by position starting at index
                // 6, not by name.
                sSQL = "Select * from ModelData with(nolock)";
                sSQL = sSQL + " where TimeStamp >='" + dtStartTime.Value.ToString("yyyy/MM/dd HH:mm:ss", CultureInfo.InvariantCulture) + "'";
                sSQL = sSQL + " and TimeStamp <='" + dtEnddate.Value.ToString("yyyy/MM/dd HH:mm:ss", CultureInfo.InvariantCulture) + "'";

                sSQL = sSQL + " order by TimeStamp";

                // The connection is requested under "MindsetDetectorSystem" rather than the
                // modelname field the other charts use.
                connection = owner.myDBManager.GetFreeDBConn("displayPlotBoxCharts", "MindsetDetectorSystem");
                if (connection == -1)
                {
                    MessageBox.Show("Unable to get free database connection");
                    return;
                }
                lblLoadingMsg.Text = "Going to database...";
                Application.DoEvents();
                if (!owner.myDBManager.GetDataReader(sSQL, connection, ref drX))
                {
                    MessageBox.Show("Unable to Read selected data. See log file for details");
                    this.Cursor = Cursors.Default;

                }


                count = 0;
                while (drX.Read())
                {
                    if (stopReport == true)
                    {
                        stopReport = false;
                        break;
                    }

                    count++;
                    // All ten arrays grow together past the preallocated million entries, so a row
                    // index means the same row in each of them.
                    if (MinValues.Length < count)
                    {
                        Array.Resize(ref MinValues, count);
                        Array.Resize(ref DownStdDev, count);
                        Array.Resize(ref DownQ2, count);
                        Array.Resize(ref MaxValues, count);
                        Array.Resize(ref UpStdDev, count);
                        Array.Resize(ref UpQ2, count);
                        Array.Resize(ref Q3, count);
                        Array.Resize(ref Q4, count);
                        Array.Resize(ref MinLimit, count);
                        Array.Resize(ref MaxLimit, count);
                    }
                    // Columns from index 6 are mapped to the ten arrays in order, and columns past
                    // index 15 are ignored. Each cast requires a non-NULL SQL float.
                    for (int i = 6; i < drX.FieldCount; i++)
                    {
                        switch (i - 6)
                        {
                            case 0: MinValues[count - 1] = (double)drX[i];
                                break;
                            case 1: DownStdDev[count - 1] = (double)drX[i];
                                break;
                            case 2: DownQ2[count - 1] = (double)drX[i];
                                break;
                            case 3: MaxValues[count - 1] = (double)drX[i];
                                break;
                            case 4: UpStdDev[count - 1] = (double)drX[i];
                                break;
                            case 5: UpQ2[count - 1] = (double)drX[i];
                                break;
                            case 6: Q3[count - 1] = (double)drX[i];
                                break;
                            case 7: Q4[count - 1] = (double)drX[i];
                                break;
                            case 8: MinLimit[count - 1] = (double)drX[i];
                                break;

                            case 9: MaxLimit[count - 1] = (double)drX[i];
                                break;

                        }
                    }
                }

                // Trimming to count matters, because the percentile positions below are computed
                // from MinValues.Length.
                Array.Resize(ref MinValues, count);
                Array.Resize(ref DownStdDev, count);
                Array.Resize(ref DownQ2, count);
                Array.Resize(ref MaxValues, count);
                Array.Resize(ref UpStdDev, count);
                Array.Resize(ref UpQ2, count);
                Array.Resize(ref Q3, count);
                Array.Resize(ref Q4, count);
                Array.Resize(ref MinLimit, count);
                Array.Resize(ref MaxLimit, count);

                // Each array is sorted on its own, so after this point the same index no longer
                // refers to the same row in every array.
                for (int i = 0; i < var_count; i++)
                {
                    switch (i)
                    {
                        case 0: Array.Sort(MinValues);
                            break;
                        case 1: Array.Sort(DownStdDev);
                            break;
                        case 2: Array.Sort(DownQ2);
                            break;
                        case 3: Array.Sort(MaxValues);
                            break;
                        case 4: Array.Sort(UpStdDev);
                            break;
                        case 5: Array.Sort(UpQ2);
                            break;
                        case 6: Array.Sort(Q3);
                            break;
                        case 7: Array.Sort(Q4);
                            break;
                        case 8: Array.Sort(MinLimit);
                            break;
                        case 9: Array.Sort(MaxLimit);
                            break;


                    }

                }
                // Element 0 of a sorted array is its smallest value. With no rows the arrays are
                // empty, and this indexing throws into the catch block.
                for (int i = 0; i < var_count; i++)
                {
                    switch (i)
                    {
                        case 0: ymax[i] = MinValues[0];
                            break;
                        case 1: ymax[i] = DownStdDev[0];
                            break;
                        case 2: ymax[i] = DownQ2[0];
                            break;
                        case 3: ymax[i] = MaxValues[0];
                            break;
                        case 4: ymax[i] = UpStdDev[0];
                            break;
                        case 5: ymax[i] = UpQ2[0];
                            break;
                        case 6: ymax[i] = Q3[0];
                            break;
                        case 7: ymax[i] = Q4[0];
                            break;
                        case 8: ymax[i] = MinLimit[0];
                            break;
                        case 9: ymax[i] = MaxLimit[0];
                            break;


                    }

                }

                // The position is truncated toward zero. Example: 200 rows give index 10 here, 100
                // for 0.50, 190 for 0.95 and 199 for the last element.
                ndx = (int)(MinValues.Length * 0.05);
                for (int i = 0; i < var_count; i++)
                {
                    switch (i)
                    {
                        case 0: ydown5[i] = MinValues[ndx];
                            break;
                        case 1: ydown5[i] = DownStdDev[ndx];
                            break;
                        case 2: ydown5[i] = DownQ2[ndx];
                            break;
                        case 3: ydown5[i] = MaxValues[ndx];
                            break;
                        case 4: ydown5[i] = UpStdDev[ndx];
                            break;
                        case 5: ydown5[i] = UpQ2[ndx];
                            break;
                        case 6: ydown5[i] = Q3[ndx];
                            break;
                        case 7: ydown5[i] = Q4[ndx];
                            break;
                        case 8: ydown5[i] = MinLimit[ndx];
                            break;
                        case 9: ydown5[i] = MaxLimit[ndx];
                            break;


                    }

                }

                // The middle position of the sorted data, so this value is the median of each
                // series.
                ndx = (int)(MinValues.Length * 0.50);
                for (int i = 0; i < var_count; i++)
                {
                    switch (i)
                    {
                        case 0: ydown25[i] = MinValues[ndx];
                            break;
                        case 1: ydown25[i] = DownStdDev[ndx];
                            break;
                        case 2: ydown25[i] = DownQ2[ndx];
                            break;
                        case 3: ydown25[i] = MaxValues[ndx];
                            break;
                        case 4: ydown25[i] = UpStdDev[ndx];
                            break;
                        case 5: ydown25[i] = UpQ2[ndx];
                            break;
                        case 6: ydown25[i] = Q3[ndx];
                            break;
                        case 7: ydown25[i] = Q4[ndx];
                            break;
                        case 8: ydown25[i] = MinLimit[ndx];
                            break;
                        case 9: ydown25[i] = MaxLimit[ndx];
                            break;

                    }

                }


                // The 95% position; with 200 rows it is index 190.
                ndx = (int)(MinValues.Length * 0.95);
                for (int i = 0; i < var_count; i++)
                {
                    switch (i)
                    {
                        case 0: yup75[i] = MinValues[ndx];
                            break;
                        case 1: yup75[i] = DownStdDev[ndx];
                            break;
                        case 2: yup75[i] = DownQ2[ndx];
                            break;
                        case 3: yup75[i] = MaxValues[ndx];
                            break;
                        case 4: yup75[i] = UpStdDev[ndx];
                            break;
                        case 5: yup75[i] = UpQ2[ndx];
                            break;
                        case 6: yup75[i] = Q3[ndx];
                            break;
                        case 7: yup75[i] = Q4[ndx];
                            break;
                        case 8: yup75[i] = MinLimit[ndx];
                            break;
                        case 9: yup75[i] = MaxLimit[ndx];
                            break;

                    }

                }

                // The last element of a sorted array is its largest value.
                ndx = MinValues.Length - 1;
                for (int i = 0; i < var_count; i++)
                {
                    switch (i)
                    {
                        case 0: yup95[i] = MinValues[ndx];
                            break;
                        case 1: yup95[i] = DownStdDev[ndx];
                            break;
                        case 2: yup95[i] = DownQ2[ndx];
                            break;
                        case 3: yup95[i] = MaxValues[ndx];
                            break;
                        case 4: yup95[i] = UpStdDev[ndx];
                            break;
                        case 5: yup95[i] = UpQ2[ndx];
                            break;
                        case 6: yup95[i] = Q3[ndx];
                            break;
                        case 7: yup95[i] = Q4[ndx];
                            break;
                        case 8: yup95[i] = MinLimit[ndx];
                            break;
                        case 9: yup95[i] = MaxLimit[ndx];
                            break;


                    }

                }

                // A 450 x 400 image with a light grid colour, 0xCCCCCC, in the plot area.
                XYChart c = new XYChart(450, 400);
                c.setPlotArea(50, 30, 380, 340, unchecked((int)0xFF000000), -1,
                     unchecked((int)0xFF000000), 0xCCCCCC);
                ChartDirector.TextBox title = c.addTitle("  Model variables Box Plot ", "Arial", 18, 0x555555);
                c.xAxis().setColors(unchecked((int)0xFF000000));
                c.yAxis().setColors(unchecked((int)0xFF000000));
                c.xAxis().setLabelStyle("Arial", 12);
                c.yAxis().setLabelStyle("Arial", 12);
                c.xAxis().setLabels( xx1);
                c.yAxis().setTickDensity(30);
                // Each addBoxLayer call takes the top edges, then the bottom edges, so the four
                // calls stack from the maximum down to the minimum without gaps.
                c.addBoxLayer(yup95, yup75, 0x00FF00, "95% Top");
                c.addBoxLayer(yup75, ydown25, 0x9999FF, "5% - 50%");
                c.addBoxLayer(ydown25, ydown5, 0xFFFF00, "50% - 95%");
                c.addBoxLayer(ydown5, ymax, 0xFF0000, "Bottom 5%");
                // The legend is placed at (275, 22), near the top of the image, with 6-point text.
                ChartDirector.LegendBox TL = c.addLegend(275, 22, false, "Arial Bold", 6);
                TL.setAlignment(8);
                TL.setBackground(unchecked((int)0xFF000000));
                // packPlotArea shrinks the plot area to fit between the title and a 10-pixel
                // margin, so the axis labels are not cut off.
                c.packPlotArea(10, title.getHeight(), c.getWidth() - 10, c.getHeight() - 10);

                theChart.Chart = c;
                // Each box's tooltip shows its variable label, its band name and its bottom and
                // top values.
                theChart.ImageMap = c.getHTMLImageMap("clickable", "",
                    											"title='{xLabel} ({dataSetName}): {bottom} to {top} points'");
                // The connection is freed only after all values have been read from the reader.
                owner.myDBManager.FreeDBConn(connection);

                lblLoadingMsg.Text = "Ready.";
                this.Cursor = Cursors.Default;

            }
             catch (Exception ex)
            {
                this.Cursor = Cursors.Default;
                owner.myDBManager.FreeDBConn(connection);
                owner.myLogManager.AddLine2LogFile(ex.Message, this.GetType().Name, MethodBase.GetCurrentMethod().Name, 4, Thread.CurrentThread.Name);
                lblLoadingMsg.Text = "Error.";
            }

        }



        /// <summary>
        /// Charts the similarity of a model combination over time from ModelMulti:
        /// RelativeSimilarity, or Similarity when cbShowAbsolutCases is checked, on the main axis.
        /// Topology can be added on the right axis and Distance on an extra left axis. Event IDs
        /// from EventToMarkDate are drawn as vertical marks at matching minute labels. When makePDF
        /// is true the finished chart is also written to a file the user picks.
        /// </summary>
        private void displayDensityChart(bool makePDF)
        {
            int connection = -1;
            string sSQLmulti;
            SqlDataReader RecordSetMulti = null;
            DateTime OnlineStartTime = new DateTime();
            DateTime OnlineEndTime = new DateTime();
            // Four parallel arrays indexed by row: the time label and three measures, each
            // preallocated for a million rows.
            string[] chartdataTime = new string[1000000];
            double[] chartdataSimilarity = new double[1000000];
            double[] chartTopology = new double[1000000];
            double[] chartDistance = new double[1000000];
            int ndx1 = 0;
            int y = 0;

            string x = "";


            try
            {
                this.Cursor = Cursors.WaitCursor;
                Chart.setLicenseCode("YOUR-CHARTDIRECTOR-LICENSE-CODE");

                // The selected column differs between the branches, but both keep TimeStamp,
                // Topology, Distance and BADDistance.
                if (!cbShowAbsolutCases.Checked)
                    sSQLmulti = "Select TimeStamp,RelativeSimilarity,Topology,Distance,BADDistance from ModelMulti with(nolock)";
                else
                    sSQLmulti = "Select TimeStamp,Similarity,Topology,Distance,BADDistance from ModelMulti with(nolock)";

                if (!cbHistogramALData.Checked)
                {
                    if (rbOnLineChart.Checked)
                    {
                        
                   
                        OnlineEndTime = owner.myDataRepository.Models[modelindex].LastRecordTimeStamp;
                        OnlineStartTime = OnlineEndTime.AddDays(-1.0 * (double)this.LastXDays.Value);
                        OnlineStartTime = OnlineStartTime.AddHours(-1.0 * (double)this.LastXHoures.Value);



                        sSQLmulti = sSQLmulti + " where TimeStamp >='" + OnlineStartTime.ToString("yyyy/MM/dd HH:mm:ss", CultureInfo.InvariantCulture) + "'";
                        sSQLmulti = sSQLmulti + " and TimeStamp <='" + OnlineEndTime.ToString("yyyy/MM/dd HH:mm:ss", CultureInfo.InvariantCulture) + "'";
                        // The chosen window is stored in the ChartStartDate and ChartEndDate
                        // fields. In all-data mode they are not set here and keep whatever they
                        // held before.
                        ChartStartDate = new DateTime(OnlineStartTime.Ticks);
                        ChartEndDate = new DateTime(OnlineEndTime.Ticks);
                    }
                    else
                    {
                        sSQLmulti = sSQLmulti + " where TimeStamp >='" + dtStartTime.Value.ToString("yyyy/MM/dd HH:mm:ss", CultureInfo.InvariantCulture) + "'";
                        sSQLmulti = sSQLmulti + " and TimeStamp <='" + dtEnddate.Value.ToString("yyyy/MM/dd HH:mm:ss", CultureInfo.InvariantCulture) + "'";

                        ChartStartDate = new DateTime(dtStartTime.Value.Ticks);
                        ChartEndDate = new DateTime(dtEnddate.Value.Ticks);
                    }
                    // Doubling single quotes keeps the combination name inside its string literal.
                    // With no selection the literal '*' is matched instead.
                    if (cmbCombinations.SelectedItem != null)
                    {
                        sSQLmulti = sSQLmulti + " and Combination = '" + cmbCombinations.SelectedItem.ToString().Trim().Replace("'", "''") + "'";
                    }
                    else
                    {
                        sSQLmulti = sSQLmulti + " and Combination = '*'";
                    }

                }
                else
                {
                    // The all-data branch has no time clause before it, so the combination filter
                    // opens the WHERE clause itself.
                    if (cmbCombinations.SelectedItem != null)
                    {
                        sSQLmulti = sSQLmulti + " where Combination = '" + cmbCombinations.SelectedItem.ToString().Trim().Replace("'", "''") + "'";
                    }
                    else
                    {
                        sSQLmulti = sSQLmulti + " where Combination = '*'";
                    }

                }

                sSQLmulti = sSQLmulti + " order by TimeStamp";

                connection = owner.myDBManager.GetFreeDBConn("displayDensityChart", modelname);
                if (connection == -1)
                {
                    MessageBox.Show("Unable to get free database connection");
                    return;
                }
                lblLoadingMsg.Text = "Going to database...";
                Application.DoEvents();
                // This path frees the connection as soon as the reader cannot be opened.
                if (!owner.myDBManager.GetDataReader(sSQLmulti, connection, ref RecordSetMulti))
                {
                    owner.myDBManager.FreeDBConn(connection);
                    MessageBox.Show("Unable to Read selected data. See log file for details");
                    this.Cursor = Cursors.Default;

                }


                while (RecordSetMulti.Read())
                {
                    if (stopReport == true)
                    {
                        stopReport = false;
                        break;
                    }

                    // ndx1 counts rows read; ndx1 - 1 is the slot written for the current row.
                    ndx1++;
                    if(chartdataTime.Length<ndx1)
                    {
                        Array.Resize(ref chartdataTime, ndx1);
                        Array.Resize(ref chartdataSimilarity, ndx1);
                        Array.Resize(ref chartTopology, ndx1);
                        Array.Resize(ref chartDistance, ndx1);
                    }
                    // The label is cut to the minute. The same text is the lookup key for
                    // EventToMarkDate, so its keys must use this yyyy/MM/dd HH:mm form.
                    chartdataTime[ndx1-1] = ((DateTime)RecordSetMulti["TimeStamp"]).ToString("yyyy/MM/dd HH:mm");
                    if (!cbShowAbsolutCases.Checked)
                    {
                        // A NULL leaves the slot at its default of 0, so it is drawn as 0 rather
                        // than as a gap; the same holds for Topology and Distance.
                        if (RecordSetMulti["RelativeSimilarity"] != DBNull.Value)
                        {
                            chartdataSimilarity[ndx1-1] = (double)RecordSetMulti["RelativeSimilarity"];
                        }
                    }
                    else
                    {
                        if (RecordSetMulti["Similarity"] != DBNull.Value)
                        {
                            // Similarity is unboxed as int, so in absolute mode that column must
                            // be an integer type, while the other measures must be floats.
                            chartdataSimilarity[ndx1 - 1] = (int)RecordSetMulti["Similarity"];
                        }
                    }

                    if (RecordSetMulti["Topology"] != DBNull.Value)
                    {
                        chartTopology[ndx1 - 1] = (double)RecordSetMulti["Topology"];
                    }

                    if (RecordSetMulti["Distance"] != DBNull.Value)
                    {
                        chartDistance[ndx1 - 1] = (double)RecordSetMulti["Distance"];
                    }

                    // y receives the remainder of ndx1 / 1000. Example: at row 3000 the remainder
                    // is 0, so the label shows that row's time and the UI repaints once per
                    // thousand rows.
                    Math.DivRem(ndx1, 1000, out y);
                    if(y==0)
                    {
                        lblLoadingMsg.Text = "Reading.." + chartdataTime[ndx1 - 1];
                        Application.DoEvents();
                    }

                   }

                // Trimming makes chartdataTime.Length the true row count, which the record box,
                // the label step and the mark loop all use.
                Array.Resize(ref chartdataTime, ndx1);
                Array.Resize(ref chartdataSimilarity, ndx1);
                Array.Resize(ref chartTopology, ndx1);
                Array.Resize(ref chartDistance, ndx1);

                // The chart width follows the control's current width, and the plot area is 220
                // pixels narrower to leave room for the axes.
                XYChart c = new XYChart(this.Width-10, 250,0xEEEEFF, 0x000000,1);
                c.setRoundedFrame();
                c.setPlotArea(130,40,this.Width-220,170, 0xffffff, -1, -1, 0xcccccc, 0xcccccc);

                // Add a title to the x axis
                c.xAxis().setTitle("Dates", "Arial Bold", 10);
                c.xAxis().setLabelStyle("Arial Bold", 10);


                LineLayer layer = c.addLineLayer();

                // The main y axis and its line are red, 0xCC0000, so the Similarity series can be
                // told apart from the other axes.
                c.yAxis().setTitle("R-Similarity").setAlignment(Chart.TopLeft2);
                c.yAxis().setColors(0xCC0000, 0xCC0000, 0xCC0000);
                layer.addDataSet(chartdataSimilarity, 0xCC0000, "R-Similarity");

                // Topology gets its own right-hand axis in green, because its scale can differ
                // from the similarity scale.
                if (cbShowTopolog.CheckState == CheckState.Checked)
                {
                    c.yAxis2().setTitle("Topology").setAlignment(Chart.TopRight2);
                    c.yAxis2().setColors(0x008000, 0x008000, 0x008000);
                    LineLayer layer2 = c.addLineLayer2();
                    layer2.addDataSet(chartTopology, 0x008000, "Topology");
                    layer2.setUseYAxis2();
                }

                if (cbShowDistancetoCluster.CheckState == CheckState.Checked)
                {
                    // The extra axis sits 70 pixels left of the plot area so it does not overlap
                    // the main axis's labels.
                    Axis yAxis3 = c.addAxis(Chart.Left, 70);
                    yAxis3.setTitle("Distance").setAlignment(Chart.TopLeft2);
                    yAxis3.setColors(0xcc, 0xcc, 0xcc);

                    // Add the third line
                    LineLayer layer3 = c.addLineLayer();
                    layer3.addDataSet(chartDistance, 0xcc, "Distance");
                    layer3.setUseYAxis(yAxis3);
                }

                // Manual scaling applies only to the main axis. double.Parse on text that is not a
                // number throws into the catch block.
                if (cbManualY.Checked == false )
                {
                    c.yAxis().setAutoScale();
                }
                else
                {
                    c.yAxis().setLinearScale(double.Parse(txtLowM.Text), double.Parse(txtHighM.Text));
                }

                c.xAxis().setLabels(chartdataTime);

                // "###,###" shows 12345 as "12,345", and an empty result set shows an empty string
                // rather than 0.
                txtRecords.Text = chartdataTime.Length.ToString("###,###");

                // About five labels are shown across the axis. Example: 1000 rows give a label
                // every 200th row.
                c.xAxis().setLabelStep(chartdataTime.Length / 5);
                c.setRoundedFrame();
                // Every row whose minute label is a key in EventToMarkDate gets a red vertical
                // mark at its index, with the ID text rotated 90 degrees. Several rows in the same
                // minute each get their own mark.
                for (int i=0; i< chartdataTime.Length; i++)
                {
                    if(EventToMarkDate.ContainsKey(chartdataTime[i].ToString().Trim()))
                    {
                        EventToMarkDate.TryGetValue(chartdataTime[i].ToString().Trim(),out x);
                        ChartDirector.Mark dddd = c.xAxis().addMark(i, 0xff0000, "ID:" + x);
                        dddd.setAlignment(4);
                        dddd.setFontAngle(90);
                    }
                }
                // Display the chart on WinChartViewer
                theChart.Chart = c;
                // The chart is already assigned by this point; the label and DoEvents only let the
                // UI repaint before the image map is built.
                lblLoadingMsg.Text = "Charting....";
                Application.DoEvents();
                // Each point's tooltip shows its time label and its value.
                theChart.ImageMap = c.getHTMLImageMap("clickable", "",
    									"title='Time {xLabel}: Value {value} '");

                // The connection is released before the optional save dialog, so it is not held
                // while the user picks a file.
                owner.myDBManager.FreeDBConn(connection);
                this.Cursor = Cursors.Default;
                lblLoadingMsg.Text = "Ready.";
                // The filter offers only .bmp, and the file is written only when the user confirms
                // with a non-empty name.
                if (makePDF)
                {
                    saveFileDialog1.Filter = "Bitmap Image (.bmp)|*.bmp";
                    // makeChart picks the image format from the file extension.
                    if (saveFileDialog1.ShowDialog() == DialogResult.OK && !string.IsNullOrEmpty(saveFileDialog1.FileName))
                    {

                        c.makeChart(saveFileDialog1.FileName);
                    }
                }
            }
            catch (Exception ex)
            {
                // The catch resets the cursor, frees the connection and records the failure in the
                // log and in the label.
                this.Cursor = Cursors.Default;
                owner.myDBManager.FreeDBConn(connection);
                owner.myLogManager.AddLine2LogFile(ex.Message, this.GetType().Name, MethodBase.GetCurrentMethod().Name, 4, Thread.CurrentThread.Name);
                lblLoadingMsg.Text = "Error.";
            }
        }


    }
}
