/*
 * Runs server reports chosen from a drop-down, using the models ticked in a checked list and a
 * date range, then shows the result table in a grid and can export it to a CSV file. The run
 * button checks that both date boxes are ticked and that a report is chosen, names a timestamped
 * output file, and dispatches on the combo index to a doReport method. Each doReport method builds
 * a new report object from the owning Program, copies the ticked model names and date settings
 * into it, calls its data method, binds its Results to the grid and sizes the columns. The report
 * objects stay in fields, so the export button can later write the Results of the object that
 * matches the selected index. Each method with a body catches its exceptions and logs them through
 * the owner's log manager.
 */
using System;
using System.Data;
using System.Linq;
using System.Windows;
using System.Windows.Forms;
using System.Drawing;
using System.IO; 
using System.Threading;
using netchartdir;
using System.Data.SqlClient;
using System.Data.Common; 

using System.Reflection;
using System.Runtime.ConstrainedExecution;
using DetectorThinClient.Reports;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using static DetectorThinClient.Program;

namespace DetectorThinClient
{
    public partial class frmServerReports : Form
    {
        /// <summary>
        /// Owning Program; it supplies the data repository used to fill the model list, the log
        /// manager used by every catch block, and the library that writes CSV files. Each report
        /// object is built from it.
        /// </summary>
        Program owner;
        /// <summary>
        /// Shared by the reports at combo indexes 0, 1, 2 and 4: doReport1, doReport2 and doReport5
        /// all replace it. The export button reads its Results for those four indexes.
        /// </summary>
        ReportEventsPerMonth repm;
        /// <summary>
        /// Set only by doReport4 (combo index 3). Until that report has run it stays null, so
        /// exporting index 3 before then throws and the exception is logged.
        /// </summary>
        ReportEventPerWeek repw;
        /// <summary>
        /// Set by doReport6 (combo index 5). Like each field below, it holds the object from the
        /// latest run of its report until that report runs again.
        /// </summary>
        TotalEventsPerSirePerDetector tepspd;
        TotalEventsPerSitePerSubGroups tepspg;
        /// <summary>
        /// Set by doReport8 (combo index 7).
        /// </summary>
        ProcessDelayTime pdt; 
        /// <summary>
        /// Set by doReport9 (combo index 8).
        /// </summary>
        EventsCloseNoTrigger ecnt;
        /// <summary>
        /// Set by doReport10 (combo index 9).
        /// </summary>
        ModelsIndicators mein;
        /// <summary>
        /// Set by doReport11 (combo index 10).
        /// </summary>
        GroupClassificationReport gcr;
        /// <summary>
        /// Set by doReport12 (combo index 11). The constructor also receives this form.
        /// </summary>
        Reports.DetailedEventsperModel depm;
        /// <summary>
        /// Set by doReport13 (combo index 12). The constructor also receives this form.
        /// </summary>
        Reports.SelectedDetectorsCountbyEvent sdcbe;  
        /// <summary>
        /// Set by doReport14 (combo index 13). The constructor also receives this form.
        /// </summary>
        ModelsConf mconf;

        /// <summary>
        /// Takes the Program that owns the form. The Program must be stored before Load fires,
        /// because loadModelsList and every error handler reach through it.
        /// </summary>
        public frmServerReports(Program obj)
        {
            try
            {
                InitializeComponent();
                owner = obj; 
            }
            catch (Exception err)
            {
                owner.myLogManager.AddLine2LogFile(err.Message, GetType().Name, MethodBase.GetCurrentMethod().Name, Convert.ToInt32(Definitions.AlertLevel.Critical), Thread.CurrentThread.Name);
            }
        }

        /// <summary>
        /// Fills the model list first, then sets a default date range that runs from one year
        /// before now up to now. Both date boxes start ticked in the designer, so the run button
        /// accepts this range without changes.
        /// </summary>
        private void frmServerReports_Load(object sender, EventArgs e)
        {
            try
            {
                loadModelsList();
                dtFromDate.Value = DateTime.Now.AddYears(-1);
                dtToDate.Value = DateTime.Now;
            }
            catch (Exception err)
            {
                owner.myLogManager.AddLine2LogFile(err.Message, GetType().Name, MethodBase.GetCurrentMethod().Name, Convert.ToInt32(Definitions.AlertLevel.Critical), Thread.CurrentThread.Name);
            }
        }

        /// <summary>
        /// Rebuilds the checked list from the repository's Models array and skips entries with a
        /// null Name. Because the list is Sorted, the items are shown alphabetically, so a list
        /// index does not match the position in Models. The doReport methods use the item text, not
        /// the index. Calling it again clears the list, so any ticks are lost.
        /// </summary>
        private void loadModelsList()
        {
            try
            {
                cblModels.Items.Clear();
                for (int i = 0; i < owner.myDataRepository.Models.Length; i++)
                {
                    if (owner.myDataRepository.Models[i].Name != null)
                    {
                        cblModels.Items.Add(owner.myDataRepository.Models[i].Name);
                    }
                }
            }
            catch (Exception err)
            {
                owner.myLogManager.AddLine2LogFile(err.Message, GetType().Name, MethodBase.GetCurrentMethod().Name, Convert.ToInt32(Definitions.AlertLevel.Critical), Thread.CurrentThread.Name);
            }
        }

        /// <summary>
        /// Ticks every model in the list. CheckedChanged fires only when the radio state changes.
        /// If the user unticks models by hand while Select All is still selected, clicking Select
        /// All again does nothing; Clear All has to be chosen first.
        /// </summary>
        private void rbSelectAll_CheckedChanged(object sender, EventArgs e)
        {
            try
            {
                for (int i = 0; i < cblModels.Items.Count; i++)
                {
                    cblModels.SetItemChecked(i, true);
                }
            }
            catch (Exception err)
            {
                owner.myLogManager.AddLine2LogFile(err.Message, GetType().Name, MethodBase.GetCurrentMethod().Name, Convert.ToInt32(Definitions.AlertLevel.Critical), Thread.CurrentThread.Name);
            }
        }

        /// <summary>
        /// Unticks every model in the list. Like Select All, it runs only when its radio state
        /// changes, and it does not test Checked.
        /// </summary>
        private void rbClearAll_CheckedChanged(object sender, EventArgs e)
        {
            try
            {
                for (int i = 0; i < cblModels.Items.Count; i++)
                {
                    cblModels.SetItemChecked(i, false);
                }
            }
            catch (Exception err)
            {
                owner.myLogManager.AddLine2LogFile(err.Message, GetType().Name, MethodBase.GetCurrentMethod().Name, Convert.ToInt32(Definitions.AlertLevel.Critical), Thread.CurrentThread.Name);
            }
        }

        private void btnRunReport_Click(object sender, EventArgs e)
        {
            
        }

        /// <summary>
        /// Runs report 1 or report 2 (combo indexes 0 and 1). Both use ReportEventsPerMonth: index
        /// 0 sets PerMonth to false and index 1 sets it to true. Only ticked models are added, so
        /// if none are ticked the report object gets no models. The grid is then sorted ascending
        /// by its first column, and each column is sized to fit all of its cells.
        /// </summary>
        private void doReport1()
        {
            try
            {
                repm = new ReportEventsPerMonth(owner);

                for (int i = 0; i < cblModels.Items.Count; i++)
                {
                    if (cblModels.GetItemCheckState(i) == CheckState.Checked)
                    {
                        repm.AddModel(cblModels.Items[i].ToString());

                    }
                }
                // Passes both the picker values and the tick flags, so the report object decides
                // whether each bound applies. The run button already requires both boxes to be
                // ticked.
                repm.FromDate = dtFromDate.Value; 
                repm.ToDate = dtToDate.Value; 
                repm.FilterFromDate = cbFromDate.Checked; 
                repm.FilterToDate = cbToDate.Checked; 

                if (cmbReportsList.SelectedIndex == 0)
                {
                    repm.PerMonth = false;

                }
                if (cmbReportsList.SelectedIndex == 1)
                {
                    repm.PerMonth = true;

                }

                repm.GetData();
                dgReport.DataSource = repm.Results;
                // Sorts on the first column. If Results has no columns, Columns[0] throws and the
                // catch below logs it.
                dgReport.Sort(dgReport.Columns[0], System.ComponentModel.ListSortDirection.Ascending);
                for (int i = 0; i < dgReport.ColumnCount; i++)
                {
                    dgReport.Columns[i].AutoSizeMode = DataGridViewAutoSizeColumnMode.AllCells;
                }
            }
            catch (Exception err)
            {
                owner.myLogManager.AddLine2LogFile(err.Message, GetType().Name, MethodBase.GetCurrentMethod().Name, Convert.ToInt32(Definitions.AlertLevel.Critical), Thread.CurrentThread.Name);
            }
        }

        /// <summary>
        /// Runs report 3 (combo index 2). The setup matches doReport1, but data comes from
        /// GetData4Report2. For index 2 neither PerMonth branch below matches, so PerMonth is left
        /// as the new object sets it.
        /// </summary>
        private void doReport2()
        {
            try
            {
                repm = new ReportEventsPerMonth(owner);

                for (int i = 0; i < cblModels.Items.Count; i++)
                {
                    if (cblModels.GetItemCheckState(i) == CheckState.Checked)
                    {
                        repm.AddModel(cblModels.Items[i].ToString());

                    }
                }

                repm.FromDate = dtFromDate.Value;
                repm.ToDate = dtToDate.Value;
                repm.FilterFromDate = cbFromDate.Checked;
                repm.FilterToDate = cbToDate.Checked;

                if (cmbReportsList.SelectedIndex == 0)
                {
                    repm.PerMonth = false;

                }
                if (cmbReportsList.SelectedIndex == 1)
                {
                    repm.PerMonth = true;

                }

                repm.GetData4Report2();
                dgReport.DataSource = repm.Results;
                dgReport.Sort(dgReport.Columns[0], System.ComponentModel.ListSortDirection.Ascending);
                for (int i = 0; i < dgReport.ColumnCount; i++)
                {
                    dgReport.Columns[i].AutoSizeMode = DataGridViewAutoSizeColumnMode.AllCells;
                }

            }
            catch (Exception err)
            {
                owner.myLogManager.AddLine2LogFile(err.Message, GetType().Name, MethodBase.GetCurrentMethod().Name, Convert.ToInt32(Definitions.AlertLevel.Critical), Thread.CurrentThread.Name);
            }
        }

        /// <summary>
        /// Entry point for every report. It first requires both date boxes to be ticked and a
        /// report to be selected, and shows a message and returns if either check fails. It then
        /// sets the title and the output file name, and calls exactly one doReport method chosen by
        /// the combo index. Index 0 or 1 calls doReport1 and index 2 calls doReport2; from index 3
        /// up, index n calls doReport(n+1).
        /// </summary>
        private void btnRunAllModels_Click(object sender, EventArgs e)
        {

            try
            {
                if (cbFromDate.Checked == false || cbToDate.Checked == false)
                {
                    MessageBox.Show("Please set start and end date for the reports");
                    return; 
                }
                if(cmbReportsList.SelectedIndex ==-1)
                {
                    MessageBox.Show("Please select a report");
                    return;
                }
                // SelectedItem is the full combo text, so the title shows something like "Report
                // number: 4 - Minutes count per detector per week above delay time".
                lblReportTitle.Text = "Report number:" + cmbReportsList.SelectedItem.ToString();
                // Scrolls the last report back to its first cell before the grid is rebound; a grid
                // left scrolled across a wide report fails to paint the next, narrower one.
                if (dgReport.ColumnCount > 0 && dgReport.RowCount > 0)
                    dgReport.CurrentCell = dgReport[0, 0];

                // Makes sure the fixed report folder exists before the file name is built, so the
                // later export has a folder to write into.
                if (Directory.Exists("c:\\EDSReports\\") == false)
                {
                    Directory.CreateDirectory("c:\\EDSReports\\");
                }
                // Builds the export path from the report number (index + 1) followed directly by a
                // timestamp, with no separator. For example, index 3 gives ServerReportNumber_4
                // followed by yyyy_MM_dd_HH_mm_ss and .csv. A new name is made on every run, so an
                // earlier export file is not overwritten.
                txtOutputFolder.Text = "c:\\EDSReports\\ServerReportNumber_" + (cmbReportsList.SelectedIndex + 1).ToString() + DateTime.Now.ToString("yyyy_MM_dd_HH_mm_ss") + ".csv"; 

                if (cmbReportsList.SelectedIndex == 0 || cmbReportsList.SelectedIndex == 1)
                {
                    // Each doReport method catches its own exceptions, so control returns here and
                    // the cursor is reset to Default even when the report fails.
                    this.Cursor = Cursors.WaitCursor; 
                    doReport1();
                    this.Cursor = Cursors.Default;
                    return; 
                }
                if (cmbReportsList.SelectedIndex == 2)
                {
                    this.Cursor = Cursors.WaitCursor; 
                    doReport2();
                    this.Cursor = Cursors.Default;
                    return; 
                }
                if (cmbReportsList.SelectedIndex == 3)
                {
                    this.Cursor = Cursors.WaitCursor; 
                    doReport4();
                    this.Cursor = Cursors.Default;

                    return; 
                }
                if (cmbReportsList.SelectedIndex == 4)
                {
                    this.Cursor = Cursors.WaitCursor;
                    doReport5();
                    this.Cursor = Cursors.Default;

                    return;
                }
                if (cmbReportsList.SelectedIndex == 5)
                {
                    this.Cursor = Cursors.WaitCursor;
                    doReport6();
                    this.Cursor = Cursors.Default;

                    return;
                }
                if (cmbReportsList.SelectedIndex == 6)
                {
                    this.Cursor = Cursors.WaitCursor;
                    doReport7();
                    this.Cursor = Cursors.Default;

                    return;
                }

                if (cmbReportsList.SelectedIndex == 7)
                {
                    this.Cursor = Cursors.WaitCursor;
                    doReport8();
                    this.Cursor = Cursors.Default;

                    return;
                }
                if (cmbReportsList.SelectedIndex == 8)
                {
                    this.Cursor = Cursors.WaitCursor;
                    doReport9();
                    this.Cursor = Cursors.Default;

                    return;
                }
                if (cmbReportsList.SelectedIndex == 9)
                {
                    this.Cursor = Cursors.WaitCursor;
                    doReport10();
                    this.Cursor = Cursors.Default;

                    return;
                }
                if (cmbReportsList.SelectedIndex == 10)
                {
                    this.Cursor = Cursors.WaitCursor;
                    doReport11();
                    this.Cursor = Cursors.Default;

                    return;
                }
                if (cmbReportsList.SelectedIndex == 11)
                {
                    this.Cursor = Cursors.WaitCursor;
                    doReport12();
                    this.Cursor = Cursors.Default;

                    return;
                }
                if (cmbReportsList.SelectedIndex == 12)
                {
                    this.Cursor = Cursors.WaitCursor;
                    doReport13();
                    this.Cursor = Cursors.Default;

                    return;
                }
                if (cmbReportsList.SelectedIndex == 13)
                {
                    this.Cursor = Cursors.WaitCursor;
                    doReport14();
                    this.Cursor = Cursors.Default;

                    return;
                }


            }
            catch (Exception err)
            {
                owner.myLogManager.AddLine2LogFile(err.Message, GetType().Name, MethodBase.GetCurrentMethod().Name, Convert.ToInt32(Definitions.AlertLevel.Critical), Thread.CurrentThread.Name);
            }
        }

        /// <summary>
        /// Runs report 14 (combo index 13), which takes only the ticked models and no dates. It is
        /// public, like doReport12 and doReport13, and it passes this form to its report object.
        /// Unlike most reports, the grid is not sorted after binding.
        /// </summary>
        public void doReport14()
        {
            try
            {
                mconf = new ModelsConf(owner, this);

                for (int i = 0; i < cblModels.Items.Count; i++)
                {
                    if (cblModels.GetItemCheckState(i) == CheckState.Checked)
                    {
                        mconf.AddModel(cblModels.Items[i].ToString());

                    }
                }

                mconf.GetData();
                dgReport.DataSource = mconf.Results;
                for (int i = 0; i < dgReport.ColumnCount; i++)
                {
                    dgReport.Columns[i].AutoSizeMode = DataGridViewAutoSizeColumnMode.AllCells;
                }
            }
            catch (Exception err)
            {
                owner.myLogManager.AddLine2LogFile(err.Message, GetType().Name, MethodBase.GetCurrentMethod().Name, Convert.ToInt32(Definitions.AlertLevel.Critical), Thread.CurrentThread.Name);
            }
        }
        /// <summary>
        /// Runs report 13 (combo index 12). Model names go straight into the object's Models
        /// collection, the dates and both tick flags are copied, and RunReport fills Results. The
        /// grid keeps the row order of Results and is not sorted.
        /// </summary>
        public void doReport13()
        {
            try
            {
                sdcbe = new Reports.SelectedDetectorsCountbyEvent(owner, this);



                for (int i = 0; i < cblModels.Items.Count; i++)
                {
                    if (cblModels.GetItemCheckState(i) == CheckState.Checked)
                    {
                        sdcbe.Models.Add(cblModels.Items[i].ToString());

                    }
                }
                sdcbe.FromDate = dtFromDate.Value;
                sdcbe.ToDate = dtToDate.Value;
                sdcbe.FilterFromDate = cbFromDate.Checked;
                sdcbe.FilterToDate = cbToDate.Checked;

                sdcbe.RunReport();
                dgReport.DataSource = sdcbe.Results;
                for (int i = 0; i < dgReport.ColumnCount; i++)
                {
                    dgReport.Columns[i].AutoSizeMode = DataGridViewAutoSizeColumnMode.AllCells;
                }

            }
            catch (Exception err)
            {
                owner.myLogManager.AddLine2LogFile(err.Message, GetType().Name, MethodBase.GetCurrentMethod().Name, Convert.ToInt32(Definitions.AlertLevel.Critical), Thread.CurrentThread.Name);
            }
        }

        /// <summary>
        /// Runs report 12 (combo index 11), the only report for which the text-filter controls are
        /// enabled. This form is passed to DetailedEventsperModel, and those two controls are
        /// public. The rest of the flow matches doReport13.
        /// </summary>
        public void doReport12()
        {
            try
            {
                depm = new Reports.DetailedEventsperModel(owner, this);

                

                for (int i = 0; i < cblModels.Items.Count; i++)
                {
                    if (cblModels.GetItemCheckState(i) == CheckState.Checked)
                    {
                        depm.Models.Add(cblModels.Items[i].ToString());

                    }
                }
                depm.FromDate = dtFromDate.Value;
                depm.ToDate = dtToDate.Value;
                depm.FilterFromDate = cbFromDate.Checked;
                depm.FilterToDate = cbToDate.Checked;

                depm.RunReport();
                dgReport.DataSource = depm.Results;
                for(int i=0;i<dgReport.ColumnCount;i++)
                {
                    dgReport.Columns[i].AutoSizeMode = DataGridViewAutoSizeColumnMode.AllCells;
                }

            }
            catch (Exception err)
            {
                owner.myLogManager.AddLine2LogFile(err.Message, GetType().Name, MethodBase.GetCurrentMethod().Name, Convert.ToInt32(Definitions.AlertLevel.Critical), Thread.CurrentThread.Name);
            }
        }

        /// <summary>
        /// Runs report 11 (combo index 10) with GroupClassificationReport. It uses the Models
        /// collection and RunReport like reports 12 and 13, but it sorts the grid by its first
        /// column after binding.
        /// </summary>
        private void doReport11()
        {
            try
            {
                gcr = new GroupClassificationReport(owner);



                for (int i = 0; i < cblModels.Items.Count; i++)
                {
                    if (cblModels.GetItemCheckState(i) == CheckState.Checked)
                    {
                        gcr.Models.Add(cblModels.Items[i].ToString());

                    }
                }
                gcr.FromDate = dtFromDate.Value;
                gcr.ToDate = dtToDate.Value;
                gcr.FilterFromDate = cbFromDate.Checked;
                gcr.FilterToDate = cbToDate.Checked;

                gcr.RunReport();
                dgReport.DataSource = gcr.Results;
                dgReport.Sort(dgReport.Columns[0], System.ComponentModel.ListSortDirection.Ascending);
                for (int i = 0; i < dgReport.ColumnCount; i++)
                {
                    dgReport.Columns[i].AutoSizeMode = DataGridViewAutoSizeColumnMode.AllCells;
                }

            }
            catch (Exception err)
            {
                owner.myLogManager.AddLine2LogFile(err.Message, GetType().Name, MethodBase.GetCurrentMethod().Name, Convert.ToInt32(Definitions.AlertLevel.Critical), Thread.CurrentThread.Name);
            }
        }
        

        /// <summary>
        /// Writes the Results of the report object that matches the current combo index to the path
        /// in txtOutputFolder. Indexes 0 to 4 except 3 share repm. If the selection changed after
        /// the last run, the export uses that index's object from its own latest run, and the path
        /// is the one made by the last run. If that object is still null, the call throws; the
        /// catch restores the cursor and logs the error.
        /// </summary>
        private void btnExport4Excel_Click(object sender, EventArgs e)
        {
            try
            {
                this.Cursor = Cursors.WaitCursor; 
                // Covers indexes 0, 1, 2 and 4, which are the reports built into repm by
                // doReport1, doReport2 and doReport5.
                if(cmbReportsList.SelectedIndex>=0 && cmbReportsList.SelectedIndex<=4 && cmbReportsList.SelectedIndex != 3)
                    owner.myGenerslLib.Export2CSV(repm.Results, txtOutputFolder.Text);
                if (cmbReportsList.SelectedIndex == 3)
                    owner.myGenerslLib.Export2CSV(repw.Results, txtOutputFolder.Text);
                if (cmbReportsList.SelectedIndex ==5)
                    owner.myGenerslLib.Export2CSV(tepspd.Results, txtOutputFolder.Text);
                if (cmbReportsList.SelectedIndex == 6)
                    owner.myGenerslLib.Export2CSV(tepspg.Results, txtOutputFolder.Text);
                if (cmbReportsList.SelectedIndex == 7)
                    owner.myGenerslLib.Export2CSV(pdt.Results, txtOutputFolder.Text);
                if (cmbReportsList.SelectedIndex == 8)
                    owner.myGenerslLib.Export2CSV(ecnt.Results, txtOutputFolder.Text);
                if (cmbReportsList.SelectedIndex == 9)
                    owner.myGenerslLib.Export2CSV(mein.Results, txtOutputFolder.Text);
                if (cmbReportsList.SelectedIndex == 10)
                    owner.myGenerslLib.Export2CSV(gcr.Results, txtOutputFolder.Text);
                if (cmbReportsList.SelectedIndex == 11)
                    owner.myGenerslLib.Export2CSV(depm.Results, txtOutputFolder.Text);
                if (cmbReportsList.SelectedIndex == 12)
                    owner.myGenerslLib.Export2CSV(sdcbe.Results, txtOutputFolder.Text);
                if (cmbReportsList.SelectedIndex == 13)
                    owner.myGenerslLib.Export2CSV(mconf.Results, txtOutputFolder.Text);
                this.Cursor = Cursors.Default; 
            }
            catch (Exception err)
            {
                // Restores the cursor here as well, because the Default line in the try block is
                // skipped when an export throws.
                this.Cursor = Cursors.Default; 
                owner.myLogManager.AddLine2LogFile(err.Message, GetType().Name, MethodBase.GetCurrentMethod().Name, Convert.ToInt32(Definitions.AlertLevel.Critical), Thread.CurrentThread.Name);
            }
        }

        /// <summary>
        /// Enables the text-filter checkbox and text box only for index 11 (report 12) and disables
        /// them for every other index. Choosing index 2 shows a message. For index 2 or below, or
        /// index 5, the date pickers are enabled; this handler does not disable them for other
        /// indexes.
        /// </summary>
        private void cmbReportsList_SelectedIndexChanged(object sender, EventArgs e)
        {
            try
            {


                if (cmbReportsList.SelectedIndex == 11)
                {
                    cbtextfilter.Enabled = true;
                    txtfilterbytext.Enabled = true; 
                }
                else
                {
                    cbtextfilter.Enabled = false;
                    txtfilterbytext.Enabled = false; 

                }

                if (cmbReportsList.SelectedIndex == 2)
                {
                    MessageBox.Show("Detectors efficiency Learning dates can be set only from the EDS server's system.");

                }
                if (cmbReportsList.SelectedIndex <= 2 || cmbReportsList.SelectedIndex == 5)
                {
                    dtFromDate.Enabled = true;
                    dtToDate.Enabled = true;
                }
            }
            catch (Exception err)
            {
                owner.myLogManager.AddLine2LogFile(err.Message, GetType().Name, MethodBase.GetCurrentMethod().Name, Convert.ToInt32(Definitions.AlertLevel.Critical), Thread.CurrentThread.Name);
            }
        }

        /// <summary>
        /// Runs report 4 (combo index 3) with ReportEventPerWeek. Only the picker values are
        /// passed; the tick flags are not. After the data is bound and sorted, it shades the
        /// current week's column and calls paintSTD to colour outlying cells. It sizes the columns
        /// again afterwards.
        /// </summary>
        private void doReport4()
        {
            try
            {
                repw = new ReportEventPerWeek(owner);
                for (int i = 0; i < cblModels.Items.Count; i++)
                {
                    if (cblModels.GetItemCheckState(i) == CheckState.Checked)
                    {
                        repw.AddModel(cblModels.Items[i].ToString());

                    }
                }

                repw.FromDate = dtFromDate.Value;
                repw.ToDate = dtToDate.Value;
                repw.GetData();
                dgReport.DataSource = repw.Results;
                dgReport.Sort(dgReport.Columns[0], System.ComponentModel.ListSortDirection.Ascending);
                for (int i = 0; i < dgReport.Columns.Count; i++)
                {
                    dgReport.Columns[i].AutoSizeMode = DataGridViewAutoSizeColumnMode.AllCells;
                }

                // Picks the column for the current week by day-of-year. Week w is column w + 2,
                // after Model Name, Detector and Variable. Example: day 45 gives week 1 + 45 / 7 = 7,
                // so column 9 ("7") is shaded. Week 53 has no column.
                int k = 2 + 1 + (DateTime.Now.DayOfYear / 7);
                if (k < dgReport.Columns.Count)
                    dgReport.Columns[k].DefaultCellStyle.BackColor = Color.LightGray;
                // Runs after binding and sorting, because it colours cells by their row position
                // in the grid as it is now shown.
                paintSTD();
                for(int i=0;i<dgReport.ColumnCount;i++)
                {
                    dgReport.Columns[i].AutoSizeMode = DataGridViewAutoSizeColumnMode.AllCells;
                }
            }
            catch (Exception err)
            {
                owner.myLogManager.AddLine2LogFile(err.Message, GetType().Name, MethodBase.GetCurrentMethod().Name, Convert.ToInt32(Definitions.AlertLevel.Critical), Thread.CurrentThread.Name);
            }
        }
        /// <summary>
        /// Colours each row's unusual week counts by comparing each cell with its row's mean and
        /// population standard deviation. Columns from index 3 onward are used, and empty or null
        /// cells are skipped. A cell more than 1, 2 or 3 std from the mean becomes yellow, orange
        /// or red; later tests overwrite earlier ones, so the widest band reached sets the colour.
        /// Example: for values 10, 10, 10, 30 the mean is 15 and the std is sqrt(300/4) ≈ 8.66, so
        /// only 30 is outside 15 ± 8.66 and turns yellow.
        /// </summary>
        private void paintSTD()
        {
            double val = 0.0;
            double mean = 0.0;
            double std = 0.0;
            int cnt = 0;
            double dblval = 0;
            try
            {
                for (int j = 0; j < dgReport.Rows.Count; j++)
                {
                    //calculate mean
                    val = 0;
                    mean = 0;
                    std = 0;
                    cnt = 0;
                    for (int i = 3; i < dgReport.Columns.Count; i++)
                    {
                        // Only cells with a value count toward the sum and cnt, so the blank cells
                        // of a sparse row do not pull the mean toward zero.
                        if (dgReport[i, j].Value != null && !dgReport[i, j].Value.ToString().Equals(""))
                        {
                            // The mean and std passes use int.Parse. A cell holding a non-integer
                            // value throws here, the catch logs it, and the remaining rows stay
                            // uncoloured.
                            val = val + int.Parse(dgReport[i, j].Value.ToString());
                            cnt++;
                        }

                    }
                    // val is a double, so this is floating-point division. A row with no values
                    // gives 0/0 = NaN, and every comparison with NaN is false, so nothing in that
                    // row gets coloured.
                    mean = val / cnt;

                    //calculate std
                    val = 0;
                    cnt = 0;
                    for (int i = 3; i < dgReport.Columns.Count; i++)
                    {
                        if (dgReport[i, j].Value != null && !dgReport[i, j].Value.ToString().Equals(""))
                        {
                            val = val + Math.Pow(mean - int.Parse(dgReport[i, j].Value.ToString()), 2);
                            cnt++;
                        }

                    }
                    // Divides by cnt rather than cnt - 1, so this is the population std. If all
                    // values in a row are equal, std is 0, and the strict comparisons below colour
                    // nothing.
                    std = Math.Pow(val / cnt, 0.5);

                    //paint
                    for (int i = 3; i < dgReport.Columns.Count; i++)
                    {
                        if (dgReport[i, j].Value != null && !dgReport[i, j].Value.ToString().Equals(""))
                        {
                            dblval = double.Parse(dgReport[i, j].Value.ToString());
                            if (dblval > mean + std || dblval < mean - std)
                                dgReport[i, j].Style.BackColor = Color.Yellow;
                            if (dblval > mean + 2 * std || dblval < mean - 2 * std)
                                dgReport[i, j].Style.BackColor = Color.Orange;
                            if (dblval > mean + 3 * std || dblval < mean - 3 * std)
                                dgReport[i, j].Style.BackColor = Color.Red;


                        }

                    }

                }



            }
            catch (Exception err)
            {
                owner.myLogManager.AddLine2LogFile(err.Message, GetType().Name, MethodBase.GetCurrentMethod().Name, Convert.ToInt32(Definitions.AlertLevel.Critical), Thread.CurrentThread.Name);
            }
        }

        /// <summary>
        /// Runs report 5 (combo index 4) through repm and GetData like doReport1, but it does not
        /// copy the date tick flags. For index 4 neither PerMonth branch below matches.
        /// </summary>
        private void doReport5()
        {
            try
            {
                repm = new ReportEventsPerMonth(owner);

                for (int i = 0; i < cblModels.Items.Count; i++)
                {
                    if (cblModels.GetItemCheckState(i) == CheckState.Checked)
                    {
                        repm.AddModel(cblModels.Items[i].ToString());

                    }
                }
                repm.FromDate = dtFromDate.Value;
                repm.ToDate = dtToDate.Value;

                if (cmbReportsList.SelectedIndex == 0)
                {
                    repm.PerMonth = false;

                }
                if (cmbReportsList.SelectedIndex == 1)
                {
                    repm.PerMonth = true;

                }

                repm.GetData();
                dgReport.DataSource = repm.Results;
                dgReport.Sort(dgReport.Columns[0], System.ComponentModel.ListSortDirection.Ascending);
                for (int i = 0; i < dgReport.ColumnCount; i++)
                {
                    dgReport.Columns[i].AutoSizeMode = DataGridViewAutoSizeColumnMode.AllCells;
                }
            }
            catch (Exception err)
            {
                owner.myLogManager.AddLine2LogFile(err.Message, GetType().Name, MethodBase.GetCurrentMethod().Name, Convert.ToInt32(Definitions.AlertLevel.Critical), Thread.CurrentThread.Name);
            }
        }

        /// <summary>
        /// Runs report 6 (combo index 5) with TotalEventsPerSirePerDetector. It copies the ticked
        /// models, both dates and both tick flags, calls GetData4Report6, and then binds, sorts and
        /// sizes the grid.
        /// </summary>
        private void doReport6()
        {
            try
            {
                tepspd = new TotalEventsPerSirePerDetector(owner);

                for (int i = 0; i < cblModels.Items.Count; i++)
                {
                    if (cblModels.GetItemCheckState(i) == CheckState.Checked)
                    {
                        tepspd.AddModel(cblModels.Items[i].ToString());

                    }
                }
                tepspd.FromDate = dtFromDate.Value;
                tepspd.ToDate = dtToDate.Value;
                tepspd.FilterFromDate = cbFromDate.Checked;
                tepspd.FilterToDate = cbToDate.Checked;
                tepspd.GetData4Report6();
                dgReport.DataSource = tepspd.Results;
                dgReport.Sort(dgReport.Columns[0], System.ComponentModel.ListSortDirection.Ascending);
                for (int i = 0; i < dgReport.ColumnCount; i++)
                {
                    dgReport.Columns[i].AutoSizeMode = DataGridViewAutoSizeColumnMode.AllCells;
                }

            }
            catch (Exception err)
            {
                owner.myLogManager.AddLine2LogFile(err.Message, GetType().Name, MethodBase.GetCurrentMethod().Name, Convert.ToInt32(Definitions.AlertLevel.Critical), Thread.CurrentThread.Name);
            }
        }
        /// <summary>
        /// Runs report 7 (combo index 6). Instead of passing tick flags, it replaces an unticked
        /// bound with a wide fixed date: 2000-01-01 for the start and 2100-01-01 for the end. The
        /// report object therefore always receives two dates.
        /// </summary>
        private void doReport7()
        {
            try
            {
                tepspg = new TotalEventsPerSitePerSubGroups(owner);

                for (int i = 0; i < cblModels.Items.Count; i++)
                {
                    if (cblModels.GetItemCheckState(i) == CheckState.Checked)
                    {
                        tepspg.AddModel(cblModels.Items[i].ToString());

                    }
                }
                if (cbFromDate.Checked == true)
                    tepspg.FromDate = dtFromDate.Value;
                else
                    tepspg.FromDate = new DateTime(2000, 1, 1); 
                if (cbToDate.Checked == true)
                    tepspg.ToDate = dtToDate.Value;
                else
                    tepspg.ToDate = new DateTime(2100, 1, 1);

                tepspg.GetData4Report7();
                dgReport.DataSource = tepspg.Results;
                dgReport.Sort(dgReport.Columns[0], System.ComponentModel.ListSortDirection.Ascending);
                // The first loop gives column i the name of classification value i. The second
                // loop then overwrites the tooltips from column 2 on with value i - 2. The net
                // result: columns 0 and 1 keep the names of values 0 and 1, and column c ≥ 2 shows
                // value c - 2. Enum.GetName returns null for an undefined value, which leaves that
                // tooltip empty.
                for (int i = 0; i < dgReport.ColumnCount; i++)
                {
                    dgReport.Columns[i].AutoSizeMode = DataGridViewAutoSizeColumnMode.AllCells;
                    dgReport.Columns[i].ToolTipText = Enum.GetName(typeof(Definitions.EventGroupClassification), i);
                }
                for (int i = 2; i < dgReport.ColumnCount; i++)
                {
                    dgReport.Columns[i].AutoSizeMode = DataGridViewAutoSizeColumnMode.AllCells;
                    dgReport.Columns[i].ToolTipText = Enum.GetName(typeof(Definitions.EventGroupClassification), i - 2);
                }
            }
            catch (Exception err)
            {
                owner.myLogManager.AddLine2LogFile(err.Message, GetType().Name, MethodBase.GetCurrentMethod().Name, Convert.ToInt32(Definitions.AlertLevel.Critical), Thread.CurrentThread.Name);
            }
        }



        /// <summary>
        /// Runs report 8 (combo index 7) with ProcessDelayTime. The date fallbacks and tooltip
        /// loops are the same as in doReport7, but the data comes from GetData.
        /// </summary>
        private void doReport8()
        {
            try
            {
                pdt = new ProcessDelayTime(owner);

                for (int i = 0; i < cblModels.Items.Count; i++)
                {
                    if (cblModels.GetItemCheckState(i) == CheckState.Checked)
                    {
                        pdt.AddModel(cblModels.Items[i].ToString());

                    }
                }
                if (cbFromDate.Checked == true)
                    pdt.FromDate = dtFromDate.Value;
                else
                    pdt.FromDate = new DateTime(2000, 1, 1);
                if (cbToDate.Checked == true)
                    pdt.ToDate = dtToDate.Value;
                else
                    pdt.ToDate = new DateTime(2100, 1, 1);

                pdt.GetData();
                dgReport.DataSource = pdt.Results;
                dgReport.Sort(dgReport.Columns[0], System.ComponentModel.ListSortDirection.Ascending);
                for (int i = 0; i < dgReport.ColumnCount; i++)
                {
                    dgReport.Columns[i].AutoSizeMode = DataGridViewAutoSizeColumnMode.AllCells;
                    dgReport.Columns[i].ToolTipText = Enum.GetName(typeof(Definitions.EventGroupClassification), i);
                }
                for (int i = 2; i < dgReport.ColumnCount; i++)
                {
                    dgReport.Columns[i].AutoSizeMode = DataGridViewAutoSizeColumnMode.AllCells;
                    dgReport.Columns[i].ToolTipText = Enum.GetName(typeof(Definitions.EventGroupClassification), i - 2);
                }

            }
            catch (Exception err)
            {
                owner.myLogManager.AddLine2LogFile(err.Message, GetType().Name, MethodBase.GetCurrentMethod().Name, Convert.ToInt32(Definitions.AlertLevel.Critical), Thread.CurrentThread.Name);
            }
        }


        /// <summary>
        /// Runs report 9 (combo index 8) with EventsCloseNoTrigger. The date fallbacks and tooltip
        /// loops are the same as in doReport7, and the data comes from GetData.
        /// </summary>
        private void doReport9()
        {
            try
            {
                ecnt = new EventsCloseNoTrigger(owner);

                for (int i = 0; i < cblModels.Items.Count; i++)
                {
                    if (cblModels.GetItemCheckState(i) == CheckState.Checked)
                    {
                        ecnt.AddModel(cblModels.Items[i].ToString());

                    }
                }
                if (cbFromDate.Checked == true)
                    ecnt.FromDate = dtFromDate.Value;
                else
                    ecnt.FromDate = new DateTime(2000, 1, 1);
                if (cbToDate.Checked == true)
                    ecnt.ToDate = dtToDate.Value;
                else
                    ecnt.ToDate = new DateTime(2100, 1, 1);

                ecnt.GetData();
                dgReport.DataSource = ecnt.Results;
                dgReport.Sort(dgReport.Columns[0], System.ComponentModel.ListSortDirection.Ascending);
                for (int i = 0; i < dgReport.ColumnCount; i++)
                {
                    dgReport.Columns[i].AutoSizeMode = DataGridViewAutoSizeColumnMode.AllCells;
                    dgReport.Columns[i].ToolTipText = Enum.GetName(typeof(Definitions.EventGroupClassification), i);
                }
                for (int i = 2; i < dgReport.ColumnCount; i++)
                {
                    dgReport.Columns[i].AutoSizeMode = DataGridViewAutoSizeColumnMode.AllCells;
                    dgReport.Columns[i].ToolTipText = Enum.GetName(typeof(Definitions.EventGroupClassification), i - 2);
                }

            }
            catch (Exception err)
            {
                owner.myLogManager.AddLine2LogFile(err.Message, GetType().Name, MethodBase.GetCurrentMethod().Name, Convert.ToInt32(Definitions.AlertLevel.Critical), Thread.CurrentThread.Name);
            }
        }


        /// <summary>
        /// Runs report 10 (combo index 9) with ModelsIndicators. It passes only the ticked models
        /// and no dates, then sorts the grid and sets column tooltips the same way doReport7 does.
        /// </summary>
        private void doReport10()
        {
            try
            {

                mein = new ModelsIndicators(owner);

                for (int i = 0; i < cblModels.Items.Count; i++)
                {
                    if (cblModels.GetItemCheckState(i) == CheckState.Checked)
                    {
                        mein.AddModel(cblModels.Items[i].ToString());

                    }
                }
                
                mein.GetData();
                dgReport.DataSource = mein.Results;
                dgReport.Sort(dgReport.Columns[0], System.ComponentModel.ListSortDirection.Ascending);
                for (int i = 0; i < dgReport.ColumnCount; i++)
                {
                    dgReport.Columns[i].AutoSizeMode = DataGridViewAutoSizeColumnMode.AllCells;
                    dgReport.Columns[i].ToolTipText = Enum.GetName(typeof(Definitions.EventGroupClassification), i);
                }
                for (int i = 2; i < dgReport.ColumnCount; i++)
                {
                    dgReport.Columns[i].AutoSizeMode = DataGridViewAutoSizeColumnMode.AllCells;
                    dgReport.Columns[i].ToolTipText = Enum.GetName(typeof(Definitions.EventGroupClassification), i - 2);
                }

            }
            catch (Exception err)
            {
                owner.myLogManager.AddLine2LogFile(err.Message, GetType().Name, MethodBase.GetCurrentMethod().Name, Convert.ToInt32(Definitions.AlertLevel.Critical), Thread.CurrentThread.Name);
            }
        }

        

        }
}
