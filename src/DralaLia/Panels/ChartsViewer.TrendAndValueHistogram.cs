/*
 * Reads time-stamped rows from the model data table and draws them with ChartDirector in one of
 * two ways: a multi-axis trend of up to four checked variables, or a percentage histogram of one
 * variable. Both drawing methods pick the time window the same way and borrow a pooled database
 * connection by index. Each streams rows through a data reader, hands the finished chart and its
 * tooltip image map to the viewer control, and returns the connection after drawing or in its
 * catch block. The trend path can pad long time gaps with blank points, thin dense series through
 * mustDisplay and the sampling setting, and overlay event, sample-count and rule-zone marks.
 * Progress and outcome go to the loading label, and the stop flag, when set, ends reading early
 * and is cleared.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using ChartDirector;
using DetectorThinClient;
using System.Data.SqlClient;
using System.Threading;
using System.Globalization;

namespace DralaLia.Panels
{
    public partial class ChartsViewer : UserControl
    {
        /// <summary>
        /// Builds the trend chart for up to four checked variables and, when makePDF is true, also
        /// offers to save the chart image as a bitmap. The first series uses the left axis, the
        /// second the right axis, the third an extra left axis and the fourth an extra right axis.
        /// Each axis is scaled automatically or to the user's low and high text values.
        /// </summary>
        void displayRawDataCharts(bool makePDF)
        {
            Cursor.Current = Cursors.WaitCursor;
            string Fields = "";
            int NumFields = 0;

            int j = 0;
            int i = -1;
            string QueryString;
            SqlDataReader myReader = null;


            DateTime TSPlastdate = new DateTime();
            DateTime TSPfirstdate = new DateTime();
            // The row buffers start with room for a million entries. The read loop trims or grows
            // them to the entry count j, and the Sub arrays later receive the thinned copy used
            // when sampling is on.
            string[] myTimeStamps = new string[1000000];
            double[] myVar1Values = new double[1000000];
            double[] myVar2Values = new double[1000000];
            double[] myVar3Values = new double[1000000];
            double[] myVar4Values = new double[1000000];

            double[] myVar1LLValues = new double[1000000];
            double[] myVar1ULValues = new double[1000000];

            string[] myTimeStampsSub = new string[1000000];
            double[] myVar1ValuesSub = new double[1000000];
            double[] myVar2ValuesSub = new double[1000000];
            double[] myVar3ValuesSub = new double[1000000];
            double[] myVar4ValuesSub = new double[1000000];
            double[] myVar1LLValuesSub = new double[1000000];
            double[] myVar1ULValuesSub = new double[1000000];



            // This is how many points the thinning pass may pass over between two kept points when
            // no value changes enough: 0, 10 or 60, set from the chart's date span.
            int howmanytoskip = 0;

            string[] FieldNames = new string[4];
            double[] FieldUserLows = new double[4];
            double[] FieldUserHighs = new double[4];
            double[] FieldValidLows = new double[4];
            double[] FieldValidHighs = new double[4];

            double myLowUserLimit = 0;
            double myHighUserLimit = 0;

            Color mycolor;

            TimeSpan TSP = TimeSpan.Zero;
            DateTime lastd = new DateTime();
            TimeSpan TSP2 = new TimeSpan();
            // averagemin is the running mean of the minutes between real rows and is used to spot
            // gaps. intrvl counts the blank points inserted for gaps. misseddata counts rows
            // processed an hour or more after their time stamp.
            double averagemin = 0;
            double totalmin = 0;
            int misseddata = 0;
            int intrvl = 0;
            int modulo = 0;
            int intrvl2 = 0;
            int increment = 0;
            bool show;

            double perc = 0.0;
            string temp = "";

            double temp2 = 0.0;


            try
            {
                this.Cursor = Cursors.WaitCursor;
                Application.DoEvents();
       
                ChartDirector.Chart.setLicenseCode("YOUR-CHARTDIRECTOR-LICENSE-CODE");

                // Only the first four checked items are taken, in list order. Fields joins them
                // with commas, and FieldNames keeps them in slots 0 to 3.
                for (int i1 = 0; i1 < clbVars.Items.Count; i1++)
                {
                    if (clbVars.GetItemCheckState(i1) == CheckState.Checked && NumFields < 4)
                    {
                        if (!Fields.Equals(""))
                        {
                            Fields += (",");
                        }
                        Fields += clbVars.Items[i1];
                        FieldNames[NumFields] = clbVars.Items[i1].ToString();
                        NumFields++;
                    }
                   
                }

                // With nothing checked, the first list item is checked for the next run.
                // FieldNames stays empty for this run, so NumFields is 0 and no series values are
                // read.
                if (FieldNames[0] == null)
                {
                    clbVars.SetItemChecked(0, true);
                }

                // Copies each selected variable's user and valid limits from the current model,
                // matching on trimmed names. A name with no match keeps limits of 0. The valid
                // limits filter values only when cbShowValidOnly is checked.
                for (int l = 0; l < 4; l++)
                {
                    if (FieldNames[l] != null)
                    {
                        for (int k = 0; k < owner.myDataRepository.Models[modelindex].Variables.Length; k++)
                        {
                            if (owner.myDataRepository.Models[modelindex].Variables[k].Name != null)
                                if (FieldNames[l] != null)
                                    if (FieldNames[l].ToString().Trim().Equals(owner.myDataRepository.Models[modelindex].Variables[k].Name.Trim().ToString()))
                                    {
                                        FieldUserLows[l] = owner.myDataRepository.Models[modelindex].Variables[k].UserLow;
                                        FieldUserHighs[l] = owner.myDataRepository.Models[modelindex].Variables[k].UserHigh;
                                        FieldValidLows[l] = owner.myDataRepository.Models[modelindex].Variables[k].ValidLow;
                                        FieldValidHighs[l] = owner.myDataRepository.Models[modelindex].Variables[k].ValidHigh;
                                    }
                        }
                    }
                }



                // Every column is selected, because each row's values are looked up by field name.
                // With cbHistogramALData checked, the query covers the whole table. Otherwise the
                // window runs back from the model's last record time by LastXDays days and
                // LastXHoures hours, or spans the two date pickers. Either way the times are
                // written with the invariant culture. For example, 2 days and 6 hours before a
                // last record at 18:00 starts the window at 12:00 two days earlier.
                QueryString = "Select * from ModelData with(nolock)";

                if (!cbHistogramALData.Checked)
                {
                    if (rbOnLineChart.Checked)
                    {
                        TSPlastdate = owner.myDataRepository.Models[modelindex].LastRecordTimeStamp;
                        TSPfirstdate = TSPlastdate.AddDays(-(double)LastXDays.Value);
                        TSPfirstdate = TSPfirstdate.AddHours(-(double)LastXHoures.Value);
                        QueryString = QueryString + " where TimeStamp >='" + TSPfirstdate.ToString("yyyy/MM/dd HH:mm:ss", CultureInfo.InvariantCulture) + "'";
                        QueryString = QueryString + " and TimeStamp <='" + TSPlastdate.ToString("yyyy/MM/dd HH:mm:ss", CultureInfo.InvariantCulture) + "'";
                    }
                    else
                    {
                        QueryString = QueryString + " where TimeStamp >='" + dtStartTime.Value.ToString("yyyy/MM/dd HH:mm:ss", CultureInfo.InvariantCulture) + "'";
                        QueryString = QueryString + " and TimeStamp <='" + dtEnddate.Value.ToString("yyyy/MM/dd HH:mm:ss", CultureInfo.InvariantCulture) + "'";
                    }
                }

                QueryString += " order by TimeStamp";


                // The skip count follows the span between ChartStartDate and ChartEndDate, not the
                // query window. Up to 7 days keeps every point, over 7 and up to 14 days allows 10
                // skipped points, and over 14 days allows 60.
                if (cbSampleData.Checked)
                {
                    TSP = ChartEndDate - ChartStartDate;
                    if (TSP.TotalDays <= 7)
                    {
                        howmanytoskip = 0;
                    }
                    if ((TSP.TotalDays > 7) && TSP.TotalDays <= 14)
                    {
                        howmanytoskip = 10;
                    }
                    if (TSP.TotalDays > 14)
                    {
                        howmanytoskip = 60;
                    }
                }
                else
                { howmanytoskip = 0; }
              

                // The returned index names the pooled connection and is handed back to FreeDBConn
                // at the end. A value of -1 means no connection was free, and the method ends
                // without drawing.
                i = owner.myDBManager.GetFreeDBConn("displayRawDataCharts", modelname);

                if (i == -1)
                {
                    MessageBox.Show("Unable to get free database connection");
                    return;
                }

                lblLoadingMsg.Text = "Going to database...";
                Application.DoEvents();
                if (owner.myDBManager.GetDataReader(QueryString, i, ref myReader) == false)
                {
                    MessageBox.Show("Unable to Read selected data. See log file for details");
                    this.Cursor = Cursors.Default;
                }


                // j counts the entries written so far, so the current row lands at index j - 1.
                // Blank padding entries raise j too.
                while (myReader.Read())
                {
                    if (stopReport)
                    {
                        stopReport = false;
                        break;
                    }

                    j++;

                    // Gap checks start at the third row, so the average starts from the gap
                    // between rows two and three. TSP2 measures how long after its time stamp a
                    // row was processed; an hour or more counts the row as delayed.
                    if (j >= 3)
                    {
                        if (myReader["TimeStamp"] != System.DBNull.Value)
                            TSP = (DateTime)myReader["TimeStamp"] - lastd;
                        if (myReader["LastProcessTime"] != System.DBNull.Value)
                        {
                            TSP2 = (DateTime)myReader["LastProcessTime"] - (DateTime)myReader["TimeStamp"];
                            if (TSP2.TotalMinutes >= 60)
                            {
                                misseddata++;
                            }
                        }
                        // A gap over ten times the running average inserts 50 blank points before
                        // the current row, each with an empty label and Chart.NoValue values. For
                        // example, 55 minutes against an average of 5 qualifies. The line then
                        // shows a break, which setGapColor later draws dashed. Each Resize here
                        // sets the arrays to exactly j entries, which also trims the initial
                        // buffers, and later rows grow them through the length check below.
                        if ((TSP.TotalMinutes > 10 * averagemin) && (averagemin > 0))
                        {
                            for (int k1 = 0; k1 < 50; k1++)
                            {
                                Array.Resize(ref myTimeStamps, j);
                                Array.Resize(ref myVar1Values, j);
                                Array.Resize(ref myVar2Values, j);
                                Array.Resize(ref myVar3Values, j);
                                Array.Resize(ref myVar4Values, j);

                                Array.Resize(ref myVar1LLValues, j);
                                Array.Resize(ref myVar1ULValues, j);

                                myTimeStamps[j - 1] = "";
                                myVar1Values[j - 1] = Chart.NoValue;
                                myVar2Values[j - 1] = Chart.NoValue;
                                myVar3Values[j - 1] = Chart.NoValue;
                                myVar4Values[j - 1] = Chart.NoValue;

                                myVar1LLValues[j - 1] = Chart.NoValue;
                                myVar1ULValues[j - 1] = Chart.NoValue;

                                j++;
                                intrvl++;
                            }

                        }
                        // The divisor j - 2 - intrvl is the number of real gaps measured, since
                        // padding raises j and intrvl together. For example, at the fifth row with
                        // no padding, 3 gaps have been added to totalmin. The long gap that
                        // triggered padding is included in the total.
                        totalmin = totalmin + TSP.TotalMinutes;
                        averagemin = totalmin / (j - 2 - intrvl);
                    }
                    // This check is needed once the arrays have been cut to exact size by padding,
                    // or once a million entries are exceeded. It adds the one slot that index j -
                    // 1 needs.
                    if (myTimeStamps.Length < j)
                    {
                        Array.Resize(ref myTimeStamps, j);
                        Array.Resize(ref myVar1Values, j);
                        Array.Resize(ref myVar2Values, j);
                        Array.Resize(ref myVar3Values, j);
                        Array.Resize(ref myVar4Values, j);

                        Array.Resize(ref myVar1LLValues, j);
                        Array.Resize(ref myVar1ULValues, j);
                    }


                    lastd = (DateTime)myReader["TimeStamp"];
                    // Labels keep minute precision. The event and rule-zone lookups later match
                    // them as exact strings, and their first ten characters give the day used for
                    // sample-count marks.
                    myTimeStamps[j - 1] = ((DateTime)myReader["TimeStamp"]).ToString("yyyy/MM/dd HH:mm");

                    if (NumFields >= 1)
                    {
                        // The statistical band repeats the same two values, varLowStatLimit and
                        // varHighStatLimit, on every row. It is drawn only when cbShowAvgLimit5s
                        // is checked.
                        myVar1LLValues[j - 1] = varLowStatLimit;
                        myVar1ULValues[j - 1] = varHighStatLimit;


                        // Without the valid-only filter, a null writes nothing and the fresh slot
                        // stays 0. With the filter, values outside the variable's valid low and
                        // high become NaN, and for the first field nulls do too.
                        if (cbShowValidOnly.CheckState == CheckState.Unchecked)
                        {
                            if (myReader[FieldNames[0]] != DBNull.Value)
                                myVar1Values[j - 1] = (double)myReader[FieldNames[0]];
                        }
                        else 
                        {
                            if (myReader[FieldNames[0]] != DBNull.Value && (double)myReader[FieldNames[0]] <= FieldValidHighs[0] && (double)myReader[FieldNames[0]] >= FieldValidLows[0])
                                myVar1Values[j - 1] = (double)myReader[FieldNames[0]];
                            else
                                myVar1Values[j - 1] = Double.NaN;
                        }
   
                    }
                    if (NumFields >= 2)
                    {
                        if (cbShowValidOnly.CheckState == CheckState.Unchecked)
                        {
                            if (myReader[FieldNames[1]] != DBNull.Value)
                                myVar2Values[j - 1] = (double)myReader[FieldNames[1]];
                        }
                        else 
                        {
                            if ((double)myReader[FieldNames[1]] <= FieldValidHighs[1] && (double)myReader[FieldNames[1]] >= FieldValidLows[1])
                                myVar2Values[j - 1] = (double)myReader[FieldNames[1]];
                            else
                                myVar2Values[j - 1] = Double.NaN;
                        }
                    }
                    if (NumFields >= 3)
                    {
                        if (cbShowValidOnly.CheckState == CheckState.Unchecked)
                        { 
                            if (myReader[FieldNames[2]] != DBNull.Value)
                                myVar3Values[j - 1] = Convert.ToDouble(myReader[FieldNames[2]].ToString());
                        }
                        else 
                        {
                            if ((double)myReader[FieldNames[2]] <= FieldValidHighs[2] && (double)myReader[FieldNames[2]] >= FieldValidLows[2])
                                myVar3Values[j - 1] = (double)myReader[FieldNames[2]];
                            else
                                myVar3Values[j - 1] = Double.NaN;
                        }
                    }
                    if (NumFields >= 4)
                    {
                        if (cbShowValidOnly.CheckState == CheckState.Unchecked)
                        {
                            if (myReader[FieldNames[3]] != DBNull.Value)
                                myVar4Values[j - 1] = (double)myReader[FieldNames[3]];
                        }
                        else 
                        {
                            if ((double)myReader[FieldNames[3]] <= FieldValidHighs[3] && (double)myReader[FieldNames[3]] >= FieldValidLows[3])
                                myVar4Values[j - 1] = (double)myReader[FieldNames[3]];
                            else
                                myVar4Values[j - 1] = Double.NaN;
                        }
                    }

                    // DivRem gives the remainder of j by 1000. So the progress label and the
                    // message pump run once per thousand entries, keeping the window responsive
                    // without repainting for every row.
                    Math.DivRem(j, 1000, out modulo);
                    if (modulo == 0)
                    {
                        lblLoadingMsg.Text = "Reading.." + myTimeStamps[j - 1];
                        Application.DoEvents();

                    }

                }//while

                // Trims every full-resolution series to the final count, so a query with no rows
                // gives zero-length arrays. The thinned upper and lower band arrays are cut to j
                // here and then to the kept count below.
                Array.Resize(ref myTimeStamps, j);
                Array.Resize(ref myVar1Values, j);
                Array.Resize(ref myVar2Values, j);
                Array.Resize(ref myVar3Values, j);
                Array.Resize(ref myVar4Values, j);
                Array.Resize(ref myVar1LLValues, j);
                Array.Resize(ref myVar1ULValues, j);



                Array.Resize(ref myVar1ULValuesSub, j);
                Array.Resize(ref myVar1LLValuesSub, j);


                // A point is kept when any of the four series moved by mustDisplay's rule, or when
                // more than howmanytoskip points have passed since the last kept one. increment is
                // reset to 0 and then raised, so with a skip of 10 an unchanging series keeps
                // every 11th point, and with 0 it keeps all. The first point is always kept.
                // Unused series hold zeros, whose 0/0 ratio is NaN and never forces a keep.
                increment = 0;
                for (int k = 0; k < myTimeStamps.Length; k++)
                {
                    if (mustDisplay(k, myVar1Values) || mustDisplay(k, myVar2Values) || mustDisplay(k, myVar3Values) || mustDisplay(k, myVar4Values))
                        show = true;
                    else
                        show = false;

                    if (increment > howmanytoskip | show == true)
                    {
                        // intrvl2 counts the kept points and is the write index into the Sub
                        // arrays, which are then cut to that length.
                        myTimeStampsSub[intrvl2] = myTimeStamps[k];
                        myVar1ValuesSub[intrvl2] = myVar1Values[k];
                        myVar2ValuesSub[intrvl2] = myVar2Values[k];
                        myVar3ValuesSub[intrvl2] = myVar3Values[k];
                        myVar4ValuesSub[intrvl2] = myVar4Values[k];

                        myVar1ULValuesSub[intrvl2] = myVar1ULValues[k];
                        myVar1LLValuesSub[intrvl2] = myVar1LLValues[k];

                        intrvl2++;
                        increment = 0;
                    }

                    increment++;
                }

                Array.Resize(ref myTimeStampsSub, intrvl2);
                Array.Resize(ref myVar1ValuesSub, intrvl2);
                Array.Resize(ref myVar2ValuesSub, intrvl2);
                Array.Resize(ref myVar3ValuesSub, intrvl2);
                Array.Resize(ref myVar4ValuesSub, intrvl2);
                Array.Resize(ref myVar1ULValuesSub, intrvl2);
                Array.Resize(ref myVar1LLValuesSub, intrvl2);



                // The chart width follows the control width. The plot area leaves 100 pixels on
                // the left and 110 on the right for the axes.
                c = new XYChart(this.Width - 10, 250, 0xeeeeff, 0, 1);

                c.setRoundedFrame();
                c.setPlotArea(100, 40, this.Width - 220, 170, 0xffffff, -1, -1, 0xCCCCCC, 0xCCCCCC);

                c.xAxis().setTitle("Dates", "Arial Bold", 10);
                c.xAxis().setLabelStyle("Arial Bold", 10);

                // A fixed scale needs both boxes to parse and the high value to exceed the low.
                // Low 10 with high 5, or an unparsable box, falls back to auto scale. The same
                // rule is repeated for the other three axes.
                if (cbAutoScale1.Checked)
                {
                    c.yAxis().setAutoScale();
                }
                else
                {
                    if(Double.TryParse(txtLow1.Text, out myLowUserLimit))
                     if(Double.TryParse(txtHigh1.Text, out myHighUserLimit))
                         if(myHighUserLimit > myLowUserLimit)
                         c.yAxis().setLinearScale(myLowUserLimit, myHighUserLimit);
                         else
                             c.yAxis().setAutoScale();
                    else
                         c.yAxis().setAutoScale();
                    else
                        c.yAxis().setAutoScale();
                }

                mycolor = btnColorVar1.BackColor;
                // The button's back color is turned into text by HexConverter and read as base 16.
                // The resulting integer colors both the series and its axis.
                int color1 = Convert.ToInt32(HexConverter(mycolor), 16);
                LineLayer layer = c.addLineLayer();

                c.yAxis().setTitle(FieldNames[0]).setAlignment(10);

                c.yAxis().setColors(color1, color1, color1);
                // The series and the x-axis labels must come from the same array family, thinned
                // or full, so that point indices line up.
                if (cbSampleData.Checked)
                {
                    layer.addDataSet(myVar1ValuesSub, color1, FieldNames[0]);

                }

                else
                {
                    layer.addDataSet(myVar1Values, color1, FieldNames[0]);
                }
                //for the gaps
                layer.setGapColor(c.dashLineColor(0xC3C3C3));

                // The upper and lower band series use the thinned arrays when sampling is on.
                if (cbShowAvgLimit5s.Checked)
                {
                    // Both band lines use color 0, and only the upper one carries the legend name.
                    layer.addDataSet(cbSampleData.Checked ? myVar1ULValuesSub : myVar1ULValues, 0, "Statistical Zone");
                    layer.addDataSet(cbSampleData.Checked ? myVar1LLValuesSub : myVar1LLValues, 0);

                }
                c.yAxis().setTickDensity(10);

                if (NumFields >= 2)
                {
                    if (cbAutoScale2.Checked)
                    {
                        c.yAxis2().setAutoScale();
                    }
                    
                    else
                    {
                        if (Double.TryParse(txtLow2.Text, out myLowUserLimit))
                            if (Double.TryParse(txtHigh2.Text, out myHighUserLimit))
                                if (myHighUserLimit > myLowUserLimit)
                                    c.yAxis2().setLinearScale(myLowUserLimit, myHighUserLimit);
                                else
                                    c.yAxis2().setAutoScale();
                            else
                                c.yAxis2().setAutoScale();
                        else
                            c.yAxis2().setAutoScale();
                    }
                        
                    mycolor = btnColorVar2.BackColor;
                    int color2 = Convert.ToInt32(HexConverter(mycolor), 16);
                    LineLayer layer2 = c.addLineLayer2();
                    c.yAxis2().setTitle(FieldNames[1]).setAlignment(11);
                    c.yAxis2().setColors(color2, color2, color2);
                    layer2.setGapColor(c.dashLineColor(0xC3C3C3));

                    if (cbSampleData.Checked)
                    {
                        layer2.addDataSet(myVar2ValuesSub, color2, FieldNames[1]);
                    }
                    else
                    {
                        layer2.addDataSet(myVar2Values, color2, FieldNames[1]);

                    }
                    // This binds the second layer to the right axis; otherwise its values would be
                    // scaled against the first axis.
                    layer2.setUseYAxis2();
                    c.yAxis2().setTickDensity(10);
                }
                if (NumFields >= 3)
                {
                    // Extra axes sit 50 pixels outside the plot area, the third on the left and
                    // the fourth on the right. Each layer is bound to its own axis by setUseYAxis.
                    Axis axis3 = c.addAxis(Chart.Left, 50);
                    axis3.setTitle(FieldNames[2]).setAlignment(10);
                    
                    if (cbAutoScale3.Checked)
                    {
                        axis3.setAutoScale();
                    }
                    
                    else
                    {
                        if (Double.TryParse(txtLow3.Text, out myLowUserLimit))
                            if (Double.TryParse(txtHigh3.Text, out myHighUserLimit))
                                if (myHighUserLimit > myLowUserLimit)
                                    axis3.setLinearScale(myLowUserLimit, myHighUserLimit);
                                else
                                    axis3.setAutoScale();
                            else
                                axis3.setAutoScale();
                        else
                            axis3.setAutoScale();
                    }
                        
                    
                    mycolor = btnColorVar3.BackColor;
                    int color3 = Convert.ToInt32(HexConverter(mycolor), 16);
                    axis3.setColors(color3, color3, color3);
                    LineLayer layer3 = c.addLineLayer();
                    layer3.setGapColor(c.dashLineColor(0xC3C3C3));
                    if (cbSampleData.Checked)
                    {
                        layer3.addDataSet(myVar3ValuesSub, color3, FieldNames[2]);
                    }
                    else
                    {
                        layer3.addDataSet(myVar3Values, color3, FieldNames[2]);
                    }
                    layer3.setUseYAxis(axis3);
                    axis3.setTickDensity(10);
                }
                if (NumFields >= 4)
                {
                    Axis axis4 = c.addAxis(Chart.Right, 50);
                    axis4.setTitle(FieldNames[3]).setAlignment(11);

                    if (cbAutoScale4.Checked)
                    {
                        axis4.setAutoScale();
                    }
                    
                    else
                    {
                        if (Double.TryParse(txtLow4.Text, out myLowUserLimit))
                            if (Double.TryParse(txtHigh4.Text, out myHighUserLimit))
                                if (myHighUserLimit > myLowUserLimit)
                                    axis4.setLinearScale(myLowUserLimit, myHighUserLimit);
                                else
                                    axis4.setAutoScale();
                            else
                                axis4.setAutoScale();
                        else
                            axis4.setAutoScale();
                    }
                   
                    mycolor = btnColorVar4.BackColor;
                    int color4 = Convert.ToInt32(HexConverter(mycolor), 16);
                    axis4.setColors(color4, color4, color4);
                    LineLayer layer4 = c.addLineLayer();
                    layer4.setGapColor(c.dashLineColor(0xC3C3C3));
                    if (cbSampleData.Checked)
                    {
                        layer4.addDataSet(myVar4ValuesSub, color4, FieldNames[3]);
                    }
                    else
                    {
                        layer4.addDataSet(myVar4Values, color4, FieldNames[3]);
                    }
                    axis4.setTickDensity(10);
                    layer4.setUseYAxis(axis4);
                }

                // The record count covers the plotted entries, padding included, and uses the
                // culture's group separator. The "###,###" pattern writes nothing for 0, so an
                // empty result shows an empty box.
                if (cbSampleData.Checked)
                {
                    c.xAxis().setLabels(myTimeStampsSub);
                    txtRecords.Text = myTimeStampsSub.Length.ToString("###,###");
                }
                else
                {
                    c.xAxis().setLabels(myTimeStamps);
                    txtRecords.Text = myTimeStamps.Length.ToString("###,###");
                }


                // The label step is a fifth of the plotted series length, aiming at about five date
                // labels. A series under five points gives a step of 0.
                string[] shownTimeStamps = cbSampleData.Checked ? myTimeStampsSub : myTimeStamps;
                c.xAxis().setLabelStep(shownTimeStamps.Length / 5);


                c.setRoundedFrame();

                // Event marks go at the index of the matching plotted-series label. Padded entries
                // have empty labels and never match.
                for (int i3 = 0; i3 < shownTimeStamps.Length; i3++)
                {
                    temp = "";
                    if (EventToMarkDate.ContainsKey(shownTimeStamps[i3].ToString().Trim()))
                    {
                        EventToMarkDate.TryGetValue(shownTimeStamps[i3].ToString().Trim(), out temp);
                        // Event marks are red, carry the event ID found under the label, and have
                        // their text turned upright.
                        Mark m = c.xAxis().addMark(i3, 0xff0000, "ID:" + temp);
                        m.setAlignment(Chart.Left);
                        m.setFontAngle(90);
                    }
                }

                // Sample-count marks go on the first plotted point of each day listed in
                // SamplesToMarkDate. temppreviousTS holds the last marked day, so later points of
                // the same day add nothing. The length test skips padded entries with empty
                // labels.
                string tempTimeStamp = "";
                string temppreviousTS = "";

                for (int i1 = 0; i1 < shownTimeStamps.Length; i1++)

                {
                    if (shownTimeStamps[i1].ToString().Length >= 10)
                    {
                        tempTimeStamp = shownTimeStamps[i1].ToString().Substring(0, 10);
                        if (SamplesToMarkDate.ContainsKey(tempTimeStamp))
                        {
           
                            if(!tempTimeStamp.Equals(temppreviousTS))
                            {
                                temppreviousTS = tempTimeStamp;
                                SamplesToMarkDate.TryGetValue(tempTimeStamp, out temp);
                                temp2 = 0;
                                // The count text is parsed only to pick a color, and unparsable
                                // text counts as 0. Up to 100 is blue, over 100 up to 500 orange,
                                // and over 500 red. The mark shows the text as stored.
                                double.TryParse(temp,out temp2);

                                if (temp2 <= 100)
                                {
                                    Mark m2 = c.xAxis().addMark(i1, 0x0000ff, "Count:  " + temp);
                                    m2.setAlignment(Chart.Left);
                                    m2.setFontAngle(90);
                                }

                                if (temp2 > 100 && temp2<=500)
                                {
                                    Mark m2 = c.xAxis().addMark(i1, 0xff8040, "Count:  " + temp);
                                    m2.setAlignment(Chart.Left);
                                    m2.setFontAngle(90);
                                }

                                 if (temp2 > 500)
                                {
                                    Mark m2 = c.xAxis().addMark(i1, 0xff0000, "Count:  " + temp);
                                    m2.setAlignment(Chart.Left);
                                    m2.setFontAngle(90);
                                }
                            }


                        }
                    }
                }


                // Rule zones are drawn only when a rule is selected in the list.
                if(selectMarkByRule.SelectedIndex !=-1)
                {
                    
                    // Rule zones come from the same query text. Start and end are turned into
                    // minute labels and located by exact match in the plotted series, and IndexOf
                    // gives -1 when there is no match.
                    Dictionary<string, string> totalzones = MarkbyRule(QueryString);
                    if (totalzones.Count > 0)
                    {

                        foreach (KeyValuePair<string, string> entry in totalzones)
                        {
                            // Zone ends are reduced to the same minute format as the labels, so
                            // only ends that fall exactly on a plotted minute are found.
                            string Zstart = Convert.ToDateTime(entry.Key).ToString("yyyy/MM/dd HH:mm");
                            string Zend = Convert.ToDateTime(entry.Value).ToString("yyyy/MM/dd HH:mm");
                            int m_start = Array.IndexOf(shownTimeStamps, Zstart);
                            int m_end = Array.IndexOf(shownTimeStamps, Zend);
                            c.xAxis().addZone(m_start, m_end, 0xa8a8a8);
                        }
                    }
                }
                


                // Assigning the chart makes the viewer draw it. The image map gives each point a
                // tooltip with its label and value.
                theChart.Chart = c;
                lblLoadingMsg.Text = "Charting....";
                Application.DoEvents();
                theChart.ImageMap = c.getHTMLImageMap("clickable", "", "title='Time {xLabel}: Value {value} '");

                // The connection is returned only after drawing has finished.
                owner.myDBManager.FreeDBConn(i);
                this.Cursor = Cursors.Default;

                // intrvl stays 0 unless gap padding was inserted, and a skip count above 1 means
                // sampling was active. The status message names whichever of these happened.
                if (intrvl == 0)
                {
                    if (howmanytoskip > 1)
                    {
                        lblLoadingMsg.Text = "Ready (sample).";
                    }
                    else
                        lblLoadingMsg.Text = "Ready.";
                }
                else
                {
                    if (howmanytoskip > 1)
                    {
                        lblLoadingMsg.Text = "Ready (missing data + sample) ";
                    }
                    else
                        lblLoadingMsg.Text = "Ready (missing data)";
                }

                if (misseddata > 0)
                {

                    // The delayed share divides by all plotted entries, padding included. For
                    // example, 12 delayed rows over 400 entries gives 0.03, shown as 03.00%.
                    perc = (double)misseddata / (double)myTimeStamps.Length;
                    lblLoadingMsg.Text += "    [" + perc.ToString("00.00%") + " delayed ] ";

                }

                // The chosen file receives the chart image. Cancelling the dialog writes nothing.
                if (makePDF)
                {
                    // The saved image is a bitmap whatever makePDF suggests, and the filter limits
                    // the dialog to .bmp names.
                    saveFileDialog1.Filter = "Bitmap Image (.bmp)|*.bmp";
                    if (saveFileDialog1.ShowDialog() == DialogResult.OK && !string.IsNullOrEmpty(saveFileDialog1.FileName))
                        c.makeChart(saveFileDialog1.FileName);


                }
                first = false;
                Cursor.Current = Cursors.Default;


            }
            catch (Exception ex)
            {
                // Any exception ends the draw here. The cursor is reset, the connection index is
                // handed back, and the message is logged at level 4 with the thread name.
                this.Cursor = Cursors.Default;
                owner.myDBManager.FreeDBConn(i);
                owner.myLogManager.AddLine2LogFile(ex.Message, this.GetType().Name, System.Reflection.MethodBase.GetCurrentMethod().Name, 4, Thread.CurrentThread.Name);
                lblLoadingMsg.Text = "Error.";
            }
        }

        /// <summary>
        /// Reports whether the value at pointer differs enough from the previous one to keep it
        /// when thinning. Index 0 always counts, as do a drop to exactly 0 from a nonzero value and
        /// a ratio above 1.05 or below 0.95. For example, 100 to 106 gives 1.06 and is kept, while
        /// 100 to 103 is not. Double division by zero does not throw: 0 to 5 gives infinity and is
        /// kept, while a NaN ratio such as 0 after 0 is not. Any exception also returns true.
        /// </summary>
        private bool mustDisplay(int pointer, double[] data)
        {
            try
            {
                if (pointer == 0)
                    return true;
                if (data[pointer] == 0 && data[pointer - 1] != 0)
                    return true;
                if (data[pointer] / data[pointer - 1] > 1.05)
                    return true;
                if (data[pointer] / data[pointer - 1] < 0.95)
                    return true;

                return false;
            }
            catch
            { return true; }
        }


        /// <summary>
        /// This draws the value distribution of one variable between its user low and high limits,
        /// with the bars as fractions of the values counted in all bins.
        /// </summary>
        void displayBarDistributionChart(bool makePDF, bool yaslog)
        {
            string Fields = "";
            int j = 0;
            int i = -1;
            string QueryString;
            SqlDataReader myReader = null;
            DateTime TSPlastdate = new DateTime();
            DateTime TSPfirstdate = new DateTime();
            // Bin 0 counts values below the user low limit and bin 101 values above the user high
            // limit. Bins 1 to 100 cover the hundredths of the range between them.
            double[] BinRounded = new double[102];

            double myLowUserLimit = 0;
            double myHighUserLimit = 0;
            int binNumber = 0;
            double value = 0;

            try
            {
                this.Cursor = Cursors.WaitCursor;
                ChartDirector.Chart.setLicenseCode("YOUR-CHARTDIRECTOR-LICENSE-CODE");
                // Only one variable is charted. The loop keeps overwriting Fields, so the last
                // checked item in list order wins.
                for (int i1 = 0; i1 < clbVars.Items.Count; i1++)
                {
                    if (clbVars.GetItemCheckState(i1) == CheckState.Checked)
                    {
                        Fields = clbVars.Items[i1].ToString();
                    }
                }

                if (Fields.Equals(""))
                {
                    this.Cursor = Cursors.Default;
                    MessageBox.Show("Please select a variable");
                    lblLoadingMsg.Text = "Ready.";
                    return;
                }

                // The user limits of the matching model variable set the bin range; with no match,
                // both stay 0.
                for (int k = 0; k < owner.myDataRepository.Models[modelindex].Variables.Length; k++)
                {
                    if (owner.myDataRepository.Models[modelindex].Variables[k].Name != null)
                        if (Fields != null)
                            if (Fields.ToString().Trim().Equals(owner.myDataRepository.Models[modelindex].Variables[k].Name.Trim().ToString()))
                            {
                                myLowUserLimit = owner.myDataRepository.Models[modelindex].Variables[k].UserLow;
                                myHighUserLimit = owner.myDataRepository.Models[modelindex].Variables[k].UserHigh;
                            }
                }

                i = owner.myDBManager.GetFreeDBConn("displayBarDistributionChart", modelname);

                if (i == -1)
                {
                    MessageBox.Show("Unable to get free database connection");
                    return;
                }

                // Only the time stamp and the chosen column are fetched. The window rules match
                // those of the trend chart.
                QueryString = "Select TimeStamp, " + Fields + " from ModelData with(nolock)";

                if (!cbHistogramALData.Checked)
                {

                    if (rbOnLineChart.Checked)
                    {
                        TSPlastdate = owner.myDataRepository.Models[modelindex].LastRecordTimeStamp;
                        TSPfirstdate = TSPlastdate.AddDays(-(double)LastXDays.Value);
                        TSPfirstdate = TSPfirstdate.AddHours(-(double)LastXHoures.Value);
                        QueryString = QueryString + " where TimeStamp >='" + TSPfirstdate.ToString("yyyy/MM/dd HH:mm:ss", CultureInfo.InvariantCulture) + "'";
                        QueryString = QueryString + " and TimeStamp <='" + TSPlastdate.ToString("yyyy/MM/dd HH:mm:ss", CultureInfo.InvariantCulture) + "'";
                    }
                    else
                    {
                        QueryString = QueryString + " where TimeStamp >='" + dtStartTime.Value.ToString("yyyy/MM/dd HH:mm:ss", CultureInfo.InvariantCulture) + "'";
                        QueryString = QueryString + " and TimeStamp <='" + dtEnddate.Value.ToString("yyyy/MM/dd HH:mm:ss", CultureInfo.InvariantCulture) + "'";
                    }
                }

                QueryString += " order by TimeStamp";

                lblLoadingMsg.Text = "Going to database...";
                Application.DoEvents();

                if (owner.myDBManager.GetDataReader(QueryString, i, ref myReader) == false)
                {
                    MessageBox.Show("Unable to Read selected data. See log file for details");
                    this.Cursor = Cursors.Default;
                }

                j = 0;
                while (myReader.Read())
                {
                    if (stopReport)
                    {
                        stopReport = false;
                        break;
                    }


                    if (myReader[Fields] != DBNull.Value)
                        value = (double)myReader[Fields];

                    if (value > myHighUserLimit)
                        BinRounded[101]++;
                    if (value < myLowUserLimit)
                        BinRounded[0]++;

                    // Each value's position in the range is rounded to hundredths. With low 0 and
                    // high 50, a value of 20 gives 100 × 0.4 = 40 and lands in bin 40. Math.Round
                    // takes halves to the even neighbour. Values up to half a hundredth of the
                    // range above the low limit round to 0 and are counted in no bin.
                    if (value >= myLowUserLimit && value <= myHighUserLimit)
                    {
                        binNumber = (int)(Math.Round(100 * ((value - myLowUserLimit) / (myHighUserLimit - myLowUserLimit))));
                        if ((binNumber >= 1) && (binNumber <= 100))
                        {
                            BinRounded[binNumber]++;
                            // The outer bins are added to j after the read, so the fractions of
                            // all bins add up to 1.
                            j++;
                        }
                    }
                }//while

                // The outer counts join j here. For example, 90 in-range values, 6 below and 4
                // above give j = 100, so bin 0 becomes 0.06.
                j += (int)(BinRounded[0] + BinRounded[101]);
                for (int k = 0; k < 102; k++)
                {
                    // A fraction f becomes ln(f + 1) on a log scale. Empty bins stay 0, as do all
                    // bins when no value was counted.
                    if (j > 0) BinRounded[k] = BinRounded[k] / j;
                    // For example, a fraction of 0.06 becomes ln(1.06), about 0.058, so small bars
                    // stay close to their plain values.
                    if (yaslog)
                        if (BinRounded[k] > 0)
                            BinRounded[k] = Math.Log(BinRounded[k] + 1);
                }

                // Only five of the 102 labels carry text. Bins 1, 26, 53, 79 and 100 show the low
                // limit, the quarter, the middle, the three-quarter point and the high limit; for
                // limits 0 and 40 that is 00.00, 10.00, 20.00, 30.00 and 40.00.
                string[] labels = new string[102];


                for (int i1 = 0; i1 < 102; i1++)
                {
                    labels[i1] = "";
                }
                labels[1] = myLowUserLimit.ToString("00.00");
                labels[100] = myHighUserLimit.ToString("00.00");
                labels[53] = (myLowUserLimit + ((myHighUserLimit - myLowUserLimit) / 2.0)).ToString("00.00");
                labels[26] = (myLowUserLimit + ((myHighUserLimit - myLowUserLimit) / 4.0)).ToString("00.00");
                labels[79] = (myLowUserLimit + ((3 * (myHighUserLimit - myLowUserLimit)) / 4.0)).ToString("00.00");

                // Each labelled bin's formatted text is parsed back into HistogramBins, so the
                // stored values are rounded to two decimals at the same five indices.
                for(int n = 0; n< labels.Length; n++)
                {
                    if(!labels[n].Equals(""))
                    {
                        HistogramBins[n]= Double.Parse(labels[n]);
                    }
                }
                // Create a XYChart object 
                XYChart c = new XYChart(600, 580);

                // Set the plotarea at (45, 30) with width 540 pixels and height 500 pixels.
                c.setPlotArea(45, 30, 540, 500);

                // Add a title
                c.addTitle("Distribution for Var:" + Fields);

                // Add a title to the y axis
                c.yAxis().setTitle("%", "Arial Bold Italic", 8);
                c.xAxis().setTitle("Value", "Arial Bold Italic", 8);
                // Add the data as a bar layer using green (00ff00) bars
                c.addBarLayer(BinRounded, 0x00ff00);
                // Labels pair with the 102 bars by index, so the outer bins 0 and 101 have no
                // label.
                c.xAxis().setLabels(labels);

                theChart.Chart = c;
                // Tooltips show the bin label, empty for most bins, and the bar's fraction or its
                // log value.
                theChart.ImageMap = c.getHTMLImageMap("clickable", "", "title='{xLabel}: {value}'");
                // The connection goes back to the pool only after the chart is assigned.
                owner.myDBManager.FreeDBConn(i);

                lblLoadingMsg.Text = "Ready.";
                this.Cursor = Cursors.Default;


            }
            catch (Exception ex)
            {
                // Any exception resets the cursor, hands the connection index back, logs the
                // message at level 4, and marks the status as an error.
                this.Cursor = Cursors.Default;
                owner.myDBManager.FreeDBConn(i);
                owner.myLogManager.AddLine2LogFile(ex.Message, this.GetType().Name, System.Reflection.MethodBase.GetCurrentMethod().Name, 4, Thread.CurrentThread.Name);
                lblLoadingMsg.Text = "Error.";
            }
        }
    }
}
