/*
 * Lists the spatial models, pairs and triplets, and their alarms from the SpatialModels database,
 * and opens editor, chart, map, report and server windows for them. Load selects the Pairs tab,
 * fills the cluster list and calls doUpdateScreenProcedures. That method, the tab change, the
 * refresh button and the filter boxes all pick an update method by the caption of the selected
 * tab. Each update method builds its SQL text by concatenation, passing every combo value through
 * sqlText. It borrows a connection slot from owner.myDBManager and returns it with FreeDBConn.
 * Historic alarms instead open their own SqlConnection into the conAlarm and drAlarms fields. On
 * the Panel tab, rows picked in PairsSelection become SPALinkPanelDetailed controls in
 * flpSPAObjects, and Panel_IDS records which pair ids already have one.
 */
using System.Drawing;
using System.Security.Policy;
using System.Linq.Expressions;
using DetectorThinClient.GUI.TheForms;
using DetectorThinClient.GUI.Tools;
using System.Net.NetworkInformation;
using System.Data.SqlClient;
using DetectorThinClient;
using DetectorThinClient.Utilities;
using System;
using System.Collections.Generic;
using System.Linq;

using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using System.Globalization;

namespace DetectorThinClient.GUI
{
    /**
     * The Spatial model viewer is the main form for the SPA/SPS system.
     * 
     * The form provides visual facilitators for creating and monitoring SPA/SPS system.
     */
    public partial class frmSpatialModelView : Form
    {
        /// <summary>
        /// Supplies the DB manager, the log manager, the server name and the map window; every
        /// query and every log line in this form goes through it.
        /// </summary>
        private Program owner;
        /// <summary>
        /// Filled by buildConnectionStrings just before getHistoricAlarmsdr opens its own
        /// connection; the pooled slots of owner.myDBManager do not use it.
        /// </summary>
        private string connectionStr = "";
        private bool initialScreenUpdate = false;

        /// <summary>
        /// Gate read by the refresh button, displayLinkData and the four filter-box handlers; while
        /// it is false they skip the refresh or show the "not finished yet" message instead.
        /// </summary>
        private bool ObjectsLoaded = true;

        /// <summary>
        /// Read by dgSpatialModelPairs_RowsAdded; when true, each newly added pairs row gets a bold
        /// 8.25 pt font.
        /// </summary>
        private bool lastAddSelf = false;
        /// <summary>
        /// Read by dgSpatialModelPairs_RowsAdded after lastAddSelf; when true the row gets an
        /// italic font, which replaces the bold style if both flags are set.
        /// </summary>
        private bool lastAddWait4Forcelearning = false;

        /// <summary>
        /// Reader over SPA_Historical_Alarms; getHistoricAlarmsdr opens it and updateHistoricAlarms
        /// reads it to the end and closes it.
        /// </summary>
        SqlDataReader drAlarms;

        private SqlConnection con;
        private SqlCommand com;
        /// <summary>
        /// Read once in the constructor to choose the text and colour of status bar item 6; nothing
        /// shown here sets it before that read, so it holds its initial false there.
        /// </summary>
        private bool ModelsListOk = false;
        /// <summary>
        /// Set to 1900-01-01 when the "only RUN models" box changes, which puts the last screen
        /// update as far back as possible.
        /// </summary>
        private DateTime lastSMScreenUpdate;
        /// <summary>
        /// One balloon tooltip shared by all the bottom buttons; initToolTipText registers the text
        /// for each.
        /// </summary>
        private System.Windows.Forms.ToolTip toolTip1 = new System.Windows.Forms.ToolTip();
        /// <summary>
        /// Connection and command owned by this form for historic alarms; each getHistoricAlarmsdr
        /// call replaces both, and updateHistoricAlarms closes the connection in its finally block.
        /// </summary>
        private SqlConnection conAlarm;
        private SqlCommand comAlarm;
        private int updateScreenNeeded = 0;

        /// <summary>
        /// Ids of the pairs that currently have a detailed panel in flpSPAObjects; checked before
        /// adding a panel and cleared whenever the whole panel area is cleared.
        /// </summary>
        private List<int> Panel_IDS = new List<int>();
        private SortedList<int, int> pairsScreenIds = new SortedList<int, int>();



        /* builder of the form*/
        public frmSpatialModelView(Program obj)
        {
            // Everything in the constructor is wrapped so a failure is logged at level 4, with
            // class, method and thread names, instead of stopping the form; every handler below
            // follows the same logging pattern.
            try
            {
                // Creates and wires every control and event handler, so it must run before any
                // control is touched below.
                InitializeComponent();
                owner = obj;

                // set tool tip text for the buttons in Pairs tap
                initToolTipText();

                // The report list stays disabled until the "Aggregate Alarm Reports" radio button
                // is chosen; changeEndbledFields and radioButton1_CheckedChanged switch it on.
                ReportsCombo.Enabled = false;
                // Preselecting the first report means UpdateReports always finds a SelectedItem to
                // test.
                ReportsCombo.SelectedItem = ReportsCombo.Items[0];


                // Items[6] is SPA_Message, the seventh label added to SPA_Status_Bar in the
                // designer; the same index is used in both branches.
                if (ModelsListOk)
                {
                    SPA_Status_Bar.Items[6].Text = "All models loaded OK";
                    SPA_Status_Bar.Items[6].BackColor = System.Drawing.Color.LightGray;
                    SPA_Status_Bar.Items[6].ForeColor = System.Drawing.Color.Black;
                }
                else
                {
                    SPA_Status_Bar.Items[6].Text = "Some models are missing. See log file";
                    SPA_Status_Bar.Items[6].BackColor = System.Drawing.Color.Yellow;
                    SPA_Status_Bar.Items[6].ForeColor = System.Drawing.Color.Black;
                }

            }
            catch (Exception ex)
            {
                owner.myLogManager.AddLine2LogFile(ex.Message, this.GetType().Name, MethodInfo.GetCurrentMethod
                    ().Name, 4, Thread.CurrentThread.Name);
            }
        }



        // set tool tip text
        private void initToolTipText()
        {
            // ShowAlways lets the tips appear even when this form is not the active window.
            toolTip1.IsBalloon = true;
            toolTip1.ShowAlways = true;

            //pairs tap
            toolTip1.SetToolTip(this.btnShowSM, "Show selected Spatial Model window.");
            // "ALL displayed" means every row index currently in the pairs grid and the triplets
            // grid, as walked by btnSetSM_RUN_Click and btnSetSM_PAUSE_Click.
            toolTip1.SetToolTip(this.btnSetSM_RUN, "Set ALL displayed Models to RUN");
            toolTip1.SetToolTip(this.btnSetSM_PAUSE, "Set ALL displayed Models to PAUSE");
            toolTip1.SetToolTip(this.btnRefreshSpatialModelData, "Refresh spatial models data.");
            toolTip1.SetToolTip(this.btnSPACharts, "SPA charts.");
            toolTip1.SetToolTip(this.btnExportModelsStatistics, "Export model statistics to CSV files.");
            toolTip1.SetToolTip(this.btnModelsConfig, "Export models configuration to CSV file.");
            toolTip1.SetToolTip(this.btnCreateNewSPA, "Start a new SPA Pair/Triplet.");
            toolTip1.SetToolTip(this.btnRegimsManager, "Regims managers.");
            toolTip1.SetToolTip(this.btnSimAlert, "Simulate values for alerts.");

        }

        // the form loading event
        private void frmSpatialModelView_Load(object sender, EventArgs e)
        {
            try
            {

                // Index 0 is the Pairs tab, so doUpdateScreenProcedures below takes the pairs
                // branch.
                this.tbSPAControl.SelectedIndex = 0;
                // Checking the box fires cbFilterByCluster_CheckedChanged before the cluster list
                // exists. With cmbCluster empty, SelectedItem is null, so updateSMPairs(false)
                // adds no cluster clause, removes " where ", and loads every pair while adding
                // their clusters to the combo.
                this.cbFilterByCluster.Checked = true;
                // Replaces the combo contents gathered by that first load with the grouped cluster
                // list and selects the first entry.
                FillClusterList();

                // Passing true makes updateSMPairs filter only by the cluster just selected,
                // whatever the other filter boxes say.
                doUpdateScreenProcedures(true);
                doUpdateScreen();


            }
            catch (Exception ex)
            {
                owner.myLogManager.AddLine2LogFile(ex.Message, this.GetType().Name, MethodInfo.GetCurrentMethod
                    ().Name, 4, Thread.CurrentThread.Name);
            }

        }

        /* fill list of clusters from the DB, used only once when the form is loaded*/
        public void FillClusterList()
        {
            // The wait cursor is restored on both the success path and the catch path.
            Cursor = Cursors.WaitCursor;

            string sstring;
            SqlDataReader dr = null;
            int conNo;

            try
            {
                // The Panel tab list is emptied here as well, so it is rebuilt from scratch the
                // next time the Panel tab is refreshed.
                PairsSelection.Rows.Clear();
                // GROUP BY returns one row per distinct cluster; for example, rows with clusters
                // N, S and N give the two items N and S.
                sstring = "select SPA_Cluster from PublishPairs";
                sstring += " group by SPA_Cluster";

                // Clearing first keeps clusters from an earlier call from piling up, because this
                // method only ever adds.
                cmbCluster.Items.Clear();

                // Borrows a numbered connection slot from the DB manager; the same number must be
                // handed back through FreeDBConn.
                conNo = owner.myDBManager.GetFreeDBConn("SpatialModelGetPairsCluster", "SpatialModels");
                owner.myDBManager.GetDataReader(sstring, conNo, ref dr);

                // Each row's SPA_Cluster is added as text. Because cmbCluster is Sorted, the items
                // end up in alphabetical order no matter what order the database returns.
                while (dr.Read())
                {
                    cmbCluster.Items.Add(dr["SPA_Cluster"].ToString());
                }

                // With Sorted set, Items[0] is the alphabetically first cluster. With no clusters
                // at all, Items[0] throws, and the catch logs the error and restores the cursor.
                cmbCluster.SelectedItem = cmbCluster.Items[0];

                owner.myDBManager.FreeDBConn(conNo);

                // Lets pending paint messages run before the cursor goes back to normal.
                System.Windows.Forms.Application.DoEvents();
                this.Cursor = Cursors.Default;
            }
            catch (Exception er)
            {
                owner.myLogManager.AddLine2LogFile(er.Message, this.GetType().Name, MethodInfo.GetCurrentMethod
                    ().Name, 4, Thread.CurrentThread.Name);
                Cursor = Cursors.Default;
            }
        }

        // enable or disable options on the form according to filters 
        private void setFilterAccess()
        {
            // Enables the bottom filter controls by the selected tab index: 0 Pairs (stations A
            // and B, no station C), 1 Triplets (all filters), 2 Panel (none), 3 Alarms (depends on
            // the radio buttons).
            try
            {
                // pairs tabl
                if (this.tbSPAControl.SelectedIndex == 0)
                {
                    cmbCluster.Enabled = true;
                    cbFilterByCluster.Enabled = true;
                    cmbMeasurement.Enabled = true;
                    cbFilterByMeasurment.Enabled = true;
                    cmbSourceStation.Enabled = true;
                    cbFilterBySource.Enabled = true;
                    cmbTargetStation.Enabled = true;
                    cbFilterByTarget.Enabled = true;
                    cmbStationC.Enabled = false;
                    cbFilterStationC.Enabled = false;
                }

                // triplets tap
                if (this.tbSPAControl.SelectedIndex == 1)
                {
                    cmbCluster.Enabled = true;
                    cbFilterByCluster.Enabled = true;
                    cmbMeasurement.Enabled = true;
                    cbFilterByMeasurment.Enabled = true;
                    cmbSourceStation.Enabled = true;
                    cbFilterBySource.Enabled = true;
                    cmbTargetStation.Enabled = true;
                    cbFilterByTarget.Enabled = true;
                    cmbStationC.Enabled = true;
                    cbFilterStationC.Enabled = true;
                }

                // panel tab
                if (this.tbSPAControl.SelectedIndex == 2)
                {
                    cmbCluster.Enabled = false;
                    cbFilterByCluster.Enabled = false;
                    cmbMeasurement.Enabled = false;
                    cbFilterByMeasurment.Enabled = false;
                    cmbSourceStation.Enabled = false;
                    cbFilterBySource.Enabled = false;
                    cmbTargetStation.Enabled = false;
                    cbFilterByTarget.Enabled = false;
                    cmbStationC.Enabled = false;
                    cbFilterStationC.Enabled = false;
                }

                // Alarms Current tap
                if (this.tbSPAControl.SelectedIndex == 3 && rbCurrentAlarms.Checked)
                {
                    cmbCluster.Enabled = true;
                    cbFilterByCluster.Enabled = true;
                    cmbMeasurement.Enabled = true;
                    cbFilterByMeasurment.Enabled = true;
                    cmbSourceStation.Enabled = false;
                    cbFilterBySource.Enabled = false;
                    cmbTargetStation.Enabled = true;
                    cbFilterByTarget.Enabled = true;
                    cmbStationC.Enabled = false;
                    cbFilterStationC.Enabled = false;
                }


                // Alarms Hisroric tap
                if (this.tbSPAControl.SelectedIndex == 3)
                {
                    // This runs after the current-alarms block for the same tab. The three radio
                    // buttons share tabPage4, so only one is checked, and with Historic or Reports
                    // chosen every filter control is disabled.
                    if (rbHistoricAlarms.Checked || radioButton1.Checked)
                    {
                        cmbCluster.Enabled = false;
                        cbFilterByCluster.Enabled = false;
                        cmbMeasurement.Enabled = false;
                        cbFilterByMeasurment.Enabled = false;
                        cmbSourceStation.Enabled = false;
                        cbFilterBySource.Enabled = false;
                        cmbTargetStation.Enabled = false;
                        cbFilterByTarget.Enabled = false;
                        cmbStationC.Enabled = false;
                        cbFilterStationC.Enabled = false;
                    }
                }

            }
            catch (Exception ex)
            {
                owner.myLogManager.AddLine2LogFile(ex.Message, this.GetType().Name, MethodInfo.GetCurrentMethod
                    ().Name, 4, Thread.CurrentThread.Name);
                this.Cursor = Cursors.Default;
            }
        }

        // screen update timer 
        private void timer1_Tick(object sender, EventArgs e)
        {
            // timer1 is enabled in the designer with a 600000 ms (ten minute) interval; the try
            // keeps any exception inside the tick and logs it.
            try
            {
                doUpdateScreen();
            }
            catch (Exception ex)
            {
                owner.myLogManager.AddLine2LogFile(ex.Message, this.GetType().Name, MethodInfo.GetCurrentMethod
                    ().Name, 4, Thread.CurrentThread.Name);
            }
        }

        // called from osscilation timer
        private void doUpdateScreen()
        {
        }

        /* screen update - update only the requested tap */
        private void doUpdateScreenProcedures(bool isloadedFirst)
        {
            // Refreshes only the tab the user sees. The choice goes by the tab caption, so
            // renaming "Pairs", "Triplets", "Panel" or "Alarms & Reports" in the designer changes
            // which branch runs.
            try
            {
                // Only the pairs refresh uses the first-load flag; with true, updateSMPairs
                // ignores the filter boxes and filters by the selected cluster alone.
                if (this.tbSPAControl.SelectedTab.Text.Equals("Pairs"))
                {
                    if (isloadedFirst)
                    {
                        updateSMPairs(true);
                    }
                    else
                    {
                        updateSMPairs(false);
                    }
                }

                // The triplets refresh is always called with true, so its grid is cleared before
                // the rows are reloaded.
                if (this.tbSPAControl.SelectedTab.Text.Equals("Triplets"))
                {
                    updateSMTriplets(true);
                }

                if (this.tbSPAControl.SelectedTab.Text.Equals("Panel"))
                {
                    updateSMPanelsBoard();
                }


                // "Alarms & Reports" contains "Alarms". When the Aggregate reports radio is the
                // checked one, neither alarm branch runs; reports are built only from the refresh
                // button.
                if (this.tbSPAControl.SelectedTab.Text.Contains("Alarms") && rbCurrentAlarms.Checked)
                {
                    updateCurrentAlarms();
                }

                if (this.tbSPAControl.SelectedTab.Text.Contains("Alarms") && rbHistoricAlarms.Checked)
                {
                    updateHistoricAlarms();
                }

            }
            catch (Exception ex)
            {
                owner.myLogManager.AddLine2LogFile(ex.Message, this.GetType().Name, MethodInfo.GetCurrentMethod
                    ().Name, 4, Thread.CurrentThread.Name);
            }
        }



        /* update the Pairs Tap */
        private void updateSMPairs(bool reloadlist)
        {
            int rowIndex = 0;
            // Replaced for each record by an array of dr.FieldCount entries. The 18 selected
            // fields line up one-to-one with the 18 grid columns, so for example field 4 StationA
            // lands in "Station A".
            string[] objRow = new string[18];
            SqlDataReader dr = null;
            string sstring;
            int conNo = -1;
            // Set by a LeadingStation value of 1 while the fields are read, and consumed right
            // after the row is inserted to make that row bold.
            bool markOneTime = false;
            int rowCounter = 0;
            bool filterOn = false;


            // TryParse writes the enum's zero value when a parse fails, so a value that does not
            // parse shows that zero value's name, not the raw text.
            Definitions.ModelStatus modelStatus = Definitions.ModelStatus.IDLE;
            Definitions.SPAObjects objectType = 0;

            try
            {
                this.Cursor = Cursors.WaitCursor;


                //Stop Grid update to enable smooth grid update
                dgSpatialModelPairs.Visible = false;
                // The grid is hidden and its layout suspended while every row is rebuilt, so it is
                // not repainted once per insert.
                dgSpatialModelPairs.SuspendLayout();

                int crRowindex;

                int fdindex = dgSpatialModelPairs.FirstDisplayedScrollingRowIndex;
                if (dgSpatialModelPairs.CurrentRow != null)
                {
                    crRowindex = dgSpatialModelPairs.CurrentRow.Index;
                }
                // clear the list to create a new one
                dgSpatialModelPairs.Rows.Clear();


                rowIndex = 0;
                // -1 means the DB manager had no free slot; this is only recorded in
                // owner.DBIsOpen, and the method still goes on to query with that number.
                conNo = owner.myDBManager.GetFreeDBConn("SpatialModelPairsData", "SpatialModels");

                if (conNo == -1)
                {
                    owner.DBIsOpen = false;
                }
                else
                    owner.DBIsOpen = true;

                // get the models list
                sstring = "SELECT id,SPA_Cluster,SPA_ObjectType,SPA_Status,StationA,StationB,Units,Measurment,LastRecordTimeStamp,PredictionLowLimit,PredictionHighLimit,PredictedValue,ActualValue,LastCPU,Remarks,DelayTime,AlarmLimitsViolation_AgeMinutes as alarm,LeadingStation from PublishPairs WITH(NOLOCK)";

                // On the first load only the cluster is used. LIKE without wildcards acts as an
                // equality test, so cluster N gives "where SPA_Cluster like 'N'", and a null
                // selection gives "like ''".
                if (reloadlist)
                {
                    sstring += " where SPA_Cluster like '" + sqlText(cmbCluster.SelectedItem) + "'";
                }
                else
                {
                    // Only the cluster, measurement, station A and station B boxes count here;
                    // station C does not apply to pairs. With none of them checked, no WHERE is
                    // added and every pair is listed.
                    if ((cbFilterByCluster.Checked) || (cbFilterByMeasurment.Checked) || (cbFilterBySource.Checked) || (cbFilterByTarget.Checked))
                    {
                        sstring += " where ";

                        // add Filter by clusters if needed
                        if ((cmbCluster.SelectedItem != null) && (cbFilterByCluster.Checked == true))
                        {
                            // SelectedItem is an object, so Equals("") is true only for an item
                            // that is the empty string.
                            if (!cmbCluster.SelectedItem.Equals(""))
                            {
                                sstring += "SPA_Cluster like '" + sqlText(cmbCluster.SelectedItem) + "'";
                                filterOn = true;
                            }
                        }

                        // add Filter by measurment if needed
                        if ((cmbMeasurement.SelectedItem != null) && (cbFilterByMeasurment.Checked == true))
                        {
                            if (!cmbMeasurement.SelectedItem.Equals(""))
                            {
                                if (filterOn)
                                {
                                    sstring += " and ";
                                }

                                sstring += "Measurment like '" + sqlText(cmbMeasurement.SelectedItem) + "'";
                                filterOn = true;
                            }
                        }

                        // add Filter by source station if needed
                        if ((cmbSourceStation.SelectedItem != null) && (cbFilterBySource.Checked == true))
                        {
                            if (!cmbSourceStation.SelectedItem.Equals(""))
                            {
                                if (filterOn)
                                {
                                    sstring += " and ";
                                }
                                sstring += "StationA like '" + sqlText(cmbSourceStation.SelectedItem) + "'";
                                filterOn = true;
                            }
                        }

                        // add Filter by target station if needed
                        if ((cmbTargetStation.SelectedItem != null) && (cbFilterByTarget.Checked == true))
                        {
                            if (!cmbTargetStation.SelectedItem.Equals(""))
                            {
                                if (filterOn)
                                {
                                    sstring += " and ";
                                }
                                sstring += "StationB like '" + sqlText(cmbTargetStation.SelectedItem) + "'";
                                filterOn = true;
                            }
                        }

                        // A checked box with nothing selected adds no clause; with no clause the
                        // WHERE keyword is taken off again.
                        if (!filterOn)
                            sstring = sstring.Remove(sstring.Length - " where ".Length);
                    }
                }
                // The reader is read to its end below; after that the slot is returned with
                // FreeDBConn.
                owner.myDBManager.GetDataReader(sstring, conNo, ref dr);

                if (dr != null)
                {
                    while (dr.Read())
                    {
                        // A fresh array per record keeps each inserted row apart from the next one
                        // being filled.
                        objRow = new string[dr.FieldCount];
                        for (int i = 0; i < dr.FieldCount; i++)
                        {
                            // A status stored as a number or a name is shown as the ModelStatus
                            // name. A NULL status skips this branch and falls to the generic
                            // branch below, where it becomes an empty cell.
                            if (dr.GetName(i).Equals("SPA_Status") && (dr[i] != Convert.DBNull))
                            {
                                Enum.TryParse(dr[i].ToString(), out modelStatus);
                                objRow[i] = modelStatus.ToString();
                            }
                            else
                                if (dr.GetName(i).Equals("alarm"))
                            {
                                // The "alarm" field is the alarm age in minutes. "0" shows False;
                                // any other value, including a NULL that reads as an empty string,
                                // shows True.
                                if (dr[i].ToString().Equals("0"))
                                {
                                    objRow[i] = "False";
                                }
                                else
                                {
                                    objRow[i] = "True";
                                }
                            }
                            else
                            {

                                // The object type is shown as its SPAObjects name; an unparsable
                                // value shows the name of enum value 0.
                                if (dr.GetName(i).Equals("SPA_ObjectType"))
                                {
                                    Enum.TryParse(dr[i].ToString(), out objectType);

                                    objRow[i] = objectType.ToString();
                                }
                                else
                                {
                                    if (dr.GetName(i).Equals("PredictionLowLimit") || dr.GetName(i).Equals("PredictionHighLimit") || dr.GetName(i).Equals("PredictedValue") || dr.GetName(i).Equals("ActualValue"))
                                    {

                                        // Keeps two decimals for limits and values, for example
                                        // 12.3456 shows as "12.35". A NULL shows as an empty cell.
                                        objRow[i] = dr[i] == Convert.DBNull ? "" : string.Format("{0:0.00}", Convert.ToDouble(dr[i].ToString()));
                                    }
                                    else
                                    {
                                        // LeadingStation goes to the hidden "Reg" column. A value
                                        // of 1 leaves that cell empty and flags the row for bold;
                                        // any other value is written as text.
                                        if (dr.GetName(i).Equals("LeadingStation") && dr[i].ToString().Equals("1"))
                                        {
                                            markOneTime = true;
                                        }
                                        else
                                            objRow[i] = dr[i].ToString();
                                    }

                                }
                            }

                            // insert all data availablees in the DB as a candidate for the combo boxes
                            switch (dr.GetName(i))
                            {
                                // Every record offers its cluster, measurement and stations to the
                                // combo boxes. Contains stops duplicates, Sorted keeps the order,
                                // and because nothing here clears the combos, their lists only
                                // grow from one refresh to the next.
                                case "SPA_Cluster":
                                    if (!cmbCluster.Items.Contains(dr[i])) cmbCluster.Items.Add(dr[i]);
                                    break;

                                case "Measurment":
                                    if (!cmbMeasurement.Items.Contains(dr[i])) cmbMeasurement.Items.Add(dr[i]);
                                    break;
                                case "StationA":
                                    if (!cmbSourceStation.Items.Contains(dr[i])) cmbSourceStation.Items.Add(dr[i]);
                                    break;
                                case "StationB":
                                    if (!cmbTargetStation.Items.Contains(dr[i])) cmbTargetStation.Items.Add(dr[i]);
                                    break;
                            }


                        }

                        // rowCounter equals the number of rows already inserted, so each record
                        // goes in after the previous one and before the grid's empty new-row line.
                        // The insert also raises RowsAdded.
                        dgSpatialModelPairs.Rows.Insert(rowCounter, objRow);

                        // mark one time only the first row of the leading station
                        if (markOneTime)
                        {
                            markOneTime = false;
                            // The font is set after the insert, so it replaces the font any
                            // RowsAdded style gave the row: Calibri 11 bold for the leading
                            // station row, regular for all others.
                            dgSpatialModelPairs.Rows[rowCounter].DefaultCellStyle.Font = new Font("calibri", 11, FontStyle.Bold);
                        }
                        else
                        {
                            dgSpatialModelPairs.Rows[rowCounter].DefaultCellStyle.Font = new Font("calibri", 11, FontStyle.Regular);
                        }

                        rowCounter += 1;
                        rowIndex += 1;
                    }
                }

                //Resume Grid update to enable smooth grid update
                dgSpatialModelPairs.ResumeLayout();
                dgSpatialModelPairs.Visible = true;

                this.Cursor = Cursors.Default;
                System.Windows.Forms.Application.DoEvents();
                // The slot goes back only after the reader has been read to its end.
                owner.myDBManager.FreeDBConn(conNo);
            }
            catch (Exception ex)
            {
                owner.myLogManager.AddLine2LogFile(ex.Message, this.GetType().Name, MethodInfo.GetCurrentMethod
                    ().Name, 4, Thread.CurrentThread.Name);

                // The slot number is returned on the failure path too; if GetFreeDBConn itself
                // threw, conNo is still -1.
                owner.myDBManager.FreeDBConn(conNo);

                //Resume Grid update to enable smooth grid update
                dgSpatialModelPairs.Visible = true;
                // The grid is made visible again so a failed load does not leave the tab blank.
                this.Cursor = Cursors.Default;
            }
        }

        /* update the Triplets Tap */
        private void updateSMTriplets(bool reloadlist)
        {
            // Starts at 0 so the first row becomes current when no row was selected before the
            // reload.
            int crRowindex = 0;
            int rowIndex = 0;
            // Replaced for each record by an array of dr.FieldCount entries. The 15 selected
            // fields fill grid columns 0 to 14, and index 13 is "Triplet Description".
            string[] objRow = new string[18];
            int fdindex;
            SqlDataReader dr = null;
            string sstring;
            int conNo = -1;
            bool filterOn = false;

            int rowCounter = 0;



            try
            {
                this.Cursor = Cursors.WaitCursor;

                // save the previous position of the row if exists
                fdindex = dgSpatialModelTriplets.FirstDisplayedScrollingRowIndex;

                if (dgSpatialModelTriplets.CurrentRow != null)
                {
                    crRowindex = dgSpatialModelTriplets.CurrentRow.Index;
                }

                // clear the list to create a new one
                if (reloadlist)
                {
                    // When reloadlist is false the old rows stay and the new records are appended
                    // after them.
                    dgSpatialModelTriplets.Rows.Clear();
                }

                dgSpatialModelPairs.SuspendLayout();

                // Counts the rows added in this call; it is not used to place rows here, since
                // Rows.Add appends.
                rowCounter = 0;

                // The connection number identifies a slot in the DB manager. It is returned with
                // FreeDBConn on the success path and in the catch.
                conNo = owner.myDBManager.GetFreeDBConn("SpatialModelTripletsData", "SpatialModels");

                if (conNo == -1)
                {
                    owner.DBIsOpen = false;
                }
                else
                    owner.DBIsOpen = true;



                // get the triplets list
                sstring = "select id,SPA_Cluster,SPA_ObjectType,SPA_Status,StationA,StationB,StationC,ModelTime,Critical_T,Last_T,Average_T,AlarmTriplets_AgeMinutes,LastCPU,Triplet_Description,LastCPU from PublishTriplets WITH(NOLOCK)";

                // The WHERE keyword is written as soon as any filter box is checked, and taken off
                // again when no checked box has a selection. The clauses after it join with
                // " and " only once filterOn is set.
                if (cbFilterByCluster.Checked || cbFilterByMeasurment.Checked || cbFilterBySource.Checked || cbFilterByTarget.Checked || cbFilterStationC.Checked)
                {
                    // The same " where " removal rule as in updateSMPairs applies; station C is
                    // included here because triplets have a third station.
                    sstring += " where ";
                    if (cbFilterByCluster.Checked)
                    {
                        if (cmbCluster.SelectedItem != null && !cmbCluster.SelectedItem.Equals(""))
                        {
                            sstring += "SPA_Cluster like '" + sqlText(cmbCluster.SelectedItem) + "'";
                            filterOn = true;
                        }
                    }

                    if (cbFilterByMeasurment.Checked && cmbMeasurement.SelectedItem != null && !cmbMeasurement.SelectedItem.Equals(""))
                    {
                        if (!cmbMeasurement.SelectedItem.Equals(""))
                        {
                            if (filterOn)
                            {
                                sstring += " and ";
                            }
                            // PublishTriplets is filtered on a column spelled Measurement, while
                            // the PublishPairs queries use Measurment.
                            sstring += "Measurement like '" + sqlText(cmbMeasurement.SelectedItem) + "'";
                            filterOn = true;
                        }
                    }

                    if (cbFilterBySource.Checked && cmbSourceStation.SelectedItem != null && !cmbSourceStation.SelectedItem.Equals(""))
                    {
                        if (!cmbSourceStation.SelectedItem.Equals(""))
                        {
                            if (filterOn)
                            {
                                sstring += " and ";
                            }
                            sstring += "StationA like '" + sqlText(cmbSourceStation.SelectedItem) + "'";
                            filterOn = true;
                        }
                    }

                    if (cbFilterByTarget.Checked && cmbTargetStation.SelectedItem != null && !cmbTargetStation.SelectedItem.Equals(""))
                    {
                        if (!cmbTargetStation.SelectedItem.Equals(""))
                        {
                            if (filterOn)
                            {
                                sstring += " and ";
                            }
                            sstring += "StationB like '" + sqlText(cmbTargetStation.SelectedItem) + "'";
                            filterOn = true;
                        }
                    }

                    if (cbFilterStationC.Checked && cmbStationC.SelectedItem != null && !cmbStationC.SelectedItem.Equals(""))
                    {
                        if (!cmbStationC.SelectedItem.Equals(""))
                        {
                            if (filterOn)
                            {
                                sstring += " and ";
                            }
                            sstring += "StationC like '" + sqlText(cmbStationC.SelectedItem) + "'";
                            filterOn = true;
                        }
                    }

                    // Example: only the cluster box is checked and no cluster is selected. The
                    // text ends with " where ", that suffix is cut off, and every triplet is
                    // listed.
                    if (!filterOn)
                        sstring = sstring.Remove(sstring.Length - " where ".Length);
                }
                owner.myDBManager.GetDataReader(sstring, conNo, ref dr);
                // Lets pending paint and input messages run while the query result is pending, so
                // the window stays responsive.
                System.Windows.Forms.Application.DoEvents();

                while (dr.Read())
                {
                    objRow = new string[dr.FieldCount];

                    for (int i = 0; i < dr.FieldCount; i++)
                    {
                        // reduce decimal places
                        if (dr.GetName(i).Equals("Critical_T") || dr.GetName(i).Equals("Last_T") || dr.GetName(i).Equals("Average_T"))
                        {
                            // T values are trimmed to two decimals, for example 1.23456 shows as
                            // "1.23". A NULL shows as an empty cell.
                            objRow[i] = dr[i] == Convert.DBNull ? "" : string.Format("{0:0.00}", Convert.ToDouble(dr[i].ToString()));
                        }
                        else
                        {
                            objRow[i] = dr[i].ToString();
                        }

                        // insert all data availablees in the DB as a candidate for the combo boxes
                        switch (dr.GetName(i))
                        {
                            case "SPA_Cluster":
                                if (!cmbCluster.Items.Contains(dr[i])) cmbCluster.Items.Add(dr[i]);
                                break;

                            case "Measurement":
                                if (!cmbMeasurement.Items.Contains(dr[i])) cmbMeasurement.Items.Add(dr[i]);
                                break;
                            case "StationA":
                                if (!cmbSourceStation.Items.Contains(dr[i])) cmbSourceStation.Items.Add(dr[i]);
                                break;
                            case "StationB":
                                if (!cmbTargetStation.Items.Contains(dr[i])) cmbTargetStation.Items.Add(dr[i]);
                                break;
                            case "StationC":
                                if (!cmbStationC.Items.Contains(dr[i])) cmbStationC.Items.Add(dr[i]);
                                break;
                        }

                    }
                    // Rows.Add appends each record after the rows already in the grid.
                    dgSpatialModelTriplets.Rows.Add(objRow);
                    rowCounter += 1;

                }

                // leave the same row as before. 
                if (fdindex >= 0)
                {
                    dgSpatialModelTriplets.FirstDisplayedScrollingRowIndex = fdindex;
                }
                // The old current row is restored only if that index still exists; for example, a
                // current row of 12 with 10 rows after the reload is skipped.
                if (dgSpatialModelTriplets.Rows.Count > crRowindex)
                {
                    dgSpatialModelTriplets.CurrentCell = dgSpatialModelTriplets.Rows[crRowindex].Cells[0];
                }

                dgSpatialModelPairs.ResumeLayout();
                this.Cursor = Cursors.Default;
                System.Windows.Forms.Application.DoEvents();



                // Frees the slot once the reader has been read through.
                owner.myDBManager.FreeDBConn(conNo);
            }
            catch (Exception ex)
            {
                owner.myLogManager.AddLine2LogFile(ex.Message, this.GetType().Name, MethodInfo.GetCurrentMethod
                    ().Name, 4, Thread.CurrentThread.Name);
                owner.myDBManager.FreeDBConn(conNo);
            }
        }


        /* update the panel Tap */
        private void updateSMPanelsBoard()
        {
            int conNo = -1;
            string sstring;
            SqlDataReader dr = null;
            bool filterOn = false;
            // Two entries matching the PairsSelection columns: the pair id and a "StationA |
            // StationB | Measurment" label.
            string[] objRow = new string[2];

            try
            {
                this.Cursor = Cursors.WaitCursor;

                // Only the selection list is rebuilt here; panels already shown in flpSPAObjects
                // stay until the user clears them.
                PairsSelection.Rows.Clear();

                conNo = owner.myDBManager.GetFreeDBConn("SpatialModelpanelsData", "SpatialModels");

                if (conNo == -1)
                {
                    owner.DBIsOpen = false;
                }
                else
                    owner.DBIsOpen = true;



                // get all theobjects
                sstring = "SELECT * from PublishPairs WITH(NOLOCK)";

                // Unlike the grids, the panel list uses exact '=' matches on the combo Text.
                // filterOn decides whether each clause starts with where or and; example: cluster
                // and station B checked give "where SPA_Cluster='N' and StationB='B1'".
                if ((cbFilterByCluster.Checked) && (cmbCluster.SelectedItem != null) && (cmbCluster.SelectedItem.Equals("") == false))
                {
                    if (filterOn)
                    {
                        sstring = sstring + " and SPA_Cluster='" + sqlText(this.cmbCluster.Text) + "'";
                    }
                    else
                    {
                        sstring = sstring + " where SPA_Cluster='" + sqlText(this.cmbCluster.Text) + "'";
                        filterOn = true;
                    }
                }
                if ((cbFilterByMeasurment.Checked) && (cmbMeasurement.SelectedItem != null) && (!cmbMeasurement.SelectedItem.Equals("")))
                {
                    if (filterOn)
                    {
                        sstring = sstring + " and Measurment='" + sqlText(this.cmbMeasurement.Text) + "'";
                    }
                    else
                    {
                        sstring = sstring + " where Measurment='" + sqlText(this.cmbMeasurement.Text) + "'";
                        filterOn = true;
                    }
                }

                if ((cbFilterBySource.Checked) && (cmbSourceStation.SelectedItem != null) && (!cmbSourceStation.SelectedItem.Equals("")))
                {
                    if (filterOn)
                    {
                        sstring = sstring + " and StationA='" + sqlText(this.cmbSourceStation.Text) + "'";
                    }
                    else
                    {
                        sstring = sstring + " where StationA='" + sqlText(this.cmbSourceStation.Text) + "'";
                        filterOn = true;
                    }
                }

                if ((cbFilterByTarget.Checked) && (cmbTargetStation.SelectedItem != null) && (!cmbTargetStation.SelectedItem.Equals("")))
                {
                    if (filterOn)
                    {
                        sstring = sstring + " and StationB='" + sqlText(this.cmbTargetStation.Text) + "'";
                    }
                    else
                    {
                        sstring = sstring + " where StationB='" + sqlText(this.cmbTargetStation.Text) + "'";
                        filterOn = true;
                    }
                }
                owner.myDBManager.GetDataReader(sstring, conNo, ref dr);
                System.Windows.Forms.Application.DoEvents();

                while (dr.Read())
                {
                    // SELECT * makes field 0 the table's first column, which is stored as the id
                    // that dataGridView1_CellContentClick parses.
                    objRow[0] = dr[0].ToString();
                    // Example label: "A1 | B2 | Flow" for station A A1, station B B2 and
                    // measurement Flow.
                    objRow[1] = dr["StationA"].ToString() + " | " + dr["StationB"].ToString() + " | " + dr["Measurment"].ToString();
                    PairsSelection.Rows.Add(objRow);
                }



                // The reader is closed before its slot is handed back.
                dr.Close();
                this.Cursor = Cursors.Default;
                System.Windows.Forms.Application.DoEvents();

                owner.myDBManager.FreeDBConn(conNo);


            }
            catch (Exception ex)
            {
                owner.myLogManager.AddLine2LogFile(ex.Message, this.GetType().Name, MethodInfo.GetCurrentMethod
                    ().Name, 4, Thread.CurrentThread.Name);
                owner.myDBManager.FreeDBConn(conNo);
                this.Cursor = Cursors.Default;
            }
        }



        /* virtual panel */
        private void removePanel(int index)
        {
            try
            {
                for (int i = 0; i < flpSPAObjects.Controls.Count; i++)
                {
                }
            }
            catch (Exception er)
            {
                owner.myLogManager.AddLine2LogFile(er.Message, this.GetType().Name, MethodInfo.GetCurrentMethod
                    ().Name, 4, Thread.CurrentThread.Name);
            }
        }

        /* virtual panel */
        private void spaPanelUpdate(int index)
        {
        }

        /* virtual panel */
        private bool spaPanelExist(int index)
        {
            return (true);
        }

        // refresh data button - calls appropriate method
        private void btnRefreshSpatialModelData_Click(object sender, EventArgs e)
        {
            try
            {
                this.Cursor = Cursors.WaitCursor;
                // With the Aggregate reports radio checked, the button builds the selected report
                // instead of refreshing a grid.
                if (radioButton1.Checked == true)
                {
                    UpdateReports();
                }
                else
                {



                    // On the Panel tab the list is rebuilt here, and doUpdateScreenProcedures
                    // below rebuilds it again through its Panel branch.
                    if (this.tbSPAControl.SelectedTab.Text.Equals("Panel"))
                    {
                        updateSMPanelsBoard();
                    }

                    // Returns before the tab refresh and before the time stamp when loading is not
                    // finished.
                    if (!ObjectsLoaded)
                    {
                        System.Windows.Forms.MessageBox.Show("Loading process of spatial object is not finished yet....");
                        return;
                    }

                    doUpdateScreenProcedures(false);
                }

                // set update time
                SPA_Last_Screen_Update.Text = "Screen update: " + System.DateTime.Now.ToString("yyyy/MM/dd HH:mm:ss");

                // Reached on both the report path and the grid path; the catch path leaves the
                // cursor unchanged.
                this.Cursor = Cursors.Default;

            }
            catch (Exception ex)
            {
                owner.myLogManager.AddLine2LogFile(ex.Message, this.GetType().Name, MethodInfo.GetCurrentMethod
                    ().Name, 4, Thread.CurrentThread.Name);
            }
        }

        // set all models to run
        private void btnSetSM_RUN_Click(object sender, EventArgs e)
        {
            try
            {
                // Answering No leaves every model untouched.
                DialogResult dialogResult = System.Windows.Forms.MessageBox.Show(null, "Please confirm RUN ALL MODELS", "Warning", System.Windows.Forms.MessageBoxButtons.YesNo, MessageBoxIcon.Warning);
                if (dialogResult == System.Windows.Forms.DialogResult.No)
                {
                    return;
                }

                this.Cursor = Cursors.WaitCursor;
                // RowCount includes the grid's empty new-row line when user adding is allowed, so
                // that index is visited too.
                for (int i = 0; i < this.dgSpatialModelPairs.RowCount; i++)
                {
                    doRunModel(i, false);
                }

                // Triplet rows are passed with isTriplet true so doRunModel can tell the two grids
                // apart.
                for (int i = 0; i < this.dgSpatialModelTriplets.RowCount; i++)
                {
                    doRunModel(i, true);
                }

                // Reloads the visible tab so the new statuses appear.
                doUpdateScreenProcedures(false);
                this.Cursor = Cursors.Default;

            }
            catch (Exception ex)
            {
                owner.myLogManager.AddLine2LogFile(ex.Message, this.GetType().Name, MethodInfo.GetCurrentMethod
                    ().Name, 4, Thread.CurrentThread.Name);
            }
        }

        // Set all model to pause
        private void btnSetSM_PAUSE_Click(object sender, EventArgs e)
        {
            try
            {
                // Same confirmation pattern as RUN; No returns before any model is touched.
                DialogResult dialogResult = System.Windows.Forms.MessageBox.Show(null, "Please confirm PAUSING ALL MODELS", "Warning", System.Windows.Forms.MessageBoxButtons.YesNo, MessageBoxIcon.Warning);
                if (dialogResult == System.Windows.Forms.DialogResult.No)
                {
                    return;
                }

                this.Cursor = Cursors.WaitCursor;
                for (int i = 0; i < this.dgSpatialModelPairs.RowCount; i++)
                {
                    doPauseModel(i, false);
                }

                for (int i = 0; i < this.dgSpatialModelTriplets.RowCount; i++)
                {
                    doPauseModel(i, true);
                }

                doUpdateScreenProcedures(false);
                this.Cursor = Cursors.Default;

            }
            catch (Exception ex)
            {
                owner.myLogManager.AddLine2LogFile(ex.Message, this.GetType().Name, MethodInfo.GetCurrentMethod
                    ().Name, 4, Thread.CurrentThread.Name);
            }
        }


        // set pause for one model given by rowindex
        private void doPauseModel(int rowIndex, bool isTriplet)
        {
        }

        // set run for one model given by rowindex
        private void doRunModel(int rowIndex, bool isTriplet)
        {
        }


        // shows link data from the pairs tap
        private void btnShowSM_Click(object sender, EventArgs e)
        {
            try
            {
                // Tab 0 opens the selected pair and tab 1 the selected triplet; any other tab only
                // shows a message.
                if (this.tbSPAControl.SelectedIndex == 0)
                {
                    displayLinkData();
                }
                else
                {
                    if (this.tbSPAControl.SelectedIndex == 1)
                    {
                        // triplet info
                        displayTripletData();
                    }
                    else
                    {
                        System.Windows.Forms.MessageBox.Show("Must select either pair or triplet object.");
                    }
                }

            }
            catch (Exception ex)
            {
                owner.myLogManager.AddLine2LogFile(ex.Message, this.GetType().Name, MethodInfo.GetCurrentMethod
                    ().Name, 4, Thread.CurrentThread.Name);
            }
        }

        // show link data (pairs) called from btnShowSM_Click
        private void displayLinkData()
        {
            int row = -1;

            try
            {
                // CurrentRow is null when the grid has no current cell, for example right after an
                // empty reload.
                if (this.dgSpatialModelPairs.CurrentRow == null)
                {
                    System.Windows.Forms.MessageBox.Show("Please select a row");
                }
                else
                {
                    // The editor is not opened while ObjectsLoaded is false.
                    if (!ObjectsLoaded)
                    {
                        System.Windows.Forms.MessageBox.Show("Loading process of spatial object is not finished yet....");
                        return;
                    }

                    // Column 0 of the pairs grid holds the id field. The empty new-row line has a
                    // null value there, so picking it throws and the catch logs it.
                    row = this.dgSpatialModelPairs.CurrentRow.Index;

                    // get the ID
                    int pairsIndex = int.Parse(this.dgSpatialModelPairs[0, row].Value.ToString());

                    // open new window to get data
                    frmSpatialModelEditor oSPA = new frmSpatialModelEditor(owner, pairsIndex, pairsIndex);
                    // Show is modeless, so several editors can be open at once. The flags below
                    // are set after Show, so they override whatever the editor set while loading.
                    oSPA.Show();

                    // no change was made yet
                    oSPA.A_changeWasMade = false;

                    oSPA.lblMSG.Text = "";
                    oSPA.lblMSG.BackColor = Color.Gray;
                }
            }
            catch (Exception ex)
            {
                owner.myLogManager.AddLine2LogFile(ex.Message, this.GetType().Name, MethodInfo.GetCurrentMethod
                    ().Name, 4, Thread.CurrentThread.Name);
            }
        }

        // show link data (triplets) called from btnShowSM_Click
        private void displayTripletData()
        {
            int row = -1;

            try
            {
                // Unlike displayLinkData, the triplet path does not check ObjectsLoaded.
                if (this.dgSpatialModelTriplets.CurrentRow == null)
                {
                    System.Windows.Forms.MessageBox.Show("Please select a row");
                }
                else
                {

                    // The id is taken from column 0 of the triplets grid and passed to
                    // frmSpatialModelEditor as both of its index arguments, as for pairs.
                    row = this.dgSpatialModelTriplets.CurrentRow.Index;

                    // get the ID
                    int pairsIndex = int.Parse(this.dgSpatialModelTriplets[0, row].Value.ToString());

                    // open new window to get data
                    frmSpatialModelEditor oSPA = new frmSpatialModelEditor(owner, pairsIndex, pairsIndex);
                    // Modeless again; the message label is cleared and greyed after the window
                    // appears.
                    oSPA.Show();

                    // no change was made yet
                    oSPA.A_changeWasMade = false;

                    oSPA.lblMSG.Text = "";
                    oSPA.lblMSG.BackColor = Color.Gray;
                }
            }
            catch (Exception ex)
            {
                owner.myLogManager.AddLine2LogFile(ex.Message, this.GetType().Name, MethodInfo.GetCurrentMethod
                    ().Name, 4, Thread.CurrentThread.Name);
            }
        }

        // Open charts window - SPA window (Pairs+Triplets
        private void btnSPACharts_Click(object sender, EventArgs e)

        {
            int rowIndex = -1;

            try
            {
                // The guard checks only the pairs grid's current row, also when the Triplets tab
                // is active.
                if (this.dgSpatialModelPairs.CurrentRow == null)
                {
                    System.Windows.Forms.MessageBox.Show("Please select a row");

                }
                else
                {
                    int pairsIndex;

                    // The title passed to frmSPACharts is columns 4 | 5 | 7, which in the pairs
                    // query order are StationA, StationB and Measurment; column 9 is the
                    // prediction low limit, and the current time is passed as a text stamp.
                    if (this.tbSPAControl.SelectedIndex == 0)
                    {
                        rowIndex = this.dgSpatialModelPairs.CurrentRow.Index;
                        string SA = this.dgSpatialModelPairs[5, rowIndex].Value.ToString();
                        string SB = this.dgSpatialModelPairs[6, rowIndex].Value.ToString();


                        // get the ID
                        pairsIndex = int.Parse(this.dgSpatialModelPairs[0, rowIndex].Value.ToString());
                        // Column 7 holds the measurement name in the pairs query order.
                        string VarSensor = this.dgSpatialModelPairs[7, rowIndex].Value.ToString();
                        // open new window to get data
                        frmSPACharts oSPA = new frmSPACharts(owner, pairsIndex, rowIndex, SA, VarSensor, this.dgSpatialModelPairs[4, rowIndex].Value.ToString() + " | " + this.dgSpatialModelPairs[5, rowIndex].Value.ToString() + " | " + this.dgSpatialModelPairs[7, rowIndex].Value.ToString(), this.dgSpatialModelPairs[9, rowIndex].Value.ToString(), System.DateTime.Now.ToString("yyyy/MM/dd HH:mm:ss"), SB);
                        oSPA.Show();
                    }

                    if (this.tbSPAControl.SelectedIndex == 1)
                    {
                        // The triplet chart gets the triplet id, the row index and the description
                        // text.
                        rowIndex = this.dgSpatialModelTriplets.CurrentRow.Index;

                        // get the ID
                        pairsIndex = int.Parse(this.dgSpatialModelTriplets[0, rowIndex].Value.ToString());
                        // Index 13 is the triplets grid's "Triplet Description" column.
                        frmSPATripletCharts oSPA = new frmSPATripletCharts(owner, pairsIndex, rowIndex, dgSpatialModelTriplets[13, rowIndex].Value.ToString());
                        oSPA.Show();
                    }

                }
            }
            catch (Exception ex)
            {
                owner.myLogManager.AddLine2LogFile(ex.Message, this.GetType().Name, MethodInfo.GetCurrentMethod
                    ().Name, 4, Thread.CurrentThread.Name);
            }
        }

        // export Model statistic files to file selected by user
        private void btnExportModelsStatistics_Click(object sender, EventArgs e)
        {
        }

        // Export models config to file selected by user 
        private void btnModelsConfig_Click(object sender, EventArgs e)
        {
            try
            {
                // A cancelled dialog or an empty name exports nothing.
                if (saveFileDialog1.ShowDialog() != DialogResult.OK || saveFileDialog1.FileName.Equals(""))
                {
                    return;
                }

                // The test is case sensitive; for example "limits.CSV" becomes "limits.CSV.csv".
                if (!saveFileDialog1.FileName.EndsWith(".csv"))
                {
                    saveFileDialog1.FileName = saveFileDialog1.FileName + ".csv";
                }

                // SPAUtilities writes the limits report to the chosen path; the message box
                // appears only if no exception was thrown.
                SPAUtilities sPAUtilities = new SPAUtilities(owner);
                sPAUtilities.ReportSPALimits(saveFileDialog1.FileName);
                System.Windows.Forms.MessageBox.Show("Spatial limits files has been save for selected models.");

            }
            catch (Exception ex)
            {
                owner.myLogManager.AddLine2LogFile(ex.Message, this.GetType().Name, MethodInfo.GetCurrentMethod
                    ().Name, 4, Thread.CurrentThread.Name);
            }
        }

        private void btnCreateNewSPA_Click(object sender, EventArgs e)
        {
        }

        // filter screen when filter is choosen by user
        private void cbFilterByCluster_CheckedChanged(object sender, EventArgs e)
        {
            try
            {
                // Every filter box refreshes the visible tab at once. Changing a combo selection
                // alone has no handler, so it takes effect on the next refresh or filter toggle.
                if (ObjectsLoaded)
                {
                    this.Cursor = Cursors.WaitCursor;
                    doUpdateScreenProcedures(false);
                    this.Cursor = Cursors.Default;
                }
            }
            catch (Exception ex)
            {
                owner.myLogManager.AddLine2LogFile(ex.Message, this.GetType().Name, MethodInfo.GetCurrentMethod
                    ().Name, 4, Thread.CurrentThread.Name);
            }
        }

        // filter screen when filter is choosen by user
        private void cbFilterByMeasurment_CheckedChanged(object sender, EventArgs e)
        {
            try
            {
                // Same pattern as the cluster box: gated on ObjectsLoaded, then the visible tab is
                // refreshed.
                if (ObjectsLoaded)
                {
                    this.Cursor = Cursors.WaitCursor;
                    doUpdateScreenProcedures(false);
                    this.Cursor = Cursors.Default;
                }
            }
            catch (Exception ex)
            {
                owner.myLogManager.AddLine2LogFile(ex.Message, this.GetType().Name, MethodInfo.GetCurrentMethod
                    ().Name, 4, Thread.CurrentThread.Name);
            }
        }

        // filter screen when filter is choosen by user
        private void cbFilterBySource_CheckedChanged(object sender, EventArgs e)
        {
            try
            {
                // Same pattern for the station A filter.
                if (ObjectsLoaded)
                {
                    this.Cursor = Cursors.WaitCursor;
                    doUpdateScreenProcedures(false);
                    this.Cursor = Cursors.Default;
                }
            }
            catch (Exception ex)
            {
                owner.myLogManager.AddLine2LogFile(ex.Message, this.GetType().Name, MethodInfo.GetCurrentMethod
                    ().Name, 4, Thread.CurrentThread.Name);
            }
        }

        // filter screen when filter is choosen by user
        private void cbFilterByTarget_CheckedChanged(object sender, EventArgs e)
        {
            try
            {
                // Same pattern for the station B filter.
                if (ObjectsLoaded)
                {
                    this.Cursor = Cursors.WaitCursor;
                    doUpdateScreenProcedures(false);
                    this.Cursor = Cursors.Default;
                }
            }
            catch (Exception ex)
            {
                owner.myLogManager.AddLine2LogFile(ex.Message, this.GetType().Name, MethodInfo.GetCurrentMethod
                    ().Name, 4, Thread.CurrentThread.Name);
            }
        }

        // filter screen when filter is choosen by user
        private void cbSMShowOnlyEunModels_CheckedChanged(object sender, EventArgs e)
        {
            try
            {
                // Moves the last update stamp far into the past before the visible tab is
                // refreshed.
                lastSMScreenUpdate = new DateTime(1900, 1, 1);
                doUpdateScreenProcedures(false);
            }
            catch (Exception ex)
            {
                owner.myLogManager.AddLine2LogFile(ex.Message, this.GetType().Name, MethodInfo.GetCurrentMethod
                    ().Name, 4, Thread.CurrentThread.Name);
            }
        }

        /* change color of added line when press on Run or pause*/
        private void dgSpatialModelPairs_RowsAdded(object sender, DataGridViewRowsAddedEventArgs e)
        {
            try
            {
                // Fires for every row added to the pairs grid, including each insert made by
                // updateSMPairs.
                if (lastAddSelf == true)
                {
                    DataGridViewCellStyle alignRightStyle = new DataGridViewCellStyle();

                    // Change the style of the cell.
                    alignRightStyle.Font = new Font("Microsoft Sans Serif", 8.25f, FontStyle.Bold);
                    dgSpatialModelPairs.Rows[e.RowIndex].DefaultCellStyle = alignRightStyle;
                }

                // Checked after the bold case, so when both flags are true the italic style is the
                // one that stays.
                if (lastAddWait4Forcelearning == true)
                {
                    DataGridViewCellStyle alignRightStyle = new DataGridViewCellStyle();

                    // Change the style of the cell.
                    alignRightStyle.Font = new Font("Microsoft Sans Serif", 8.25f, FontStyle.Italic);
                    dgSpatialModelPairs.Rows[e.RowIndex].DefaultCellStyle = alignRightStyle;
                }

            }
            catch (Exception ex)
            {
                owner.myLogManager.AddLine2LogFile(ex.Message, this.GetType().Name, MethodInfo.GetCurrentMethod
                    ().Name, 4, Thread.CurrentThread.Name);
            }
        }

        // update current alaarm tap
        private void updateCurrentAlarms()
        {
            SqlDataReader dr = null;
            // Nine entries, one per column of dgSPACurrentAlarms, refilled for each record.
            string[] objRow = new string[9];
            bool filterOn = false;


            try
            {
                // The same grid serves current and historic alarms, so it is emptied before either
                // fills it.
                this.Cursor = Cursors.WaitCursor;
                // Clearing happens before SuspendLayout, so the emptied grid can repaint once
                // before the reload.
                dgSPACurrentAlarms.Rows.Clear();
                dgSPACurrentAlarms.SuspendLayout();

                // A local slot number; the catch below logs and restores the cursor.
                int conNo = owner.myDBManager.GetFreeDBConn("SpatialModelAlarmsData", "SpatialModels");

                if (conNo == -1)
                {
                    owner.DBIsOpen = false;
                }
                else
                    owner.DBIsOpen = true;

                // Each alarm is joined to its object. The fixed date condition comes first so that
                // filterOn starts as true, and every later clause is then added with a leading
                // " and ".
                string sstring = "SELECT DISTINCT Object_Id,Object_Tag,Notes,StartTimeStamp,TriggerTimeStamp,AlarmAge,LastUpdateTimeStamp,Notes from SPA_Current_Alarms,SPAObjects WITH(NOLOCK) ";
                // Alarms whose trigger time is not after the first moment of 1901 are left out.
                sstring += " where SPA_Current_Alarms.Object_Id = SPAObjects.Id and TriggerTimeStamp > '1901-01-01 00:00:00.000' ";
                filterOn = true;
                // add filters clauses

                if (cbFilterLimitsViolaton.Checked || cbFilterPoorLimits.Checked || cbFilterNoData.Checked || cbFilterTripletsAlarms.Checked || cbFilterPoorPrediction.Checked)
                {
                    // Each checked flag box adds another condition joined by and, so with two
                    // boxes checked an alarm must have both flags nonzero.
                    if (cbFilterLimitsViolaton.Checked)
                    {
                        if (filterOn)
                        {
                            sstring += " and ";
                        }
                        sstring += " LimitsViolation != 0 ";
                        filterOn = true;
                    }
                    if (cbFilterPoorLimits.Checked)
                    {
                        if (filterOn)
                        {
                            sstring += " and ";
                        }
                        sstring += "PoorSPALimits != 0 ";
                        filterOn = true;
                    }
                    if (cbFilterNoData.Checked)
                    {
                        if (filterOn)
                        {
                            sstring += " and ";
                        }
                        sstring += " NoData != 0 ";
                        filterOn = true;
                    }
                    if (cbFilterTripletsAlarms.Checked)
                    {
                        if (filterOn)
                        {
                            sstring += " and ";
                        }
                        sstring += " Triplet_T_Value != 0 ";
                        filterOn = true;
                    }
                    if (cbFilterPoorPrediction.Checked)
                    {
                        if (filterOn)
                        {
                            sstring += " and ";
                        }
                        sstring += " PoorPrediction != 0";
                        filterOn = true;
                    }
                }

                // add Filter by clusters if needed
                if ((cmbCluster.SelectedItem != null) && (cbFilterByCluster.Checked == true))
                {
                    // The cluster and station filters below work as in updateSMPairs; every clause
                    // starts with " and " because filterOn is already true.
                    if (!cmbCluster.SelectedItem.Equals(""))
                    {
                        if (filterOn)
                        {
                            sstring += " and ";
                        }
                        sstring += "SPA_Cluster like '" + sqlText(cmbCluster.SelectedItem) + "'";
                        filterOn = true;
                    }
                }

                // add Filter by measurment if needed
                if ((cmbMeasurement.SelectedItem != null) && (cbFilterByMeasurment.Checked == true))
                {
                    if (!cmbMeasurement.SelectedItem.Equals(""))
                    {
                        if (filterOn)
                        {
                            sstring += " and ";
                        }
                        sstring += "Measurment like '" + sqlText(cmbMeasurement.SelectedItem) + "'";
                        filterOn = true;
                    }
                }

                // add Filter by source station if needed
                if ((cmbSourceStation.SelectedItem != null) && (cbFilterBySource.Checked == true))
                {
                    if (!cmbSourceStation.SelectedItem.Equals(""))
                    {
                        if (filterOn)
                        {
                            sstring += " and ";
                        }
                        sstring += "StationA like '" + sqlText(cmbSourceStation.SelectedItem) + "'";
                        filterOn = true;
                    }
                }

                // add Filter by target station if needed
                if ((cmbTargetStation.SelectedItem != null) && (cbFilterByTarget.Checked == true))
                {
                    if (!cmbTargetStation.SelectedItem.Equals(""))
                    {
                        if (filterOn)
                        {
                            sstring += " and ";
                        }
                        sstring += "StationB like '" + sqlText(cmbTargetStation.SelectedItem) + "'";
                        filterOn = true;
                    }
                }


                // add Filter by station C if needed
                if ((cmbStationC.SelectedItem != null) && (cbFilterStationC.Checked == true))
                {
                    if (!cmbStationC.SelectedItem.Equals(""))
                    {
                        if (filterOn)
                        {
                            sstring += " and ";
                        }
                        sstring += "StationC like '" + sqlText(cmbStationC.SelectedItem) + "'";
                        filterOn = true;
                    }
                }



                // The slot is returned after the loop ends.
                owner.myDBManager.GetDataReader(sstring, conNo, ref dr);

                while (dr.Read())
                {
                    // Pending messages are processed once per record so the window keeps
                    // repainting during a long read.
                    System.Windows.Forms.Application.DoEvents();

                    for (int i = 0; i < dr.FieldCount; i++)
                    {
                        // A NULL time stamp becomes an empty string, which Convert.ToDateTime
                        // rejects; the read then ends in the catch. The '/' in the output format
                        // becomes the current culture's date separator.
                        if (dr.GetName(i).Equals("StartTimeStamp") || dr.GetName(i).Equals("TriggerTimeStamp") || dr.GetName(i).Equals("LastUpdateTimeStamp"))
                        {
                            // Fields 0 to 4 fill columns 0 to 4 and fields 5 to 7 fill columns 6
                            // to 8; for example field 5 AlarmAge goes to column 6 "Age", and field
                            // 2 Notes fills "Alarm_Description".
                            objRow[i < 5 ? i : i + 1] = Convert.ToDateTime(dr[i].ToString()).ToString("yyyy/MM/dd HH:mm:ss");
                        }
                        else
                        {
                            objRow[i < 5 ? i : i + 1] = dr[i].ToString();
                        }
                    }
                    // Column 5 is the End Time column, which the query has no field for; fields
                    // from AlarmAge on fill the columns after it. A current alarm has not ended.
                    objRow[5] = "-";

                    dgSPACurrentAlarms.Rows.Add(objRow);

                }

                // Layout resumes after all rows are added, so the grid lays out once.
                dgSPACurrentAlarms.ResumeLayout();
                this.Cursor = Cursors.Default;

                // Returns the slot after a full read.
                owner.myDBManager.FreeDBConn(conNo);
            }
            catch (Exception ex)
            {
                owner.myLogManager.AddLine2LogFile(ex.Message, this.GetType().Name, MethodInfo.GetCurrentMethod
                    ().Name, 4, Thread.CurrentThread.Name);
                this.Cursor = Cursors.Default;
            }
        }

        // get search string for loading historic data from DB 
        private string getSQLCMD4HistoricAlarms()
        {

            // Returned empty if building the text fails.
            string sstring = "";
            try
            {
                // get the historic alarms list
                sstring = "select * from SPA_Historical_Alarms WITH(NOLOCK) ";
                // The fixed conditions are always present, so every optional filter below is added
                // with a leading " and ".
                sstring += " where AlarmAge > 0 and TriggerTimeStamp > '1900-01-01 00:00:00'";

                // add filters clauses
                if (cbFromDate.Checked)
                {
                    // InvariantCulture keeps the '/' separators and the 24-hour time exactly as
                    // written in the format, whatever the machine's culture.
                    sstring = sstring + " and  StartTimeStamp >= '" + this.dtStartDate.Value.ToString("yyyy/MM/dd HH:mm:ss", CultureInfo.InvariantCulture) + "' ";
                }

                if (cbToDate.Checked)
                {
                    sstring = sstring + " and  StartTimeStamp <= '" + this.dtEndDate.Value.ToString("yyyy/MM/dd HH:mm:ss", CultureInfo.InvariantCulture) + "' ";
                }

                // A contains-match on the tag; for example, measurement "Flow" matches any
                // Object_Tag with Flow anywhere in it. The cluster filter is not used for historic
                // alarms.
                if (cbFilterByMeasurment.Checked)
                {
                    sstring = sstring + " and Object_Tag like '%" + sqlText(this.cmbMeasurement.Text.Trim()) + "%' ";
                }

                if (cbFilterBySource.Checked)
                {
                    // The stations use the combo Text, so a checked box with nothing selected adds
                    // "= ''" and matches only empty values.
                    sstring = sstring + " and StationA = '" + sqlText(this.cmbSourceStation.Text.Trim()) + "' ";
                }

                if (cbFilterByTarget.Checked)
                {
                    sstring = sstring + " and StationB = '" + sqlText(this.cmbTargetStation.Text.Trim()) + "' ";
                }

                if (cbFilterStationC.Checked)
                {
                    sstring = sstring + " and StationC = '" + sqlText(this.cmbStationC.Text.Trim()) + "' ";
                }

                // Historic flags must equal 1, whereas the current-alarm query accepts any nonzero
                // value.
                if (cbFilterLimitsViolaton.Checked)
                {
                    sstring += " and LimitsViolation = 1 ";

                }

                if (cbFilterPoorLimits.Checked)
                {
                    sstring += " and PoorSPALimits = 1 ";
                }

                if (cbFilterPoorPrediction.Checked)
                {
                    sstring += " and PoorPrediction = 1 ";
                }

                if (cbFilterNoData.Checked)
                {
                    sstring += " and NoData = 1 ";
                }

                if (cbFilterTripletsAlarms.Checked)
                {
                    sstring += " and Triplet_T_Value = 1 ";
                }

                if (cbFilterObj.Checked)
                {
                    // The NumericUpDown is limited to 1–1000 in the designer, so the clause is a
                    // plain integer such as "Object_Id = 17".
                    sstring = sstring + " and Object_Id = " + this.TargetOBJ_ID.Value.ToString();
                }

                return (sstring);
            }
            catch (Exception ex)
            {
                owner.myLogManager.AddLine2LogFile(ex.Message, this.GetType().Name, MethodInfo.GetCurrentMethod
                    ().Name, 4, Thread.CurrentThread.Name);
                // An empty command makes ExecuteReader in getHistoricAlarmsdr throw; that is
                // logged there, and updateHistoricAlarms returns.
                return ("");
            }
        }

        // open a reader on the historic alarms
        private bool getHistoricAlarmsdr(string sqlcmd)
        {

            try
            {
                // The string is rebuilt on every call, so a change to the server name or
                // credentials is used on the next load.
                buildConnectionStrings();
                // A new connection replaces the field; the previous one was closed by the last
                // updateHistoricAlarms.
                this.conAlarm = new SqlConnection(connectionStr);
                this.conAlarm.Open();
                this.comAlarm = new SqlCommand(sqlcmd, this.conAlarm);
                // The reader is left open in drAlarms for the caller, which must read it and then
                // close both the reader and conAlarm.
                this.drAlarms = this.comAlarm.ExecuteReader();

                return (true);
            }
            catch (Exception ex)
            {
                owner.myLogManager.AddLine2LogFile(ex.Message, this.GetType().Name, MethodInfo.GetCurrentMethod
                    ().Name, 4, Thread.CurrentThread.Name);
                return (false);
            }
        }

        // update form with Historic alarm list
        private void updateHistoricAlarms()
        {
            string sqlCmnd = "";
            // Eight values for a nine-column grid; the last column, "Note", stays empty for
            // historic rows.
            string[] objRow = new string[8];

            try
            {

                this.Cursor = Cursors.WaitCursor;
                // DoEvents right after clearing lets the emptied grid repaint before the possibly
                // slow query.
                dgSPACurrentAlarms.Rows.Clear();
                System.Windows.Forms.Application.DoEvents();
                // get sql command
                sqlCmnd = getSQLCMD4HistoricAlarms();

                // Returning here still passes through the finally block, which closes whatever
                // reader and connection the fields hold.
                if (!getHistoricAlarmsdr(sqlCmnd))
                {
                    return;
                }

                dgSPACurrentAlarms.SuspendLayout();

                while (drAlarms.Read())
                {
                    System.Windows.Forms.Application.DoEvents();
                    objRow[0] = (((int)drAlarms["Object_Id"]).ToString());
                    objRow[1] = (((string)drAlarms["Object_Tag"]));

                    // The checks run in a fixed order and the last true flag wins; for example
                    // LimitsViolation 1 with NoData 1 shows "SPA Pair No data".
                    if (!(drAlarms["LimitsViolation"] == Convert.DBNull) && ((int)drAlarms["LimitsViolation"] == 1))
                    {
                        objRow[2] = ("SPA Pair alarm limits");
                    }

                    if (!(drAlarms["PoorPrediction"] == Convert.DBNull) && ((int)drAlarms["PoorPrediction"] == 1))
                    {
                        objRow[2] = ("SPA Pair Poor prediction");
                    }

                    if (!(drAlarms["PoorSPALimits"] == Convert.DBNull) && ((int)drAlarms["PoorSPALimits"] == 1))
                    {
                        objRow[2] = ("SPA Pair poor limits");
                    }
                    if (!(drAlarms["NoData"] == Convert.DBNull) && ((int)drAlarms["NoData"] == 1))
                    {
                        objRow[2] = ("SPA Pair No data");
                    }

                    // Triplet alarms are checked last, so their text overrides every pair flag on
                    // the same record.
                    if (!(drAlarms["Triplet_T_Value"] == Convert.DBNull) && ((int)drAlarms["Triplet_T_Value"] == 1))
                    {
                        objRow[2] = ("SPA Triplet T alarm");
                    }

                    // These casts need real DateTime values; a NULL time stamp makes the cast
                    // throw, and the catch then logs it.
                    objRow[3] = (((DateTime)drAlarms["StartTimeStamp"]).ToString("yyyy/MM/dd HH:mm:ss"));
                    objRow[4] = (((DateTime)drAlarms["TriggerTimeStamp"]).ToString("yyyy/MM/dd HH:mm:ss"));
                    objRow[5] = (((DateTime)drAlarms["EndTimeStamp"]).ToString("yyyy/MM/dd HH:mm:ss"));
                    objRow[6] = (((int)drAlarms["AlarmAge"]).ToString());
                    objRow[7] = (((DateTime)drAlarms["LastUpdateTimeStamp"]).ToString("yyyy/MM/dd HH:mm:ss"));

                    dgSPACurrentAlarms.Rows.Add(objRow);

                }

                dgSPACurrentAlarms.ResumeLayout();
                drAlarms.Close();
                conAlarm.Close();
                // ClearPool drops the pooled physical connections for this connection string, so
                // the next historic load opens a new one.
                SqlConnection.ClearPool(conAlarm);
                this.Cursor = Cursors.Default;
                return;


            }
            catch (Exception ex)
            {
                owner.myLogManager.AddLine2LogFile(ex.Message, this.GetType().Name, MethodInfo.GetCurrentMethod
                    ().Name, 4, Thread.CurrentThread.Name);
                drAlarms.Close();
                conAlarm.Close();
                SqlConnection.ClearPool(conAlarm);
                this.Cursor = Cursors.Default;
                return;

            }
            finally
            {
                // Runs after the try or the catch too; Close on a reader or connection that is
                // already closed does nothing.
                if (drAlarms != null)
                    drAlarms.Close();
                if (conAlarm != null)
                {
                    conAlarm.Close();
                    SqlConnection.ClearPool(conAlarm);
                }
            }


        }

        // Update form according to tap selected 
        private void tbSPAControl_SelectedIndexChanged(object sender, EventArgs e)
        {
            try
            {
                // Switching tabs reloads the newly shown tab with the filter boxes applied.
                doUpdateScreenProcedures(false);
            }
            catch (Exception ex)
            {
                owner.myLogManager.AddLine2LogFile(ex.Message, this.GetType().Name, MethodInfo.GetCurrentMethod
                    ().Name, 4, Thread.CurrentThread.Name);
                this.Cursor = Cursors.Default;
            }
        }

        // open SPA regims managment dialog
        private void btnRegimsManager_Click(object sender, EventArgs e)
        {
            try
            {
                // Modal, so this form waits until the regimes dialog closes.
                frmSPARegims formSPARegims = new frmSPARegims(owner);
                formSPARegims.ShowDialog();

            }
            catch (Exception ex)
            {
                owner.myLogManager.AddLine2LogFile(ex.Message, this.GetType().Name, MethodInfo.GetCurrentMethod
                    ().Name, 4, Thread.CurrentThread.Name);
                this.Cursor = Cursors.Default;
            }
        }

        // open alarm simulation
        private void btnSimAlert_Click(object sender, EventArgs e)
        {
        }

        // Form closed event
        private void frmSpatialModelView_FormClosed(object sender, FormClosedEventArgs e)
        {
            try
            {
                // The designer Dispose also disposes the components container, which holds both
                // timers, so their ticks stop with the form.
                this.Dispose();
            }
            catch (Exception ex)
            {
                owner.myLogManager.AddLine2LogFile(ex.Message, this.GetType().Name, MethodInfo.GetCurrentMethod
                    ().Name, 4, Thread.CurrentThread.Name);
                this.Cursor = Cursors.Default;
            }
        }

        // screen update by timer trigger required event
        private void TimeRefesh_Tick(object sender, EventArgs e)
        {
            try
            {
                // Called every 5000 ms by TimeRefesh, which the designer enables.
                UpdateScreenShort();
                // Unlike the refresh button, the timer writes the bare time with no "Screen
                // update:" prefix.
                SPA_Last_Screen_Update.Text = System.DateTime.Now.ToString("yyyy/MM/dd HH:mm:ss");

            }
            catch (Exception ex)
            {
                owner.myLogManager.AddLine2LogFile(ex.Message, this.GetType().Name, MethodInfo.GetCurrentMethod
                    ().Name, 4, Thread.CurrentThread.Name);
                this.Cursor = Cursors.Default;
            }
        }

        // called by osscilation timer
        private void UpdateScreenShort()
        {
        }

        private void SPA_Server_State_DoubleClick(object sender, EventArgs e)
        {
        }

        // event that shows historical alarm window
        private void rbHistoricAlarms_CheckedChanged(object sender, EventArgs e)
        {
            try
            {
                // Switching between two radio buttons raises CheckedChanged on both, so this runs
                // twice; the result is the same both times.
                changeEndbledFields();
            }
            catch (Exception ex)
            {
                owner.myLogManager.AddLine2LogFile(ex.Message, this.GetType().Name, MethodInfo.GetCurrentMethod
                    ().Name, 4, Thread.CurrentThread.Name);
            }
        }

        // change the active fields according to the state of the screen.
        private void changeEndbledFields()
        {
            try
            {
                // The date range applies to historic alarms and to reports, never to current
                // alarms.
                if (rbHistoricAlarms.Checked || radioButton1.Checked)
                {
                    cbFromDate.Enabled = true;
                    cbToDate.Enabled = true;
                    dtStartDate.Enabled = true;
                    dtEndDate.Enabled = true;
                }
                else
                {
                    cbFromDate.Enabled = false;
                    cbToDate.Enabled = false;
                    dtStartDate.Enabled = false;
                    dtEndDate.Enabled = false;
                }

                // Only the Aggregate reports radio enables the report list.
                if (radioButton1.Checked == true)
                {
                    ReportsCombo.Enabled = true;
                }
                else
                {
                    ReportsCombo.Enabled = false;
                }
            }
            catch (Exception ex)
            {
                owner.myLogManager.AddLine2LogFile(ex.Message, this.GetType().Name, MethodInfo.GetCurrentMethod
                    ().Name, 4, Thread.CurrentThread.Name);
            }
        }

        // enable disable fields according to the screen
        private void rbCurrentAlarms_CheckedChanged(object sender, EventArgs e)
        {
            try
            {
                changeEndbledFields();
            }
            catch (Exception ex)
            {
                owner.myLogManager.AddLine2LogFile(ex.Message, this.GetType().Name, MethodInfo.GetCurrentMethod
                    ().Name, 4, Thread.CurrentThread.Name);
            }
        }

        // builder of connection string.
        private bool buildConnectionStrings()
        {
            try
            {
                // The result has the form "Server = X; Initial Catalog = SpatialModels ;User
                // ID=...;Password=...;Connection Timeout=900", with the timeout given in seconds.
                connectionStr = "Server = " + owner.ServerName.Trim();
                connectionStr += "; Initial Catalog = SpatialModels ";
                // SqlConnectionStringBuilder formats the user name and password as proper
                // key=value pairs, quoting them when they hold separators.
                connectionStr += ";" + new SqlConnectionStringBuilder { UserID = owner.myDBManager.UserName, Password = owner.myDBManager.Password }.ConnectionString + ";Connection Timeout=900";
                return (true);
            }
            catch (Exception ex)
            {
                owner.myLogManager.AddLine2LogFile(ex.Message, this.GetType().Name, MethodInfo.GetCurrentMethod
                    ().Name, 4, Thread.CurrentThread.Name);
                return (false);
            }
        }

        // doubles single quotes so a value can be placed inside a SQL string literal
        private static string sqlText(object value)
        {
            // Doubles each quote so a value stays inside one SQL string literal; for example A'B
            // becomes A''B, and null becomes "".
            return value == null ? "" : value.ToString().Replace("'", "''");
        }

        // Update the alarm and add alarm from a given date
        private void btnUpdateAlarms_Click(object sender, EventArgs e)
        {
        }

        // builds the selected report and shows it
        public void UpdateReports()
        {

            // SPA_Reports is given this fixed path, and the browser below navigates to the same
            // path.
            string tempLocation = @"C:\DetectorThinClient\SPAReport.html";
            try
            {
                this.Cursor = Cursors.WaitCursor;
                string selfiltered = "";
                string filt_tg = "";
                string filt_c = "";
                string filt_t = "";
                string filt_v = "";
                // A checked filter box with no combo selection makes ToString throw on null,
                // ending in the catch.
                if (cbFilterBySource.Checked == true)
                {
                    selfiltered = cmbSourceStation.SelectedItem.ToString();
                }

                if (cbFilterByTarget.Checked == true)
                {
                    filt_tg = cmbTargetStation.SelectedItem.ToString();
                }

                if (cbFilterStationC.Checked == true)
                {
                    filt_c = cmbStationC.SelectedItem.ToString();
                }

                if (cbFilterByCluster.Checked == true)
                {
                    filt_t = cmbCluster.SelectedItem.ToString();
                }

                if (cbFilterByMeasurment.Checked == true)
                {
                    filt_v = cmbMeasurement.SelectedItem.ToString();
                }

                string reporthtml = "";

                // The start and end pickers are always passed, whether or not the From Date and To
                // Date boxes are checked.
                SPA_Reports sPA_Reports = new SPA_Reports(owner.myDBManager.ServerName, "SpatialModels", owner.myLogManager, dtStartDate.Value, dtEndDate.Value, owner.myDBManager, tempLocation);
                // The argument order is source station, target station, station C, measurement,
                // then cluster.
                sPA_Reports.SetFilters(selfiltered, filt_tg, filt_c, filt_v, filt_t);
                // Reports are picked by substring tests on the item text. Traced over all 14
                // items, each reaches exactly one ReportN call; for example "10 - Objects advanced
                // parameters" matches only this test, and "12 - Detailed alarms count by days"
                // only reaches Report_12 below.
                if ((ReportsCombo.SelectedItem.ToString().Contains("Objects advanced parameters")) && (ReportsCombo.SelectedItem.ToString().Contains("10")))
                {
                    sPA_Reports.Report_10(ref reporthtml);
                }

                if ((ReportsCombo.SelectedItem.ToString().Contains("9")) && (ReportsCombo.SelectedItem.ToString().Contains("Non-Triggered alarms time distribution")))
                {
                    sPA_Reports.Report_9(ref reporthtml);
                }

                if ((ReportsCombo.SelectedItem.ToString().Contains("8")) && (ReportsCombo.SelectedItem.ToString().Contains("Pairs vs Triplets alarms")))
                {
                    sPA_Reports.Report_8(ref reporthtml);
                }
                if ((ReportsCombo.SelectedItem.ToString().Contains("7")) && (ReportsCombo.SelectedItem.ToString().Contains("Events by site types")))
                {
                    sPA_Reports.Report_7(ref reporthtml);
                }
                if ((ReportsCombo.SelectedItem.ToString().Contains("6")) && (ReportsCombo.SelectedItem.ToString().Contains("Events by sensors")))
                {
                    sPA_Reports.Report_6(ref reporthtml);
                }

                if ((ReportsCombo.SelectedItem.ToString().Contains("5")) && (ReportsCombo.SelectedItem.ToString().Contains("Events by clusters")))
                {
                    sPA_Reports.Report_5(ref reporthtml);
                }
                if ((ReportsCombo.SelectedItem.ToString().Contains("4")) && (ReportsCombo.SelectedItem.ToString().Contains("Events by sites")))
                {
                    sPA_Reports.Report_4(ref reporthtml);
                }
                if ((ReportsCombo.SelectedItem.ToString().Contains("3")) && (ReportsCombo.SelectedItem.ToString().Contains("Total events counting")))
                {
                    sPA_Reports.Report_3(ref reporthtml);
                }

                if ((ReportsCombo.SelectedItem.ToString().Contains("2")) && (ReportsCombo.SelectedItem.ToString().Contains("Learning and process delay")))
                {
                    sPA_Reports.Report_2(ref reporthtml);
                }

                // "11 - Events Details " has no '2', so it reaches Report_11. The "no 2" guards on
                // this test and the next keep item 12 from matching them, so it falls through to
                // the Report_12 branch below.
                if ((ReportsCombo.SelectedItem.ToString().Contains("Events Details")) && !(ReportsCombo.SelectedItem.ToString().Contains("2")))
                {
                    sPA_Reports.Report_11(ref reporthtml);
                }
                else if ((ReportsCombo.SelectedItem.ToString().Contains("1")) && (ReportsCombo.SelectedItem.ToString().Contains("Objects configuration parameters")) && !(ReportsCombo.SelectedItem.ToString().Contains("Objects advanced")) && !(ReportsCombo.SelectedItem.ToString().Contains("2")))
                {
                    sPA_Reports.Report_1(ref reporthtml);
                }

                else if ((ReportsCombo.SelectedItem.ToString().Contains("2")) && (ReportsCombo.SelectedItem.ToString().Contains("Detailed alarms count by days")))
                {
                    sPA_Reports.Report_12(ref reporthtml);
                }

                else if ((ReportsCombo.SelectedItem.ToString().Contains("3")) && (ReportsCombo.SelectedItem.ToString().Contains("Avg and Std of Actual and Predicted values")))
                {
                    sPA_Reports.Report_13(ref reporthtml);
                }
                else if (ReportsCombo.SelectedItem.ToString().Contains("14"))
                {
                    // Only "14 - Sum of Events Per Object" contains "14".
                    sPA_Reports.Report_14(ref reporthtml);
                }

                // The browser shows whatever is at the fixed path, including an earlier report if
                // nothing new was written.
                SpaReportDisplay.Navigate(tempLocation);
                // With reports chosen the inner tab switches to "Aggregate"; otherwise the alarm
                // grid page is shown.
                if (radioButton1.Checked == true)
                {
                    tabControl1.SelectedTab = tabPage6;
                }
                else
                {
                    tabControl1.SelectedTab = tabPage5;
                }
                this.Cursor = Cursors.Default;

            }
            catch (Exception ex)
            {
                owner.myLogManager.AddLine2LogFile(ex.Message, this.GetType().Name, MethodInfo.GetCurrentMethod
                    ().Name, 4, Thread.CurrentThread.Name);
            }

        }

        // open SPA server Controller
        private void btnSPAServerControl_Click(object sender, EventArgs e)
        {
            try
            {
                // Modal dialog; the form waits until it closes.
                frmSPAServerControl formSPAServerControl = new frmSPAServerControl(owner);
                formSPAServerControl.ShowDialog();

            }
            catch (Exception ex)
            {
                owner.myLogManager.AddLine2LogFile(ex.Message, this.GetType().Name, MethodInfo.GetCurrentMethod
                    ().Name, 4, Thread.CurrentThread.Name);
            }
        }

        // open link location on the map 
        private void dgSpatialModelPairs_CellMouseClick(object sender, DataGridViewCellMouseEventArgs e)
        {
            try
            {

                // CurrentRow already points at the clicked row when this handler runs.
                int row = this.dgSpatialModelPairs.CurrentRow.Index;

                // Columns 5, 4 and 15 hold StationB, StationA and DelayTime in the pairs query
                // order.
                owner.fMap.origin_station = this.dgSpatialModelPairs[5, row].Value.ToString();
                owner.fMap.target_station = this.dgSpatialModelPairs[4, row].Value.ToString();
                owner.fMap.Delay_Time = this.dgSpatialModelPairs[15, row].Value.ToString();
                // Asks the map window to redraw with the single link just set.
                owner.fMap.OneMinuteAction();
            }
            catch (Exception ex)
            {
                owner.myLogManager.AddLine2LogFile(ex.Message, this.GetType().Name, MethodInfo.GetCurrentMethod
                    ().Name, 4, Thread.CurrentThread.Name);
            }
        }

        private void dgSpatialModelPairs_CellContentClick(object sender, DataGridViewCellEventArgs e)
        {

        }

        private void SPA_Message_Click(object sender, EventArgs e)
        {

        }

        // Open map window
        private void button1_Click(object sender, EventArgs e)
        {
            try
            {
                //source and target
                List<String> selectedModelValues = new List<String>();

                // The three map fields are rebuilt as comma-separated lists, one entry per kept
                // row.
                owner.fMap.origin_station = "";
                owner.fMap.target_station = "";
                owner.fMap.Delay_Time = "";

                // Stops before the last row, which is the empty new-row line when user adding is
                // allowed.
                for (int i = 0; i < this.dgSpatialModelPairs.RowCount - 1; i++)
                {
                    if (i == 0)
                    {
                        owner.fMap.origin_station += this.dgSpatialModelPairs[5, i].Value.ToString();//source
                        owner.fMap.target_station += this.dgSpatialModelPairs[4, i].Value.ToString();//target
                        owner.fMap.Delay_Time += this.dgSpatialModelPairs[15, i].Value.ToString();//delay

                        // This is always true inside the loop, so every kept entry is followed by
                        // a comma; two kept rows give "B1,B2,".
                        if (i < this.dgSpatialModelPairs.RowCount - 1)
                        {
                            owner.fMap.origin_station += ",";
                            owner.fMap.target_station += ",";
                            owner.fMap.Delay_Time += ",";
                        }
                    }
                    else if (i > 0)
                    {
                        // A row is kept only when both column 6 and column 5 differ from the row
                        // directly above it; the comparison is with the previous grid row, not the
                        // last row kept.
                        if ((!this.dgSpatialModelPairs[6, i].Value.ToString().Equals(this.dgSpatialModelPairs[6, i - 1].Value.ToString())) && (!this.dgSpatialModelPairs[5, i].Value.ToString().Equals(this.dgSpatialModelPairs[5, i - 1].Value.ToString())))
                        {
                            owner.fMap.origin_station += this.dgSpatialModelPairs[5, i].Value.ToString();//source
                            owner.fMap.target_station += this.dgSpatialModelPairs[4, i].Value.ToString();//target
                            owner.fMap.Delay_Time += this.dgSpatialModelPairs[15, i].Value.ToString();//delay

                            if (i < this.dgSpatialModelPairs.RowCount - 1)
                            {
                                owner.fMap.origin_station += ",";
                                owner.fMap.target_station += ",";
                                owner.fMap.Delay_Time += ",";
                            }
                        }
                    }
                }//end for
                // One redraw after all the lists are built.
                owner.fMap.OneMinuteAction();
            }
            catch (Exception ex)
            {
                owner.myLogManager.AddLine2LogFile(ex.Message, this.GetType().Name, MethodInfo.GetCurrentMethod
                    ().Name, 4, Thread.CurrentThread.Name);
            }
        }

        private void tabPage4_Click(object sender, EventArgs e)
        {

        }

        private void ReportsCombo_SelectedIndexChanged(object sender, EventArgs e)
        {

        }

        // handles form appearence according to the screen
        private void radioButton1_CheckedChanged(object sender, EventArgs e)
        {
            /** case of Current alarms **/
            if (rbCurrentAlarms.Checked == true)
            {
                cbFromDate.Enabled = false;
                cbToDate.Enabled = false;
                dtStartDate.Enabled = false;
                dtEndDate.Enabled = false;
                ReportsCombo.Enabled = false;

                // Current alarms use all five flag filters.
                cbFilterLimitsViolaton.Enabled = true;
                cbFilterTripletsAlarms.Enabled = true;
                cbFilterNoData.Enabled = true;
                cbFilterPoorLimits.Enabled = true;
                cbFilterPoorPrediction.Enabled = true;

            }

            /** case of Historic alarms **/
            if (rbHistoricAlarms.Checked == true)
            {
                cbFromDate.Enabled = true;
                cbToDate.Enabled = true;
                dtStartDate.Enabled = true;
                dtEndDate.Enabled = true;
                ReportsCombo.Enabled = false;

                cbFilterLimitsViolaton.Enabled = true;
                cbFilterTripletsAlarms.Enabled = true;
                cbFilterNoData.Enabled = true;
                cbFilterPoorLimits.Enabled = true;
                cbFilterPoorPrediction.Enabled = true;
            }

            /** case of Reports **/
            if (radioButton1.Checked == true)
            {
                // Reports use the date range and the report list.
                ReportsCombo.Enabled = true;
                cbFromDate.Enabled = true;
                cbToDate.Enabled = true;
                dtStartDate.Enabled = true;
                dtEndDate.Enabled = true;

                // The flag boxes are switched off for reports because UpdateReports passes only
                // station, cluster and measurement filters.
                cbFilterLimitsViolaton.Enabled = false;
                cbFilterTripletsAlarms.Enabled = false;
                cbFilterNoData.Enabled = false;
                cbFilterPoorLimits.Enabled = false;
                cbFilterPoorPrediction.Enabled = false;
            }
        }

        // open a detailed panel for the selected pair
        private void dataGridView1_CellContentClick(object sender, DataGridViewCellEventArgs e)
        {
            int conNo;
            int i2 = 0;
            int i3 = 0;


            SqlDataReader dr = null;
            string sstring;

            try
            {
                // Wired to both CellClick and CellContentClick, so one click can run this twice;
                // the Panel_IDS check below keeps the second run from adding a duplicate panel.
                int rowIndex2 = PairsSelection.CurrentRow.Index;
                string rowIndexvalue = PairsSelection[0, rowIndex2].Value.ToString();

                // Once more than 10 panels are shown, the whole area and the id list are cleared
                // before the new panel is added.
                if (flpSPAObjects.Controls.Count > 10)
                {
                    Panel_IDS.Clear();
                    flpSPAObjects.Controls.Clear();
                }
                // A slot is borrowed for the single-pair query and returned after the reader is
                // closed.
                conNo = owner.myDBManager.GetFreeDBConn("SpatialModelPanelObject", "SpatialModels");

                if (conNo == -1)
                {
                    owner.DBIsOpen = false;
                }
                else
                    owner.DBIsOpen = true;
                // get the selected pair
                sstring = "SELECT * from PublishPairs WITH(NOLOCK) where id = " + int.Parse(rowIndexvalue);

                // The id was parsed with int.Parse before concatenation, so only a number reaches
                // the query text; a non-numeric cell throws first.
                owner.myDBManager.GetDataReader(sstring, conNo, ref dr);
                System.Windows.Forms.Application.DoEvents();


                while (dr.Read())
                {
                    // A pair already shown is not added a second time.
                    if (Panel_IDS.Contains(Convert.ToInt32(dr["Id"].ToString())) == false)
                    {
                        // The panel gets the open reader by ref, plus a "StationA | StationB |
                        // Measurment" title; i2 and i3 are 0 for the single row this query
                        // returns.
                        SPALinkPanelDetailed newPanel = new SPALinkPanelDetailed(this.owner, i2, i3, dr["StationA"].ToString() + " | " + dr["StationB"].ToString() + " | " + dr["Measurment"].ToString(), ref dr, Convert.ToInt32(dr["Id"].ToString()));
                        newPanel.Tag = dr["Remarks"].ToString();
                        i3 += 1;
                        Panel_IDS.Add(Convert.ToInt32(dr["Id"]));
                        i2 += 1;
                        // With more than 8 panels the oldest is disposed, and disposing a control
                        // removes it from flpSPAObjects.Controls.
                        if (flpSPAObjects.Controls.Count > 8)
                        {
                            flpSPAObjects.Controls[0].Dispose();
                        }
                        flpSPAObjects.Controls.Add(newPanel);

                    }
                }

                // The reader is closed before the slot goes back.
                dr.Close();

                this.Cursor = Cursors.Default;

                owner.myDBManager.FreeDBConn(conNo);
            }
            catch (Exception ex)
            {
                owner.myLogManager.AddLine2LogFile(ex.Message, this.GetType().Name, MethodInfo.GetCurrentMethod
                    ().Name, 4, Thread.CurrentThread.Name);
                this.Cursor = Cursors.Default;
            }
        }

        private void MarkAllbtn_Click(object sender, EventArgs e)
        {

            string strRowValue = "";
            try
            {
                // Wait cursor while every listed pair is loaded at once.
                Cursor.Current = Cursors.WaitCursor;
                Application.DoEvents();
                // Rows with a null id, such as the empty new-row line, are neither selected nor
                // sent to the query.
                for (int i = 0; i < this.PairsSelection.Rows.Count; i++)
                {
                    if (this.PairsSelection[0, i].Value != null)
                    {
                        PairsSelection.Rows[i].Selected = true;
                        // Builds the id list, for example "5,7,9,", and the next step removes the
                        // final comma.
                        strRowValue = strRowValue + int.Parse(this.PairsSelection[0, i].Value.ToString()) + ",";
                    }
                }

                // With no ids, LastIndexOf returns -1 and Remove throws; the catch then logs it
                // and restores the cursor.
                strRowValue = strRowValue.Remove(strRowValue.LastIndexOf(','));

                int rowIndex2 = PairsSelection.CurrentRow.Index;
                string rowIndexvalue = PairsSelection[0, rowIndex2].Value.ToString();

                int i2 = 0, i3 = 0;

                SqlDataReader dr = null;

                int conNo = owner.myDBManager.GetFreeDBConn("SpatialModelPanelObject", "SpatialModels");

                if (conNo == -1)
                {
                    owner.DBIsOpen = false;
                }
                else
                    owner.DBIsOpen = true;

                // All current panels and recorded ids are dropped, so the area then shows exactly
                // the listed pairs.
                flpSPAObjects.Controls.Clear();

                Panel_IDS.Clear();
                // get all the listed pairs
                string sstring = "SELECT * from PublishPairs WITH(NOLOCK) where Id in(" + strRowValue + ")";

                owner.myDBManager.GetDataReader(sstring, conNo, ref dr);

                System.Windows.Forms.Application.DoEvents();

                while (dr.Read())
                {
                    if (Panel_IDS.Contains(Convert.ToInt32(dr["Id"])) == false)
                    {
                        // Here the panel title is the Remarks text, while a single click titles
                        // the panel with its stations and measurement.
                        SPALinkPanelDetailed newPanel = new SPALinkPanelDetailed(this.owner, i2, i3, dr["Remarks"].ToString(), ref dr, Convert.ToInt32(dr["Id"].ToString()));
                        newPanel.Tag = dr["Remarks"].ToString();
                        i3 += 1;
                        i2 += 1;
                        Panel_IDS.Add(Convert.ToInt32(dr["Id"]));
                        flpSPAObjects.Controls.Add(newPanel);
                    }
                }
                dr.Close();
                Cursor = Cursors.Default;
                Application.DoEvents();
                owner.myDBManager.FreeDBConn(conNo);

            }
            catch (Exception ex)
            {
                owner.myLogManager.AddLine2LogFile(ex.Message, this.GetType().Name, MethodInfo.GetCurrentMethod
                    ().Name, 4, Thread.CurrentThread.Name);
                this.Cursor = Cursors.Default;
            }
        }


        private void UnCheckbtn_Click(object sender, EventArgs e)
        {
            // Wait cursor while every panel is disposed.
            Cursor.Current = Cursors.WaitCursor;
            try
            {
                for (int i = 0; i < this.PairsSelection.Rows.Count; i++)
                {
                    PairsSelection.Rows[i].Selected = false;
                }
                flpSPAObjects.SuspendLayout();
                // Disposing removes the control from the collection, so each for pass skips every
                // other one; the while repeats until none are left. With panels a, b, c and d, the
                // first pass disposes a and c, the second b, and the third d.
                while (flpSPAObjects.Controls.Count > 0)
                {
                    for (int i = 0; i < flpSPAObjects.Controls.Count; i++)
                    {
                        flpSPAObjects.Controls[i].Dispose();
                    }
                }

                // Emptying the id list lets any pair be added again by a later click.
                Panel_IDS.Clear();


                Cursor.Current = Cursors.Default;
                flpSPAObjects.ResumeLayout();
            }
            catch (Exception ex)
            {
                owner.myLogManager.AddLine2LogFile(ex.Message, this.GetType().Name, MethodInfo.GetCurrentMethod
                    ().Name, 4, Thread.CurrentThread.Name);
                this.Cursor = Cursors.Default;
            }
        }
    }
}
