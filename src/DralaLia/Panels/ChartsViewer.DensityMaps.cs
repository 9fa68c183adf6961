/*
 * Builds ChartDirector charts inside the viewer from SQL Server rows: a 102-bar histogram of BM, a
 * contour map and a 3D surface of two checked variables against RelativeSimilarity, a contour of
 * value changes over row windows of one checked variable, and a contour of how long BM stays above
 * each tenth. Each display method sets a wait cursor and the license, borrows a connection id from
 * owner.myDBManager, and reads rows through a SqlDataReader. That loop ends early when the shared
 * stopReport flag is set, and clears the flag. The arrays it fills go to a chart assigned to
 * theChart, which may then be saved as a bitmap through saveFileDialog1 before the connection is
 * returned. In every display method an exception resets the cursor, frees the connection id and
 * logs to owner.myLogManager. The chart type combo box decides which controls are enabled and when
 * the scale selector shows.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Reflection;
using System.Threading;
using ChartDirector;
using DetectorThinClient;
using System.Data.SqlClient;
using System.Globalization;

namespace DralaLia.Panels
{
    public partial class ChartsViewer : System.Windows.Forms.UserControl
    {
        /// <summary>
        /// Draws a 100-bin histogram of BM over the fixed range 0..2, as shares of the counted rows,
        /// with an optional log scale. It can also save the chart as a bitmap.
        /// </summary>
        private void displayBarDistributionDynamicsChart(bool makePDF, bool yaslog)
        {
            // Starts at -1, the same value GetFreeDBConn returns when no connection is free, so
            // the catch block frees -1 if the exception comes before a connection is taken.
            int MM_DBCon_id = -1;
            SqlDataReader myReader = null;

            string sqlLine;
            // Slot 0 holds values below dLow, slots 1..100 the scaled range, and slot 101 values
            // above dHigh; after reading they become shares and feed the bar layer directly, so
            // the chart has 102 bars.
            double[] y = new double[102];

            

            // The histogram range is fixed, whatever the data; each of the 100 inner slots is (2 -
            // 0) / 100 = 0.02 wide.
            double dLow = 0.0D, dHigh = 2.0D;
            
            // bin becomes the divisor for the shares; _with1 is the slot index of the current
            // value.
            int bin = 0, _with1 = 0;
            double val = 0;
            

            try
            {
                this.Cursor = System.Windows.Forms.Cursors.WaitCursor;

                // The license is set on every call, before any chart object is created.
                Chart.setLicenseCode("YOUR-CHARTDIRECTOR-LICENSE-CODE");
                // The id is borrowed from a pool, tagged with the method name and modelname; each
                // path that gets a valid id must hand it back through FreeDBConn.
                MM_DBCon_id = owner.myDBManager.GetFreeDBConn("displayBarDistributionDynamicsChart", modelname);
                if (MM_DBCon_id == -1)
                {
                    MessageBox.Show("Unable to get free database connection");
                    return;
                }
                // The nolock table hint lets SQL Server read without taking shared locks, so the
                // chart does not wait on writers, but it can see uncommitted rows.
                sqlLine = "Select TimeStamp,BM from ModelMulti with(nolock) ";

                // History mode limits rows to the inclusive span between the two date pickers;
                // otherwise every row of the chosen combination is read.
                if (rbHistoryChart.Checked)
                {
                    // Invariant culture keeps the slash separators and 24-hour clock whatever the
                    // regional settings are.
                    sqlLine += " where TimeStamp >='" + this.dtStartTime.Value.ToString("yyyy/MM/dd HH:mm:ss", CultureInfo.InvariantCulture) + "'";
                    sqlLine += " and TimeStamp <='" + this.dtEnddate.Value.ToString("yyyy/MM/dd HH:mm:ss", CultureInfo.InvariantCulture) + "'";

                    // Apostrophes are doubled so a combination name that contains one stays inside
                    // the SQL string literal.
                    sqlLine += " and Combination = '" + this.cmbCombinations.SelectedItem.ToString().Trim().Replace("'", "''") + "'";

                }
                else
                {
                    sqlLine += " where Combination = '" + this.cmbCombinations.SelectedItem.ToString().Trim().Replace("'", "''") + "'";
                }

                sqlLine += " order by TimeStamp";

                //get data from the database
                lblLoadingMsg.Text = "Going to database...";
                // Lets the status label repaint before the query blocks the UI thread.
                Application.DoEvents();

                // GetDataReader reports success through its return value and hands the open reader
                // back through the ref argument.
                if(!owner.myDBManager.GetDataReader(sqlLine, MM_DBCon_id, ref myReader))
                {
                    MessageBox.Show("Unable to Read selected data. See log file for details");
                    this.Cursor = System.Windows.Forms.Cursors.Default;
                }

                //read the data

                bin = 0;
                // Rows with a NULL BM are skipped without being counted anywhere.
                while (myReader.Read())
                {

                    // The flag is cleared before breaking, so it ends only the current read; the
                    // rows already counted are still charted.
                    if (stopReport)
                    {
                        stopReport = false;
                        break;
                    }

                    if (myReader["BM"] != DBNull.Value)
                    {
                        // The unboxing cast needs BM to be a SQL float column; any other stored
                        // type throws InvalidCastException and ends in the catch block.
                        val = (double)myReader["BM"];
                        // Slot 101 collects values above dHigh and slot 0 collects values below
                        // dLow. Both are added to bin after the read.
                        if (val > dHigh)
                        {
                            y[101]++;
                        }
                        if (val < dLow)
                         {
                            y[0]++;
                        }
                        if (val >= dLow && val <= dHigh)
                        {

                            // Slot = round(100 * (val - dLow) / (dHigh - dLow)). For val 0.73 that
                            // is 36.5, which becomes 36 because Math.Round rounds halves to even;
                            // val 2.0 gives slot 100.
                            _with1 = (int)System.Math.Round(100.0D * ((val - dLow) / (dHigh - dLow)));
                            // A value that rounds to slot 0 (val up to 0.01) passes the range test
                            // but is neither placed nor added to bin.
                            if(_with1 >=1 && _with1 <= 100)
                            {
                                y[_with1]++;
                                // bin counts the values placed in slots 1..100; the two outlier
                                // slots are added to it before it divides them all below.
                                bin++;
                            }
                            
                        }
                    }
                }
                 
                //create the data

                bin += (int)(y[0] + y[101]);
                // Each slot becomes its share of all counted values; for example 30 of 600 values
                // gives 0.05.
                for (int i = 0; i <= 101; i++)
                {
                    // When no value was counted, bin is 0 and every slot stays 0.
                    if (bin > 0) y[i] = y[i] / bin;
                    // The log is taken only for nonzero shares, and ln(share + 1) keeps empty
                    // slots at 0; a share of 0.05 becomes about 0.049.
                    if (yaslog && y[i] > 0)
                    {
                        y[i] = Math.Log(y[i] + 1.0D);
                    }
                }

               


                //diisplay the chart

                string[] labels = new string[102];
            
                // Every slot starts with an empty label, so only the five slots set below print
                // text on the x axis.
                for (int z = 0; z < 102; z++)
                {
                    labels[z] = "";
                }
               

                // The "00.00" format pads the integer part to two digits, so 0 prints as 00.00 and
                // 2 as 02.00, with the current culture's decimal separator.
                labels[1] = dLow.ToString("00.00");

                labels[100] = dHigh.ToString("00.00");
                

                // The midpoint is 0 + (2 - 0) / 2 = 1, printed as 01.00; the quarter points below
                // work out to 0.5 and 1.5.
                labels[53] = (dLow + (dHigh - dLow) / 2.0D).ToString("00.00");

                labels[26] = (dLow + (dHigh - dLow) / 4.0D).ToString("00.00");

                labels[79] = (dLow + 3.0D * (dHigh - dLow) / 4.0D).ToString("00.00");
            
              
                

                // HistogramBins gets the numeric value of each labelled slot at the same index,
                // and unlabelled indexes are left unchanged. double.Parse uses the current culture
                // like ToString, so the text converts back. The array needs at least 101 entries,
                // since the highest labelled index is 100.
                for (int z = 0; z < labels.Length; z++)
                {
                    if (!labels[z].Equals(""))
                    {
                        HistogramBins[z] = double.Parse(labels[z]);
                    }
                }
                // The 600 x 580 canvas holds a 540 x 500 plot area whose top-left corner is at
                // (45, 30).
                XYChart ap = new XYChart(600, 580);

                ap.setPlotArea(45, 30, 540, 500);
                ap.yAxis().setTitle("%", "Arial Bold Italic", 8);
                ap.xAxis().setTitle("Value", "Arial Bold Italic", 8);

                // All 102 values are drawn, so the below-range and above-range counts appear as
                // the first and last bars.
                ap.addBarLayer(y, 0x00ff00);
                ap.xAxis().setLabels(labels);

                this.theChart.Chart = ap;
                // The image map gives every bar a tooltip with its x label and value; bars without
                // a label show an empty text before the colon.
                this.theChart.ImageMap = ap.getHTMLImageMap("clickable", "", "title='{xLabel}: {value}'");

                lblLoadingMsg.Text = "Ready.";
                this.Cursor = System.Windows.Forms.Cursors.Default;
                
                // makeChart picks the image format from the file extension, and the dialog filter
                // offers only .bmp.
                if (makePDF)
                {
                    saveFileDialog1.Filter = "Bitmap Image (.bmp)|*.bmp";
                    if (saveFileDialog1.ShowDialog() == DialogResult.OK)
                    {
                        ap.makeChart(saveFileDialog1.FileName);
                    }
                }
                // The reader and connection are released only after the optional save dialog
                // closes, so the connection stays held while the dialog is open.
                myReader.Close();
                owner.myDBManager.FreeDBConn(MM_DBCon_id);



            }
            catch (Exception ex)
            {
                // Resets the cursor, frees the connection id, writes the message to the log with
                // the class and method name at level 4, and shows "Error." in the status label.
                this.Cursor = System.Windows.Forms.Cursors.Default;
                owner.myDBManager.FreeDBConn(MM_DBCon_id);
                owner.myLogManager.AddLine2LogFile(ex.Message, this.GetType().Name, MethodBase.GetCurrentMethod().Name, 4, Thread.CurrentThread.Name);
                lblLoadingMsg.Text = "Error.";
            }

        }


         
        
        /// <summary>
        /// Reads the first two checked variables and RelativeSimilarity from every ModelDensity
        /// row, then draws a smoothed contour map with the first variable on X, the second on Y and
        /// similarity as the colored value.
        /// </summary>
        private void display2DensityChart(bool makePDF)
        {
            int MM_DBCon_id = -1;
            // MM_DBCon counts the rows read, and it ends up as the filled length of the three data
            // arrays.
            int MM_DBCon = 0;

            string clmsQuery = "";

            int clmCounter = 0;

            string sqlLine;

            int for_index;

            SqlDataReader myReader = null;

                 //arrays for data and display
      
            double[] dataX = new double[1000000];
            // The three arrays run in parallel, starting at one million entries each, and row i
            // fills index i of every one.
            double[] dataY = new double[1000000];
            double[] dataZ = new double[1000000];
            
            
            // variables holds the first two checked names in list order, and clmsQuery holds the
            // same names bracketed and separated by commas.
            string[] variables = new string[2];

            double[] xMin = new double[2];
            double[] xMax  = new double[2];

            double dataMin = double.MaxValue;
            double dataMax = double.MinValue;

            
            try
            {
                this.Cursor = System.Windows.Forms.Cursors.WaitCursor;

                Chart.setLicenseCode("YOUR-CHARTDIRECTOR-LICENSE-CODE");


                //get variables to display

                for(for_index = 0; for_index < clbVars.Items.Count; for_index++)
                {
                    // Checked items are taken in list order; the break at two stops the loop, so
                    // any later checked items are ignored.
                    if (clbVars.GetItemCheckState(for_index) == CheckState.Checked && clmCounter < 4)
                    {
                        
                        if (!clmsQuery.Equals(""))
                        {
                            clmsQuery += ",";
                        }
                        
                        // Doubling ] keeps a name that contains brackets valid as a quoted SQL
                        // identifier.
                        clmsQuery += "[" + clbVars.Items[for_index].ToString().Replace("]", "]]") + "]";

                        // The plain name is kept for the reader column lookup and for the axis
                        // titles.
                        variables[clmCounter] = clbVars.Items[for_index].ToString();
                        clmCounter += 1;
                        if (clmCounter == 2)
                            break;
                    }

                    
                }


                //check if all variables are selected

                
                if (variables[1] == null | variables[0] == null)
                {
                    // With fewer than two checked items, one entry is still null; the method
                    // resets the cursor and returns before taking any connection.
                    this.Cursor = System.Windows.Forms.Cursors.Default;
                    MessageBox.Show("Please select two variables");
                    lblLoadingMsg.Text = "Ready.";
                    return;
                }

               //get  limits for variables

                
                for (int var = 0; var < 2; var++)
                {
                    if (variables[var] != null)
                    {
                        for (int loc = 0; loc < owner.myDataRepository.Models[modelindex].Variables.Length; loc++)
                        {
                            if (owner.myDataRepository.Models[modelindex].Variables[loc].Name != null && variables[var] != null && variables[var].ToString().Trim().Equals(owner.myDataRepository.Models[modelindex].Variables[loc].Name.Trim().ToString()))
                            {
                                xMin[var] = owner.myDataRepository.Models[modelindex].Variables[loc].UserLow;
                                xMax[var] = owner.myDataRepository.Models[modelindex].Variables[loc].UserHigh;
                            }
                        }
                    }
                }
             

                //get data from database now

                sqlLine = "Select " + clmsQuery + ",RelativeSimilarity from ModelDensity with(nolock)";


                // The connection is tagged under a separate label; a result of -1 shows a message
                // and returns.
                MM_DBCon_id = owner.myDBManager.GetFreeDBConn("displayCorrRawDataCharts", modelname);

                if (MM_DBCon_id == -1)
                {
                    MessageBox.Show("Unable to get free database connection");
                    return;
                }


                //get data from the database
                lblLoadingMsg.Text = "Going to database...";
                Application.DoEvents();

                if (!owner.myDBManager.GetDataReader(sqlLine, MM_DBCon_id, ref myReader))
                {
                    MessageBox.Show("Unable to Read selected data. See log file for details");
                    this.Cursor = System.Windows.Forms.Cursors.Default;
                }
                // There is no WHERE clause, so every ModelDensity row is read; row order does not
                // matter because the contour layer takes scattered points.
                while(myReader.Read())
                {
                    if (stopReport)
                    {
                        stopReport = false;
                        break;
                    }
                    // The counter is raised before the writes, so the current row lands at index
                    // MM_DBCon - 1.
                    MM_DBCon = MM_DBCon + 1;

                    //data array resizing
                    if (dataX.Length < MM_DBCon)
                    {
                        // Beyond one million rows, each extra row grows all three arrays by one
                        // element, and every grow copies the whole array.
                        Array.Resize(ref dataX, MM_DBCon);

                        Array.Resize(ref dataY, MM_DBCon);

                        Array.Resize(ref dataZ, MM_DBCon);
                    }

                    // Each cast needs a float column value; a NULL arrives as DBNull, the cast
                    // throws, and the whole chart ends in the catch block.
                    dataX[MM_DBCon - 1 ]= (double) myReader[variables[0]];
                         
                    dataY[MM_DBCon - 1 ]= (double) myReader[variables[1]];
                         
                    dataZ[MM_DBCon - 1 ]= (double) myReader["RelativeSimilarity"];
                     
                }
              //resize to needed size
                Array.Resize(ref dataX,MM_DBCon);

                // Trimming all three arrays to MM_DBCon makes their length equal the row count, so
                // the contour layer gets only the points read; zero rows give empty arrays.
                Array.Resize(ref dataY,MM_DBCon);

                Array.Resize(ref dataZ,MM_DBCon);


                //display the data

                lblLoadingMsg.Text = "Charting....";

                // The 600 x 500 canvas leaves room right of the 450-pixel plot area for the color
                // axis placed at x = 550.
                XYChart view = new XYChart(600,500 );

                // Set up the title of the chart
                view.addTitle("Contour Map Chart [Red : high density, dark blue: low density]",
                    "Arial Bold Italic", 11);

                // Set the plotarea at (75, 40) and of size 450 x 400 pixels, with transparent background and
                // dotted horizontal grid
                view.setPlotArea(75, 40, 450, 400, -1, -1, -1, view.dashLineColor(unchecked((int)0x80000000), Chart.DotLine),
                    -1);

                // Add axis title 
                view.xAxis().setTitle(variables[0],
                    "Arial Bold Italic",   12);
                

                view.yAxis().setTitle(variables[1],
                    "Arial Bold Italic",  12);
                
                view.xAxis().setLabelStyle("Arial Bold");
                view.yAxis().setLabelStyle("Arial Bold");
                view.xAxis().setAutoScale();
              

                // With transparent axis lines, only the labels and titles of both axes are drawn.
                view.xAxis().setColors(Chart.Transparent);
                view.yAxis().setColors(Chart.Transparent);

                ContourLayer layer = view.addContourLayer(dataX, dataY, dataZ);
                // Smooth interpolation makes the layer build curved contours between the scattered
                // points.
                layer.setSmoothInterpolation(true);
                
                

                // Set the color axis and pass it to the contour layer
                layer.setColorAxis(550, 100, Chart.TopLeft, 300, Chart.Right);

               for(int z =0; z < dataZ.Length; z++)
                {
                    if (dataZ[z] < dataMin)
                    {
                        dataMin = dataZ[z];
                    }

                    if (dataZ[z] > dataMax)
                    {
                        dataMax = dataZ[z];
                    }
                }
                // The reader and connection are released before the chart is shown, and the id is
                // set to -1 to mark the connection as returned.
                myReader.Close();
                owner.myDBManager.FreeDBConn(MM_DBCon_id);
                MM_DBCon_id = -1;

                this.theChart.Chart = view;

                lblLoadingMsg.Text = "Ready.";
                this.Cursor = System.Windows.Forms.Cursors.Default;

                // The save runs after the chart is on screen; makeChart writes the format the file
                // extension names.
                if (makePDF)
                {
                    saveFileDialog1.Filter = "Bitmap Image (.bmp)|*.bmp";
                    if (saveFileDialog1.ShowDialog() == DialogResult.OK)
                    {
                        view.makeChart(saveFileDialog1.FileName);
                    }
                }

            }
            catch (Exception ex)
            {
                // Resets the cursor and status label, frees the held id, and logs the message at
                // level 4.
                this.Cursor = System.Windows.Forms.Cursors.Default;
                lblLoadingMsg.Text = "Error.";
                owner.myDBManager.FreeDBConn(MM_DBCon_id);
                owner.myLogManager.AddLine2LogFile(ex.Message, this.GetType().Name, MethodBase.GetCurrentMethod().Name, 4, Thread.CurrentThread.Name);
            }
        }


        /// <summary>
        /// Picks and reads data in the same way as display2DensityChart, but renders the points as
        /// a 3D surface whose height and color come from RelativeSimilarity.
        /// </summary>
        private void display3DensityChart(bool makePDF)
        {
            int MM_DBCon_id = -1;
            int MM_DBCon = 0;

            string clmsQuery = "";

            int clmCounter = 0;

            string sqlLine;

            int for_index;

            SqlDataReader myReader = null;

                 //arrays for data and display
      
            double[] dataX = new double[1000000];
            double[] dataY = new double[1000000];
            double[] dataZ = new double[1000000];
            
            
            string[] variables = new string[2];

            double[] xMin = new double[2];
            double[] xMax  = new double[2];


            
            try
            {
                // The cursor is set first so it shows while the checked list is scanned and the
                // query runs.
                this.Cursor = System.Windows.Forms.Cursors.WaitCursor;
                Chart.setLicenseCode("YOUR-CHARTDIRECTOR-LICENSE-CODE");


                //get variables to display

                for(for_index = 0; for_index < clbVars.Items.Count; for_index++)
                {
                    // The first two checked items are taken in list order; the break at two
                    // ignores any others.
                    if (clbVars.GetItemCheckState(for_index) == CheckState.Checked && clmCounter < 4)
                    {
                        
                        if (!clmsQuery.Equals(""))
                        {
                            clmsQuery += ",";
                        }
                        
                        // Doubling ] keeps bracketed names valid as SQL identifiers.
                        clmsQuery += "[" + clbVars.Items[for_index].ToString().Replace("]", "]]") + "]";

                        variables[clmCounter] = clbVars.Items[for_index].ToString();
                        clmCounter += 1;
                        if (clmCounter == 2)
                            break;
                    }

                    
                }


                //check if all variables are selected

                
                if (variables[1] == null | variables[0] == null)
                {
                    // Returns before any connection is taken if two variables are not checked.
                    this.Cursor = System.Windows.Forms.Cursors.Default;
                    MessageBox.Show("Please select two variables");
                    lblLoadingMsg.Text = "Ready.";
                    return;
                }

               //get  limits for variables

                
                for (int var = 0; var < 2; var++)
                {
                    if (variables[var] != null)
                    {
                        for (int loc = 0; loc < owner.myDataRepository.Models[modelindex].Variables.Length; loc++)
                        {
                            if (owner.myDataRepository.Models[modelindex].Variables[loc].Name != null && variables[var] != null && variables[var].ToString().Trim().Equals(owner.myDataRepository.Models[modelindex].Variables[loc].Name.Trim().ToString()))
                            {
                                xMin[var] = owner.myDataRepository.Models[modelindex].Variables[loc].UserLow;
                                xMax[var] = owner.myDataRepository.Models[modelindex].Variables[loc].UserHigh;
                            }
                        }
                    }
                }
             

                //get data from database now

                sqlLine = "Select " + clmsQuery + ",RelativeSimilarity from ModelDensity with(nolock)";


                // The connection is tagged with the same label as display2DensityChart's request;
                // -1 means none was free.
                MM_DBCon_id = owner.myDBManager.GetFreeDBConn("displayCorrRawDataCharts", modelname);
                if (MM_DBCon_id == -1)
                {
                    MessageBox.Show("Unable to get free database connection");
                    return;
                }
             
                //get data from the database
                lblLoadingMsg.Text = "Going to database...";
                Application.DoEvents();

                if (!owner.myDBManager.GetDataReader(sqlLine, MM_DBCon_id, ref myReader))
                {
                    MessageBox.Show("Unable to Read selected data. See log file for details");
                    this.Cursor = System.Windows.Forms.Cursors.Default;
                }
                // Every ModelDensity row is read until stopReport is set, which the loop clears
                // before it stops.
                while(myReader.Read())
                {
                    if (stopReport)
                    {
                        stopReport = false;
                        break;
                    }
                    // The counter is raised first, so the current row is stored at index MM_DBCon
                    // - 1.
                    MM_DBCon = MM_DBCon + 1;

                    //data array resizing
                    if (dataX.Length < MM_DBCon)
                    {
                        // Past the one-million preallocation, the arrays grow by one element per
                        // row.
                        Array.Resize(ref dataX, MM_DBCon);

                        Array.Resize(ref dataY, MM_DBCon);

                        Array.Resize(ref dataZ, MM_DBCon);
                    }

                    // The float casts throw on NULL or non-float columns, and the chart then ends
                    // in the catch block.
                    dataX[MM_DBCon - 1 ]= (double) myReader[variables[0]];
                         
                    dataY[MM_DBCon - 1 ]= (double) myReader[variables[1]];
                         
                    dataZ[MM_DBCon - 1 ]= (double) myReader["RelativeSimilarity"];
                     
                }
              //resize to needed size
                Array.Resize(ref dataX,MM_DBCon);

                // After trimming, the surface gets exactly as many points as rows were read.
                Array.Resize(ref dataY,MM_DBCon);

                Array.Resize(ref dataZ,MM_DBCon);


                //display the data

                lblLoadingMsg.Text = "Charting....";

                // The canvas is 600 x 500, with a brushed-silver background and a gray border.
                SurfaceChart surfaceChart = new SurfaceChart(600, 500, Chart.brushedSilverColor(),
                    0x888888);

                surfaceChart.setRoundedFrame(0xffffff, 20, 0, 20, 0);

                // Add a title to the chart
                surfaceChart.addTitle("Surface Map Chart [Red : high density, dark blue: low density]",
                    "Arial Bold Italic",11);

                // Set the center of plot region at (290, 235), width x depth x height = 360 x 360 x 180
                // pixels
                surfaceChart.setPlotRegion(290, 235, 360, 360, 180);

                // Rotate around the x-axis by 45 degrees. Tilt towards the left by 45 degrees.
                surfaceChart.setViewAngle(45, -45);

                // Set perspective level to 30%
                surfaceChart.setPerspective(30);

        // Set the data to use to plot the chart
                surfaceChart.setData(dataX, dataY, dataZ);

                surfaceChart.setSurfaceAxisGrid(0x0c000000);

                surfaceChart.setContourColor(0xffffff);

                // Set wall to white (0xffffff) color
                surfaceChart.setWallColor(0xffffff);

                surfaceChart.setWallGrid(0,0, 0x000000, 0x888888, 0x888888, 0x888888);

                // Set wall thickness to 0
                surfaceChart.setWallThickness(0, 0, 0);

                surfaceChart.setWallVisibility(true, false, false);

                // Add an x-axis label using Arial Bold font
                surfaceChart.xAxis().setTitle(variables[0], "Arial Bold",  12);

                // Add a y-axis title using Arial Bold font
                surfaceChart.yAxis().setTitle(variables[1],"Arial Bold",  12);
                // Both horizontal axes scale to the data range of their variable.
                surfaceChart.xAxis().setAutoScale();
                surfaceChart.yAxis().setAutoScale();
            

                // Add a color axis legend at (550, 40) with a height of 400 pixels
                surfaceChart.setColorAxis(550, 40, Chart.TopLeft, 400, Chart.Right);

        
                // Display the chart
                this.theChart.Chart = surfaceChart;
         
                lblLoadingMsg.Text = "Ready.";
                this.Cursor = System.Windows.Forms.Cursors.Default;

                // The bitmap is written only when makePDF is true and the user confirms a file
                // name.
                if (makePDF)
                {
                    saveFileDialog1.Filter = "Bitmap Image (.bmp)|*.bmp";
                    if (saveFileDialog1.ShowDialog() == DialogResult.OK)
                    {
                        surfaceChart.makeChart(saveFileDialog1.FileName);
                    }
                }
                // The reader and connection are released after the save dialog, and the id is not
                // reset to -1 afterwards.
                myReader.Close();
                owner.myDBManager.FreeDBConn(MM_DBCon_id);



            }
            catch (Exception ex)
            {
                // Resets the cursor and status label, frees the connection id, and logs the
                // message at level 4.
                this.Cursor = System.Windows.Forms.Cursors.Default;
                lblLoadingMsg.Text = "Error.";
                owner.myDBManager.FreeDBConn(MM_DBCon_id);
                owner.myLogManager.AddLine2LogFile(ex.Message, this.GetType().Name, MethodBase.GetCurrentMethod().Name, 4, Thread.CurrentThread.Name);
            }
        }

        
        
        /// <summary>
        /// For one checked variable, counts how much its value changes between a row and each of
        /// the next 29 rows, then draws a contour of those counts by window size and change bin.
        /// </summary>
        private void display3DensityROCbyTimeChart(bool makePDF)
        {
            int MM_DBCon_id = -1;
            int MM_DBCon = 0;

            string clmQuery = "";

            string sqlLine = "";

            SqlDataReader myReader = null;

            // Ten million values are preallocated; each row beyond that grows the array by one
            // element.
            double[] tonRateData = new double[10000000];
            // dArrayROCbyTime[window, bin] counts how often a change over the given number of rows
            // fell into one of 40 equal change bins.
            double[,] dArrayROCbyTime = new double[40, 40];
            double dLow = 0.0D, dHigh = 0.0D;
            double dataMin = double.MaxValue;
            double dataMax = double.MinValue;

            // The 40 x 40 grid is flattened into 1600 scattered points for the contour layer.
            double[] xData = new double[40 * 40];
            double[] yData = new double[40 * 40];
            double[] zData = new double[40 * 40];

            double tmpVal =0;
            double dChange = 0.0D;
            int position = 0;

            
            try
            {
                this.Cursor = System.Windows.Forms.Cursors.WaitCursor;
                Chart.setLicenseCode("YOUR-CHARTDIRECTOR-LICENSE-CODE");
                
                // The loop keeps overwriting clmQuery, so only the last checked item in the list
                // is used.
                for (int loc = 0; loc < clbVars.Items.Count; loc++)
                {
                    if (clbVars.GetItemCheckState(loc) == CheckState.Checked)
                    {
                        clmQuery = clbVars.Items[loc].ToString();
                    }
                }

                // With nothing checked, the method returns before any connection is taken.
                if (clmQuery.Equals(""))
                {
                    this.Cursor = System.Windows.Forms.Cursors.Default;
                    MessageBox.Show("Please select variable");
                    lblLoadingMsg.Text = "Ready.";
                    return;
                }


                //get  limits for variable

                for (int loc = 0; loc < owner.myDataRepository.Models[modelindex].Variables.Length; loc++)
                {
                    // The matching variable's UserLow and UserHigh become the clamp range; if no
                    // name matches, both stay 0 and every value clamps to 0.
                    if (owner.myDataRepository.Models[modelindex].Variables[loc].Name != null && clmQuery != null && clmQuery.ToString().Trim().Equals(owner.myDataRepository.Models[modelindex].Variables[loc].Name.Trim().ToString()))
                    {
                        dLow = owner.myDataRepository.Models[modelindex].Variables[loc].UserLow;
                        dHigh = owner.myDataRepository.Models[modelindex].Variables[loc].UserHigh;
                    }
                }
               
                //get data from the database now

                if (!rbHistoryChart.Checked)
                {
                    // Rows must be in time order, because changes are taken between row positions;
                    // history mode adds an inclusive date span.
                    sqlLine = "Select TimeStamp,[" + clmQuery.Replace("]", "]]") + "] from ModelData with(nolock) order by TimeStamp ";
                }
                 
                if (rbHistoryChart.Checked)
                {
                    sqlLine = "Select TimeStamp,[" + clmQuery.Replace("]", "]]") + "] from ModelData with(nolock)";

                    sqlLine = sqlLine + " where TimeStamp >='" + this.dtStartTime.Value.ToString("yyyy/MM/dd HH:mm:ss", CultureInfo.InvariantCulture) + "'";
                    sqlLine = sqlLine + " and TimeStamp <='" + this.dtEnddate.Value.ToString("yyyy/MM/dd HH:mm:ss", CultureInfo.InvariantCulture) + "'";

                    sqlLine += "  order by TimeStamp ";
                }           

                // A result of -1 means no free connection; the method returns.
                MM_DBCon_id = owner.myDBManager.GetFreeDBConn("display2ROCbyTimeDensityChart", modelname);
                if (MM_DBCon_id == -1)
                {
                    MessageBox.Show("Unable to get free database connection");
                    return;
                }
              
                //get data from the database
                lblLoadingMsg.Text = "Going to database...";
                Application.DoEvents();
                

                if (!owner.myDBManager.GetDataReader(sqlLine, MM_DBCon_id, ref myReader))
                {
                    owner.myDBManager.FreeDBConn(MM_DBCon_id);
                    MessageBox.Show("Unable to Read selected data. See log file for details");
                    this.Cursor = System.Windows.Forms.Cursors.Default;
                }

                while (myReader.Read())
                {
                    if (stopReport)
                    {
                        stopReport = false;
                         break;
                    }
                    
                    // The counter is raised before the row is checked; a NULL row lowers it again
                    // below, so skipped rows leave no gap.
                    MM_DBCon = MM_DBCon + 1;

                    //data too small?
                    if (tonRateData.Length < MM_DBCon)
                    {
                        Array.Resize(ref tonRateData, MM_DBCon);
                      

                    }

                    // Values outside the user range are clamped to its nearest limit, so a single
                    // spike cannot stretch the change range. A NULL row is skipped.
                    if (myReader[clmQuery] == DBNull.Value)
                    {
                        MM_DBCon = MM_DBCon - 1;
                        continue;
                    }
                    // With range 0..10, a value of 7 is stored as 7, 12 is stored as 10 and -1 is
                    // stored as 0.
                    if ((double)myReader[clmQuery]  >= dLow && (double)myReader[clmQuery] <= dHigh && myReader[clmQuery] != DBNull.Value)
                    {

                        tonRateData[MM_DBCon - 1] = (double)myReader[clmQuery];
                    }
                    else
                    {
                        if ((double)myReader[clmQuery] < dLow)
                        {

                            tonRateData[MM_DBCon - 1] = dLow;
                        }
                        if ((double)myReader[clmQuery] > dHigh)
                        {
                            tonRateData[MM_DBCon - 1] = dHigh;
                        }
                    }
                }
                // The connection is freed as soon as reading ends, before the heavier
                // calculations.
                owner.myDBManager.FreeDBConn(MM_DBCon_id);

                // Trims the array to the number of stored rows.
                Array.Resize(ref tonRateData,MM_DBCon);
                
                //setting data block to be used in charting
                //calculate maximum and minimum deviations

                for (int loc = 0; loc < tonRateData.Length - 30; loc++)
                {
                    // For start row loc, the differences to rows loc+1 through loc+29 set the
                    // change range. For values 4, 6, 5 starting at loc 0, window 1 gives +2 and
                    // window 2 gives +1. With fewer than 31 rows the loops do not run, and dataMin
                    // and dataMax keep their starting extremes.
                    for (int window = 1; window < 30; window++)
                    {

                        tmpVal = tonRateData[loc + window] - tonRateData[loc];
                        if (dataMin > tmpVal)
                        {
                            dataMin = tmpVal;
                        }
                        if (dataMax < tmpVal)
                        {
                            dataMax = tmpVal;
                        }
                    }
                }

                //set limits to user provided after data limits have been setup.

                if (!txtLowM.Text.Equals(""))
                {
                    // Non-empty text is parsed with the current culture, and unparsable text keeps
                    // the computed limit; because this runs after the scan, the user can narrow or
                    // widen the range.
                    if (double.TryParse(txtLowM.Text, out tmpVal))
                    {
                        dataMin = tmpVal;
                    }
                }

                if (!txtHighM.Text.Equals(""))
                {
                    if (double.TryParse(txtHighM.Text, out tmpVal))
                    {
                        dataMax = tmpVal;
                    }
                }
                

                // create array for display

                for (int loc2 = 0; loc2 < tonRateData.Length - 30; loc2++)
                {
                    for (int window = 1; window < 30; window++)
                    {

                        // The same differences are recomputed and clamped to the final range, so a
                        // user-narrowed range piles the extreme changes into the end bins.
                        dChange = tonRateData[loc2 + window] - tonRateData[loc2];

                        if(dChange > dataMax)
                        {
                            dChange = dataMax;
                        }

                        if(dChange < dataMin)
                        {
                            dChange = dataMin;
                        }



                        // position = round((dChange - dataMin) / (dataMax - dataMin) * 40). With
                        // min -2, max 2 and change 0.5, that is 2.5 / 4 * 40 = 25. A change equal
                        // to dataMax gives 40 and is not counted. dataMax must differ from dataMin
                        // for the division to give a bin.
                        position = (int)System.Math.Round((( dChange - dataMin) / (dataMax - dataMin) * 40), 0);

                        if(position >=0 && position <= 39)
                        {
                            // Only rows 1..29 of the first index are ever filled, so rows 0 and
                            // 30..39 stay zero.
                            dArrayROCbyTime [window , position] += 1;

                        }

                    }
                    
                }

                //prepare for use in charting

                for(int loc3 = 0; loc3 < 40; loc3++)
                {
                    for (int loc2 = 0; loc2 < 40; loc2++)
                    {

                        // Point index loc3 + 40 * loc2 pairs window row loc3 on x with the lower
                        // edge of change bin loc2 on y; with min -2 and max 2, bin 25 lies at -2 +
                        // 25 * 0.1 = 0.5.
                        xData[loc3 + 40 * loc2] = loc3;

                        yData[loc3 + 40 * loc2] = dataMin + loc2 * (dataMax - dataMin) / 40.0D;

                        zData[loc3 + 40 * loc2] = dArrayROCbyTime[loc3, loc2];
                    }
                }

                // Counts above 200 are capped at 200; the color scale set below is fixed at
                // 0..250.
                for(int z =0; z < zData.Length; z++)
                {
                    if(zData[z] >200)
                    {
                        zData[z] = 200;
                    }
                }


                //display the data

                lblLoadingMsg.Text = "Charting....";


                // The 400 x 400 plot area leaves room for the color axis at x = 505.
                XYChart view = new XYChart(600,500);

                view.setPlotArea(75, 40, 400, 400, -1, -1, -1, view.dashLineColor(unchecked((int)0x80000000), Chart.DotLine),
                    -1);

                // Add a title to the chart
                view.addTitle("ROC by time window and change",
                    "Times New Roman Bold Italic", 18);

                view.yAxis().setTitle("Change in variable",
                    "Arial Bold Italic",  12);


                view.xAxis().setTitle("Time window",
                    "Arial Bold Italic",   12);


                view.xAxis().setWidth(3);
                view.yAxis().setWidth(3);

                ContourLayer layer = view.addContourLayer(xData,yData,zData);

                view.getPlotArea().moveGridBefore(layer);


                layer.setColorAxis(505, 40, Chart.TopLeft, 400, Chart.Right);
                layer.colorAxis().setColorGradient(true);
                // A fixed linear color scale keeps colors comparable between runs instead of
                // following each run's highest count.
                layer.colorAxis().setLinearScale(0, 250);

                this.theChart.Chart = view;
                this.theChart.ImageMap = view.getHTMLImageMap("clickable", "",
                    "title='[{dataSetName}] Range = {x} miles, Capacity = {value} tons, Length = {z} meters'");

                this.theChart.Chart = view;

                lblLoadingMsg.Text = "Ready.";
                this.Cursor = System.Windows.Forms.Cursors.Default;

                // The bitmap is written only when makePDF is true and a file name is confirmed.
                if (makePDF)
                {
                    saveFileDialog1.Filter = "Bitmap Image (.bmp)|*.bmp";
                    if (saveFileDialog1.ShowDialog() == DialogResult.OK)
                    {
                        view.makeChart(saveFileDialog1.FileName);
                    }
                }



            }
            catch (Exception ex)
            {
                // Resets the cursor and status label, frees the connection id, and logs the
                // message at level 4.
                this.Cursor = System.Windows.Forms.Cursors.Default;
                lblLoadingMsg.Text = "Error.";
                owner.myDBManager.FreeDBConn(MM_DBCon_id);
                owner.myLogManager.AddLine2LogFile(ex.Message, this.GetType().Name, MethodBase.GetCurrentMethod().Name, 4, Thread.CurrentThread.Name);
            }
        }



        /// <summary>
        /// Tracks for how many consecutive rows BM stays at or above each tenth, counts every run
        /// length per level, and draws the counts as a contour with run length on x and BM level on
        /// y.
        /// </summary>
        private void display3DensityDCbyTimeChart(bool makePDF)
        {
            int MM_DBCon_id = -1;

            string sqlLine;

            SqlDataReader myReader = null;

            int block = 0, loc2 = 0;
            int dLoc = 0;

            // Default scale: run lengths up to 59 and BM levels 0..0.9. The settings are linked:
            // wSpan = bLim + 1, dLim2 = bLim - 1, dLim3 = wMax - 2, wMax2 = wMax - 1 and dLim =
            // wMax * wSpan (61 * 11 = 671), so a new scale must keep these relations.
            int wMax = 61;
            int wSpan = 11;
            int dLim = 671;

            int bLim = 10;
            int dLim2 = 9;
            int dLim3 = 59;
            int wMax2 = 60;

            double dScale = 1;


            // Scale 2 allows run lengths up to 179 and levels up to 1.9, and dScale 2 with bLim 20
            // keeps the y step at 0.1.
            if (rbScale2.Checked == true)
            {
                wMax = 181;
                wSpan = 21;
                dLim = 3801;

                bLim = 20;
                dLim2 = 19;
                dLim3 = 179;
                wMax2 = 180;

                dScale = 2.0D;

            }


            // This check comes after scale 2, so if both were checked, scale 3 settings win.
            if (rbScale3.Checked == true)
            {
                wMax = 301;
                wSpan = 31;
                dLim = 9331;

                bLim = 30;
                dLim2 = 29;
                dLim3 = 299;
                wMax2 = 300;

                dScale = 3.0D;

            }




            // tonRateData[runLength, level] counts the rows that recorded a given run length at a
            // given level.
            double[,] tonRateData = new double[wMax , wSpan];
            // blocks[k] is the current run of consecutive rows whose rounded BM * 10 exceeds k.
            // The extra slot at index bLim is never written, so it stays 0 and the search below
            // always finds a zero.
            int[] blocks = new int[wSpan];

            

            // dLim points are allocated, but only bLim * wMax2 of them are filled from the counts.
            double[] xData = new double[dLim];
            double[] yData = new double[dLim];
            double[] zData = new double[dLim];


         

            
           

            try
            {
                this.Cursor = System.Windows.Forms.Cursors.WaitCursor;
              
                Chart.setLicenseCode("YOUR-CHARTDIRECTOR-LICENSE-CODE");
                

                //get data from the database now

                sqlLine = "Select TimeStamp,BM from ModelMulti with(nolock) where BM >0 ";

                if (rbHistoryChart.Checked)
                {
                    sqlLine = sqlLine + " and TimeStamp >='" + this.dtStartTime.Value.ToString("yyyy/MM/dd HH:mm:ss", CultureInfo.InvariantCulture) + "'";
                    sqlLine = sqlLine + " and TimeStamp <='" + this.dtEnddate.Value.ToString("yyyy/MM/dd HH:mm:ss", CultureInfo.InvariantCulture) + "'";
                }

                sqlLine += " order by TimeStamp";


                MM_DBCon_id = owner.myDBManager.GetFreeDBConn("display2ROCbyTimeDensityChart", modelname);
                if (MM_DBCon_id == -1)
                {
                    MessageBox.Show("Unable to get free database connection");
                    return;
                }

                //get data from the database
                lblLoadingMsg.Text = "Going to database...";
                Application.DoEvents();

                if (!owner.myDBManager.GetDataReader(sqlLine, MM_DBCon_id, ref myReader))
                {
                    owner.myDBManager.FreeDBConn(MM_DBCon_id);
                    MessageBox.Show("Unable to Read selected data. See log file for details");
                    this.Cursor = System.Windows.Forms.Cursors.Default;
                }
                while (myReader.Read())
                {
                    if (stopReport)
                    {
                        stopReport = false;
                        break;
                    }


                if(myReader["BM"] != DBNull.Value)
                {
                    // For example, BM 0.46 becomes block 5 and 0.31 becomes block 3; capping at
                    // dLim2 keeps the highest level at bLim - 1.
                    block =(int) System.Math.Round((double) myReader["BM"] * 10.0D, 0);

                    if (block > dLim2)
                    {
                        block = dLim2;
                    }

                    // A row at level block extends the runs of levels 0..block-1 and ends the runs
                    // of block and above. For rows 0.46, 0.52, 0.31, blocks[0..4] become 1, then
                    // 2; the third row makes blocks[0..2] = 3 and resets blocks[3..].
                    for(loc2 =0; loc2 < block; loc2 ++)
                    {
                        blocks[loc2] += 1;
                    }

                    for(loc2 = block; loc2 <bLim; loc2 ++)
                    {
                        blocks[loc2] = 0;
                    }

                }
                else
                {
                    // A NULL BM ends every run.
                    for(loc2 = 0; loc2 <bLim; loc2 ++)
                    {
                        //reset data counter
                        if(loc2 < bLim)
                        {
                            blocks[loc2] = 0;
                        }
                    }
                }
                    // The search stops at the first k whose next slot is 0, which is block - 1 (or
                    // 0 when block is 0), and records that level's current run length. The three
                    // rows above record [1,4], [2,4] and [3,2].
                    for(loc2 =0; loc2 < bLim; loc2 ++)
                    {
                        if(blocks[loc2 + 1] == 0)
                        {
                            dLoc = blocks[loc2];
                            // Runs longer than dLim3 are counted in the last row instead of
                            // overflowing the array.
                            if(dLoc > dLim3)
                            {
                                dLoc = dLim3;
                            }   
                            tonRateData[dLoc, loc2] += 1;

                            break;
                        }
                    }
                    
                }
                // The connection is returned as soon as reading ends, before the grid is built.
                owner.myDBManager.FreeDBConn(MM_DBCon_id);

                //setting data block to be used in charting
                       

                for(int loc = 0; loc < wMax2; loc++)
                {
                    for(int window =0; window < bLim; window ++)
                    {

                        // x is the run length loc. y = dScale * window / bLim works out to window
                        // / 10 at every scale (1/10, 2/20, 3/30), matching the BM * 10 levels.
                        xData[bLim * loc + window] = loc;

                        yData[bLim * loc + window] = (1 * dScale * window) / bLim;

                   
                    
                        // Zero counts are raised to 1 (in tonRateData as well) and counts of 300
                        // or more are capped at 300, so z stays between 1 and 300.
                        if(tonRateData[loc, window] < 1)
                        {
                            tonRateData[loc, window] = 1;
                            zData[bLim * loc + window] = tonRateData[loc, window];
                        }
                        else if (tonRateData[loc, window] < 300)
                        {
                            zData[bLim * loc + window] = tonRateData[loc, window];
                        }
                        else
                        {
                            zData[bLim * loc + window] = 300;
                        }
                    }
                    
                }
               
                // Entries past bLim * wMax2 are never filled above, so this pass sets their z to 1
                // while their x and y stay 0.
                for(int loc =0; loc < zData.Length; loc++)
                {
                    if(zData[loc] < 1)
                    {
                        zData[loc] = 1;
                    }
                }

                //display the data

                lblLoadingMsg.Text = "Charting....";


                XYChart view = new XYChart(600,500);

                view.setPlotArea(75, 40, 400, 400, -1, -1, -1, view.dashLineColor(unchecked((int)0x80000000),
                    Chart.DotLine), -1);

                // Add a title to the chart
                view.addTitle("Dynamic change by time window",
                    "Times New Roman Bold Italic", 18);

              
                view.yAxis().setTitle("Dynamic change value",
                    "Arial Bold Italic",   12);
               

                view.xAxis().setTitle("Time window",
                    "Arial Bold Italic",   12);


                view.xAxis().setWidth(3);
                view.yAxis().setWidth(3);

                ContourLayer layer = view.addContourLayer(xData,yData,zData);

                view.getPlotArea().moveGridBefore(layer);

                layer.setColorAxis(505, 40, Chart.TopLeft, 400, Chart.Right);
                layer.colorAxis().setColorGradient(true);
                // The color scale is fixed at 0..100, so any count from 100 to the 300 cap shares
                // the top color.
                layer.colorAxis().setLinearScale(0, 100);

                this.theChart.Chart = view;
                this.theChart.ImageMap = view.getHTMLImageMap("clickable", "",
                    "title='[{dataSetName}] Range = {x} min = {value} tons, Length = {z} meters'");

                this.theChart.Chart = view;

                lblLoadingMsg.Text = "Ready.";
                this.Cursor = System.Windows.Forms.Cursors.Default;

                // The bitmap is written only when makePDF is true and a file name is confirmed.
                if (makePDF)
                {
                    saveFileDialog1.Filter = "Bitmap Image (.bmp)|*.bmp";
                    if (saveFileDialog1.ShowDialog() == DialogResult.OK)
                    {
                        view.makeChart(saveFileDialog1.FileName);
                    }
                }



            }
            catch (Exception ex)
            {
                // Resets the cursor and status label, frees the connection id, and logs the
                // message at level 4.
                this.Cursor = System.Windows.Forms.Cursors.Default;
                lblLoadingMsg.Text = "Error.";
                owner.myDBManager.FreeDBConn(MM_DBCon_id);
                owner.myLogManager.AddLine2LogFile(ex.Message, this.GetType().Name, MethodBase.GetCurrentMethod().Name, 4, Thread.CurrentThread.Name);
            }
        }


        private void btnRefershChart_Click(object sender, EventArgs e)
        {
            doShowChart(false);
        }

        private void cmbChartType_SelectedIndexChanged(object sender, EventArgs e)
        {
            try
            {
                // The group box caption follows the chosen chart type's text.
                grpBox.Text = this.cmbChartType.Text;
                // Each index 0..17 passes a seven-character pattern of 0s and 1s to
                // setEnableDisable; indexes 18 and above match no case, so the previous pattern
                // stays in effect.
                switch (this.cmbChartType.SelectedIndex)
                {
                    case 0:
                        setEnableDisable("0000110");
                        break;
                    case 1:
                        setEnableDisable("1110001");
                        break;
                    case 2:
                        setEnableDisable("0000001");
                        break;
                    case 3:
                        setEnableDisable("0000000");
                        break;
                    case 4:
                        setEnableDisable("0000000");
                        break;
                    case 5:
                        setEnableDisable("0001010");
                        break;
                    case 6:
                        setEnableDisable("0000000");
                        break;
                    case 7:
                        setEnableDisable("0001010");
                        break;
                    case 8:
                        setEnableDisable("0001000");
                        break;
                    case 9:
                        setEnableDisable("0001000");
                        break;
                    case 10:
                        setEnableDisable("0001000");
                        break;
                    case 11:
                        setEnableDisable("0001000");
                        break;
                    case 12:
                        setEnableDisable("0000000");
                        break;
                    case 13:
                         setEnableDisable("0000110");
                        break;
                    case 14:
                        setEnableDisable("0000110");
                        break;
                    case 15:
                        setEnableDisable("0000000");
                        break;
                    case 16:
                        setEnableDisable("0000011");
                        break;
                    case 17:
                        setEnableDisable("0000000");
                        break;
                }


                // The scale selector is shown only for chart type 18, the one that reads it.
                if (this.cmbChartType.SelectedIndex == 18)
                {
                    dcScale.Visible = true;
                }
                else
                {
                    dcScale.Visible = false;
                }

                // The mark-by-rule control is enabled only for chart type index 0.
                if (this.cmbChartType.SelectedIndex == 0)
                {
                    this.selectMarkByRule.Enabled = true;
                }
                else
                {
                    this.selectMarkByRule.Enabled = false;

                }

            }
            catch (Exception ex)
            {
                // Errors here are only logged at level 4; the user sees no message.
                owner.myLogManager.AddLine2LogFile(ex.Message, this.GetType().Name, MethodBase.GetCurrentMethod().Name, 4, Thread.CurrentThread.Name);
            }
        }
    }
}
