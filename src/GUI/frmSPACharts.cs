/*
 * Shows charts for one SPA link. The constructor copies the link's identity into fields and fills
 * the limit and scale boxes from the owner's model repository, loading model variables from the
 * newest stored model XML when a model has none yet. It then sets a seven-day window ending at the
 * last prediction and draws the Spatial Limits line chart at once. Each loader queries the link's
 * own Predictions table for the picked window and fills the shared arrays labels and data1 to
 * data8, and each display method reads those same arrays, so a loader must run before the renderer
 * it is paired with. btnGenerateCharts_Click picks the pair from the chart type list, and a loader
 * reports failure by setting lblLoadingMsg to "Error.", which stops the drawing; every method
 * catches its own exceptions and logs them through the owner's log manager.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using ChartDirector;
using System.Reflection;
using System.Drawing.Drawing2D;

namespace DetectorThinClient.GUI
{
    public partial class frmSPACharts : Form
    {
        /// <summary>
        /// Supplies the log manager, model repository and database manager that every method uses;
        /// each catch block logs through it, so the constructor assigns it right after
        /// InitializeComponent and before any other step.
        /// </summary>
        private Program owner = null;                                           //parnet form
        /// <summary>
        /// Kept alongside ObjectNumber, which receives the same id and is the value used to name
        /// the predictions table.
        /// </summary>
        public int ObjectLinkid = -1;// SPA link ID 
        public int ObjectIndex = -1;// SPA link index 
        public string ModelName = "";// Model Name
        public string VariableName = ""; // Variavle Name
        /// <summary>
        /// LowLimit and HighLimit are the forced axis scale, not alarm limits: getMinMaxScale seeds
        /// them from the variable's Chart_Min and Chart_Max, displaySPALimitsCharts re-parses them
        /// from the Line tab, and displayActualvsPredictedCharts overwrites them from the Ac
        /// &lt;--&gt; Pr tab, so displayRawDataCharts and displayAdjusredLearningSet draw with
        /// whichever pair was parsed last.
        /// </summary>
        public double LowLimit=0; // low Limit
        public double HighLimit=0; // High Limit
        /// <summary>
        /// User and stat limits are parsed from the read-only limit boxes only when their Show
        /// checkbox is ticked at load time; otherwise they keep their earlier value, 0 until the
        /// first such parse, and that value is copied into every row of data5 to data8.
        /// </summary>
        public double UserLowLimit=0; // User Low Limit
        public double UserHighLimit=0; // User High Limit
        public double StatLowLimit=0; // Stat Low Limit
        public double StatHighLimit=0; // Stat High Limit
        /// <summary>
        /// The nine arrays start at one million slots; a time-series load grows them a slot at a
        /// time only past that size and then trims them to the row count, so after a load each
        /// array's length equals the number of rows read and labels.Length drives the x-axis label
        /// step.
        /// </summary>
        private string[] labels = new string[1000000]; // label for x axis at line chart
        /// <summary>
        /// What the arrays hold depends on the last loader: getSPALimitsDataFromModel fills all
        /// nine with one entry per prediction row, while both violation loaders put event lengths
        /// in labels and counts in data1 and leave data2 to data8 as they were.
        /// </summary>
        private double[] data1 = new double[1000000]; // data for actual
        private double[] data2 = new double[1000000];  // data for predicted
        private double[] data3 = new double[1000000]; // low limit
        private double[] data4 = new double[1000000]; // high limit
        private double[] data5 = new double[1000000]; // User high limit
        private double[] data6 = new double[1000000]; // User low limit
        private double[] data7 = new double[1000000]; // Stat high limit
        private double[] data8 = new double[1000000]; // Stat low limit

        public string description;  // description link
        public string measurment;   // measument of link
        /// <summary>
        /// Parsed in the constructor; init makes it the end of the default date window and the
        /// point seven days before it the start.
        /// </summary>
        private DateTime Last_TimeStamp; // last time stamp of last prediction
        private string Units;
        /// <summary>
        /// Formatted with five digits to build the per-link table name, so an id of 42 reads from
        /// Predictions_00042, and an id above 99999 keeps all its digits.
        /// </summary>
        private int ObjectNumber;
        ToolTip toolTip1 = new ToolTip();

        #region "Initial parameters and form load"
        /// <summary>
        /// sets up the form
        /// </summary>
        /// <param name="obj">parent form</param>
        /// <param name="id">ID of SPA link</param>
        /// <param name="index">Index of SPA link</param>
        /// <param name="Model">model name</param>
        /// <param name="variable">variable name</param>
        /// <param name="_description">SPA link description</param>
        /// <param name="_measurment">Measurement name</param>
        /// <param name="last_time_stamp">last time stamp of prediction</param>
        /// <param name="_units">Eng_Units of SPA link</param>
        public frmSPACharts(Program obj, int id, int index, string Model, string variable, string _description, string _measurment, string last_time_stamp, string _units)
        {
            // The order of calls matters: controls exist only after InitializeComponent, the owner
            // must be set before anything that can log, limits and link details are shown before
            // the first load, and init sets the date window that displaySPALimitsDataChart
            // queries. Any exception stops the remaining steps and is only logged, so the form can
            // open without limits or a chart.
            try
            {
                InitializeComponent();
                owner = obj;
                ObjectLinkid = id;
                ObjectIndex = index;
                initTTT();

                description = _description;
                measurment = _measurment;
                ModelName = Model;
                VariableName = variable;
                ObjectNumber = id;
                txtModel.Text = Model;
                txtVariable.Text = variable;
                // Convert.ToDateTime throws on a string it cannot parse, which jumps to the catch
                // and skips every step below, including the first chart.
                this.Last_TimeStamp = Convert.ToDateTime(last_time_stamp);
                ToolTip tt1 = new ToolTip();
                Units = _units;
                displayLinkDetails();
                // Runs before getMinMaxScale, so the repository's Variables are normally loaded by
                // the time that method looks them up.
                displayLimits();
                // The license code is set here and again at the start of each render method before
                // a chart object is built.
                ChartDirector.Chart.setLicenseCode("<chartdirector-license-code>");
                // Setting the chart type inside init raises cmbChartType_SelectedIndexChanged,
                // which disables the chart viewer; the chart drawn below stays disabled until
                // btnGenerateCharts_Click enables it again.
                init();
                // Fills the Line tab's Max and Min boxes, which displaySPALimitsCharts parses back
                // into HighLimit and LowLimit when it draws.
                getMinMaxScale();
                // Draws the default Spatial Limits line chart for the seven-day window without
                // waiting for a button click.
                displaySPALimitsDataChart();
            }
            catch (Exception err)
            {
                owner.myLogManager.AddLine2LogFile(err.Message, this.GetType().Name, MethodBase.GetCurrentMethod().Name, 4, System.Threading.Thread.CurrentThread.Name);
            }
        }

        /// <summary>
        /// sets up tool tips for controls
        /// </summary>
        private void initTTT()
        {
            try
            {
                // Balloon tips are shown even while the form is not the active window.
                toolTip1.IsBalloon = true;
                toolTip1.ShowAlways = true;

                toolTip1.SetToolTip(this.btnGenerateCharts, "Display chart.");
                toolTip1.SetToolTip(this.dtStartTime, "Start date of data for selected chart");
                toolTip1.SetToolTip(this.dtEnddate, "Start date of data for selected chart");
                toolTip1.SetToolTip(this.LeftYAutoscaleScale, "Force Y axis scale according to fields below");
                toolTip1.SetToolTip(this.txtLeftYMax, "Force Y max for line chart");
                toolTip1.SetToolTip(this.txtLeftYMin, "Force X max for line chart");
                toolTip1.SetToolTip(this.rbShowUserLimits, "Show user limits on chart");
                toolTip1.SetToolTip(this.rbShowStatLimits, "Show stat limits on chart");
                toolTip1.SetToolTip(this.cbShowMarkers, "Show data markers on chart");
                toolTip1.SetToolTip(this.cbForcePredicted_GT_StateHigh, "Shows only point where actual was out of statistical limits high");
                toolTip1.SetToolTip(this.cbForcePredicted_LT_StateLow, "Shows only point where actual was out of statistical limits low");
                toolTip1.SetToolTip(this.cbForceLimits, "Force limits for simulation of violation");
                toolTip1.SetToolTip(this.SPALimitsChange, "Change request of limit by percentages. Negative means smaller limits");
                toolTip1.SetToolTip(this.DelayTime, "Delay time in Minutes");
                // SetToolTip replaces a control's earlier text, so these two lines decide what the
                // two Predicted filter checkboxes show, not the texts set a few lines above.
                toolTip1.SetToolTip(this.cbForcePredicted_GT_StateHigh, "Filter only events that violates the high state limits");
                toolTip1.SetToolTip(this.cbForcePredicted_LT_StateLow, "Filter only events that violates the low state limits");
                toolTip1.SetToolTip(this.cbScaleAcvsPr, "Force X and Y axis scale");
                toolTip1.SetToolTip(this.cbShow45Line, "Show 45 degree line");
                toolTip1.SetToolTip(this.txtMaxAvP, "Max scale for axis");
                toolTip1.SetToolTip(this.txtMinAvP, "Min scale for axis");
            }
            catch (Exception err)
            {
                owner.myLogManager.AddLine2LogFile(err.Message, this.GetType().Name, MethodBase.GetCurrentMethod().Name, 4, System.Threading.Thread.CurrentThread.Name);
            }

        }
        /// <summary>
        /// loads min and max scale from current model
        /// </summary>
        private void getMinMaxScale()
        {
            try
            {
                // Scans every model for an exact, case-sensitive name match; when several
                // variables share VariableName the last one wins, and when none matches, the scale
                // fields and the Max and Min boxes keep their previous contents.
                for (int i = 0; i < owner.myDataRepository.Models.Length; i++)
                {
                    if (owner.myDataRepository.Models[i].Name != null && owner.myDataRepository.Models[i].Name.Equals(ModelName))
                    {
                        // Variables are loaded on demand; displayLimits, which runs first in the
                        // constructor, has normally loaded them already.
                        if (owner.myDataRepository.Models[i].Variables == null)
                        {
                            loadmodelvariables(i, owner.myDataRepository.Models[i].Name);
                        }
                        for (int v = 0; v < owner.myDataRepository.Models[i].Variables.Length; v++)
                        {
                            if (owner.myDataRepository.Models[i].Variables[v].Name != null && owner.myDataRepository.Models[i].Variables[v].Name.Equals(VariableName))
                            {
                                // Chart_Min and Chart_Max become the default forced Y scale; they
                                // take effect only when the Force Y scale checkbox is ticked.
                                LowLimit = owner.myDataRepository.Models[i].Variables[v].Chart_Min;
                                HighLimit = owner.myDataRepository.Models[i].Variables[v].Chart_Max;
                                txtLeftYMin.Text = LowLimit.ToString();
                                txtLeftYMax.Text = HighLimit.ToString();
                            }
                        }
                    }
                }
            }
            catch (Exception err)
            {
                owner.myLogManager.AddLine2LogFile(err.Message, this.GetType().Name, MethodBase.GetCurrentMethod().Name, 4, System.Threading.Thread.CurrentThread.Name);
            }
        }
        /// <summary>
        /// loads current model variables and scales
        /// </summary>
        /// <param name="ModelIndex">index of model in repository</param>
        /// <param name="modelName">name of model in repository</param>
        public void loadmodelvariables(int ModelIndex, string modelName)
        {
            // Fills the repository's Variables for one model from the newest stored model XML and
            // does nothing if they are already present. The array is created before the database
            // is touched, so after a failure the model keeps a non-null Variables array and later
            // calls do not retry the load.
            System.Xml.XmlDocument varDoc = new System.Xml.XmlDocument();
            int DBconnection = -1;
            string sqlString = "";
            System.Data.SqlClient.SqlDataReader varQueryReader = null;
            try
            {
                // Cursor.Current shows the wait cursor for this synchronous call; the finally
                // block restores it.
                Cursor.Current = Cursors.WaitCursor;
                //fill variables array from xml
                if (owner.myDataRepository.Models[ModelIndex].Variables == null)
                {
                    //add 32 as an initial array increment
                    owner.myDataRepository.Models[ModelIndex].Variables = new Definitions.Variable[32];
                    // The label and modelName are passed to the connection pool; the returned
                    // handle is what GetDataReader and FreeDBConn work with.
                    DBconnection = owner.myDBManager.GetFreeDBConn("GetCurrentModelVariables-SPA", modelName);
                    if (DBconnection == -1) owner.DBIsOpen = false;
                    owner.DBIsOpen = true;
                    // The query names no model: it takes the single ModelVersions row with the
                    // highest Id on the connection obtained for modelName.
                    sqlString = "SELECT top 1 ModelXML from ModelVersions with(nolock) order by Id desc ";
                    owner.myDBManager.GetDataReader(sqlString, DBconnection, ref varQueryReader);
                    // With TOP 1 the loop runs at most once; with no rows varDoc stays empty and
                    // parseXML still receives it.
                    while (varQueryReader.Read())
                    {
                        string XMLstring = varQueryReader[0].ToString();
                        varDoc.LoadXml(XMLstring);
                    }
                    owner.myDataRepository.parseXML(varDoc, ModelIndex);
                }
            }
            catch (Exception err)
            {
                // Unlike the other methods, this one logs with level 5 and also shows the message
                // in a MessageBox, which blocks until the user closes it.
                owner.myLogManager.AddLine2LogFile(err.Message, this.GetType().Name, MethodBase.GetCurrentMethod().Name, 5, System.Threading.Thread.CurrentThread.Name);
                MessageBox.Show(err.Message);
            }
            finally
            {
                // Runs on every path, so the connection is returned even when parsing fails, and
                // FreeDBConn also receives -1 when the exception came before a connection was
                // obtained.
                owner.myDBManager.FreeDBConn(DBconnection);
                Cursor.Current = Cursors.Default;
            }
        }
        /// <summary>
        /// sets up dates and default chart
        /// </summary>
        private void init()
        {
            try
            {
                // Sets the default window to the seven days ending at the last prediction; for
                // example, a last timestamp at 08:00 gives a window from 08:00 seven days earlier
                // to 08:00 that day. These pickers are what every loader sends as @StartTime and
                // @EndTime.
                dtEnddate.Value = this.Last_TimeStamp;
                dtStartTime.Value = this.Last_TimeStamp.AddDays(-7.0);
                // Selecting the Spatial Limits type raises cmbChartType_SelectedIndexChanged,
                // which opens the Line tab and disables the chart viewer.
                cmbChartType.SelectedIndex = 0;
            }
            catch (Exception err)
            {
                owner.myLogManager.AddLine2LogFile(err.Message, this.GetType().Name, MethodBase.GetCurrentMethod().Name, 4, System.Threading.Thread.CurrentThread.Name);
            }
        }
        /// <summary>
        /// displays description and units
        /// </summary>
        private void displayLinkDetails()
        {
            try
            {
                txtLinkDetails.Text = description;
                txtUnits.Text = Units;
            }
            catch (Exception err)
            {
                owner.myLogManager.AddLine2LogFile(err.Message, this.GetType().Name, MethodBase.GetCurrentMethod().Name, 4, System.Threading.Thread.CurrentThread.Name);
            }
        }
        /// <summary>
        /// displays all limits from repository to user fields
        /// </summary>
        private void displayLimits()
        {
            try
            {
                // loadmodelvariables is called for every named model without Variables before the
                // name comparison, so opening the form can fetch the XML of models other than
                // ModelName.
                for (int i = 0; i < owner.myDataRepository.Models.Length; i++)
                {
                    if (owner.myDataRepository.Models[i].Name != null)
                    {
                        if (owner.myDataRepository.Models[i].Variables == null)
                        {
                            loadmodelvariables(i, owner.myDataRepository.Models[i].Name);
                        }
                        if (owner.myDataRepository.Models[i].Name.Equals(ModelName))
                        {
                            for (int v = 0; v < owner.myDataRepository.Models[i].Variables.Length; v++)
                            {
                                if (owner.myDataRepository.Models[i].Variables[v].Name != null && owner.myDataRepository.Models[i].Variables[v].Name.Equals(VariableName))
                                {
                                    // Limits are shown with three decimals, and
                                    // getSPALimitsDataFromModel and the violation query read them
                                    // back from these boxes, so a stored 12.34567 is charted and
                                    // compared as 12.346.
                                    txtStatHigh.Text = owner.myDataRepository.Models[i].Variables[v].StatisticsHigh.ToString("0.000");
                                    txtStatLow.Text = owner.myDataRepository.Models[i].Variables[v].StatisticsLow.ToString("0.000");
                                    txtUserHigh.Text = owner.myDataRepository.Models[i].Variables[v].UserHigh.ToString("0.000");
                                    txtUserLow.Text = owner.myDataRepository.Models[i].Variables[v].UserLow.ToString("0.000");
                                }
                            }
                        }

                    }
                }
            }
            catch (Exception err)
            {
                owner.myLogManager.AddLine2LogFile(err.Message, this.GetType().Name, MethodBase.GetCurrentMethod().Name, 4, System.Threading.Thread.CurrentThread.Name);
            }
        }
        #endregion
        #region "Generate charts"
        /// <summary>
        /// loads data and displays it
        /// </summary>
        private void displaySPALimitsDataChart()
        {
            try
            {
                // The loader writes "Going to database..." before opening its connection, so an
                // "Error." left by an earlier run does not block this one unless it fails again.
                getSPALimitsDataFromModel();
                // A failed read keeps its "Error." and draws nothing from the half-filled arrays.
                if (!lblLoadingMsg.Text.Equals("Error."))
                    displaySPALimitsCharts();
            }
            catch (Exception err)
            {
                owner.myLogManager.AddLine2LogFile(err.Message, this.GetType().Name, MethodBase.GetCurrentMethod().Name, 4, System.Threading.Thread.CurrentThread.Name);
            }
        }
        /// <summary>
        /// Charts actual, predicted and limits data as line chart
        /// </summary>
        private void displaySPALimitsCharts()
        {
            try
            {
                // Setting this.Cursor keeps the wait cursor over the whole form while the chart is
                // built, not only during one call.
                this.Cursor = Cursors.WaitCursor;

                ChartDirector.Chart.setLicenseCode("<chartdirector-license-code>");

                int color;


                // Create a XYChart object of size this.Width - 10 x 450 pixels, with a pale
                // blue (0xeeeeff) background, a black border, and a 1 pixel 3D border effect.
                XYChart c = new XYChart(this.Width - 10, 450, 0xeeeeFF, 0, 1);
                // The chart and plot area follow the form's current width: a form 1330 pixels wide
                // gives a 1320-pixel chart with a 1110-pixel plot area starting 100 pixels from
                // the left, so a resize shows only on the next draw.
                c.setRoundedFrame();
                // Set the plotarea with white background. Turn on both
                // horizontal and vertical grid lines with light grey color (0xcccccc)
                c.setPlotArea(100, 40, (this.Width - 220), 380, 0xffffff, -1, -1, 0xcccccc, 0xcccccc);
                // Add a title to the x axis using 10 pts Arial Bold font
                c.xAxis().setTitle("Dates", "Arial Bold", 10);
                c.xAxis().setLabelStyle("Arial Bold", 10);
                // The Y axes are set to autoscale here and decided again after the series are
                // added, where the Force Y scale checkbox can replace this with a fixed range.
                c.yAxis().setAutoScale();
                // The Y axis title is the units text shown at the top of the form.
                c.yAxis().setTitle(txtUnits.Text);

                // HexConverter turns a named colour into a hex string: Color.Blue gives
                // "0x0000ff", which Convert.ToInt32 with base 16 reads as 255; Green gives
                // 0x008000 and Gray 0x808080.
                color = Convert.ToInt32(HexConverter(Color.Blue), 16);

                LineLayer layer = c.addLineLayer();
                // The Y axis line, labels and title take the Actual series colour.
                c.yAxis().setColors(color, color, color);

                // With markers ticked, each point also gets a circle symbol of size 3; otherwise
                // only the line is drawn.
                if (cbShowMarkers.Checked)
                {
                    layer.addDataSet(data1, color, "Actual (" + txtUnits.Text + ")").setDataSymbol(Chart.CircleSymbol, 3);
                }
                else
                {
                    layer.addDataSet(data1, color, "Actual (" + txtUnits.Text + ")");
                }

                c.yAxis2().setAutoScale();

                // Predicted is drawn in green from data2, with the same marker rule as Actual.
                color = Convert.ToInt32(HexConverter(Color.Green), 16);
                LineLayer layer1 = c.addLineLayer2();


                if (cbShowMarkers.Checked)
                {
                    layer1.addDataSet(data2, color, "Predicted (" + txtUnits.Text + ")").setDataSymbol(Chart.CircleSymbol, 3);
                }
                else
                {
                    layer1.addDataSet(data2, color, "Predicted (" + txtUnits.Text + ")");
                }
                color = Convert.ToInt32(HexConverter(Color.Gray), 16);
                LineLayer LMlayer1 = c.addLineLayer();

                // Low and high limits come from each row's LowLimit and HighLimit columns, so
                // these grey lines can move over time, while the user and stat lines repeat one
                // constant value.
                LMlayer1.addDataSet(data3, color, "Low Limit (" + txtUnits.Text + ")");
                color = Convert.ToInt32(HexConverter(Color.Gray), 16);
                LineLayer LMlayer2 = c.addLineLayer();
                LMlayer1.addDataSet(data4, color, "High Limit (" + txtUnits.Text + ")");
                // data5 and data6 were filled at load time; if this box was ticked after the last
                // load, they repeat whatever user limits were parsed before, 0 at first, until
                // Generate is clicked again.
                if (rbShowUserLimits.Checked)
                {
                    color = Convert.ToInt32(HexConverter(Color.Red), 16);
                    LineLayer UAlayer1 = c.addLineLayer();
                    UAlayer1.addDataSet(data5, color, "User High Limit (" + txtUnits.Text + ")");
                    color = Convert.ToInt32(HexConverter(Color.Red), 16);
                    LineLayer UAlayer2 = c.addLineLayer();
                    UAlayer1.addDataSet(data6, color, "User Low Limit (" + txtUnits.Text + ")");
                }
                // Stat limits follow the same rule, with data7 and data8 drawn in orange.
                if (rbShowStatLimits.Checked)
                {
                    color = Convert.ToInt32(HexConverter(Color.Orange), 16);
                    LineLayer SAlayer1 = c.addLineLayer();
                    SAlayer1.addDataSet(data7, color, "Stat High Limit (" + txtUnits.Text + ")");
                    color = Convert.ToInt32(HexConverter(Color.Orange), 16);
                    LineLayer SAlayer2 = c.addLineLayer();
                    SAlayer2.addDataSet(data8, color, "Stat Low Limit (" + txtUnits.Text + ")");
                }

                // TryParse leaves 0 for an empty or unreadable box, so a blank Max and Min give 0
                // and 0, which fails HighLimit > LowLimit and falls back to autoscale even when
                // forcing is ticked; Max 100 and Min 20 fix both Y axes to 20..100.
                double.TryParse(txtLeftYMax.Text, out HighLimit);
                double.TryParse(txtLeftYMin.Text, out LowLimit);
                if (!LeftYAutoscaleScale.Checked)
                {
                    c.yAxis().setAutoScale();
                    c.yAxis2().setAutoScale();
                }
                else
                {
                    if (HighLimit > LowLimit)
                    {
                        c.yAxis().setLinearScale(LowLimit, HighLimit);
                        c.yAxis2().setLinearScale(LowLimit, HighLimit);
                    }
                    else
                    {
                        c.yAxis().setAutoScale();
                        c.yAxis2().setAutoScale();
                    }
                }

                // Each point's label is its TimeStamp text from the load, so the x axis lines up
                // with the rows read.
                c.xAxis().setLabels(labels);

                // Add a transparent legend box at top of the chart using Arial Bold font.
                c.addLegend(80, 5, false, "Arial Bold", 9).setBackground(Chart.Transparent);
                // Shows roughly five labels: 1000 rows give a step of 200, while the integer
                // division gives 0 when fewer than five rows were read.
                c.xAxis().setLabelStep(labels.Length / 5);

                // display
                c.setRoundedFrame();
                // Assigning the chart renders it into the viewer; the image map set after it adds
                // the hover text.
                theChart.Chart = c;
                lblLoadingMsg.Text = "Charting....";
                // DoEvents lets the status label repaint while the method is still running on the
                // UI thread.
                System.Windows.Forms.Application.DoEvents();
                // Hover text shows the point's time label and its value.
                theChart.ImageMap = c.getHTMLImageMap("clickable", "", "title='Time {xLabel}: Value {value} '");
                this.Cursor = Cursors.Default;
                lblLoadingMsg.Text = "Ready.";

            }
            catch (Exception err)
            {
                owner.myLogManager.AddLine2LogFile(err.Message, this.GetType().Name, MethodBase.GetCurrentMethod().Name, 4, System.Threading.Thread.CurrentThread.Name);
            }
        }
        /// <summary>
        /// Charts source and target data as line chart
        /// </summary>
        private void displayRawDataCharts()
        {
            // Draws data1 and data2 as two lines titled Source and Target, with the same sizing as
            // the spatial limits chart; unlike it, this method does not re-parse the Max and Min
            // boxes and uses HighLimit and LowLimit as last set.
            try
            {
                this.Cursor = Cursors.WaitCursor;
                ChartDirector.Chart.setLicenseCode("<chartdirector-license-code>");

                int color;

                XYChart c = new XYChart(this.Width - 10, 450, 0xeeeeFF, 0, 1);
                c.setRoundedFrame();
                // Set the plotarea with white background. Turn on both
                // horizontal and vertical grid lines with light grey color (0xcccccc)
                c.setPlotArea(100, 40, (this.Width - 220), 380, 0xffffff, -1, -1, 0xcccccc, 0xcccccc);

                // Add a title to the x axis using 10 pts Arial Bold font
                c.xAxis().setTitle("Records (order by Dates)", "Arial Bold", 10);
                c.xAxis().setLabelStyle("Arial Bold", 10);

                c.yAxis().setAutoScale();

                color = Convert.ToInt32(HexConverter(Color.Blue), 16);
                LineLayer layer = c.addLineLayer();
                c.yAxis().setColors(color, color, color);
                layer.addDataSet(data1, color, "Source station");

                c.yAxis2().setAutoScale();
                color = Convert.ToInt32(HexConverter(Color.Green), 16);
                LineLayer layer2 = c.addLineLayer2();
                layer2.addDataSet(data2, color, "Target station");

                if (!LeftYAutoscaleScale.Checked)
                {
                    c.yAxis().setAutoScale();
                    c.yAxis2().setAutoScale();
                }
                else
                {
                    if (HighLimit > LowLimit)
                    {
                        c.yAxis().setLinearScale(LowLimit, HighLimit);
                        c.yAxis2().setLinearScale(LowLimit, HighLimit);
                    }
                    else
                    {
                        c.yAxis().setAutoScale();
                        c.yAxis2().setAutoScale();
                    }
                }
                // The same roughly-five-labels rule as the spatial limits chart.
                c.xAxis().setLabelStep(labels.Length / 5);
                //Assign the labels to the x axis.
                c.xAxis().setLabels(labels);

                // Add a transparent legend box at top of the chart using Arial Bold font.
                c.addLegend(80, 5, false, "Arial Bold", 9).setBackground(Chart.Transparent);

                c.setRoundedFrame();
                theChart.Chart = c;

                lblLoadingMsg.Text = "Charting....";
                System.Windows.Forms.Application.DoEvents();
                theChart.ImageMap = c.getHTMLImageMap("clickable", "", "title='Time {xLabel}: Value {value} '");
                this.Cursor = Cursors.Default;
                lblLoadingMsg.Text = "Ready.";

            }
            catch (Exception err)
            {
                owner.myLogManager.AddLine2LogFile(err.Message, this.GetType().Name, MethodBase.GetCurrentMethod().Name, 4, System.Threading.Thread.CurrentThread.Name);
            }
        }
        /// <summary>
        /// Charts actuals predicted adat as scatter chart
        /// </summary>
        private void displayActualvsPredictedCharts()
        {
            // Plots each row's actual value (x) against its predicted value (y) from data1 and
            // data2, optionally with a diagonal reference line and a shared fixed scale taken from
            // the Ac <--> Pr tab.
            try
            {
                this.Cursor = Cursors.WaitCursor;
                ChartDirector.Chart.setLicenseCode("<chartdirector-license-code>");

                double x_max;
                double x_min;

                // Create a XYChart object of size this.Width - 10 x 450 pixels, with a pale
                // blue (0xeeeeff) background, a black border, and a 1 pixel 3D border effect.
                XYChart c = new XYChart(this.Width - 10, 450, 0xeeeeFF, 0, 1);
                c.setRoundedFrame();
                // Set the plotarea with white background. Turn on both
                // horizontal and vertical grid lines with light grey color (0xcccccc)
                c.setPlotArea(100, 40, (this.Width - 220), 360, 0xffffff, -1, -1, 0xcccccc, 0xcccccc);

                // Add a title to the x axis using 10 pts Arial Bold font
                c.xAxis().setTitle("Actual (" + txtUnits.Text + ")", "Arial Bold", 10);
                c.xAxis().setLabelStyle("Arial Bold", 10);

                // Add a title to the y axis using 10 pts Arial Bold font
                c.yAxis().setTitle("Predicted (" + txtUnits.Text + ")", "Arial Bold", 10);
                c.yAxis().setLabelStyle("Arial Bold", 10);


                // Add a title to the chart
                c.addTitle("Actual (x)  vs Predicted (y) for Spatial Link");
                c.addScatterLayer(data1, data2, "", 2, 13, 0xFF9933);

                // if show 45 line
                if (cbShow45Line.Checked)
                {
                    // data3 and data4 are reused for the diagonal's x and y values, which
                    // overwrites the limit series loaded into them; every chart-type branch in
                    // btnGenerateCharts_Click reloads before drawing, so the limits return with
                    // the next load.
                    Array.Resize<double>(ref data3, data1.Length);
                    Array.Resize<double>(ref data4, data1.Length);
                    // Blank boxes parse to 0 and 0, which fails x_max > x_min, so no diagonal is
                    // drawn until both fields hold an increasing pair, as the tab's hint label
                    // says.
                    double.TryParse(txtMaxAvP.Text, out x_max);
                    double.TryParse(txtMinAvP.Text, out x_min);
                   
                    {
                        if (x_max > x_min)
                        {
                            for (int i = 0; i < data3.Length; i++)
                            {
                                // Spreads one point per row evenly from x_min towards x_max, with
                                // y equal to x: Min 0, Max 100 and 1000 rows give 0, 0.1, 0.2 up
                                // to 99.9, so the last point stops one step short of Max; with no
                                // rows no points are drawn.
                                data3[i] = x_min + (i * (x_max - x_min) / data3.Length);
                                data4[i] = data3[i];
                            }
                            c.addScatterLayer(data3, data4, "", Chart.CircleSymbol, 3, 0x000000);
                        }
                    }


                }


                if (!cbScaleAcvsPr.Checked)
                {
                    c.yAxis().setAutoScale();
                    c.yAxis2().setAutoScale();
                    c.xAxis().setAutoScale();
                }
                else
                {
                    // These parses overwrite the shared HighLimit and LowLimit fields, which later
                    // charts that do not re-parse will reuse.
                    double.TryParse(txtMaxAvP.Text, out HighLimit);
                    double.TryParse(txtMinAvP.Text, out LowLimit);
                    if (HighLimit > LowLimit)
                    {
                        // With an increasing pair, all three axes get the same range, so the
                        // diagonal runs corner to corner.
                        c.yAxis().setLinearScale(LowLimit, HighLimit);
                        c.yAxis2().setLinearScale(LowLimit, HighLimit);
                        c.xAxis().setLinearScale(LowLimit, HighLimit);
                    }
                    else
                    {
                        c.yAxis().setAutoScale();
                        c.yAxis2().setAutoScale();
                        c.xAxis().setLinearScale(LowLimit, HighLimit);
                    }
                }

                c.setRoundedFrame();
                theChart.Chart = c;

                theChart.ImageMap = c.getHTMLImageMap("clickable", "", "title='Actual {value}: Predicted {value} '");
                lblLoadingMsg.Text = "Charting....";
                System.Windows.Forms.Application.DoEvents();
                this.Cursor = Cursors.Default;
                lblLoadingMsg.Text = "Ready.";

            }
            catch (Exception err)
            {
                owner.myLogManager.AddLine2LogFile(err.Message, this.GetType().Name, MethodBase.GetCurrentMethod().Name, 4, System.Threading.Thread.CurrentThread.Name);
            }
        }
        /// <summary>
        /// Charts error distribution chart
        /// </summary>
        private void displayErrorDistributionChart()
        {
            // Builds a 62-bin histogram of relative prediction error. Bins 1 to 60 cover errors
            // from -30% to +30% of the actual value, bin 0 counts anything below and bin 61
            // anything above, and the bars are percentages of the in-range count.
            double[] doubleArray = new double[62];
            double Low_Limit = -0.30;
            double High_Limit = 0.30;
            double[] data;
            double error = 0;
            int index = 0;
            int Num = 0;
            double mean = 0;
            double SD = 0;
            // minIndex and maxIndex start outside the 1..60 bin range, so the first binned record
            // sets both.
            int minIndex = 100;
            int maxIndex = -100;
            double minValue = 0;
            double maxValue = 0;
            double range = 0;
            try
            {
                this.Cursor = Cursors.WaitCursor;
                ChartDirector.Chart.setLicenseCode("<chartdirector-license-code>");
                data = new double[62];
                SD = 0;
                // Rows with actual or predicted exactly 0 are skipped, which keeps the division by
                // data1[i] away from zero.
                for (int i = 0; i < data1.Length; i++)
                {
                    if ((data1[i] != 0) && (data2[i] != 0))
                    {
                        // Relative error: actual 100 and predicted 110 give 0.10.
                        error = (data2[i] - data1[i]) / data1[i];
                        // SD first holds the sum of errors over every non-zero pair, including
                        // those outside ±0.30; it becomes the mean and then the spread further
                        // down.
                        SD += error;
                        if (error > High_Limit) data[61]++;
                        if (error < Low_Limit) data[0]++;
                        if (error >= Low_Limit && error <= High_Limit)
                        {
                            // Maps -0.30..+0.30 onto 0..60: an error of 0.10 gives round(60 × 0.40
                            // / 0.60) = 40. Math.Round rounds halves to even, so errors from -0.30
                            // to about -0.295 give 0, fail the index check and land in no bin and
                            // not in Num.
                            index = (int)Math.Round(60 * ((error - Low_Limit) / (High_Limit - Low_Limit)));
                            if (index >= 1 && index <= 60)
                            {
                                data[index]++;
                                Num++;
                                // minValue and maxValue keep the difference in engineering units
                                // (predicted minus actual) of the record that first reached the
                                // lowest and the highest bin.
                                if (index < minIndex)
                                {
                                    minIndex = index;
                                    minValue = (data2[i] - data1[i]);
                                }
                                if (index > maxIndex)
                                {
                                    maxIndex = index;
                                    maxValue = (data2[i] - data1[i]);
                                }
                            }
                        }
                    }
                }

                // Converts counts to percent of Num: with Num 200, a bin holding 10 records
                // becomes 5. Bins 0 and 61 are also divided by Num, which does not include them,
                // so the bars can sum past 100.
                if (Num > 0)
                {
                    for (int i = 0; i < 62; i++)
                    {
                        data[i] = 100 * data[i] / Num;
                        doubleArray[index] = doubleArray[index] / Num;
                    }
                }
                // Engineering units per bin, estimated from the extreme bins: a difference of -5
                // at bin 20 and +5 at bin 40 gives 10 / 20 = 0.5 units per bin, which the labels
                // below multiply by 30 and 15 for the edge and quarter marks.
                range = (maxValue - minValue) / (maxIndex - minIndex);
                if (Num > 0)
                {
                    // mean divides the error sum over every non-zero pair by Num, the binned
                    // count; SD then becomes the square root of the summed squared distances from
                    // that mean over the same pairs, divided by Num.
                    mean = SD / Num;
                    SD = 0;
                    for (int i = 0; i < data1.Length; i++)
                    {
                        if ((data1[i] != 0) && (data2[i] != 0))
                        {
                            error = (data2[i] - data1[i]) / data1[i];
                            SD += (mean - error) * (mean - error);
                        }
                    }
                    SD = Math.Sqrt(SD / Num);
                }

                // Only bins 1, 15, 31, 45 and 60 get text, so the axis stays readable. Each label
                // pairs a percent position with the unit estimate in brackets; a range of 0.5
                // shows [+15.00] at bin 60.
                string[] FinalLable = new string[62];
                for (int i = 0; i < 62; i++)
                {
                    FinalLable[i] = "";
                }
                FinalLable[1] = Low_Limit.ToString("-0.00") + "% [-" + (range * 30).ToString("0.00") + "]";
                FinalLable[60] = High_Limit.ToString("+0.00") + "% [+" + (range * 30).ToString("0.00") + "]";
                FinalLable[31] = ((Low_Limit + (High_Limit - Low_Limit) / 2)).ToString("00.00") + "% [0]";
                FinalLable[15] = (Low_Limit + (High_Limit - Low_Limit) / 4).ToString("-00.00") + "% [-" + (range * 15).ToString("0.00") + "]";
                FinalLable[45] = (Low_Limit + (3 * (High_Limit - Low_Limit) / 4)).ToString("+00.00") + "% [+" + (range * 15).ToString("0.00") + "]";

                // This chart has a fixed 600 × 580 size instead of following the form width.
                XYChart c = new XYChart(600, 580);
                c.setPlotArea(45, 30, 540, 500);
                c.addTitle("Prediction Error Distribution (% of records) [Eng Units]");
                c.yAxis().setTitle("%", "Arial Bold Italic", 8);
                c.xAxis().setTitle("Value", "Arial Bold Italic", 8);
                c.addBarLayer(data, 0x00ff00);
                c.xAxis().setLabels(FinalLable);
                theChart.Chart = c;
                theChart.ImageMap = c.getHTMLImageMap("clickable", "", "title='{xLabel}: {value}'");
                this.Cursor = Cursors.Default;
            }
            catch (Exception err)
            {
                owner.myLogManager.AddLine2LogFile(err.Message, this.GetType().Name, MethodBase.GetCurrentMethod().Name, 4, System.Threading.Thread.CurrentThread.Name);
                // Restores the cursor because the wait cursor was set at the start of the try.
                this.Cursor = Cursors.Default;
            }
        }
        /// <summary>
        /// Charts SPA limits violation chart
        /// </summary>
        private void displaSPALimitsViolationChart()
        {
            // Draws data1 as bars with labels as the x categories, for both violation loaders:
            // with database data the labels are the AlarmAgeMinutes values that occurred, with
            // forced limits they run 1, 2, 3 up to the longest run. The label step of 5 shows
            // every fifth category.
            try
            {
                this.Cursor = Cursors.WaitCursor;
                ChartDirector.Chart.setLicenseCode("<chartdirector-license-code>");
                XYChart c = new XYChart(600, 580);
                c.setPlotArea(45, 30, 540, 500);
                c.addTitle("Frequency and Length of Violation of Spatial Limits");
                c.yAxis().setTitle("Number of times event occured", "Arial Bold Italic", 8);
                c.xAxis().setTitle("Length of Event (Minutes)", "Arial Bold Italic", 8);
                c.addBarLayer(data1, 0x00ff00);
                c.xAxis().setLabels(labels);
                c.xAxis().setLabelStep(5);
                theChart.Chart = c;
                theChart.ImageMap = c.getHTMLImageMap("clickable", "", "title='{xLabel}: {value}'");
                this.Cursor = Cursors.Default;
            }
            catch (Exception err)
            {
                owner.myLogManager.AddLine2LogFile(err.Message, this.GetType().Name, MethodBase.GetCurrentMethod().Name, 4, System.Threading.Thread.CurrentThread.Name);
                this.Cursor = Cursors.Default;
            }

        }
        /// <summary>
        /// Plots data1 against data2 as a source/target scatter with the same diagonal option as
        /// the actual-versus-predicted chart, but its scale is governed by the Line tab's Force Y
        /// scale checkbox and the HighLimit and LowLimit values last parsed by another chart.
        /// </summary>
        private void displayAdjusredLearningSet()
        {

            double x_max = 0;
            double x_min = 0;
            try
            {

                this.Cursor = Cursors.WaitCursor;
                ChartDirector.Chart.setLicenseCode("<chartdirector-license-code>");

                // Create a XYChart object of size this.Width - 10 x 450 pixels, with a pale
                // blue (0xeeeeff) background, a black border, and a 1 pixel 3D border effect.
                XYChart c = new XYChart(this.Width - 10, 450, 0xeeeeFF, 0, 1);
                c.setRoundedFrame();
                // Set the plotarea with white background. Turn on both
                // horizontal and vertical grid lines with light grey color (0xcccccc)
                c.setPlotArea(100, 40, (this.Width - 220), 360, 0xffffff, -1, -1, 0xcccccc, 0xcccccc);

                // Add a title to the x axis using 10 pts Arial Bold font
                c.xAxis().setTitle("Source (" + txtUnits.Text + ")", "Arial Bold", 10);
                c.xAxis().setLabelStyle("Arial Bold", 10);

                // Add a title to the y axis using 10 pts Arial Bold font
                c.yAxis().setTitle("Target (" + txtUnits.Text + ")", "Arial Bold", 10);
                c.yAxis().setLabelStyle("Arial Bold", 10);


                // Add a title to the chart
                c.addTitle("Adjusted learning set of source (x axis) vs Target (y axis)");
                c.addScatterLayer(data1, data2, "", 2, 13, 0xFF9933);

                // if show 45 line
                if (cbShow45Line.Checked)
                {
                    // As in the actual-versus-predicted chart, data3 and data4 are overwritten
                    // with the diagonal's points.
                    Array.Resize<double>(ref data3, data1.Length);
                    Array.Resize<double>(ref data4, data1.Length);
                    double.TryParse(txtMaxAvP.Text, out x_max);
                    double.TryParse(txtMinAvP.Text, out x_min);
                    {
                        if (x_max > x_min)
                        {
                            for (int i = 0; i < data3.Length; i++)
                            {
                                data3[i] = x_min + (i * (x_max - x_min) / data3.Length);
                                data4[i] = data3[i];
                            }
                            c.addScatterLayer(data3, data4, "", Chart.CircleSymbol, 3, 0x000000);
                        }
                    }


                }


                if (!LeftYAutoscaleScale.Checked)
                {
                    c.yAxis().setAutoScale();
                    c.yAxis2().setAutoScale();
                    c.xAxis().setAutoScale();
                }
                else
                {
                    if (HighLimit > LowLimit)
                    {
                        c.yAxis().setLinearScale(LowLimit, HighLimit);
                        c.yAxis2().setLinearScale(LowLimit, HighLimit);
                        c.xAxis().setLinearScale(LowLimit, HighLimit);
                    }
                    else
                    {
                        c.yAxis().setAutoScale();
                        c.yAxis2().setAutoScale();
                        c.xAxis().setLinearScale(LowLimit, HighLimit);
                    }
                }

                c.setRoundedFrame();
                c.xAxis().setLabelStep(5);

                theChart.Chart = c;

                theChart.ImageMap = c.getHTMLImageMap("clickable", "", "title='Actual {value}: Predicted {value} '");
                lblLoadingMsg.Text = "Charting....";
                System.Windows.Forms.Application.DoEvents();
                this.Cursor = Cursors.Default;
                lblLoadingMsg.Text = "Ready.";

            }
            catch (Exception err)
            {
                owner.myLogManager.AddLine2LogFile(err.Message, this.GetType().Name, MethodBase.GetCurrentMethod().Name, 4, System.Threading.Thread.CurrentThread.Name);
            }
        }
        /// <summary>
        /// converts color codes to hex code
        /// </summary>
        /// <param name="c">color</param>
        /// <returns></returns>
        private string HexConverter(Color c)
        {
            // Formats each colour channel as two lowercase hex digits after "0x"; Color.Orange
            // (255, 165, 0) gives "0xffa500", and the alpha channel is dropped.
            string hex = string.Empty;
            try
            {
                hex = "0x" + c.R.ToString("x2") + c.G.ToString("x2") + c.B.ToString("x2");
            }
            catch (Exception err)
            {
                owner.myLogManager.AddLine2LogFile(err.Message, this.GetType().Name, MethodBase.GetCurrentMethod().Name, 4, System.Threading.Thread.CurrentThread.Name);
            }
            return hex;
        }
        #endregion
        #region "loading data"
        /// <summary>
        /// Loads datat to arrays for charting
        /// </summary>
        private void getSPALimitsDataFromModel()
        {
            // Fills the nine chart arrays with every prediction row of this link between the two
            // picked times, oldest first. Progress and failure are reported through lblLoadingMsg,
            // and a failure sets "Error.", which the callers check before drawing.
            System.Data.SqlClient.SqlDataReader dataReader = null;
            System.Data.SqlClient.SqlConnection dataconnection;
            int i = 0;
            try
            {
                // Each link has its own predictions table, named from ObjectNumber.
                string dataTableName = "Predictions_" + ObjectNumber.ToString("00000");

                string sqlString = "Select * from " + dataTableName + " WITH(NOLOCK) ";
                sqlString = sqlString + " where TimeStamp >=@StartTime";
                sqlString = sqlString + " and TimeStamp <=@EndTime";
                sqlString = sqlString + " order by TimeStamp";

                // A separate connection to the SpatialModels catalog is opened for this read.
                // SqlConnectionStringBuilder formats the user ID and password as connection-string
                // pairs, and the 900-second timeout applies to opening the connection, not to the
                // query, which keeps SqlCommand's default command timeout.
                dataconnection = new System.Data.SqlClient.SqlConnection("Server = " + owner.myDBManager.ServerName.Trim() + "; Initial Catalog = SpatialModels " + ";" + new System.Data.SqlClient.SqlConnectionStringBuilder { UserID = owner.myDBManager.UserName, Password = owner.myDBManager.Password }.ConnectionString + ";Connection Timeout=900");
                lblLoadingMsg.Text = "Going to database...";
                dataconnection.Open();
                System.Data.SqlClient.SqlCommand dataCommand = new System.Data.SqlClient.SqlCommand(sqlString, dataconnection);
                // Both bounds are sent as strings in yyyy/MM/dd HH:mm:ss form and compared
                // inclusively, so a row stamped exactly at the end time is included.
                dataCommand.Parameters.AddWithValue("@StartTime", dtStartTime.Value.ToString("yyyy/MM/dd HH:mm:ss"));
                dataCommand.Parameters.AddWithValue("@EndTime", dtEnddate.Value.ToString("yyyy/MM/dd HH:mm:ss"));
                dataReader = dataCommand.ExecuteReader();
                System.Windows.Forms.Application.DoEvents();
                // User and stat limits are read here, once per load, and copied into every row
                // below; leaving a box unticked keeps the previous value.
                if (rbShowUserLimits.Checked)
                {
                    double.TryParse(txtUserHigh.Text, out UserHighLimit); // User High Limit
                    double.TryParse(txtUserLow.Text, out UserLowLimit);  // User Low Limit
                }
                if (rbShowStatLimits.Checked)
                {
                    double.TryParse(txtStatHigh.Text, out StatHighLimit);  // Stat High Limit
                    double.TryParse(txtStatLow.Text, out StatLowLimit); // Stat Low Limit

                }
                while (dataReader.Read())
                {
                    i++;
                    // Growth starts only after the preallocated million rows are used, and then
                    // goes one slot per row. Checking labels resizes data1 to data4 together,
                    // which keeps them the same length as labels even after a violation load has
                    // trimmed labels; data5 to data8 are checked on their own.
                    if (labels.Length < i)
                    {
                        Array.Resize<string>(ref labels, i);
                        Array.Resize<double>(ref data1, i);
                        Array.Resize<double>(ref data2, i);
                        Array.Resize<double>(ref data3, i);
                        Array.Resize<double>(ref data4, i);
                    }
                    if (data5.Length < i) Array.Resize<double>(ref data5, i);
                    if (data6.Length < i) Array.Resize<double>(ref data6, i);
                    if (data7.Length < i) Array.Resize<double>(ref data7, i);
                    if (data8.Length < i) Array.Resize<double>(ref data8, i);
                    // The unboxing casts require TimeStamp to be a datetime and the four value
                    // columns to be float; a NULL or another numeric type throws, which leaves the
                    // arrays partly filled and the status set to "Error.".
                    labels[i - 1] = ((DateTime)dataReader["TimeStamp"]).ToString("yyyy/MM/dd HH:mm:ss");
                    data1[i - 1] = (double)dataReader["ActualValue"];
                    data2[i - 1] = (double)dataReader["PredictedValue"];
                    data3[i - 1] = (double)dataReader["LowLimit"];
                    data4[i - 1] = (double)dataReader["HighLimit"];
                    data5[i - 1] = UserHighLimit;
                    data6[i - 1] = UserLowLimit;
                    data7[i - 1] = StatHighLimit;
                    data8[i - 1] = StatLowLimit;
                    // The status shows the timestamp of each row as it is read, and DoEvents keeps
                    // the form responsive during long reads.
                    lblLoadingMsg.Text = "Reading.." + labels[i - 1];
                    System.Windows.Forms.Application.DoEvents();
                }

                // Trims every array to the row count so the charts see exactly the rows read; with
                // no rows, all nine arrays end up empty.
                Array.Resize<string>(ref labels, i);
                Array.Resize<double>(ref data1, i);
                Array.Resize<double>(ref data2, i);
                Array.Resize<double>(ref data3, i);
                Array.Resize<double>(ref data4, i);
                Array.Resize<double>(ref data5, i);
                Array.Resize<double>(ref data6, i);
                Array.Resize<double>(ref data7, i);
                Array.Resize<double>(ref data8, i);
                dataconnection.Close();
            }
            catch (Exception err)
            {
                this.Cursor = Cursors.Default;
                owner.myLogManager.AddLine2LogFile(err.Message, this.GetType().Name, MethodBase.GetCurrentMethod().Name, 4, System.Threading.Thread.CurrentThread.Name);
                // Callers compare lblLoadingMsg against this exact text before drawing.
                lblLoadingMsg.Text = "Error.";
            }
        }
        /// <summary>
        /// load data that violates users spatial limits for a histogram
        /// </summary>
        private void getSPALimitsViolationHistogramData()
        {
            // Lets the database build the violation histogram: rows in the window with
            // AlarmAgeMinutes above 0 are counted per AlarmAgeMinutes value, optionally only where
            // the predicted value was above the stat high or below the stat low limit.
            string sqlString = "";
            System.Data.SqlClient.SqlDataReader dataReader = null;
            System.Data.SqlClient.SqlConnection dataconnection;
            int i = 0;
            try
            {
                string dataTableName = "Predictions_" + ObjectNumber.ToString("00000");
                sqlString = "select Count(*) as NN,AlarmAgeMinutes as AGE from " + dataTableName + " WITH(NOLOCK) where AlarmAgeMinutes>0 ";
                sqlString = sqlString + " and TimeStamp >=@StartTime";
                sqlString = sqlString + " and TimeStamp <=@EndTime";
                // The two filters are joined with AND, so ticking both keeps only rows whose
                // predicted value is above the high limit and below the low limit at the same
                // time.
                if (cbForcePredicted_GT_StateHigh.Checked)
                {
                    sqlString = sqlString + " and PredictedValue >@StatHigh";
                }
                if (cbForcePredicted_LT_StateLow.Checked)
                {
                    sqlString = sqlString + " and PredictedValue <@StatLow";
                }
                // Ordering by AlarmAgeMinutes puts the bars in increasing event length; an age
                // with no rows gets no bar rather than an empty one.
                sqlString = sqlString + " group by AlarmAgeMinutes order by AlarmAgeMinutes ";
                dataconnection = new System.Data.SqlClient.SqlConnection("Server = " + owner.myDBManager.ServerName.Trim() + "; Initial Catalog = SpatialModels " + ";" + new System.Data.SqlClient.SqlConnectionStringBuilder { UserID = owner.myDBManager.UserName, Password = owner.myDBManager.Password }.ConnectionString + ";Connection Timeout=900");
                lblLoadingMsg.Text = "Going to database...";
                dataconnection.Open();
                System.Data.SqlClient.SqlCommand dataCommand = new System.Data.SqlClient.SqlCommand(sqlString, dataconnection);
                dataCommand.Parameters.AddWithValue("@StartTime", dtStartTime.Value.ToString("yyyy/MM/dd HH:mm:ss"));
                dataCommand.Parameters.AddWithValue("@EndTime", dtEnddate.Value.ToString("yyyy/MM/dd HH:mm:ss"));
                if (cbForcePredicted_GT_StateHigh.Checked)
                {
                    // The limits are passed as the three-decimal text shown in the read-only
                    // boxes.
                    dataCommand.Parameters.AddWithValue("@StatHigh", txtStatHigh.Text);
                }
                if (cbForcePredicted_LT_StateLow.Checked)
                {
                    dataCommand.Parameters.AddWithValue("@StatLow", txtStatLow.Text);
                }
                dataReader = dataCommand.ExecuteReader();
                System.Windows.Forms.Application.DoEvents();
                while (dataReader.Read())
                {
                    i++;
                    if (labels.Length < i)
                    {
                        Array.Resize<string>(ref labels, i);
                        Array.Resize<double>(ref data1, i);
                        Array.Resize<double>(ref data2, i);
                        Array.Resize<double>(ref data3, i);
                        Array.Resize<double>(ref data4, i);
                    }

                    // AGE and NN are cast to int, so AlarmAgeMinutes must be an integer column;
                    // Count(*) returns int.
                    labels[i - 1] = ((int)dataReader["AGE"]).ToString();
                    data1[i - 1] = (int)dataReader["NN"];
                    lblLoadingMsg.Text = "Reading.." + labels[i - 1];
                    System.Windows.Forms.Application.DoEvents();
                }
                // Only labels and data1 are trimmed; data2 to data8 keep whatever the last
                // time-series load left.
                Array.Resize<string>(ref labels, i);
                Array.Resize<double>(ref data1, i);
            }
            catch (Exception err)
            {
                this.Cursor = Cursors.Default;
                owner.myLogManager.AddLine2LogFile(err.Message, this.GetType().Name, MethodBase.GetCurrentMethod().Name, 4, System.Threading.Thread.CurrentThread.Name);
                lblLoadingMsg.Text = "Error.";
            }
        }
        /// <summary>
        /// same as SPAlimits violation but will calculate in the program
        /// </summary>
        private void getForcedSPALimitsViolationHistogramData()
        {
            // Recomputes violations in the client with the link's limits scaled by the SPA Limits
            // change percentage, counting consecutive out-of-limit rows and ignoring the first
            // DelayTime rows of each run.
            System.Data.SqlClient.SqlDataReader dataReader = null;
            System.Data.SqlClient.SqlConnection dataconnection;
            int i = 0;
            string dataTableName;
            double lowL;
            double higL;
            double act;
            double nhL;
            double nlL;
            // Fresh 1440-slot arrays replace the shared labels and data1; 1440 is also the
            // DelayTime maximum.
            labels = new string[1440];
            data1 = new double[1440];
            int minutes = 0;
            int maxMinutes = 0;
            try
            {
                dataTableName = "Predictions_" + ObjectNumber.ToString("00000");
                string sqlString = "select * from " + dataTableName + " WITH(NOLOCK) ";
                sqlString = sqlString + " where TimeStamp >=@StartTime";
                sqlString = sqlString + " and TimeStamp <=@EndTime";
                sqlString = sqlString + " order by TimeStamp asc ";
                dataconnection = new System.Data.SqlClient.SqlConnection("Server = " + owner.myDBManager.ServerName.Trim() + "; Initial Catalog = SpatialModels " + ";" + new System.Data.SqlClient.SqlConnectionStringBuilder { UserID = owner.myDBManager.UserName, Password = owner.myDBManager.Password }.ConnectionString + ";Connection Timeout=900");
                lblLoadingMsg.Text = "Going to database...";
                dataconnection.Open();
                System.Data.SqlClient.SqlCommand dataCommand = new System.Data.SqlClient.SqlCommand(sqlString, dataconnection);
                dataCommand.Parameters.AddWithValue("@StartTime", dtStartTime.Value.ToString("yyyy/MM/dd HH:mm:ss"));
                dataCommand.Parameters.AddWithValue("@EndTime", dtEnddate.Value.ToString("yyyy/MM/dd HH:mm:ss"));
                dataReader = dataCommand.ExecuteReader();
                System.Windows.Forms.Application.DoEvents();

                while (dataReader.Read())
                {
                    i++;
                    lowL = (double)dataReader["LowLimit"];
                    higL = (double)dataReader["HighLimit"];
                    act = (double)dataReader["ActualValue"];
                    // Widens (positive) or narrows (negative) both limits by the percentage: low
                    // 50, high 80 and +10 give 45 and 88, while -10 gives 55 and 72. The scaling
                    // uses each limit's own sign, so a low limit of -50 with +10 becomes -45.
                    nlL = lowL - lowL * 0.01 * (double)((double)SPALimitsChange.Value);
                    nhL = higL + higL * 0.01 * (double)((double)SPALimitsChange.Value);
                    // minutes counts the current run of consecutive out-of-limit rows, and a row
                    // back inside the limits resets it to 0; rows are counted, not clock minutes.
                    if (act > nhL || act < nlL)
                    {
                        minutes++;
                        // Once a run passes the delay, each further row adds one to the bin for
                        // its length past the delay: with delay 3, a run of 5 rows adds 1 to
                        // data1[0] and data1[1], so bin j counts runs that lasted at least delay +
                        // j + 1 rows. A run longer than delay + 1440 rows indexes past the array
                        // and ends in the catch with "Error.".
                        if (minutes > DelayTime.Value)
                        {
                            data1[minutes - (int)DelayTime.Value - 1]++;
                        }
                    }
                    else
                    {
                        minutes = 0;
                    }
                    // maxMinutes becomes the longest run past the delay and sets how many bins are
                    // kept.
                    if (maxMinutes < (minutes - (int)DelayTime.Value))
                    {
                        maxMinutes = (minutes - (int)DelayTime.Value);
                    }
                    lblLoadingMsg.Text = "Reading.." + i.ToString();
                    System.Windows.Forms.Application.DoEvents();
                }

                // Trims the histogram to maxMinutes bins and labels each bin with its length past the
                // delay (bin j holds length j + 1). If no run ever exceeded the delay, both arrays end up empty.
                Array.Resize<string>(ref labels, maxMinutes);
                Array.Resize<double>(ref data1, maxMinutes);

                for (int j = 0; j < maxMinutes; j++)
                {
                    labels[j] = (j + 1).ToString();
                }
            }
            catch (Exception err)
            {

                this.Cursor = Cursors.Default;
                owner.myLogManager.AddLine2LogFile(err.Message, this.GetType().Name, MethodBase.GetCurrentMethod().Name, 4, System.Threading.Thread.CurrentThread.Name);
                lblLoadingMsg.Text = "Error.";
            }
        }
        private void getAdjustedLearningSet() 
        {
        }
        #endregion

        #region "Chart generation button"
        /// <summary>
        ///  selects chart to be generated
        /// </summary>
        /// <param name="sender">button generate chart</param>
        /// <param name="e">onclick</param>
        private void btnGenerateCharts_Click(object sender, EventArgs e)
        {

            try
            {
                // Re-enables the viewer that cmbChartType_SelectedIndexChanged disabled.
                this.theChart.Enabled = true;
                // No second load starts while this one reads, since the loaders share the arrays.
                btnGenerateCharts.Enabled = false;
                // save last set up
                saveChartSetUp();
                this.Cursor = Cursors.WaitCursor;
                // The chart type index decides both which loader runs and which renderer draws the
                // result. Types 0 to 2 share the same time-series load. A failed load ("Error.")
                // draws nothing.
                if (cmbChartType.SelectedIndex == 0)
                {
                    getSPALimitsDataFromModel();
                    if (!lblLoadingMsg.Text.Equals("Error."))
                        displaySPALimitsCharts();
                }
                if (cmbChartType.SelectedIndex == 1)
                {
                    getSPALimitsDataFromModel();
                    if (!lblLoadingMsg.Text.Equals("Error."))
                        displayActualvsPredictedCharts();
                }
                if (cmbChartType.SelectedIndex == 2)
                {
                    getSPALimitsDataFromModel();
                    if (!lblLoadingMsg.Text.Equals("Error."))
                        displayErrorDistributionChart();
                }
                // The Violation type reads grouped counts from the database unless Force Limits is
                // ticked; when it is, the histogram is computed from raw rows with the tab's
                // percentage and delay.
                if (cmbChartType.SelectedIndex == 3)
                {
                    if (!cbForceLimits.Checked)
                    {
                        getSPALimitsViolationHistogramData();
                    }
                    else
                    {
                        getForcedSPALimitsViolationHistogramData();
                    }
                    if (!lblLoadingMsg.Text.Equals("Error."))
                        displaSPALimitsViolationChart();
                }
                if (cmbChartType.SelectedIndex == 4)
                {
                    getAdjustedLearningSet();
                    displayAdjusredLearningSet();
                }
                this.Cursor = Cursors.Default;
            }
            catch (Exception err)
            {
                this.Cursor = Cursors.Default;
                owner.myLogManager.AddLine2LogFile(err.Message, this.GetType().Name, MethodBase.GetCurrentMethod().Name, 4, System.Threading.Thread.CurrentThread.Name);
                lblLoadingMsg.Text = "Error.";
            }
            // Runs after both the try and the catch, so the button is enabled again even after an
            // error.
            btnGenerateCharts.Enabled = true;
        }

        /// <summary>
        ///  saves tab user setup for future
        /// </summary>
        private void saveChartSetUp()
        {
        }
        private void btnExportEvebtsToFile_Click(object sender, EventArgs e)
        {
        }
        #endregion
        /// <summary>
        ///  sets up chart tab when index is change when not active
        /// </summary>
        /// <param name="sender">combobox cmbChartType</param>
        /// <param name="e">onclick</param>
        private void cmbChartType_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Keeps the options tab in step with the chart type: Spatial Limits opens Line, Actual
            // Vs Predicted opens Ac <--> Pr, the error histogram opens Histogram (tab 3) and limit
            // violations open Violation (tab 2), because the list order and the tab order differ
            // for the last two.
            try
            {
                if (cmbChartType.SelectedIndex == 0)
                {
                    tbSwitches.SelectedIndex = 0;
                }
                if (cmbChartType.SelectedIndex == 1)
                {
                    tbSwitches.SelectedIndex = 1;
                }
                if (cmbChartType.SelectedIndex == 2)
                {
                    tbSwitches.SelectedIndex = 3;
                }
                if (cmbChartType.SelectedIndex == 3)
                {
                    tbSwitches.SelectedIndex = 2;
                }
                if (cmbChartType.SelectedIndex == 4)
                {
                    tbSwitches.SelectedIndex = 1;
                }
                // disable chart until it is generated again
                this.theChart.Enabled = false;



            }
            catch (Exception err)
            {
                owner.myLogManager.AddLine2LogFile(err.Message, this.GetType().Name, MethodBase.GetCurrentMethod().Name, 4, System.Threading.Thread.CurrentThread.Name);
            }
        }
    }
}
