/*
 * Builds ChartDirector charts of one model's stored output in ModelMulti for this panel: two
 * time-series line charts, each with a flat limit line read from ModelAlertPolicy, and three
 * 102-bin histograms of a single column. Each chart method follows the same path: it borrows a
 * connection index from owner.myDBManager, builds a SQL string from the panel's date pickers,
 * range radio buttons and combination selector, reads rows through a SqlDataReader into arrays,
 * then assigns the XYChart and its HTML image map to theChart and, when asked, saves the chart to
 * a bitmap chosen in saveFileDialog1. The read loops check the shared stopReport flag between rows
 * and clear it when they stop. They call Application.DoEvents so the status label repaints while
 * everything runs on the UI thread. Shared fields written here are ChartStartDate, ChartEndDate
 * and HistogramBins, and EventToMarkDate is read to place event marks.
 */
using ChartDirector;
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using System.Globalization;

namespace DralaLia.Panels
{
    public partial class ChartsViewer : UserControl
    {
        /// <summary>
        /// Runs the given query with the selected rule condition spliced in and returns one
        /// two-minute window per row: the key is the row's Timestamp minus one minute and the value
        /// is the Timestamp plus one minute, both as yyyy/MM/dd HH:mm:ss. For example, a row at
        /// 10:05:00 gives the key ending 10:04:00 and the value ending 10:06:00. If an exception
        /// occurs, it is logged and the entries gathered so far are returned. Two rows with the
        /// same Timestamp make Dictionary.Add throw, which ends the read through the catch.
        /// </summary>
        private Dictionary<string,string> MarkbyRule(string _sql)
        {
            Dictionary<string,string> _l = new Dictionary<string, string>();

            SqlDataReader dr = null;
            int tempCon = -1;
            try
            {
                // The whole query is lowercased first so the replace finds "order by" in any
                // letter case. Every "order by" in the text then gets "and <selected rule> " in
                // front of it, so the query passed in must already end its where clause just
                // before its order by. String literals inside the query are lowercased as well.
                string SQL = _sql.ToLower().Replace("order by", "and " + selectMarkByRule.SelectedItem.ToString() + " order by ");
                // The connection index is handed back with FreeDBConn on both the normal path and
                // the exception path.
                tempCon = owner.myDBManager.GetFreeDBConn("getAreasOfRuleColoring", modelname);
                if (owner.myDBManager.GetDataReader(SQL, tempCon, ref dr))
                {
                    if (dr.HasRows)
                    {
                        while (dr.Read())
                        {
                            // The value goes through its string form and Convert.ToDateTime, which
                            // parses with the current culture.
                            DateTime T = Convert.ToDateTime(dr["Timestamp"].ToString());
                            _l.Add(T.AddMinutes(-1).ToString("yyyy/MM/dd HH:mm:ss"), T.AddMinutes(1).ToString("yyyy/MM/dd HH:mm:ss"));
                        }
                    }
                    dr.Close();
                }
                owner.myDBManager.FreeDBConn(tempCon);
                return _l;
            }
            catch (Exception ex)
            {
                owner.myDBManager.FreeDBConn(tempCon);
                owner.myLogManager.AddLine2LogFile(ex.Message, this.GetType().Name, MethodBase.GetCurrentMethod().Name, 4, Thread.CurrentThread.Name);
            }
            return _l;

        }
        /// <summary>
        /// Draws the Dynamic Noise line chart: BM per timestamp against a flat Limit line, PR on an
        /// extra right-hand axis when cbShowOperational is checked, and red vertical marks where a
        /// label matches EventToMarkDate. The range is either the model's last record timestamp
        /// minus LastXDays and LastXHoures (online mode) or the two date pickers. That range is
        /// also stored in ChartStartDate and ChartEndDate. With makePDF set, the finished chart is
        /// also written to a .bmp file the user picks.
        /// </summary>
        private void displayDynamicChart(bool makePDF)
        {
            int l_numRecords = 0;
            int tempCon = -1;
            string SQL;
            SqlDataReader dr = null;
            DateTime ts;
            DateTime tfrom;
            // Limit plotted when the policy row's P1 is null.
            double h = .1;
            // The arrays start with room for one million rows and grow by one slot per row past
            // that. After reading, they are trimmed to the row count so the chart gets no trailing
            // empty points.
            string[] timeStamps = new string[1000000];
            double[] DNArray = new double[1000000];
            double[] limitArray = new double[1000000];
            double[] OperationalArray = new double[1000000];
            string myKey = "";



            try
            {
                this.Cursor = Cursors.WaitCursor;

                Chart.setLicenseCode("XXXX-XXXX-XXXX-XXXX-XXXX-XXXX");
                tempCon = owner.myDBManager.GetFreeDBConn("displayDynamicChart", modelname);
                if (tempCon == -1)
                {
                    MessageBox.Show("Unable to get free database connection");
                    return;
                }


                //Get Limit
                SQL = "Select P1 as 'BMLimit' from ModelAlertPolicy with(nolock) where AlarmTypeKey = 256" ;
                lblLoadingMsg.Text = "Going to database...";
                // DoEvents lets the label repaint before the blocking query and processes any
                // other pending window messages.
                Application.DoEvents();
                if (!owner.myDBManager.GetDataReader(SQL, tempCon, ref dr))
                {
                    MessageBox.Show("Unable to Read selected data. See log file for details");
                    owner.myDBManager.FreeDBConn(tempCon); this.Cursor = Cursors.Default;
                }
                // Only the first row is read. P1 of alarm type 256 becomes the constant h drawn on
                // the Limit line, and the unboxing cast needs the column to arrive as a double.
                dr.Read();
                if (dr["BMLimit"] != DBNull.Value)
                {
                    h = (double)dr["BMLimit"];
                }
                dr.Close();

                // The limit query's connection is returned here, and a fresh one is taken for the
                // record query below.
                owner.myDBManager.FreeDBConn(tempCon);




                //Get Records.
                SQL = "Select TimeStamp,BM,PR from ModelMulti with(nolock)";
                // Online mode counts back from the model's last stored record, not from the clock.
                // With LastXDays 2 and LastXHoures 6, the window starts 54 hours before that
                // timestamp and ends at it.
                if (rbOnLineChart.Checked)
                {
                    ts = owner.myDataRepository.Models[modelindex].LastRecordTimeStamp;
                    tfrom = ts.AddDays(-(double)LastXDays.Value);
                    tfrom = tfrom.AddHours(-(double)LastXHoures.Value);
                    // The invariant culture keeps the literal in yyyy/MM/dd form whatever the
                    // machine's date settings are, and both ends of the range are inclusive.
                    SQL = SQL + " where TimeStamp >='" + tfrom.ToString("yyyy/MM/dd HH:mm:ss", CultureInfo.InvariantCulture) + "'";
                    SQL = SQL + " and TimeStamp <='" + ts.ToString("yyyy/MM/dd HH:mm:ss", CultureInfo.InvariantCulture) + "'";
                    // The queried range is kept in the shared fields; new DateTime(Ticks) yields a
                    // value with Kind Unspecified.
                    ChartStartDate = new DateTime(tfrom.Ticks);
                    ChartEndDate = new DateTime(ts.Ticks);

                }
                else
                {
                    SQL = SQL + " where TimeStamp >='" + dtStartTime.Value.ToString("yyyy/MM/dd HH:mm:ss", CultureInfo.InvariantCulture) + "'";
                    SQL = SQL + " and TimeStamp <='" + dtEnddate.Value.ToString("yyyy/MM/dd HH:mm:ss", CultureInfo.InvariantCulture) + "'";
                    ChartStartDate = new DateTime(dtStartTime.Value.Ticks);
                    ChartEndDate = new DateTime(dtEnddate.Value.Ticks);
                }

                // Single quotes in the selected text are doubled so it stays one SQL literal. With
                // nothing selected, only rows stored under Combination '*' are used.
                if (cmbCombinations.SelectedItem != null)
                {
                    SQL = SQL + " and Combination = '" + cmbCombinations.SelectedItem.ToString().Trim().Replace("'", "''") + "'";
                }
                else
                {
                    SQL = SQL + " and Combination = '*'";
                }


                // Ordering by TimeStamp makes each array index both the x position and the time
                // order, which the mark loop below relies on.
                SQL = SQL + " order by TimeStamp";


                tempCon = owner.myDBManager.GetFreeDBConn("displayDynamicCharts", modelname);
                if (tempCon == -1)
                {
                    MessageBox.Show("Unable to get free database connection");
                    owner.myDBManager.FreeDBConn(tempCon);
                    return;
                }
                lblLoadingMsg.Text = "Going to database...";
                Application.DoEvents();

                if (!owner.myDBManager.GetDataReader(SQL, tempCon, ref dr))
                {
                    MessageBox.Show("Unable to Read selected data. See log file for details");
                    owner.myDBManager.FreeDBConn(tempCon); this.Cursor = Cursors.Default;
                }
                while (dr.Read())
                {
                    // A true stopReport ends the read early and is reset so the next chart starts
                    // normally. The rows read so far are still plotted.
                    if (stopReport)
                    {
                        stopReport = false;
                        break;
                    }
                    l_numRecords++;
                    // This is reached only after the millionth row.
                    if (timeStamps.Length < l_numRecords)
                    {
                        Array.Resize(ref timeStamps, l_numRecords);
                        Array.Resize(ref DNArray, l_numRecords);
                        Array.Resize(ref limitArray, l_numRecords);
                        Array.Resize(ref OperationalArray, l_numRecords);

                    }

                    // Labels are kept to the minute, so EventToMarkDate keys must be in yyyy/MM/dd
                    // HH:mm form to match.
                    timeStamps[l_numRecords - 1] = ((DateTime)dr["TimeStamp"]).ToString("yyyy/MM/dd HH:mm");
                    // A null BM or PR leaves its slot at 0, which the chart draws as a zero value.
                    if (dr["BM"] != DBNull.Value)
                    {
                        DNArray[l_numRecords - 1] = (double)dr["BM"];
                    }
                    limitArray[l_numRecords - 1] = h;
                    if (dr["PR"] != DBNull.Value)
                    {
                        OperationalArray[l_numRecords - 1] = (double)dr["PR"];
                    }

                    // Only every 1000th row (1000, 2000, ...) gives remainder 0, so the label and
                    // DoEvents run once per thousand rows to keep large reads fast.
                    Math.DivRem(l_numRecords, 1000, out int remainder);
                    if(remainder==0)
                    {
                        lblLoadingMsg.Text = "Reading.." + timeStamps[l_numRecords - 1];
                        Application.DoEvents();
                    }
                }
                // Trimming to the count read, even when that count is zero, keeps all four arrays
                // the same length for the chart.
                Array.Resize(ref timeStamps, l_numRecords);
                Array.Resize(ref DNArray, l_numRecords);
                Array.Resize(ref limitArray, l_numRecords);
                Array.Resize(ref OperationalArray, l_numRecords);


                // The chart is 10 pixels narrower than the control and 250 high. The plot starts
                // at x 130 and is this.Width - 220 wide, which leaves 80 pixels on the right for
                // the extra PR axis.
                XYChart c = new XYChart(this.Width - 10, 250, 0xeeeeff, 0x000000, 1);
                c.setRoundedFrame();
                c.setPlotArea(130, 40, this.Width - 220, 170, 0xffffff, -1, -1, 0xcccccc, 0xcccccc);
                c.xAxis().setTitle("Dates", "Arial Bold", 10);
                c.xAxis().setLabelStyle("Arial Bold", 10);




                LineLayer L1 = c.addLineLayer();
                LineLayer L2 = c.addLineLayer();
                // L3 gets data only when operational values are shown. Otherwise it stays an empty
                // layer.
                LineLayer L3 = c.addLineLayer2();

                c.yAxis().setTitle("Dynamic Noise").setAlignment(Chart.TopLeft2);
                c.yAxis().setColors(0xcc0000, 0xcc0000, 0xcc0000);
                c.yAxis().setTickColor(0);

                L1.addDataSet(DNArray, 0x0000ff, "Dynamic Noise");
                L2.addDataSet(limitArray, 0xcc0000, "Limit");


                if (cbShowOperational.Checked)
                {
                    c.yAxis2().setTitle("Operational").setAlignment(Chart.TopRight2);
                    c.yAxis2().setColors(0x22b14c, 0x22b14c, 0x22b14c);

                    L3.addDataSet(OperationalArray, 0x22b14c, "Operational");

                    // PR is bound to a new axis placed 50 pixels right of the plot area, not to
                    // yAxis2, whose title and colours are set above.
                    Axis axs = c.addAxis(Chart.Right, 50);
                    L3.setUseYAxis(axs);

                    axs.setColors(0x22b14c, 0x22b14c, 0x22b14c);
                }



                c.xAxis().setLabels(timeStamps);
                // The "###,###" format prints nothing for 0, so an empty result leaves the count
                // box blank.
                txtRecords.Text = timeStamps.Length.ToString("###,###");

                // Integer division: 5000 rows give a label on every 1000th point, about five in
                // all. With fewer than 5 rows, the step is 0.
                c.xAxis().setLabelStep(timeStamps.Length / 5);
                c.setRoundedFrame();

                if (!cbManualY.Checked)
                {
                    c.yAxis().setAutoScale();
                }
                else
                {
                    // Text that double.Parse cannot read throws and ends in the catch below, which
                    // shows "Error.".
                    c.yAxis().setLinearScale(double.Parse(txtLowM.Text), double.Parse(txtHighM.Text));
                }

                c.yAxis2().setAutoScale();

                // Add a vertical mark line at the x-position
                for (int i = 0; i < timeStamps.Length; i++)
                {
                    // Because labels are to the minute, every row that falls in the same minute as
                    // an event gets its own mark. Each mark is labelled "ID:" plus the stored
                    // value and turned 90 degrees.
                    if(EventToMarkDate.ContainsKey(timeStamps[i].ToString().Trim()))
                    {
                        EventToMarkDate.TryGetValue(timeStamps[i].ToString().Trim(), out myKey);
                        Mark m = c.xAxis().addMark(i, 0xff0000, "ID:" + myKey);
                        m.setAlignment(Chart.Left);
                        m.setFontAngle(90);
                    }
                }


                theChart.Chart = c;


                lblLoadingMsg.Text = "Charting....";
                Application.DoEvents();

                // The image map gives each point a tooltip with its label and value.
                theChart.ImageMap = c.getHTMLImageMap("clickable", "", "title='Time {xLabel}: Value {value} '");

                owner.myDBManager.FreeDBConn(tempCon);
                this.Cursor = Cursors.Default;
                owner.myDBManager.FreeDBConn(tempCon);
                lblLoadingMsg.Text = "Ready.";
                // makePDF only offers a .bmp save. makeChart writes the same chart object shown on
                // screen.
                if (makePDF)
                {
                    saveFileDialog1.Filter = "Bitmap Image (.bmp)|*.bmp";
                    if (saveFileDialog1.ShowDialog() == DialogResult.OK)
                    {
                        c.makeChart(saveFileDialog1.FileName);
                    }
                }
            }
            catch (Exception ex)
            {
                // Any exception, such as an unreadable manual Y limit or a column that does not
                // unbox to the expected type, resets the cursor, returns the connection, logs the
                // message with this class and method name, and shows "Error.".
                this.Cursor = Cursors.Default;
                owner.myDBManager.FreeDBConn(tempCon);
                owner.myLogManager.AddLine2LogFile(ex.Message, this.GetType().Name, MethodBase.GetCurrentMethod().Name, 4, Thread.CurrentThread.Name);
                lblLoadingMsg.Text = "Error.";
            }


        }
        /// <summary>
        /// Draws the time-to-BAD line chart: BADDistance per timestamp, a flat Limit line from P1
        /// of alarm type 128 (30 when that is null), and LH as a green Severity line. The range and
        /// combination filters are built the same way as in displayDynamicChart. This method sets
        /// neither ChartStartDate nor ChartEndDate and draws no event marks.
        /// </summary>
        private void displayDistanceToBadChart(bool makePDF)
        {
            int l_numRecords = 0;
            int tempCon = -1;
            string SQL;
            SqlDataReader dr = null;
            DateTime ts;
            DateTime tfrom;
            double h = 30;
            string[] timeStamps = new string[1000000];
            double[] DTBArray = new double[1000000];
            double[] limitArray = new double[1000000];
            double[] TopArray = new double[1000000];
            try
            {
                this.Cursor = Cursors.WaitCursor;

                Chart.setLicenseCode("XXXX-XXXX-XXXX-XXXX-XXXX-XXXX");
                tempCon = owner.myDBManager.GetFreeDBConn("displayDistanceToBadChart", modelname);
                if (tempCon == -1)
                {
                    MessageBox.Show("Unable to get free database connection");
                    return;
                }


                SQL = "Select P1 as 'BADDistance' from ModelAlertPolicy with(nolock) where AlarmTypeKey = 128";
                lblLoadingMsg.Text = "Going to database...";
                Application.DoEvents();
                if (!owner.myDBManager.GetDataReader(SQL, tempCon, ref dr))
                {
                    MessageBox.Show("Unable to Read selected data. See log file for details"); this.Cursor = Cursors.Default;
                }
                // As in displayDynamicChart, only the first policy row is read, and P1 must unbox
                // as a double.
                dr.Read();
                if (dr["BADDistance"] != DBNull.Value)
                {
                    h = (double)dr["BADDistance"];
                }
                // The connection taken for the limit query is released before a new one is
                // acquired below.
                dr.Close();
                owner.myDBManager.FreeDBConn(tempCon);


                SQL = "Select TimeStamp,BM, LH, BADDistance from ModelMulti  with(nolock) ";
                // Same online and history range rules as the dynamic chart, with both ends
                // inclusive.
                if (rbOnLineChart.Checked)
                {
                    ts = owner.myDataRepository.Models[modelindex].LastRecordTimeStamp;
                    tfrom = ts.AddDays(-(double)LastXDays.Value);
                    tfrom = tfrom.AddHours(-(double)LastXHoures.Value);
                    SQL = SQL + " where TimeStamp >='" + tfrom.ToString("yyyy/MM/dd HH:mm:ss", CultureInfo.InvariantCulture) + "'";
                    SQL = SQL + " and TimeStamp <='" + ts.ToString("yyyy/MM/dd HH:mm:ss", CultureInfo.InvariantCulture) + "'";
                 
                }
                else
                {
                    SQL = SQL + " where TimeStamp >='" + dtStartTime.Value.ToString("yyyy/MM/dd HH:mm:ss", CultureInfo.InvariantCulture) + "'";
                    SQL = SQL + " and TimeStamp <='" + dtEnddate.Value.ToString("yyyy/MM/dd HH:mm:ss", CultureInfo.InvariantCulture) + "'";
                }

                // Quotes are doubled in the selected combination, and with nothing selected the
                // filter falls back to '*'.
                if (cmbCombinations.SelectedItem != null)
                {
                    SQL = SQL + " and Combination = '" + cmbCombinations.SelectedItem.ToString().Trim().Replace("'", "''") + "'";
                }
                else
                {
                    SQL = SQL + " and Combination = '*'";
                }

                SQL = SQL + " order by TimeStamp";


                tempCon = owner.myDBManager.GetFreeDBConn("displayDistanceToBadChart", modelname);
                if (tempCon == -1)
                {
                    MessageBox.Show("Unable to get free database connection");
                    return;
                }
                lblLoadingMsg.Text = "Going to database...";
                Application.DoEvents();
                if (!owner.myDBManager.GetDataReader(SQL, tempCon, ref dr))
                {
                    MessageBox.Show("Unable to Read selected data. See log file for details"); this.Cursor = Cursors.Default;
                }
                // stopReport is checked before each row; the rows read so far are kept and
                // plotted.
                while (dr.Read())
                {
                    if (stopReport)
                    {
                        stopReport = false;
                        break;
                    }
                    l_numRecords++;
                    if (timeStamps.Length < l_numRecords)
                    {
                        Array.Resize(ref timeStamps, l_numRecords);
                        Array.Resize(ref DTBArray, l_numRecords);
                        Array.Resize(ref limitArray, l_numRecords);
                        Array.Resize(ref TopArray, l_numRecords);

                    }

                    // Unlike the dynamic chart, these labels keep seconds.
                    timeStamps[l_numRecords - 1] = ((DateTime)dr["TimeStamp"]).ToString("yyyy/MM/dd HH:mm:ss");
                    // A null BADDistance or LH leaves a 0 in that slot.
                    if (dr["BADDistance"] != DBNull.Value)
                    {
                        DTBArray[l_numRecords - 1] = (double)dr["BADDistance"];
                      
                    }
                    limitArray[l_numRecords - 1] = h;
                    if (dr["LH"] != DBNull.Value)
                    {
                        TopArray[l_numRecords - 1] = (double)dr["LH"];
                    }

                    // The label and DoEvents run on every row here, not every thousandth, so long
                    // reads spend time repainting.
                    lblLoadingMsg.Text = "Reading.." + timeStamps[l_numRecords - 1];
                    Application.DoEvents();
                }
                // Arrays are cut to the number of rows actually read.
                Array.Resize(ref timeStamps, l_numRecords);
                Array.Resize(ref DTBArray, l_numRecords);
                Array.Resize(ref limitArray, l_numRecords);
                Array.Resize(ref TopArray, l_numRecords);


                XYChart c = new XYChart(this.Width - 10, 250, 0xeeeeff, 0x000000, 1);
                c.setRoundedFrame();
                c.setPlotArea(130, 40, this.Width - 220, 170, 0xffffff, -1, -1, 0xcccccc, 0xcccccc);
                c.xAxis().setTitle("Dates", "Arial Bold", 10);
                c.xAxis().setLabelStyle("Arial Bold", 10);




                LineLayer L1 = c.addLineLayer();
                LineLayer L2 = c.addLineLayer();
                // All three series share the left y axis, so Severity is scaled together with the
                // time values and the limit.
                LineLayer L3 = c.addLineLayer();

                c.yAxis().setTitle("Time to BAD (Min)").setAlignment(Chart.TopLeft2);
                c.yAxis().setColors(0xcc0000, 0xcc0000, 0xcc0000);


                L1.addDataSet(DTBArray, 0x0000ff, "TimetoBAD");
                L2.addDataSet(limitArray, 0xcc0000, "Limit");
                L3.addDataSet(TopArray, 0x00ff00, "Severity");


                c.xAxis().setLabels(timeStamps);
                // About five labels across the axis, as in the dynamic chart.
                c.xAxis().setLabelStep(timeStamps.Length / 5);
                c.setRoundedFrame();
                theChart.Chart = c;



                lblLoadingMsg.Text = "Charting....";
                Application.DoEvents();

                theChart.ImageMap = c.getHTMLImageMap("clickable", "", "title='Time {xLabel}: Value {value} '");

                // The connection is returned once here after the chart is assigned.
                owner.myDBManager.FreeDBConn(tempCon);
                this.Cursor = Cursors.Default;
                lblLoadingMsg.Text = "Ready.";
                if (makePDF)
                {
                    saveFileDialog1.Filter = "Bitmap Image (.bmp)|*.bmp";
                    if (saveFileDialog1.ShowDialog() == DialogResult.OK)
                    {
                        c.makeChart(saveFileDialog1.FileName);
                    }
                }
            }
            catch (Exception ex)
            {
                this.Cursor = Cursors.Default;
                owner.myDBManager.FreeDBConn(tempCon);
                owner.myLogManager.AddLine2LogFile(ex.Message, this.GetType().Name, MethodBase.GetCurrentMethod().Name, 4, Thread.CurrentThread.Name);
                lblLoadingMsg.Text = "Error.";
            }


        }
        /// <summary>
        /// Histogram of relativeSimilarity over 0 to 1, with 100 inner bins plus bin 0 for values
        /// below the range and bin 101 for values above it. Each bin is shown as its share of all
        /// counted values, or as log(share + 1) when yaslog is set, and the tick values are stored
        /// in HistogramBins. With cbHistogramALData checked, all rows of the selected combination
        /// (or '*') are used. Otherwise the date range applies only in history mode.
        /// </summary>
        private void displayBarDistributionDensityChart(bool makePDF, bool yaslog)
        {
            int l_numRecords = 0;
            int tempCon = -1;
            string SQL;
            SqlDataReader dr = null;

            // arr[0] counts values below minx, arr[101] values above maxx, and arr[1..100] the
            // values in range.
            double[] arr = new double[102];
            double minx = 0;
            double maxx = 1;
            int bin = 0;
            double simil = 0;


            try
            {
                this.Cursor = Cursors.WaitCursor;

                Chart.setLicenseCode("XXXX-XXXX-XXXX-XXXX-XXXX-XXXX");
                tempCon = owner.myDBManager.GetFreeDBConn("displayBarDistributionSimilarityChart", modelname);
                if (tempCon == -1)
                {
                    MessageBox.Show("Unable to get free database connection");
                    return;
                }
                SQL = "Select TimeStamp,relativeSimilarity from ModelMulti with(nolock)";
                // With the box unchecked and history mode off, no where clause is added, so rows
                // of every combination are read.
                if(cbHistogramALData.Checked==false)
                {
                    if (rbHistoryChart.Checked)
                    {

                        SQL = SQL + " where TimeStamp >='" + dtStartTime.Value.ToString("yyyy/MM/dd HH:mm:ss", CultureInfo.InvariantCulture) + "'";
                        SQL = SQL + " and TimeStamp <='" + dtEnddate.Value.ToString("yyyy/MM/dd HH:mm:ss", CultureInfo.InvariantCulture) + "'";
                        SQL = SQL + " and Combination = '" + cmbCombinations.SelectedItem.ToString().Trim().Replace("'", "''") + "'";
                    }
                }
                else
                {
                    if (cmbCombinations.SelectedItem != null)
                    {
                        SQL = SQL + " where Combination = '" + cmbCombinations.SelectedItem.ToString().Trim().Replace("'", "''") + "'";
                    }
                    else
                    {
                        SQL = SQL + " where Combination = '*'";
                    }
                }
                SQL = SQL + " order by TimeStamp";


                lblLoadingMsg.Text = "Going to database...";
                Application.DoEvents();
                // The reader stays open through the whole histogram build and is closed only after
                // the chart is assigned.
                if (!owner.myDBManager.GetDataReader(SQL, tempCon, ref dr))
                {
                    MessageBox.Show("Unable to Read selected data. See log file for details"); this.Cursor = Cursors.Default;
                }
                l_numRecords = 0;
                while (dr.Read())
                {
                    if (stopReport)
                    {
                        stopReport = false;
                        break;
                    }

                    // The query selects relativeSimilarity. SqlDataReader's name lookup falls back
                    // to a case-insensitive match, so this spelling finds it.
                    if (dr["RelativeSimilarity"] != DBNull.Value)
                    {
                        simil = (double)dr["RelativeSimilarity"];
                        if (simil > maxx) arr[101]++;
                        if (simil < minx) arr[0]++;
                        if (simil >= minx && simil <= maxx)
                        {
                            // The bin is round(100 × the value's fraction of the range). For
                            // example, 0.237 gives round(23.7) = 24. A value under 0.005 rounds to
                            // 0, falls outside 1..100, and is dropped from every bin and from the
                            // count. Math.Round rounds halves to even, so 0.125 gives 12.
                            bin = (int)Math.Round(100 * ((simil - minx) / (maxx - minx)));
                            if (bin >= 1 && bin <= 100)
                            {
                                arr[bin]++;
                                // The outlier bins 0 and 101 are added to this count after the
                                // read, so the shares of all bins add up to 1.
                                l_numRecords++;
                            }
                        }
                    }

                }
                // For example, 900 in-range values plus 60 below and 40 above give 1000, so a bin
                // holding 90 becomes 0.09.
                l_numRecords += (int)(arr[0] + arr[101]);
                for (int i = 0; i < 102; i++)
                {
                    // With no value counted at all, every bin stays 0.
                    if (l_numRecords > 0) arr[i] = arr[i] / l_numRecords;
                    // With yaslog, each non-zero share p becomes ln(p + 1); for example, 0.09
                    // becomes about 0.086. Since p is at most 1, the result never exceeds ln 2.
                    if ((yaslog) && (arr[i] > 0)) arr[i] = Math.Log(arr[i] + 1);
                }
                // Only five labels are filled: bins 1, 26, 53, 79 and 100 get the minimum,
                // quarter, half, three-quarter and maximum. For the range 0 to 1 they read 00.00,
                // 00.25, 00.50, 00.75 and 01.00.
                string[] l = new string[102];
                for (int i = 0; i < 102; i++)
                {
                    l[i] = "";
                }
                l[1] = minx.ToString("00.00");
                l[100] = maxx.ToString("00.00");
                l[53] = (minx + (maxx - minx) / 2).ToString("00.00");
                l[26] = (minx + (maxx - minx) / 4).ToString("00.00");
                l[79] = (minx + ((maxx - minx) * 3 / 4)).ToString("00.00");

                for (int i = 0; i < l.Length; i++)
                {
                    // HistogramBins gets the numeric value for each labelled index, parsed back
                    // from the label text. Both formatting and parsing use the current culture, so
                    // they agree. Only those five indexes are written.
                    if (!l[i].Equals("")) HistogramBins[i] = double.Parse(l[i]);
                }

                // The histogram uses a fixed 600 by 580 image, not the control's width.
                XYChart c = new XYChart(600, 580);
                c.setPlotArea(45, 30, 540, 500);
                c.yAxis().setTitle("%", "Arial Bold Italic", 8);
                c.xAxis().setTitle("Value", "Arial Bold Italic", 8);
                c.addBarLayer(arr, 0x00ff00);
                c.xAxis().setLabels(l);

                theChart.Chart = c;
                theChart.ImageMap = c.getHTMLImageMap("clickable", "", "title='{xLabel}:{value}'");
                dr.Close();
                owner.myDBManager.FreeDBConn(tempCon);
                lblLoadingMsg.Text = "Ready.";
                this.Cursor = Cursors.Default;
                if (makePDF)
                {
                    saveFileDialog1.Filter = "Bitmap Image (.bmp)|*.bmp";
                    if (saveFileDialog1.ShowDialog() == DialogResult.OK)
                    {
                        c.makeChart(saveFileDialog1.FileName);
                    }
                }
            }
            catch (Exception ex)
            {
                // The catch path matches the line charts: reset cursor, free connection, log, and
                // show "Error.".
                this.Cursor = Cursors.Default;
                owner.myDBManager.FreeDBConn(tempCon);
                owner.myLogManager.AddLine2LogFile(ex.Message, this.GetType().Name, MethodBase.GetCurrentMethod().Name, 4, Thread.CurrentThread.Name);
                lblLoadingMsg.Text = "Error.";
            }


        }
        

        /// <summary>
        /// Same histogram as displayBarDistributionDensityChart, over the Topology column and the
        /// range 0 to 1. Here, history mode with no combination selected also falls back to '*'.
        /// </summary>
        private void displayBarDistributionTopologyChart(bool makePDF, bool yaslog)
        {
            int l_numRecords = 0;
            int tempCon = -1;
            string SQL;
            SqlDataReader dr = null;

            double[] arr = new double[102];
            double minx = 0;
            double maxx = 1;
            int bin = 0;
            double topology = 0;


            try
            {
                this.Cursor = Cursors.WaitCursor;

                Chart.setLicenseCode("XXXX-XXXX-XXXX-XXXX-XXXX-XXXX");
                tempCon = owner.myDBManager.GetFreeDBConn("displayBarDistributionTopologyChart", modelname);
                if (tempCon == -1)
                {
                    MessageBox.Show("Unable to get free database connection");
                    return;
                }
                SQL = "Select TimeStamp,Topology from ModelMulti with(nolock)";
                // As in the density chart, no filter at all is added when the box is unchecked and
                // history mode is off.
                if (cbHistogramALData.Checked == false)
                {
                    if (rbHistoryChart.Checked)
                    {

                        SQL = SQL + " where TimeStamp >='" + dtStartTime.Value.ToString("yyyy/MM/dd HH:mm:ss", CultureInfo.InvariantCulture) + "'";
                        SQL = SQL + " and TimeStamp <='" + dtEnddate.Value.ToString("yyyy/MM/dd HH:mm:ss", CultureInfo.InvariantCulture) + "'";
                        if (cmbCombinations.SelectedItem != null)
                        {
                            SQL = SQL + " and Combination = '" + cmbCombinations.SelectedItem.ToString().Trim().Replace("'", "''") + "'";
                        }
                        else
                        {
                            SQL = SQL + " and Combination = '*'";
                        }
                    }
                }
                else
                {
                    if (cmbCombinations.SelectedItem != null)
                    {
                        SQL = SQL + " where Combination = '" + cmbCombinations.SelectedItem.ToString().Trim().Replace("'", "''") + "'";
                    }
                    else
                    {
                        SQL = SQL + " where Combination = '*'";
                    }
                }
                SQL = SQL + " order by TimeStamp ";

                lblLoadingMsg.Text = "Going to database...";
                Application.DoEvents();
                if (!owner.myDBManager.GetDataReader(SQL, tempCon, ref dr))
                {
                    MessageBox.Show("Unable to Read selected data. See log file for details"); this.Cursor = Cursors.Default;
                }
                l_numRecords = 0;
                while (dr.Read())
                {
                    if (stopReport)
                    {
                        stopReport = false;
                        break;
                    }


                    // A null Topology is skipped and counts toward no bin.
                    if (dr["Topology"] != DBNull.Value)
                    {
                        topology = (double)dr["Topology"];
                        if (topology > maxx) arr[101]++;
                        if (topology < minx) arr[0]++;
                        if (topology >= minx && topology <= maxx)
                        {
                            // For example, a topology of 0.5 gives round(50) = 50, and 1.0 gives
                            // 100, the last inner bin.
                            bin = (int)Math.Round(100 * ((topology - minx) / (maxx - minx)));
                            if (bin >= 1 && bin <= 100)
                            {
                                arr[bin]++;
                                l_numRecords++;
                            }
                        }
                    }
                }
                // The outlier bins 0 and 101 are added so the shares of all bins sum to 1.
                l_numRecords += (int)(arr[0] + arr[101]);
                for (int i = 0; i < 102; i++)
                {
                    if (l_numRecords > 0) arr[i] = arr[i] / l_numRecords;
                    // The log scaling works as in the density chart: ln(share + 1) for non-zero
                    // shares only.
                    if ((yaslog) && (arr[i] > 0)) arr[i] = Math.Log(arr[i] + 1);
                }
                string[] l = new string[102];
                for (int i = 0; i < 102; i++)
                {
                    l[i] = "";
                }
                // The tick labels come out as 00.00, 00.25, 00.50, 00.75 and 01.00 for this range.
                l[1] = minx.ToString("00.00");
                l[100] = maxx.ToString("00.00");
                l[53] = (minx + (maxx - minx) / 2).ToString("00.00");
                l[26] = (minx + (maxx - minx) / 4).ToString("00.00");
                l[79] = (minx + ((maxx - minx) * 3 / 4)).ToString("00.00");

                for (int i = 0; i < l.Length; i++)
                {
                    if (!l[i].Equals("")) HistogramBins[i] = double.Parse(l[i]);
                }

                XYChart c = new XYChart(600, 580);
                c.setPlotArea(45, 30, 540, 500);
                c.yAxis().setTitle("%", "Arial Bold Italic", 8);
                c.xAxis().setTitle("Value", "Arial Bold Italic", 8);
                c.addBarLayer(arr, 0x00ff00);
                c.xAxis().setLabels(l);

                theChart.Chart = c;
                theChart.ImageMap = c.getHTMLImageMap("clickable", "", "title='{xLabel}: {value}'");
                dr.Close();
                owner.myDBManager.FreeDBConn(tempCon);
                lblLoadingMsg.Text = "Ready.";
                this.Cursor = Cursors.Default;
                if (makePDF)
                {
                    saveFileDialog1.Filter = "Bitmap Image (.bmp)|*.bmp";
                    if (saveFileDialog1.ShowDialog() == DialogResult.OK)
                    {
                        c.makeChart(saveFileDialog1.FileName);
                    }
                }
            }
            catch (Exception ex)
            {
                this.Cursor = Cursors.Default;
                owner.myDBManager.FreeDBConn(tempCon);
                owner.myLogManager.AddLine2LogFile(ex.Message, this.GetType().Name, MethodBase.GetCurrentMethod().Name, 4, Thread.CurrentThread.Name);
                lblLoadingMsg.Text = "Error.";
            }


        }
        /// <summary>
        /// Histogram of the Distance column over 0 to 10, so each inner bin is 0.1 wide. Both
        /// branches filter on the selected combination. Outside history mode, no date limit is
        /// applied, and cbHistogramALData is not consulted.
        /// </summary>
        private void displayBarDistributionDistanceChart(bool makePDF, bool yaslog)
        {
            int l_numRecords = 0;
            int tempCon = -1;
            string SQL;
            SqlDataReader dr = null;

            double[] arr = new double[102];
            double minx = 0;
            double maxx = 10;
            int bin = 0;
            double distance = 0;


            try
            {
                this.Cursor = Cursors.WaitCursor;

                Chart.setLicenseCode("XXXX-XXXX-XXXX-XXXX-XXXX-XXXX");
                tempCon = owner.myDBManager.GetFreeDBConn("displayBarDistributionDistanceChart", modelname);
                if (tempCon == -1)
                {
                    MessageBox.Show("Unable to get free database connection");
                    return;
                }
                SQL = "Select TimeStamp,Distance from ModelMulti with(nolock) ";
                // History mode adds the picker range. Otherwise all dates of the selected
                // combination are read.
                if (rbHistoryChart.Checked)
                {

                    SQL = SQL + " where TimeStamp >='" + dtStartTime.Value.ToString("yyyy/MM/dd HH:mm:ss", CultureInfo.InvariantCulture) + "'";
                    SQL = SQL + " and TimeStamp <='" + dtEnddate.Value.ToString("yyyy/MM/dd HH:mm:ss", CultureInfo.InvariantCulture) + "'";
                    SQL = SQL + " and Combination = '" + cmbCombinations.SelectedItem.ToString().Trim().Replace("'", "''") + "'";
                }
                else
                {
                    SQL = SQL + " where Combination = '" + cmbCombinations.SelectedItem.ToString().Trim().Replace("'", "''") + "'";
                }
                SQL = SQL + " order by TimeStamp";

                lblLoadingMsg.Text = "Going to database...";
                Application.DoEvents();
                if (!owner.myDBManager.GetDataReader(SQL, tempCon, ref dr))
                {
                    MessageBox.Show("Unable to Read selected data. See log file for details"); this.Cursor = Cursors.Default;
                }
                l_numRecords = 0;
                while (dr.Read())
                {
                    if (stopReport)
                    {
                        stopReport = false;
                        break;
                    }

                    // A null Distance is skipped and counts toward no bin.
                    if (dr["Distance"] != DBNull.Value)
                    {
                        distance = (double)dr["Distance"];
                        if (distance > maxx) arr[101]++;
                        if (distance < minx) arr[0]++;
                        if (distance >= minx && distance <= maxx)
                        {
                            // For example, a distance of 4.37 gives round(100 × 0.437) =
                            // round(43.7) = 44, and 10.0 gives 100. A value below 0.05 rounds to
                            // bin 0 and is dropped from the count.
                            bin = (int)Math.Round(100 * ((distance - minx) / (maxx - minx)));
                            if (bin >= 1 && bin <= 100)
                            {
                                arr[bin]++;
                                l_numRecords++;
                            }
                        }
                    }

                }
                // Values above 10 and below 0 are added to the total, so out-of-range values
                // dilute the inner shares.
                l_numRecords += (int)(arr[0] + arr[101]);
                for (int i = 0; i < 102; i++)
                {
                    if (l_numRecords > 0) arr[i] = arr[i] / l_numRecords;
                    // The log scaling works as in the other histograms.
                    if ((yaslog) && (arr[i] > 0)) arr[i] = Math.Log(arr[i] + 1);
                }
                string[] l = new string[102];
                for (int i = 0; i < 102; i++)
                {
                    l[i] = "";
                }
                // With maxx 10, the five labels read 00.00, 02.50, 05.00, 07.50 and 10.00, and
                // HistogramBins receives those numbers.
                l[1] = minx.ToString("00.00");
                l[100] = maxx.ToString("00.00");
                l[53] = (minx + (maxx - minx) / 2).ToString("00.00");
                l[26] = (minx + (maxx - minx) / 4).ToString("00.00");
                l[79] = (minx + ((maxx - minx) * 3 / 4)).ToString("00.00");

                for (int i = 0; i < l.Length; i++)
                {
                    if (!l[i].Equals("")) HistogramBins[i] = double.Parse(l[i]);
                }

                XYChart c = new XYChart(600, 580);
                c.setPlotArea(45, 30, 540, 500);
                c.yAxis().setTitle("%", "Arial Bold Italic", 8);
                c.xAxis().setTitle("Value", "Arial Bold Italic", 8);
                c.addBarLayer(arr, 0x00ff00);
                c.xAxis().setLabels(l);

                theChart.Chart = c;
                theChart.ImageMap = c.getHTMLImageMap("clickable", "", "title='{xLabel}: {value}'");
                // The reader is closed and the connection returned only after the chart is in
                // place.
                dr.Close();
                owner.myDBManager.FreeDBConn(tempCon);
                lblLoadingMsg.Text = "Ready.";
                this.Cursor = Cursors.Default;
                if (makePDF)
                {
                    saveFileDialog1.Filter = "Bitmap Image (.bmp)|*.bmp";
                    if (saveFileDialog1.ShowDialog() == DialogResult.OK)
                    {
                        c.makeChart(saveFileDialog1.FileName);
                    }
                }
            }
            catch (Exception ex)
            {
                this.Cursor = Cursors.Default;
                owner.myDBManager.FreeDBConn(tempCon);
                owner.myLogManager.AddLine2LogFile(ex.Message, this.GetType().Name, MethodBase.GetCurrentMethod().Name, 4, Thread.CurrentThread.Name);
                lblLoadingMsg.Text = "Error.";
            }


        }
    }
}
