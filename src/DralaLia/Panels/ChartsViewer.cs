/*
 * Plots one model's data with ChartDirector inside a WinForms user control. The constructor keeps
 * the owning Program and a model index, and later methods read
 * owner.myDataRepository.Models[modelindex] through them. On load the control fills the variable,
 * combination and rule lists. It then either replays a chart request set on owner (a 24-hour
 * window around the requested time, with up to four alarming variables ticked) or ticks default
 * variables over a three-day window. doShowChart is the single dispatcher: it reads the chart-type
 * combo index, calls the matching display routine and passes the makePDF flag through; several
 * methods write caught exceptions to owner.myLogManager instead of rethrowing.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;


using System.Threading;

using ChartDirector;

using DetectorThinClient;
using System.Collections;
using System.Drawing.Imaging;

namespace DralaLia.Panels
{
    public partial class ChartsViewer : UserControl
    {
        /// <summary>
        /// Ten-slot color table, filled by setColorArray in the constructor.
        /// </summary>
        int[] colors = new int[10];



        /// <summary>
        /// The hosting Program; the source of the data repository, the log manager and the pending
        /// chart request.
        /// </summary>
        Program owner;
        XYChart c;
        bool stopReport = false;
        double varLowStatLimit = 0;
        double varHighStatLimit = 0;
        DateTime ChartStartDate;
        DateTime ChartEndDate;
        
        /// <summary>
        /// Created in the constructor, before InitializeComponent, with both the Program and this
        /// control.
        /// </summary>
        public ColorScaleManager myColorScaleManager=null;
        /// <summary>
        /// One shared ToolTip serves the toolbar buttons and every event mark added to the timeline
        /// panel.
        /// </summary>
        private ToolTip toolTip1 = new ToolTip();

        private string modelname;
        /// <summary>
        /// Index into owner.myDataRepository.Models; every data lookup in this control goes through
        /// it.
        /// </summary>
        private int modelindex;

        /// <summary>
        /// SortedList keeps keys in sorted order and throws on Add with a key that is already
        /// present.
        /// </summary>
        SortedList<string, string> EventToMarkDate = new SortedList<string, string>();
        SortedList<string, string> SamplesToMarkDate = new SortedList<string, string>();

        /// <summary>
        /// Fixed length of 1440, allocated once per control.
        /// </summary>
        private double[] HistogramBins = new double[1440];
        bool first = true;

        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.GroupBox grpBox;
        private ChartDirector.WinChartViewer theChart;
        private System.Windows.Forms.RadioButton rbHistorical;
        private System.Windows.Forms.RadioButton rbOnLine;
        private System.Windows.Forms.ComboBox cmbChartType;
        private System.Windows.Forms.Label label31;
        private System.Windows.Forms.Button btnRefershChart;
        private System.Windows.Forms.Button btnShiftWindowPriv;
        private System.Windows.Forms.Button btnShiftWindowNext;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.NumericUpDown LastXDays;
        private System.Windows.Forms.NumericUpDown LastXHoures;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.DateTimePicker dtEnddate;
        private System.Windows.Forms.DateTimePicker dtStartTime;
        private System.Windows.Forms.RadioButton rbHistoryChart;
        private System.Windows.Forms.RadioButton rbOnLineChart;
        private System.Windows.Forms.Label lblLoadingMsg;
        private System.Windows.Forms.CheckBox cbFollowProcess;
        private System.Windows.Forms.Timer tmrFollowProcess;
        private System.Windows.Forms.TabControl tbChartsParameters;
        private System.Windows.Forms.TabPage tabPage1;
        private System.Windows.Forms.CheckedListBox clbVars;
        private System.Windows.Forms.Button btnGetLastDate;
        private System.Windows.Forms.Button btnGetFirstDate;
        private System.Windows.Forms.Button btnStop;
        private System.Windows.Forms.TabPage tabPage2;
        private System.Windows.Forms.GroupBox grpVar4;
        private System.Windows.Forms.Button btnColorVar4;
        private System.Windows.Forms.CheckBox cbAutoScale4;
        private System.Windows.Forms.GroupBox grpVar3;
        private System.Windows.Forms.Button btnColorVar3;
        private System.Windows.Forms.CheckBox cbAutoScale3;
        private System.Windows.Forms.GroupBox grpVar2;
        private System.Windows.Forms.Button btnColorVar2;
        private System.Windows.Forms.CheckBox cbAutoScale2;
        private System.Windows.Forms.GroupBox grpVar1;
        private System.Windows.Forms.Button btnColorVar1;
        private System.Windows.Forms.TextBox txtHigh1;
        private System.Windows.Forms.Label label7;
        private System.Windows.Forms.TextBox txtLow1;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.CheckBox cbAutoScale1;
        private System.Windows.Forms.TextBox txtHigh4;
        private System.Windows.Forms.Label label12;
        private System.Windows.Forms.TextBox txtLow4;
        private System.Windows.Forms.Label label13;
        private System.Windows.Forms.TextBox txtHigh3;
        private System.Windows.Forms.Label label10;
        private System.Windows.Forms.TextBox txtLow3;
        private System.Windows.Forms.Label label11;
        private System.Windows.Forms.TextBox txtHigh2;
        private System.Windows.Forms.Label label8;
        private System.Windows.Forms.TextBox txtLow2;
        private System.Windows.Forms.Label label9;
        private System.Windows.Forms.Timer tmrRequestChart;
        private System.Windows.Forms.Panel pnlEventsTimeLine;
        private System.Windows.Forms.CheckBox cbSampleData;
        private System.Windows.Forms.Label label14;
        private System.Windows.Forms.TextBox txtRecords;
        private System.Windows.Forms.Label lblVarMessage4;
        private System.Windows.Forms.Label lblVarMessage3;
        private System.Windows.Forms.Label lblVarMessage2;
        private System.Windows.Forms.Label lblVarMessage1;
        private System.Windows.Forms.Button btnTagHistoricalRecords;
        private System.Windows.Forms.GroupBox dcScale;
        private System.Windows.Forms.RadioButton rbScale3;
        private System.Windows.Forms.RadioButton rbScale1;
        private System.Windows.Forms.RadioButton rbScale2;
        private System.Windows.Forms.Button btnCreatePDF;
        private System.Windows.Forms.SaveFileDialog saveFileDialog1;
        private System.Windows.Forms.TabPage tabPage3;
        private System.Windows.Forms.CheckBox cbShowOperational;
        private System.Windows.Forms.TextBox txtMinimumDensity;
        private System.Windows.Forms.CheckBox cbMinimumDensity;
        private System.Windows.Forms.Label lblHighM;
        private System.Windows.Forms.Label lblLowM;
        private System.Windows.Forms.TextBox txtLowM;
        private System.Windows.Forms.TextBox txtHighM;
        private System.Windows.Forms.ComboBox cmbCombinations;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.CheckBox cbManualY;
        private System.Windows.Forms.CheckBox cbShowAvgLimit5s;
        private System.Windows.Forms.CheckBox cbShowValidOnly;
        private System.Windows.Forms.CheckBox cbHistogramALData;
        private System.Windows.Forms.CheckBox cbShowAbsolutCases;
        private System.Windows.Forms.CheckBox cbShowDistancetoCluster;
        private System.Windows.Forms.CheckBox cbShowTopolog;
        private System.Windows.Forms.CheckedListBox lstEvents;
        private System.Windows.Forms.CheckBox cbYasLog;
        private System.Windows.Forms.Label label19;
        private System.Windows.Forms.Label label20;
        private System.Windows.Forms.Label label17;
        private System.Windows.Forms.Label label18;
        private System.Windows.Forms.Label label16;
        private System.Windows.Forms.Label label15;
        private System.Windows.Forms.CheckBox cbShowManualSamples;
        private System.Windows.Forms.TabPage tabPage4;
        private System.Windows.Forms.DataGridView dgSamples;
        private System.Windows.Forms.DataGridViewTextBoxColumn clmDate;
        private System.Windows.Forms.DataGridViewTextBoxColumn clmCount;
        private System.Windows.Forms.DataGridViewTextBoxColumn clmTotalCL;
        private System.Windows.Forms.DataGridViewTextBoxColumn clmFreeCL;
        private System.Windows.Forms.DataGridViewTextBoxColumn clmTu;
        private System.Windows.Forms.CheckBox cbMarkAllEvents;
        private System.Windows.Forms.Label marklabel;
        private System.Windows.Forms.ComboBox selectMarkByRule;


        /// <summary>
        /// Order matters: InitializeComponent must run before initToolTipText and before anything
        /// that touches the designer controls, and owner and modelindex must be set before the Load
        /// handler reads the repository.
        /// </summary>
        public ChartsViewer(Program obj, string m_name, int idx)
        {
            myColorScaleManager = new ColorScaleManager(obj, this);
            InitializeComponent();
            owner = obj;

            modelname = m_name;
            modelindex = idx;
            setColorArray();
            initToolTipText();

        }

        /// <summary>
        /// Runs after InitializeComponent so the three buttons it attaches tips to already exist.
        /// </summary>
        private void initToolTipText()
        {
            toolTip1.IsBalloon = true;
            toolTip1.ShowAlways = true;
            toolTip1.SetToolTip(this.btnRefershChart, "Redraw chart.");
            toolTip1.SetToolTip(this.btnStop, "Stop processing chart.");
            toolTip1.SetToolTip(this.btnTagHistoricalRecords, "Tag historical records.");
        }

        /// <summary>
        /// Load handler. The three list loaders run first because both branches below tick entries
        /// in clbVars.
        /// </summary>
        private void ChartsViewer_Load(object sender, EventArgs e)
        {

            try
            {

                Cursor.Current = Cursors.WaitCursor;
                
                loadVarNames();
                loadCombinations();


                loadRulesToSwitch();


                // A pending request set on owner takes priority over the default variable and date
                // selection.
                if (owner.RequestForChart)
                {
                   
                     displayRequestedChart();

                }
                else
                {

                    // FindString matches the first item that starts with the text, ignoring case,
                    // so "CL" can tick an item such as "CLx" if it comes first. Missing names are
                    // skipped because FindString returns -1.
                    if (clbVars.FindString("PH") != -1)
                    {
                        clbVars.SetItemChecked(clbVars.FindString("PH"), true);
                    }
                    if (clbVars.FindString("CL") != -1)
                    {
                        clbVars.SetItemChecked(clbVars.FindString("CL"), true);
                    }
                    if (clbVars.FindString("CO") != -1)
                    {
                        clbVars.SetItemChecked(clbVars.FindString("CO"), true);
                    }
                    if (clbVars.FindString("TU") != -1)
                    {
                        clbVars.SetItemChecked(clbVars.FindString("TU"), true);
                    }

                    cmbChartType.SelectedIndex = 0;
                   
                    // A year of 1950 or earlier is treated as no recorded timestamp; DateTime's
                    // default (year 1), for example, falls back to DateTime.Now. Either way the
                    // window ends there and starts three days earlier.
                    if (owner.myDataRepository.Models[modelindex].LastRecordTimeStamp.Year > 1950)
                    {
                        dtEnddate.Value = owner.myDataRepository.Models[modelindex].LastRecordTimeStamp;
                        dtStartTime.Value = dtEnddate.Value.AddDays(-3);
                    }
                    else
                    {
                        dtEnddate.Value = DateTime.Now;
                        dtStartTime.Value = dtEnddate.Value.AddDays(-3);
                    }
                }
                // Reached only when nothing above throws; the catch path logs without resetting
                // the cursor.
                Cursor.Current = Cursors.Default;
            }
            catch (Exception ee)
            {
                owner.myLogManager.AddLine2LogFile(ee.Message, this.GetType().Name, System.Reflection.MethodInfo.GetCurrentMethod().Name, 5, Thread.CurrentThread.Name);
            }


        }
        /// <summary>
        /// Fills selectMarkByRule with each rule's Logic in Rules order, so combo index k lines up
        /// with Rules[k].
        /// </summary>
        void loadRulesToSwitch()
        {

            try
            {

                selectMarkByRule.Items.Clear();

                // If Rules is empty, this Rules[0] access throws, the catch logs it and the combo
                // stays empty. The call below discards its return value.
                if (owner.myDataRepository.Models[modelindex].Rules[0].Tag == null)
                {
                    owner.myDataRepository.getVarScemanticName(modelindex, "");
                }

                
                        for (int k = 0; k < owner.myDataRepository.Models[modelindex].Rules.Length; k++)
                        {
                            selectMarkByRule.Items.Add(owner.myDataRepository.Models[modelindex].Rules[k].Logic);
                        }
            }
            catch (Exception e)
            {
                owner.myLogManager.AddLine2LogFile(e.Message, this.GetType().Name, System.Reflection.MethodInfo.GetCurrentMethod().Name, 5, Thread.CurrentThread.Name);
            }
        }

        /// <summary>
        /// Replays a request set on owner: a window from 12 hours before to 12 hours after
        /// RequestForChartDateTime, up to four ticked variables and a raw-data chart.
        /// </summary>
        private void displayRequestedChart()
        {
            
            {

                int varCntr = 0;
                // Exceptions here are swallowed without logging.
                try
                {

                    rbHistoryChart.Checked = true;
                    dtStartTime.Value = owner.RequestForChartDateTime.AddHours(-12);
                    dtEnddate.Value = owner.RequestForChartDateTime.AddHours(12);
                    // Cleared at once so a later load takes the default path instead of replaying
                    // the same request.
                    owner.RequestForChart = false;
                    // Autoscale is switched off on all four scale slots before the chart is drawn.
                    cbAutoScale1.Checked = false;
                    cbAutoScale2.Checked = false;
                    cbAutoScale3.Checked = false;
                    cbAutoScale4.Checked = false;

                    // varCntr caps the selection at four, one per scale group grpVar1 to grpVar4.
                    // With "*" in AlarmingVars the first four list items are ticked; with six
                    // variables, items 0 to 3.
                    for (int k = 0; k < clbVars.Items.Count; k++)
                    {
                        if (varCntr < 4)
                        {

                            if (owner.AlarmingVars.Contains("*"))
                            {
                                clbVars.SetItemChecked(k, true);
                                varCntr++;
                            }
                            else
                                if (owner.AlarmingVars.Contains(clbVars.Items[k].ToString()))
                            {

                                clbVars.SetItemChecked(k, true);
                                varCntr++;
                            }
                        }
                    }
                    // Runs after ticking so the color boxes reflect the new selection.
                    updateColorBox();
                    // Chart type 0 selects the raw-data branch of doShowChart.
                    cmbChartType.SelectedIndex = 0;


                    doShowChart(false);
                }
                catch
                {
                }
            }

        }

        /// <summary>
        /// For model Status 5 it disables every color, autoscale and low/high limit control of the
        /// four slots. Other statuses leave the controls as they are; nothing here re-enables them.
        /// </summary>
        private void checkScaleEnable()
        {

            try
            {

                if (owner.myDataRepository.Models[modelindex].Status == 5)

                {

                    btnColorVar1.Enabled = false;
                    btnColorVar2.Enabled = false;
                    btnColorVar3.Enabled = false;
                    btnColorVar4.Enabled = false;

                    cbAutoScale1.Enabled = false;
                    cbAutoScale2.Enabled = false;
                    cbAutoScale3.Enabled = false;
                    cbAutoScale4.Enabled = false;

                    txtLow1.Enabled = false;
                    txtLow2.Enabled = false;
                    txtLow3.Enabled = false;
                    txtLow4.Enabled = false;
                    txtHigh1.Enabled = false;
                    txtHigh2.Enabled = false;
                    txtHigh3.Enabled = false;
                    txtHigh4.Enabled = false;

                }
            }
            catch (Exception ee)
            {
                owner.myLogManager.AddLine2LogFile(ee.Message, this.GetType().Name, System.Reflection.MethodInfo.GetCurrentMethod().Name, 5, Thread.CurrentThread.Name);
            }
        }

        /// <summary>
        /// Returns an HTML table holding only the header row. The empty string is returned if
        /// building it throws.
        /// </summary>
        public string reportCurrentEvents()
        {
            try
            {

                String reportHTML = "<html>" +
                                    "<header></header>" +
                                    "<body>" +
                                    "<table border = 1>" +
                                    "<tr>" +
                                    "<th>Model</th>" +
                                    "<th>StartTime</th>" +
                                    "<th>TriggerTime</th>" +
                                    "<th>AlarmType</th>" +
                                    "<th>AlarmKey</th>" +
                                    "<th>Severity</th>" +
                                    "<th>Description</th>" +
                                    "</tr>";


                reportHTML = reportHTML + "</table>" +
                                    "</body>" +
                                    "</html>";



                return reportHTML;
            }
            catch (Exception ee)
            {
                owner.myLogManager.AddLine2LogFile("Heart beat is not configured correctly." + ee.Message, this.GetType().Name, System.Reflection.MethodInfo.GetCurrentMethod().Name, 2, Thread.CurrentThread.Name);
                return "";
            }

        }

        /// <summary>
        /// Adds one 10x10 colored button to pnlEventsTimeLine per event. location is the fraction
        /// of the panel width, so 0.25 on an 800-pixel panel gives Left 200.
        /// </summary>
        private void initEventsTimeLine(double location, DateTime triggerTimeStamp, int severity, string alarmtext, int eventId, int status,bool dcIncluded)
        {
            try
            {

                // Top is never set, so every mark stays on the panel's top edge.
                Button alarmmark = new Button();
                alarmmark.Width = 10;
                alarmmark.Height = 10;

                alarmmark.BackColor = Color.Red;

                // Math.Round with 0 digits rounds halves to even: 0.5 on an 801-pixel panel gives
                // 400.5, which becomes 400.
                alarmmark.Left = (int)(Math.Round(pnlEventsTimeLine.Width * location, 0));

                // Severity 0 to 3 maps to gray, yellow, orange and red; any other value keeps the
                // red set above.
                switch (severity)
                {
                    case 0:
                        alarmmark.BackColor = Color.Gray;
                        break;
                    case 1:
                        alarmmark.BackColor = Color.Yellow;
                        break;

                    case 2:
                        alarmmark.BackColor = Color.Orange;
                        break;

                    case 3:
                        alarmmark.BackColor = Color.Red;

                        break;

                }


                toolTip1.IsBalloon = true;
                toolTip1.ShowAlways = true;
                // Only statuses 2, 5, 6 and 7 get a tooltip; a mark with any other status shows
                // none.
                if (status == 2)
                {
                    toolTip1.SetToolTip(alarmmark, "Trigger time:" + triggerTimeStamp.ToString("yyyy/MM/dd HH:mm:ss") + " EventId:" + eventId +" Status:Triggered ");
                }
                if (status == 5)
                {
                    toolTip1.SetToolTip(alarmmark, "Trigger time:" + triggerTimeStamp.ToString("yyyy/MM/dd HH:mm:ss") + " EventId:" + eventId +" Status:Closed ");
                }
                if (status == 6)
                {
                    toolTip1.SetToolTip(alarmmark, "Trigger time:" + triggerTimeStamp.ToString("yyyy/MM/dd HH:mm:ss") + " EventId:" + eventId +" Status:Closed by System ");
                }
                if (status == 7)
                {
                    toolTip1.SetToolTip(alarmmark, "Trigger time:" + triggerTimeStamp.ToString("yyyy/MM/dd HH:mm:ss") + " EventId:" + eventId +" Status:Closed by Operator ");
                }


                // Statuses 6 and 7 draw a flatter mark (height 6 instead of 10).
                if ((status == 6) || (status == 7))
                {
                    alarmmark.Height = 6;
                }

                // Marks with dcIncluded are drawn wider, 15 pixels instead of 10.
                if (dcIncluded)
                {
                    alarmmark.Width = 15;
                }

                pnlEventsTimeLine.Controls.Add(alarmmark);
            }
            catch (Exception e)
            {

                owner.myLogManager.AddLine2LogFile(e.Message, this.GetType().Name, System.Reflection.MethodInfo.GetCurrentMethod().Name, 5, Thread.CurrentThread.Name);
            }

        }

       
        /// <summary>
        /// Lists every variable that has a non-empty name and a nonzero VarRole, in Variables
        /// order. displayRequestedChart relies on this order when it ticks the first four.
        /// </summary>
        private void loadVarNames()
        {
            // Never set to true, so the check below sets the label for every listed variable that
            // has no semantic name.
            bool errorExist= false;
            clbVars.Items.Clear();

            for (int k = 0; k < owner.myDataRepository.Models[modelindex].Variables.Length; k++)
            {
                if ((owner.myDataRepository.Models[modelindex].Variables[k].Name != null) && (!owner.myDataRepository.Models[modelindex].Variables[k].Name.Equals(""))
                   &&(owner.myDataRepository.Models[modelindex].Variables[k].VarRole!=0))
                {
                    //if this is the first var without semantic name -> change lable
                    if ((owner.myDataRepository.getVarScemanticName(modelindex, owner.myDataRepository.Models[modelindex].Variables[k].Name).Equals("")) && (!errorExist))
                    {
                        lblLoadingMsg.Text = "No Semantic Names!";
                    }
                    // The raw Name is listed, not the semantic name.
                    clbVars.Items.Add(owner.myDataRepository.Models[modelindex].Variables[k].Name);
                }
            }
        }

        /// <summary>
        /// The combinations combo gets the single entry "*", which is also selected.
        /// </summary>
        private void loadCombinations()
        {
            String[] cmbStr= new string[1];  
            

                cmbCombinations.Items.Clear();
                cmbCombinations.Items.Add("*");
                cmbCombinations.SelectedIndex = 0;

           
        }
        /// <summary>
        /// Picks one routine by cmbChartType.SelectedIndex. SelectedIndex holds one value, so at
        /// most one branch runs; an index with no branch, such as 4, 6, 13 or 16, draws nothing.
        /// makePDF is passed unchanged to the chosen display routine.
        /// </summary>
        private void doShowChart(bool makePDF)
        {
            try
            {
                // The raw-data chart refreshes the mark and sample lists before drawing. Its scale
                // format is saved after drawing, and manual samples are loaded only when
                // cbShowManualSamples is ticked.
                if (cmbChartType.SelectedIndex == 0)
                {
                    updateMarksList();
                    updateSamplesList();
                    displayRawDataCharts(makePDF);
                    saveVarsScaleFormat();

                    displayEventsBar();
                    if (cbShowManualSamples.Checked)
                    {
                        getManualSamples();
                    }


                }
                // The density and dynamic charts always load manual samples, for the window they
                // have just drawn, whatever the checkbox says.
                if (cmbChartType.SelectedIndex == 1)
                {
                    updateMarksList();
                    displayDensityChart(makePDF);
                    getManualSamples();

                    displayEventsBar();


                }

                if (cmbChartType.SelectedIndex == 2)
                {
                    updateMarksList();
                    displayDynamicChart(makePDF);
                    getManualSamples();

                    displayEventsBar();


                }

                if (cmbChartType.SelectedIndex == 3)
                {
                    // Types 3 and above skip updateMarksList and displayEventsBar, so the events
                    // bar is not redrawn for them.
                    displayDistanceToBadChart(makePDF);
                }

                if (cmbChartType.SelectedIndex == 5)
                {
                    displayCorrRawDataCharts(makePDF);
                }

                


                if (cmbChartType.SelectedIndex == 7)
                {
                    // The bar distribution charts (7 to 12) also take cbYasLog.Checked, read at
                    // draw time.
                    displayBarDistributionChart(makePDF, cbYasLog.Checked);
                }
                if (cmbChartType.SelectedIndex == 8)
                {

                    displayBarDistributionDensityChart(makePDF, cbYasLog.Checked);
                }
                if (cmbChartType.SelectedIndex == 9)
                {
                    displayBarDistributionTopologyChart(makePDF, cbYasLog.Checked);

                }
                if (cmbChartType.SelectedIndex == 10)
                {

                    displayBarDistributionDistanceChart(makePDF, cbYasLog.Checked);
                }
                if (cmbChartType.SelectedIndex == 11)
                {

                    displayBarDistributionDynamicsChart(makePDF, cbYasLog.Checked);
                }
                if (cmbChartType.SelectedIndex == 12)
                {
                    displayBarDistributionChartFixTime(makePDF, cbYasLog.Checked);
                }
               

                if (cmbChartType.SelectedIndex == 14)
                {
                    // Types 14 to 18 call their routines with makePDF alone.
                    display2DensityChart(makePDF);
                }
                if (cmbChartType.SelectedIndex == 15)
                {
                    display3DensityChart(makePDF);
                }
                if (cmbChartType.SelectedIndex == 17)
                {
                    display3DensityROCbyTimeChart(makePDF);
                }
                if (cmbChartType.SelectedIndex == 18)
                {
                    display3DensityDCbyTimeChart(makePDF);
                }

            }
            catch (Exception ee)
            {
                // Any exception from a display routine is logged at level 5 with this method's
                // name, and the chart area keeps whatever it showed before.
                owner.myLogManager.AddLine2LogFile(ee.Message, this.GetType().Name, System.Reflection.MethodInfo.GetCurrentMethod().Name, 5, Thread.CurrentThread.Name);
            }

        }
        

    }
}
