/*
 * Edits one detector (alert policy) of a model. The user picks an alarm type and a key, then sets
 * delays, notification policy, severity, block rules and up to three numeric parameters; OK writes
 * them to ModelAlertPolicy and adds a timestamped copy to ModelAlertPolicyHistory. The form reads
 * and fills the shared model object at Models[modelindex] through myMDModelManager, loading rules,
 * parameters and the alert policy manager when they are missing. The position of each alarm type
 * in cmbAlertType drives most behaviour: which parameters are shown, the key list, validation, and
 * the stored type key 2^(index - 1). Calibration forms opened from the tune button write their
 * chosen values back through UpdateCaliberationFileds, and callers must set the type before the
 * key because a type change rebuilds the key list.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Globalization;
using System.Threading;
using System.Windows.Forms;
using System.Xml;

namespace DetectorThinClient.GUI {
    public class frmAlertPolicy : Form {
        /// <summary>
        /// Shared program object. Every database, log, parameter and model access in this form goes
        /// through it, so it has to be assigned before any method that touches the model runs.
        /// </summary>
        Program myMDModelManager = null;
        /// <summary>
        /// Set to true only after a successful insert or update in btnOk_Click. The form hides
        /// rather than closes, so code holding the instance can still read it afterwards.
        /// </summary>
        public bool UpdateDone = false;
        /// <summary>
        /// When true, OK runs an UPDATE that finds the row by the current type and key; when false,
        /// it runs an INSERT. Set through setUpdateMode.
        /// </summary>
        bool updatemode = false;
        string modelname = "";
        /// <summary>
        /// Index into myDataRepository.Models. Every model lookup in this form uses it, so an
        /// out-of-range value makes those lookups throw, and the catching method logs or shows the
        /// error.
        /// </summary>
        int modelindex = -1;
        /// <summary>
        /// Detector key passed in by the caller. "*" selects the all-keys summary in addInfo, and
        /// an empty value makes getDetectorHistory return without loading anything.
        /// </summary>
        string detectorkey = "";
        /// <summary>
        /// Calibration forms for the dynamic, fixed-value and ROC types. btnAutoTune_Click creates
        /// them anew on each click, and UpdateCaliberationFileds reads them back, so they stay null
        /// until that button has been clicked once.
        /// </summary>
        frmEventCalibrationDynamicRate drate;
        frmEventCalibrationFixedValue _Fixed;
        frmEventCalibrationROC _roc;
        /// <summary>
        /// Limits calibration form. It is created once in initAutoTuneForm, reused on every tune
        /// click, kept docked by LocationChanged and closed together with this form.
        /// </summary>
        public frmEventCalibration fEventCalibration;
        /// <summary>
        /// Statistical limits of the matched variable, captured by addInfo.
        /// getParameters4Calibration passes them to the limits calibration form, so they stay 0
        /// until addInfo has found the detector key among the variables.
        /// </summary>
        private double static_Low;
        private double static_High;
        public bool IfToUpdateCaliberation=false;
        ToolTip toolTip1 = new ToolTip();
        /// <summary>
        /// Order matters. InitializeComponent builds the controls and wires
        /// cmbAlertType_SelectedIndexChanged. The fields are assigned before loadAlertTypeList
        /// because setting its SelectedIndex to 0 fires that handler, which reads modelindex,
        /// detectorkey and the model's variables. addInfo runs last so the type selection exists,
        /// and it creates the parameter manager that getCalculationDates needs on Load.
        /// </summary>
        public frmAlertPolicy(Program obj, string name, int index, string key) {
            InitializeComponent();
            this.modelname = name;
            this.detectorkey = key;
            this.modelindex = index;
            this.myMDModelManager = obj;
            loadAlertTypeList();
            loadRulescmbList();
            initToolTipText();
            setupAccess();
            initAutoTuneForm();
            addInfo();
        }
        /// <summary>
        /// Doubles each single quote so the value can sit inside a quoted SQL literal: "a'b"
        /// becomes "a''b". Null yields an empty string.
        /// </summary>
        private static string sqlText(string value) {
            return value == null ? "" : value.Replace("'", "''");
        }
        /// <summary>
        /// Checks that the text parses as an invariant-culture float and returns it unchanged, so
        /// the SQL receives exactly what the user typed. "1.5" and "-2e3" pass. "1,5" throws,
        /// because NumberStyles.Float allows no thousands separator; the save method that called it
        /// logs the error and returns false.
        /// </summary>
        private static string sqlNumber(string value) {
            double number;
            if (!double.TryParse(value, NumberStyles.Float, CultureInfo.InvariantCulture, out number)) {
                throw new FormatException("Invalid numeric parameter: " + value);
            }
            return value;
        }
        /// <summary>
        /// Balloon tooltips for the four bottom buttons, shown even when the form is not the active
        /// window.
        /// </summary>
        private void initToolTipText() {
            toolTip1.IsBalloon = true;
            toolTip1.ShowAlways = true;
            toolTip1.SetToolTip(this.btnOk, "Update Detector properties in model definition.");
            toolTip1.SetToolTip(this.btnCancel, "Exist without update model definition.");
            toolTip1.SetToolTip(this.btnAutoTune, "Show calibration assistence panel.");
            toolTip1.SetToolTip(this.btnLearnDetectorsPerformence, "Learn detector performence.");
        }
        /// <summary>
        /// The limits calibration form receives this form as an argument. If construction fails,
        /// the error is only logged and fEventCalibration stays null, yet limits tuning,
        /// LocationChanged and FormClosed all use it.
        /// </summary>
        private void initAutoTuneForm() {
            try {
                fEventCalibration = new frmEventCalibration(myMDModelManager, modelname, modelindex, this);

            } catch (Exception err) {
                this.myMDModelManager.myLogManager.AddLine2LogFile(err.Message, this.GetType().Name, System.Reflection.MethodBase.GetCurrentMethod().Name, 4, Thread.CurrentThread.Name);
            }
        }
        /// <summary>
        /// Sets the tune button from substrings of the selected enum name. A type whose name has
        /// neither STATSTICAL nor STATISTICAL disables the button, and a name with DYNAMIC, FIXED
        /// or ROC turns it back on. For VAR_OUT_OF_STATSTICAL_LIMITS no branch runs, so the button
        /// keeps its previous state. Example: VAR_OUT_OF_USER_LIMITS ends disabled and VAR_ROC ends
        /// enabled.
        /// </summary>
        public void isTuneAvailable() {
            try {
                if (!cmbAlertType.Text.Contains("STATSTICAL") && !cmbAlertType.Text.Contains("STATISTICAL")) {
                    btnAutoTune.Enabled = false;
                }
                if (cmbAlertType.Text.Contains("DYNAMIC")) {
                    btnAutoTune.Enabled = true;
                }
                if (cmbAlertType.Text.Contains("FIXED")) {
                    btnAutoTune.Enabled = true;
                }
                if (cmbAlertType.Text.Contains("ROC"))
                    {
                    btnAutoTune.Enabled = true;
                }
            } catch (Exception err) {
                this.myMDModelManager.myLogManager.AddLine2LogFile(err.Message, this.GetType().Name, System.Reflection.MethodBase.GetCurrentMethod().Name, 4, Thread.CurrentThread.Name);
                }
            }
        /// <summary>
        /// Fills both block-rule combos with the model's rule tags, replacing the sample items set
        /// in the designer. A single-space entry goes in first, at index 0, so a blank choice
        /// exists. If the model has no rules yet, the method first loads the newest ModelVersions
        /// XML and hands it to parseXML before reading Rules.
        /// </summary>
        private void loadRulescmbList() {
            int iDBConn = -1;
            string sCmd;
            System.Data.SqlClient.SqlDataReader dr = null;
            string sXML;
            XmlDocument xdoc = new XmlDocument();
            try
            {
                cmbBlockOffRule.Items.Clear();
                cmbBlockOnRule.Items.Clear();
                cmbBlockOnRule.Items.Add(" ");
                cmbBlockOffRule.Items.Add(" ");
                // On this path Variables is replaced by an empty 32-slot array before the XML is
                // parsed.
                if (myMDModelManager.myDataRepository.Models[modelindex].Rules == null)
                {
                    myMDModelManager.myDataRepository.Models[modelindex].Variables = new Definitions.Variable[32];
                    iDBConn = myMDModelManager.myDBManager.GetFreeDBConn("GetCurrentModelVariables", modelname);
                        if (iDBConn == -1)
                    {
                        myMDModelManager.DBIsOpen = false;
                    }
                    myMDModelManager.DBIsOpen = true;
                    // TOP 1 with Id descending reads only the newest version. If the reader yields
                    // no row, or the column is null, xdoc is still empty when it is parsed.
                    sCmd =
                   "SELECT top 1 ModelXML from ModelVersions with(nolock) order by Id desc";
                    myMDModelManager.myDBManager.GetDataReader(sCmd, iDBConn, ref dr);
                    while (dr.Read())
                    {
                        if (dr[0] != DBNull.Value)
                        {
                            sXML = dr[0].ToString();
                            xdoc.LoadXml(sXML);
                            }
                        }
                    myMDModelManager.myDataRepository.parseXML(xdoc, modelindex);
                    myMDModelManager.myDBManager.FreeDBConn(iDBConn);
                    }
                    // Tags that are null are skipped, so neither combo gets a null entry. A
                    // failure here, for example Rules still null, is only logged and leaves just
                    // the blank entries.
                    for (int i = 0; i < myMDModelManager.myDataRepository.Models[modelindex].Rules.Length; i++) {
                        if (myMDModelManager.myDataRepository.Models[modelindex].Rules[i].Tag != null) {
                            cmbBlockOffRule.Items.Add(myMDModelManager.myDataRepository.Models[modelindex].Rules[i].Tag);
                            cmbBlockOnRule.Items.Add(myMDModelManager.myDataRepository.Models[modelindex].Rules[i].Tag);
                        }
                    }
                }
            catch (Exception err) {
                this.myMDModelManager.myLogManager.AddLine2LogFile(err.Message, this.GetType().Name, System.Reflection.MethodBase.GetCurrentMethod().Name, 4, Thread.CurrentThread.Name);
            }
        }
        /// <summary>
        /// Builds the read-only info text. For a concrete key it finds the variable with exactly
        /// that name, after trimming the key, and lists user and statistical limits, average,
        /// median and STD. For each matching policy record it then adds event spacing and a trend
        /// line. For "*" it uses the alert policy manager alone, and it also records the
        /// statistical limits used for calibration.
        /// </summary>
        public void addInfo() {
            string info = "";
            int detectorDays = 5;
            try {
                txtInfo.Text = "";
                info = "";
                if (myMDModelManager.myDataRepository.Models[modelindex].myParametersManager == null) {
                    myMDModelManager.myDataRepository.Models[modelindex].myParametersManager = new ParametersManager(myMDModelManager, modelname);
                }
                // DETECTOR_INSTABILITY_WEEKS supplies the FreqUp threshold used below. The manager
                // is created on demand, which getCalculationDates also relies on later.
                myMDModelManager.myDataRepository.Models[modelindex].myParametersManager.GetParameterValue("DETECTOR_INSTABILITY_WEEKS", ref info);
                int.TryParse(info, out detectorDays);
                for (int i = 0; i < myMDModelManager.myDataRepository.Models[modelindex].Variables.Length; i++) {
                    if (myMDModelManager.myDataRepository.Models[modelindex].Variables[i].Name != null &&
                        detectorkey.Trim().Equals(myMDModelManager.myDataRepository.Models[modelindex].Variables[i].Name)) {
                        // Each figure is formatted with two decimals, so 3.14159 shows as 3.14.
                        info = "User Low.........:" + myMDModelManager.myDataRepository.Models[modelindex].Variables[i].UserLow.ToString("0.00") + Environment.NewLine;
                        info = info + "User High........:" + myMDModelManager.myDataRepository.Models[modelindex].Variables[i].UserHigh.ToString("0.00") + Environment.NewLine;
                        // Index 2 is VAR_OUT_OF_STATSTICAL_LIMITS. For that type the P1 and P2
                        // offsets are shown after the limit, for example "Statistical
                        // Low..:12.50+(0.5)". static_Low and static_High get the raw limits in
                        // both branches.
                        if (cmbAlertType.SelectedIndex != 2) {
                            info = info + "Statistical Low..:" + myMDModelManager.myDataRepository.Models[modelindex].Variables[i].StatisticsLow.ToString("0.00") + Environment.NewLine;
                            static_Low = myMDModelManager.myDataRepository.Models[modelindex].Variables[i].StatisticsLow;
                        }
                        else
                        {
                            info = info + "Statistical Low..:" + myMDModelManager.myDataRepository.Models[modelindex].Variables[i].StatisticsLow.ToString("0.00") + "+(" + txtParameter1.Text + ")" + Environment.NewLine;
                            static_Low = myMDModelManager.myDataRepository.Models[modelindex].Variables[i].StatisticsLow;
                        }
                        if (cmbAlertType.SelectedIndex != 2) {

                            info = info + "Statistical High.:" + myMDModelManager.myDataRepository.Models[modelindex].Variables[i].StatisticsHigh.ToString("0.00") + Environment.NewLine;
                            static_High = myMDModelManager.myDataRepository.Models[modelindex].Variables[i].StatisticsHigh;
                        }
                        else
                        {
                            info = info + "Statistical High.:" + myMDModelManager.myDataRepository.Models[modelindex].Variables[i].StatisticsHigh.ToString("0.00") + "+(" + txtParameter2.Text + ")" + Environment.NewLine;
                            static_High = myMDModelManager.myDataRepository.Models[modelindex].Variables[i].StatisticsHigh;
                        }
                        info = info + "Average..........:" + myMDModelManager.myDataRepository.Models[modelindex].Variables[i].Average.ToString("0.00") + Environment.NewLine;
                        info = info + "Median...........:" + myMDModelManager.myDataRepository.Models[modelindex].Variables[i].Median.ToString("0.00") + Environment.NewLine;
                        info = info + "STD..............:" + myMDModelManager.myDataRepository.Models[modelindex].Variables[i].STD.ToString("0.00") + Environment.NewLine;
                        // A policy record matches on both the enum name text and the key text in
                        // the combo. AvgPerWeek and StDevPerWeek are multiplied by 144 before
                        // display, so an AvgPerWeek of 0.5 shows as 72.00. A FreqUp at or above
                        // detectorDays prints the rising-frequency line.
                        for (int x = 0; x < myMDModelManager.myDataRepository.Models[modelindex].myAlertPolicyManager.alarmPolicyRecords.Length; x++) {
                            if (myMDModelManager.myDataRepository.Models[modelindex].myAlertPolicyManager.alarmPolicyRecords[x].AlarmTypeKey.ToString().Equals(cmbAlertType.Text) &&
                                    myMDModelManager.myDataRepository.Models[modelindex].myAlertPolicyManager.alarmPolicyRecords[x].Key.Equals(cmbAlertKey.Text)) {
                                info += Environment.NewLine;
                                info = info + "Hours between events" + Environment.NewLine;
                                info = info + "Average:" + (myMDModelManager.myDataRepository.Models[modelindex].myAlertPolicyManager.alarmPolicyRecords[x].AvgPerWeek * 144).ToString("0.00") + Environment.NewLine;
                                info = info + "Stdev  :" + (myMDModelManager.myDataRepository.Models[modelindex].myAlertPolicyManager.alarmPolicyRecords[x].StDevPerWeek * 144).ToString("0.00") + Environment.NewLine;
                                if (myMDModelManager.myDataRepository.Models[modelindex].myAlertPolicyManager.alarmPolicyRecords[x].FreqUp >= detectorDays) {
                                    info += "Alert frequency is going up.";
                                }
                                else {
                                    info += "Alert frequency is stable.";
                                }
                            }
                        }
                        txtInfo.Text = info;
                    }
                }
                // For the "*" key the alert policy manager is created on demand. The record whose
                // key is literally "*" for the selected type is summarized, with a FreqUp
                // threshold fixed at 5 instead of detectorDays.
                if (detectorkey.Equals("*")) {
                    if (myMDModelManager.myDataRepository.Models[modelindex].myAlertPolicyManager == null) {
                        myMDModelManager.myDataRepository.Models[modelindex].myAlertPolicyManager = new AlertPolicyManager(myMDModelManager, modelname, modelindex);
                    }
                    for (int x = 0; x < myMDModelManager.myDataRepository.Models[modelindex].myAlertPolicyManager.alarmPolicyRecords.Length; x++) {
                        if (myMDModelManager.myDataRepository.Models[modelindex].myAlertPolicyManager.alarmPolicyRecords[x].Key != null &&
                            myMDModelManager.myDataRepository.Models[modelindex].myAlertPolicyManager.alarmPolicyRecords[x].AlarmTypeKey.ToString().Equals(cmbAlertType.Text) &&
                                myMDModelManager.myDataRepository.Models[modelindex].myAlertPolicyManager.alarmPolicyRecords[x].Key.Equals(detectorkey)) {
                            info += Environment.NewLine;
                            info = info + "Hours between events" + Environment.NewLine;
                            info = info + "Average:" + (myMDModelManager.myDataRepository.Models[modelindex].myAlertPolicyManager.alarmPolicyRecords[x].AvgPerWeek * 144).ToString("0.00") + Environment.NewLine;
                            info = info + "Stdev  :" + (myMDModelManager.myDataRepository.Models[modelindex].myAlertPolicyManager.alarmPolicyRecords[x].StDevPerWeek * 144).ToString("0.00") + Environment.NewLine;
                            info = info + "-------------------" + Environment.NewLine;
                            info = info + "-------------------" + Environment.NewLine;
                            if (myMDModelManager.myDataRepository.Models[modelindex].myAlertPolicyManager.alarmPolicyRecords[x].FreqUp >= 5) {
                                info += "Alert frequency is going up.";
                            }
                            else {
                                info += "Alert frequency is stable.";
                            }
                        }
                    }
                    txtInfo.Text = info;
                }
            } catch (Exception err) {
                // Unlike most methods here, errors are shown to the user in a message box instead
                // of going to the log.
                MessageBox.Show(err.Message);
            }
        }
        /// <summary>
        /// For user level 1 both OK and Cancel are disabled, so nothing can be saved from this
        /// form.
        /// </summary>
        private void setupAccess() {
            if (myMDModelManager.UserLevel == 1) {
                btnOk.Enabled = false;
                btnCancel.Enabled = false;
            }
        }
        /// <summary>
        /// Compares each unboxed item with the requested enum. There is no break, so the last match
        /// wins, and with no match the selection stays as it was. A change of index fires
        /// cmbAlertType_SelectedIndexChanged, which rebuilds the key list, so call this before
        /// setAlertKey.
        /// </summary>
        public void setAlertType(Definitions.AlarmType alrttype) {
            try {
                for (int i = 0; i < cmbAlertType.Items.Count; i++) {
                    if ((Definitions.AlarmType)cmbAlertType.Items[i] == alrttype) {
                        cmbAlertType.SelectedIndex = i;
                    }
                }
            } catch (Exception ex) {
                System.Windows.Forms.MessageBox.Show(ex.Message);
            }
        }
        /// <summary>
        /// Matches on trimmed text and selects the first hit. A key that is not in the list is
        /// appended and selected, so a stored policy whose key is missing from the rebuilt list can
        /// still be shown. A null key throws on Trim and is reported in a message box.
        /// </summary>
        public void setAlertKey(string alertkey) {
            try {                
                for (int i = 0; i < cmbAlertKey.Items.Count; i++) {
                    if (cmbAlertKey.Items[i].ToString().Trim().Equals(alertkey.Trim())) {
                        cmbAlertKey.SelectedIndex = i;
                        return;
                    }
                }
                cmbAlertKey.Items.Add(alertkey);
                cmbAlertKey.SelectedItem = alertkey.ToString();
            } catch (Exception ex) {
                System.Windows.Forms.MessageBox.Show(ex.Message);
            }
        }
        /// <summary>
        /// Update mode locks type and key because doUpdateAlertPolicyItem finds the row by them;
        /// changing either would target a different row or none.
        /// </summary>
        public void setUpdateMode(bool updatemode) {
            this.updatemode = updatemode;
            if (updatemode) {
                cmbAlertKey.Enabled = false;
                cmbAlertType.Enabled = false;
            }
            else {
                cmbAlertKey.Enabled = true;
                cmbAlertType.Enabled = true;
            }

        }
        /// <summary>
        /// Copies the values chosen on a calibration form back into this form, picking the form by
        /// substring of the selected type name. drate, _Fixed and _roc are null until
        /// btnAutoTune_Click has run, and a null reference here is caught and logged. A delay
        /// outside the 0 to 32767 range of nudDelayBeforeTrigger throws, and the fields after it
        /// are then left unchanged.
        /// </summary>
        public void UpdateCaliberationFileds()
        {
            try
            {
                // "LIMITS" matches both the user-limit and the statistical-limit types, so both
                // take their delay and P1/P2 from fEventCalibration.
                if (cmbAlertType.Text.Contains("LIMITS"))
                    {              
               
                   nudDelayBeforeTrigger.Value = (decimal)fEventCalibration._chosen_delay_time;
                    txtParameter1.Text = fEventCalibration.lowstatlim.ToString();
                    txtParameter2.Text = fEventCalibration.highstatlim.ToString();
                }
                if (cmbAlertType.Text.Contains("DYNAMIC"))
                    {
                    nudDelayBeforeTrigger.Value = (decimal)drate._chosen_delay_time;
                    txtParameter1.Text = drate._chosen_trigger.ToString();
                }
                if (cmbAlertType.Text.Contains("FIXED"))
                {
                    nudDelayBeforeTrigger.Value = (decimal)_Fixed._chosen_delay_time;
                }
                if (cmbAlertType.Text.Contains("ROC"))
                    {
                    txtParameter1.Text = _roc._chosen_difference.ToString();
                    txtParameter2.Text = _roc._chosen_window.ToString();

                }
                }
            catch (Exception err)
            {
                myMDModelManager.myLogManager.AddLine2LogFile(err.Message, this.GetType().Name, System.Reflection.MethodBase.GetCurrentMethod().Name, 4, Thread.CurrentThread.Name);
                }
        }
        /// <summary>
        /// Hides rather than closes, so the instance, its fields and UpdateDone remain available to
        /// the code that showed it, and FormClosed is not raised.
        /// </summary>
        private void btnCancel_Click(object sender, EventArgs e) {
            this.Hide();
        }
        /// <summary>
        /// Runs when the form is first shown. Parameter titles and history are refreshed for the
        /// type selected by then, which may have been set through setAlertType after construction.
        /// </summary>
        private void frmAlertPolicy_Load(object sender, EventArgs e)
        {
            displayParametersTitles();
            getDetectorHistory();
            getCalculationDates();  
        }
        /// <summary>
        /// The order of these items is the contract behind every SelectedIndex test in the form and
        /// behind the stored key 2^(index - 1). NO_ALARM is 0, VAR_FIXED 3 (stored as 4), VAR_ROC 5
        /// (stored as 16), RULE_VIOLATION 6, DYNAMIC_CHANGE_RARE 9 and SPATIAL_LINK_DIF 12.
        /// Inserting or reordering items changes which rows are read and written. Selecting index 0
        /// at the end fires the type-change handler.
        /// </summary>
        private void loadAlertTypeList() {
            try {
                cmbAlertType.Items.Add(Definitions.AlarmType.NO_ALARM);
                cmbAlertType.Items.Add(Definitions.AlarmType.VAR_OUT_OF_USER_LIMITS);
                cmbAlertType.Items.Add(Definitions.AlarmType.VAR_OUT_OF_STATSTICAL_LIMITS);
                cmbAlertType.Items.Add(Definitions.AlarmType.VAR_FIXED);
                cmbAlertType.Items.Add(Definitions.AlarmType.VAR_LONG_TREND);
                cmbAlertType.Items.Add(Definitions.AlarmType.VAR_ROC);
                cmbAlertType.Items.Add(Definitions.AlarmType.RULE_VIOLATION);
                cmbAlertType.Items.Add(Definitions.AlarmType.NO_SIMILARITY);
                cmbAlertType.Items.Add(Definitions.AlarmType.BAD_SIMILARITY);
                cmbAlertType.Items.Add(Definitions.AlarmType.DYNAMIC_CHANGE_RARE);
                cmbAlertType.Items.Add(Definitions.AlarmType.DYNAMIC_CHANGE_BAD);
                cmbAlertType.Items.Add(Definitions.AlarmType.NODATA);
                cmbAlertType.Items.Add(Definitions.AlarmType.SPATIAL_LINK_DIF);
                cmbAlertType.Items.Add(Definitions.AlarmType.DOMESTIC_SENSOR_DIF);
                cmbAlertType.SelectedIndex = 0;
            } catch (Exception err) {
                this.myMDModelManager.myLogManager.AddLine2LogFile(err.Message, this.GetType().Name, System.Reflection.MethodBase.GetCurrentMethod().Name, 4, Thread.CurrentThread.Name);
            }
        }
        private void loadMultiList() {
            try {
                cmbAlertKey.Items.Clear();
                cmbAlertKey.Items.Add("*");
            } catch (Exception err) {
                this.myMDModelManager.myLogManager.AddLine2LogFile(err.Message, this.GetType().Name, System.Reflection.MethodBase.GetCurrentMethod().Name, 4, Thread.CurrentThread.Name);
            }
        }
        /// <summary>
        /// Rebuilds the key list as "*" followed by each variable name, in array order. Clearing
        /// drops the previous selection, so no key is selected until something selects one.
        /// </summary>
        private void loadVarList() {
            try {
                cmbAlertKey.Items.Clear();
                cmbAlertKey.Items.Add("*");
                for (int i = 0; i < myMDModelManager.myDataRepository.Models[modelindex].Variables.Length; i++) {
                    cmbAlertKey.Items.Add(myMDModelManager.myDataRepository.Models[modelindex].Variables[i].Name);
                }
            } catch (Exception err) {
                this.myMDModelManager.myLogManager.AddLine2LogFile(err.Message, this.GetType().Name, System.Reflection.MethodBase.GetCurrentMethod().Name, 4, Thread.CurrentThread.Name);
            }
        }
        /// <summary>
        /// Combination types, indexes 7 to 11, offer only the "*" key.
        /// </summary>
        private void loadCombinationsList() {
            try {
                cmbAlertKey.Items.Clear();
                cmbAlertKey.Items.Add("*");
            } catch (Exception err) {
                this.myMDModelManager.myLogManager.AddLine2LogFile(err.Message, this.GetType().Name, System.Reflection.MethodBase.GetCurrentMethod().Name, 4, Thread.CurrentThread.Name);
            }
        }
        /// <summary>
        /// The spatial link type uses the same list as the variable types; loadVarList repeats the
        /// clear and the "*" entry.
        /// </summary>
        private void loadSMLinksList() {
            try {
                cmbAlertKey.Items.Clear();
                cmbAlertKey.Items.Add("*");
                loadVarList();
            } catch (Exception err) {
                this.myMDModelManager.myLogManager.AddLine2LogFile(err.Message, this.GetType().Name, System.Reflection.MethodBase.GetCurrentMethod().Name, 4, Thread.CurrentThread.Name);
            }
        }
        /// <summary>
        /// Rule alerts are keyed by rule tag, in rule order, with no "*" entry and no blank entry.
        /// </summary>
        private void loadRulesList() {
            try {
                cmbAlertKey.Items.Clear();
                for (int i = 0; i < myMDModelManager.myDataRepository.Models[modelindex].Rules.Length; i++) {
                    cmbAlertKey.Items.Add(myMDModelManager.myDataRepository.Models[modelindex].Rules[i].Tag);
                }
            } catch (Exception err) {
                this.myMDModelManager.myLogManager.AddLine2LogFile(err.Message, this.GetType().Name, System.Reflection.MethodBase.GetCurrentMethod().Name, 4, Thread.CurrentThread.Name);
            }
        }
        /// <summary>
        /// The index range chooses the key list: 0 to 5 variables, 6 rules, 7 to 11 "*" only, and
        /// 12 variables through loadSMLinksList. Index 13 (DOMESTIC_SENSOR_DIF) matches no range,
        /// so the previous key list stays. Defaults fill only empty parameter boxes, so values
        /// already typed or loaded survive a type change. The handler ends by laying out the
        /// parameter boxes again and reloading history for the new type.
        /// </summary>
        private void cmbAlertType_SelectedIndexChanged(object sender, EventArgs e) {

            if (cmbAlertType.SelectedIndex <= 5)  // Variable type alert
                loadVarList();
            if (cmbAlertType.SelectedIndex == 6)  // Rule type alert
                loadRulesList();
            if (cmbAlertType.SelectedIndex > 6 && cmbAlertType.SelectedIndex < 12)  // Combination type alert
                loadCombinationsList();
            // DYNAMIC_CHANGE_RARE gets P1 0.5 and P2 10 when those boxes are empty.
            if (cmbAlertType.SelectedIndex == 9) {
                if (txtParameter1.Text.Equals("")) {
                    txtParameter1.Text = "0.5";
                }
                if (txtParameter2.Text.Equals("")) {
                    txtParameter2.Text = "10";
                }
            }
            // DYNAMIC_CHANGE_BAD gets P1 15 when that box is empty.
            if (cmbAlertType.SelectedIndex == 10) {
                if (txtParameter1.Text.Equals("")) {
                    txtParameter1.Text = "15";
                }
            }
            // Index 12 is SPATIAL_LINK_DIF. Its delays are forced to 1, 0 and 0 and locked. These
            // values go into the insert, the update and the history row. Any other type unlocks them.
            if (cmbAlertType.SelectedIndex == 12)  // Spatial link type alert
            {
                loadSMLinksList();
                nudDelayBeforeTrigger.Value = 1;
                nudDelayBeforeTrigger.Enabled = false;
                nudDelayAfterOperationalChange.Value = 0;
                nudDelayAfterOperationalChange.Enabled = false;
                nudDelayAfterLastEvent.Value = 0;
                nudDelayAfterLastEvent.Enabled = false;
            }
            else {
                nudDelayBeforeTrigger.Enabled = true;
                nudDelayAfterOperationalChange.Enabled = true;
                nudDelayAfterLastEvent.Enabled = true;
            }
            displayParametersTitles();
            getDetectorHistory();
        }
        /// <summary>
        /// Saving is refused while the model status equals RUN. After validation, a new policy is
        /// inserted, or in update mode the existing row is updated. Only when that succeeds does
        /// the form set UpdateDone, log the change at level 0, write a history row and hide. The
        /// result of the history insert is not checked, so a failure there does not keep the form
        /// open.
        /// </summary>
        private void btnOk_Click(object sender, EventArgs e) {
            string alertDescription = "";
            if (myMDModelManager.myDataRepository.Models[modelindex].Status == Convert.ToInt32(Definitions.ModelStatus.RUN)) {
                MessageBox.Show("Please PAUSE model before any change to model detectors");
                return;
            }
            // The description is built before validation, so a detector key must be picked first:
            // changing the type empties the key list.
            if (cmbAlertKey.SelectedIndex == -1) {
                MessageBox.Show("Detector key must be selected");
                return;
            }
            // SelectedItem of the type combo is the enum value, so the description reads like
            // "VAR_ROC:" followed by the key text.
            alertDescription = cmbAlertType.SelectedItem.ToString() + ":" + cmbAlertKey.SelectedItem.ToString();
            if (!ValidityCheck())
                return;
            if (!updatemode) {
                if (!doAddAlertPolicyItem()) {
                    MessageBox.Show("Unable to add alert policy");
                    return;
                }
                UpdateDone = true;
                this.myMDModelManager.myLogManager.AddLine2LogFile("Detector update - " + alertDescription, this.GetType().Name, System.Reflection.MethodBase.GetCurrentMethod().Name, 0, Thread.CurrentThread.Name);
                doAddAlertPolicyItemHistory();
                this.Hide();
            }
            else {
                if (!doUpdateAlertPolicyItem()) {
                    MessageBox.Show("Unable to add alert policy");
                    return;
                }
                UpdateDone = true;
                this.myMDModelManager.myLogManager.AddLine2LogFile("Detector update - " + alertDescription, this.GetType().Name, System.Reflection.MethodBase.GetCurrentMethod().Name, 0, Thread.CurrentThread.Name);
                doAddAlertPolicyItemHistory();
                this.Hide();
            }
        }
        /// <summary>
        /// Returns false with a message at the first failed check. For ROC (index 5), a trigger
        /// delay above 5 is rejected. A notification policy and a base severity must be chosen. A
        /// parameter box is required only when it is enabled and visible, so boxes hidden by
        /// displayParametersTitles may stay empty; for index 8, for example, only P1 is checked.
        /// </summary>
        private bool ValidityCheck() {
            try {
                if (cmbAlertType.SelectedIndex == 5) //ROC type
                {
                    if (nudDelayBeforeTrigger.Value > 5) {
                        MessageBox.Show("ROC delay time must be 1-5 minutes");
                        return false;
                    }
                }
                if (cmbNotificationPolicy.SelectedIndex == -1) {
                    MessageBox.Show("Notification policy must be selected");
                    return false;
                }
                if (nudBaseSeverity.SelectedIndex == -1) {
                    MessageBox.Show("Base severity must be selected");
                    return false;
                }
                if (txtParameter1.Enabled && txtParameter1.Visible && txtParameter1.Text.Equals("")) {
                    MessageBox.Show("Parameters 1 must be selected");
                    return false;
                }
                if (txtParameter2.Enabled && txtParameter2.Visible && txtParameter2.Text.Equals("")) {
                    MessageBox.Show("Parameters 2 must be selected");
                    return false;
                }
                if (txtParameter3.Enabled && txtParameter3.Visible && txtParameter3.Text.Equals("")) {
                    MessageBox.Show("Parameters 3 must be selected");
                    return false;
                }
                return true;
            } catch (Exception err) {
                this.myMDModelManager.myLogManager.AddLine2LogFile(err.Message, this.GetType().Name, System.Reflection.MethodBase.GetCurrentMethod().Name, 4, Thread.CurrentThread.Name);
                return false;
            }
        }
        /// <summary>
        /// Builds one INSERT from the form state, in column order. The type key is 2^(index - 1),
        /// so index 5 (VAR_ROC) writes 16. Empty parameter boxes store 0; any other text goes
        /// through sqlNumber, so non-numeric text throws before the command runs. Returns true only
        /// when ExeCmd reports x above 0.
        /// </summary>
        private bool doAddAlertPolicyItem() {
            string sCmd;
            int x = 0;
            int iDBConn = -1;
            try {
                sCmd = "insert into ModelAlertPolicy([AlarmTypeKey],[AlertKey],[Active],[Delay],[OperationWait] ,[DelayAfterClose] ,[NotificationPolicy],[P1],[P2],[P3],[BaseSeverity],BlockOnRule,BlockOffRule) values (";
                sCmd += Math.Pow(2, cmbAlertType.SelectedIndex - 1) + ",";
                sCmd += "'" + sqlText(cmbAlertKey.Text) + "',";
                if (cbActive.Checked)
                    sCmd += "1,";
                else
                    sCmd += "0,";
                sCmd = sCmd + nudDelayBeforeTrigger.Value.ToString() + ",";
                sCmd = sCmd + nudDelayAfterOperationalChange.Value.ToString() + ",";
                sCmd = sCmd + nudDelayAfterLastEvent.Value.ToString() + ",";
                // Notification policy and base severity are stored as the combo index, so "2 -
                // Once per day" stores 2.
                sCmd = sCmd + cmbNotificationPolicy.SelectedIndex.ToString() + ",";
                if (!txtParameter1.Text.Equals(""))
                    sCmd += sqlNumber(txtParameter1.Text.Trim()) + ",";
                else
                    sCmd += "0,";
                if (!txtParameter2.Text.Equals(""))
                    sCmd += sqlNumber(txtParameter2.Text.Trim()) + ",";
                else
                    sCmd += "0,";
                if (!txtParameter3.Text.Equals(""))
                    sCmd += sqlNumber(txtParameter3.Text.Trim()) + ",";
                else
                    sCmd += "0,";
                sCmd = sCmd + nudBaseSeverity.SelectedIndex.ToString() + ",";
                // The blank entry added by loadRulescmbList stores a single space, and no
                // selection stores an empty string.
                if (cmbBlockOnRule.SelectedIndex >= 0) {
                    sCmd = sCmd + "'" + sqlText(cmbBlockOnRule.SelectedItem.ToString()) + "',";
                }
                else {
                    sCmd += "'',";
                }
                if (cmbBlockOffRule.SelectedIndex >= 0) {
                    sCmd = sCmd + "'" + sqlText(cmbBlockOffRule.SelectedItem.ToString()) + "')";
                }
                else {
                    sCmd += "'')";
                }

                // Each path frees the connection, including the catch, where iDBConn is still -1
                // if the failure happened before GetFreeDBConn.
                iDBConn = myMDModelManager.myDBManager.GetFreeDBConn("addalertpolicy" + modelindex, modelname);
                myMDModelManager.myDBManager.ExeCmd(sCmd, iDBConn, ref x);

                if (x > 0) {
                    myMDModelManager.myDBManager.FreeDBConn(iDBConn);
                    return true;
                }
                myMDModelManager.myDBManager.FreeDBConn(iDBConn);
                return false;

            } catch (Exception err) {
                myMDModelManager.myDBManager.FreeDBConn(iDBConn);
                this.myMDModelManager.myLogManager.AddLine2LogFile(err.Message, this.GetType().Name, System.Reflection.MethodBase.GetCurrentMethod().Name, 4, Thread.CurrentThread.Name);
                return false;
            }
        }
        /// <summary>
        /// Updates the row that matches the current type key and alert key. Unlike the insert, an
        /// empty parameter box sets the column to NULL. A block-rule column is assigned only when
        /// its combo has a selected item; otherwise the SET clause leaves it out and the stored
        /// rule stays as it was. Uses the ExeCmd overload that takes the model name instead of a
        /// connection index.
        /// </summary>
        private bool doUpdateAlertPolicyItem() {
            string sCmd;
            int x = 0;
            try {
                sCmd = "Update ModelAlertPolicy  ";
                if (cbActive.Checked)
                    sCmd += " Set [Active] = 1,";
                else
                    sCmd += " Set [Active] = 0,";
                sCmd = sCmd + " [Delay] = " + nudDelayBeforeTrigger.Value.ToString() + ",";
                sCmd = sCmd + " [OperationWait] = " + nudDelayAfterOperationalChange.Value.ToString() + ",";
                sCmd = sCmd + " [DelayAfterClose] = " + nudDelayAfterLastEvent.Value.ToString() + ",";
                if (!txtParameter1.Text.Equals(""))
                    sCmd = sCmd + " [P1] = " + sqlNumber(txtParameter1.Text.Trim()) + ",";
                else
                    sCmd += " [P1] = NULL,";
                if (!txtParameter2.Text.Equals(""))
                    sCmd = sCmd + " [P2] = " + sqlNumber(txtParameter2.Text.Trim()) + ",";
                else
                    sCmd += " [P2] = NULL,";
                if (!txtParameter3.Text.Equals(""))
                    sCmd = sCmd + " [P3] = " + sqlNumber(txtParameter3.Text.Trim()) + ",";
                else
                    sCmd += " [P3] = NULL,";
                sCmd = sCmd + " [BaseSeverity] = " + nudBaseSeverity.SelectedIndex.ToString() + ",";
                if (cmbBlockOnRule.SelectedItem != null) {
                    if (cmbBlockOnRule.SelectedIndex >= 0)
                        sCmd = sCmd + "BlockOnRule = '" + sqlText(cmbBlockOnRule.SelectedItem.ToString()) + "',";
                    else
                        sCmd = sCmd + "BlockOnRule = '',";
                }
                if (cmbBlockOffRule.SelectedItem != null) {
                    if (cmbBlockOffRule.SelectedIndex >= 0)
                        sCmd = sCmd + "BlockOffRule = '" + sqlText(cmbBlockOffRule.SelectedItem.ToString()) + "', ";
                    else
                        sCmd = sCmd + "BlockOffRule ='', ";
                }
                // NotificationPolicy comes last because it is the only assignment without a
                // trailing comma before WHERE.
                sCmd = sCmd + " [NotificationPolicy] = " + cmbNotificationPolicy.SelectedIndex.ToString();
                // Uses the same type key as the insert, so index 2 matches AlarmTypeKey 2 and
                // index 3 matches 4.
                sCmd += " Where [AlarmTypeKey] = " + Math.Pow(2, cmbAlertType.SelectedIndex - 1);
                sCmd = sCmd + " and [AlertKey] = '" + sqlText(cmbAlertKey.Text) + "'";
                this.myMDModelManager.myDBManager.ExeCmd(sCmd, ref x, modelname);
                if (x > 0) {
                    return true;
                }
                return false;
            } catch (Exception err) {
                this.myMDModelManager.myLogManager.AddLine2LogFile(err.Message, this.GetType().Name, System.Reflection.MethodBase.GetCurrentMethod().Name, 4, Thread.CurrentThread.Name);
                return false;
            }
        }
        /// <summary>
        /// Writes the same values as the insert, plus a local-time stamp formatted yyyy/MM/dd
        /// HH:mm:ss with the invariant culture, which getDetectorHistoryItem later matches to the
        /// second. Empty parameters store 0, as in the insert, even after an update that stored
        /// NULL. Called after either save path.
        /// </summary>
        private bool doAddAlertPolicyItemHistory() {
            string sCmd;
            int x = 0;
            int iDBConn = -1;
            try {
                sCmd = "insert into ModelAlertPolicyHistory([TimeStamp],[AlarmTypeKey],[AlertKey],[Active],[Delay],[OperationWait] ,[DelayAfterClose] ,[NotificationPolicy],[P1],[P2],[P3],[BaseSeverity],BlockOnRule,BlockOffRule) values (";
                sCmd = sCmd + "'" + DateTime.Now.ToString("yyyy/MM/dd HH:mm:ss", CultureInfo.InvariantCulture) + "',";
                sCmd += Math.Pow(2, cmbAlertType.SelectedIndex - 1) + ",";
                sCmd += "'" + sqlText(cmbAlertKey.Text) + "',";
                if (cbActive.Checked)
                    sCmd += "1,";
                else
                    sCmd += "0,";
                sCmd = sCmd + nudDelayBeforeTrigger.Value.ToString() + ",";
                sCmd = sCmd + nudDelayAfterOperationalChange.Value.ToString() + ",";
                sCmd = sCmd + nudDelayAfterLastEvent.Value.ToString() + ",";
                sCmd = sCmd + cmbNotificationPolicy.SelectedIndex.ToString() + ",";
                if (!txtParameter1.Text.Equals(""))
                    sCmd += sqlNumber(txtParameter1.Text.Trim()) + ",";
                else
                    sCmd += "0,";
                if (!txtParameter2.Text.Equals(""))
                    sCmd += sqlNumber(txtParameter2.Text.Trim()) + ",";
                else
                    sCmd += "0,";
                if (!txtParameter3.Text.Equals(""))
                    sCmd += sqlNumber(txtParameter3.Text.Trim()) + ",";
                else
                    sCmd += "0,";
                sCmd = sCmd + nudBaseSeverity.SelectedIndex.ToString() + ",";
                if (cmbBlockOnRule.SelectedIndex >= 0) {
                    sCmd = sCmd + "'" + sqlText(cmbBlockOnRule.SelectedItem.ToString()) + "',";
                }
                else {
                    sCmd += "'',";
                }
                if (cmbBlockOffRule.SelectedIndex >= 0) {
                    sCmd = sCmd + "'" + sqlText(cmbBlockOffRule.SelectedItem.ToString()) + "')";
                }
                else {
                    sCmd += "'')";
                }
                iDBConn = myMDModelManager.myDBManager.GetFreeDBConn("addalertpolicyhistory" + modelindex, modelname);
                myMDModelManager.myDBManager.ExeCmd(sCmd, iDBConn, ref x);

                if (x > 0) {
                    myMDModelManager.myDBManager.FreeDBConn(iDBConn);
                    return true;
                }
                myMDModelManager.myDBManager.FreeDBConn(iDBConn);
                return false;

            } catch (Exception err) {
                this.myMDModelManager.myLogManager.AddLine2LogFile(err.Message, this.GetType().Name, System.Reflection.MethodBase.GetCurrentMethod().Name, 4, Thread.CurrentThread.Name);
                myMDModelManager.myDBManager.FreeDBConn(iDBConn);
                return false;
            }
        }
        /// <summary>
        /// Hides all six parameter rows, then shows and titles the ones the selected type uses.
        /// Index 2 shows two rows, 4 three, 5 three, 7 three, 8 one, 9 three, 10 one and 11 two.
        /// Other indexes, including 0, 1, 3, 6, 12 and 13, show none, and rows 4 to 6 are never
        /// shown here. ValidityCheck skips hidden boxes, but the save methods still write their
        /// text.
        /// </summary>
        private void displayParametersTitles() {
            try {
                lblParameter1.Visible = false;
                txtParameter1.Visible = false;
                lblParameter2.Visible = false;
                txtParameter2.Visible = false;
                lblParameter3.Visible = false;
                txtParameter3.Visible = false;
                lblParameter4.Visible = false;
                txtParameter4.Visible = false;
                lblParameter5.Visible = false;
                txtParameter5.Visible = false;
                lblParameter6.Visible = false;
                txtParameter6.Visible = false;
                if (cmbAlertType.SelectedIndex == 2) {
                    lblParameter1.Visible = true;
                    txtParameter1.Visible = true;
                    lblParameter1.Text = "P1 - Change Minimum Limit";
                    lblParameter2.Visible = true;
                    txtParameter2.Visible = true;
                    lblParameter2.Text = "P2 - Change Maximum Limit";
                }
                if (cmbAlertType.SelectedIndex == 4) {
                    lblParameter1.Visible = true;
                    txtParameter1.Visible = true;
                    lblParameter1.Text = "P1 - Checked interval (minutes)";
                    lblParameter2.Visible = true;
                    txtParameter2.Visible = true;
                    lblParameter2.Text = "P2 - History length";
                    lblParameter3.Visible = true;
                    txtParameter3.Visible = true;
                    lblParameter3.Text = "P3 - Time Unit (0-hours,1-days)";
                }
                if (cmbAlertType.SelectedIndex == 5) {
                    lblParameter1.Visible = true;
                    txtParameter1.Visible = true;
                    lblParameter1.Text = "P1 - Change (Value)";
                    lblParameter2.Visible = true;
                    txtParameter2.Visible = true;
                    lblParameter2.Text = "P2 - Change period (minutes)";
                    lblParameter3.Visible = true;
                    txtParameter3.Visible = true;
                    lblParameter3.Text = "P3 - History window (minutes)";
                }
                if (cmbAlertType.SelectedIndex == 7) {
                    lblParameter1.Visible = true;
                    txtParameter1.Visible = true;
                    lblParameter1.Text = "P1 - Minimal Density for alert (0 - 1)";
                    lblParameter2.Visible = true;
                    txtParameter2.Visible = true;
                    lblParameter2.Text = "P2 - Minimal Topology for alert (0 - 1)";
                    lblParameter3.Visible = true;
                    txtParameter3.Visible = true;
                    lblParameter3.Text = "P3 - Maximum Distance (Norm)";
                }
                if (cmbAlertType.SelectedIndex == 8) {
                    lblParameter1.Visible = true;
                    txtParameter1.Visible = true;
                    lblParameter1.Text = "P1 - Time to BAD (Min)";
                }
                if (cmbAlertType.SelectedIndex == 9) {
                    lblParameter1.Visible = true;
                    txtParameter1.Visible = true;
                    lblParameter1.Text = "P1 - Alert level";
                    lblParameter2.Visible = true;
                    txtParameter2.Visible = true;
                    lblParameter2.Text = "P2 - Memory size (records)";
                    lblParameter3.Visible = true;
                    txtParameter3.Visible = true;
                    lblParameter3.Text = "P3 - Check significant (0 -1)";
                }
                if (cmbAlertType.SelectedIndex == 10) {
                    lblParameter1.Visible = true;
                    txtParameter1.Visible = true;
                    lblParameter1.Text = "P1 - Time to BAD (Min)";
                }
                if (cmbAlertType.SelectedIndex == 11) {
                    lblParameter1.Visible = true;
                    txtParameter1.Visible = true;
                    lblParameter1.Text = "P1 - Minimum time for alert (Min)";
                    lblParameter2.Visible = true;
                    txtParameter2.Visible = true;
                    lblParameter2.Text = "P2 - Maximum time for alert (Min)";
                }
                // Only DYNAMIC_CHANGE_RARE enables the auto-tune check box.
                if (cmbAlertType.SelectedIndex == 9) {
                    this.cbAutoTune.Enabled = true;
                }
                else {
                    this.cbAutoTune.Enabled = false;
                }
            } catch (Exception err) {
                this.myMDModelManager.myLogManager.AddLine2LogFile(err.Message, this.GetType().Name, System.Reflection.MethodBase.GetCurrentMethod().Name, 4, Thread.CurrentThread.Name);
            }
        }
        /// <summary>
        /// Shows the scoring period from two model parameters, and the time of the last performance
        /// calculation. The same Date variable receives both values, so the label is built between
        /// the two calls to keep the first one. Needs the myParametersManager that addInfo creates
        /// in the constructor.
        /// </summary>
        private void getCalculationDates() {
            string Date = "";
            try {
                myMDModelManager.myDataRepository.Models[modelindex].myParametersManager.GetParameterValue("START_DETECTORS_SCORING_DATE", ref Date);
                lblEventsDateRange.Text = "From:" + Date;
                myMDModelManager.myDataRepository.Models[modelindex].myParametersManager.GetParameterValue("END_DETECTORS_SCORING_DATE", ref Date);
                lblEventsDateRange.Text = lblEventsDateRange.Text + "    to:" + Date;
                lblLastCalculation.Text = myMDModelManager.myDataRepository.Models[modelindex].ValidateDate_DetectorPerformence.ToString("yyyy/MM/dd HH:mm:ss");
                
            } catch (Exception err) {
                this.myMDModelManager.myLogManager.AddLine2LogFile(err.Message, this.GetType().Name, System.Reflection.MethodBase.GetCurrentMethod().Name, 4, Thread.CurrentThread.Name);
            }
        }
        /// <summary>
        /// Opens the calibration form that fits the selected type, passes it the current trigger
        /// delay and type-specific starting parameters, and places it against this form's right
        /// edge. New dynamic, fixed and ROC forms are created on every click, while the limits form
        /// is the one made in the constructor. The tests are substrings of the enum name: LIMITS
        /// covers both limit types and DYNAMIC covers both dynamic-change types.
        /// </summary>
        private void btnAutoTune_Click(object sender, EventArgs e)
        {
            drate = new frmEventCalibrationDynamicRate(myMDModelManager, modelname, modelindex, this);
            _Fixed = new frmEventCalibrationFixedValue(myMDModelManager, modelname, modelindex, this);
            _roc = new frmEventCalibrationROC(myMDModelManager, modelname, modelindex, this);

            // A 1x1 placeholder. getParameters4Calibration replaces it only for the statistical,
            // DYNAMIC_CHANGE_RARE, fixed and ROC types, so the user-limits and DYNAMIC_CHANGE_BAD
            // forms receive this array as it is.
            string[,] parameters = new string[1, 1];
            try
                {
                if (cmbAlertType.Text.Contains("LIMITS"))
                    {

                    fEventCalibration.Show();
                fEventCalibration.DelayTime.Value = this.nudDelayBeforeTrigger.Value;
                getParameters4Calibration(ref parameters);

                fEventCalibration.setParameters(parameters);
                fEventCalibration.lblDetector.Text = cmbAlertType.Text;
                fEventCalibration.lblKey.Text = cmbAlertKey.Text;
                    fEventCalibration.AlertTYpe = (Definitions.AlarmType)cmbAlertType.SelectedItem;
                    fEventCalibration.Top = this.Top;
                    fEventCalibration.Left = this.Left + this.Width;
                    fEventCalibration.BringToFront();
                    }
                if (cmbAlertType.Text.Contains("DYNAMIC"))
                    {                
                    drate.Show();
                    drate.DelayTime.Value = this.nudDelayBeforeTrigger.Value;
                    getParameters4Calibration(ref parameters);
                    
                    drate.setParameters(parameters);
                    drate.lblDetector.Text = cmbAlertType.Text;
                    drate.lblKey.Text = cmbAlertKey.Text;
                    drate.AlertTYpe = (Definitions.AlarmType)cmbAlertType.SelectedItem;
                    drate.Top = this.Top;
                    drate.Left = this.Left + this.Width;
                    drate.BringToFront();
                    }
                if (cmbAlertType.Text.Contains("FIXED"))
                {
                    _Fixed.Show();
                    _Fixed.DelayTime.Value = this.nudDelayBeforeTrigger.Value;
                    getParameters4Calibration(ref parameters);

                    _Fixed.setParameters(parameters);
                    _Fixed.lblDetector.Text = cmbAlertType.Text;
                    _Fixed.lblKey.Text = cmbAlertKey.Text;
                    _Fixed.AlertTYpe = (Definitions.AlarmType)cmbAlertType.SelectedItem;
                    _Fixed.Top = this.Top;
                    _Fixed.Left = this.Left + this.Width;
                    _Fixed.BringToFront();
                }
                if (cmbAlertType.Text.Contains("ROC")) {
                    _roc.Show();
                    // For ROC, the trigger delay seeds min_window rather than a DelayTime control.
                    _roc.min_window.Value = this.nudDelayBeforeTrigger.Value;
                    getParameters4Calibration(ref parameters);

                    _roc.setParameters(parameters);
                    _roc.lblDetector.Text = cmbAlertType.Text;
                    _roc.lblKey.Text = cmbAlertKey.Text;
                    _roc.AlertTYpe = (Definitions.AlarmType)cmbAlertType.SelectedItem;
                    _roc.Top = this.Top;
                    _roc.Left = this.Left + this.Width;
                    _roc.BringToFront();
                }
            }
            catch (Exception err)
            {
                myMDModelManager.myLogManager.AddLine2LogFile(err.Message, this.GetType().Name, System.Reflection.MethodBase.GetCurrentMethod().Name, 4, Thread.CurrentThread.Name);
            }

        }
        /// <summary>
        /// Each row is a name/value pair, with the label in column 0 and the value in column 1. The
        /// statistical limits are formatted "0.0##", so 12.5 becomes "12.5", 3 becomes "3.0" and
        /// 1.23456 becomes "1.235". DYNAMIC_CHANGE_RARE passes P1 as the trigger value, and the
        /// fixed and ROC types get an empty 1x2 array.
        /// </summary>
        private void getParameters4Calibration(ref string[,] _parameters) {
            try {
                if ((Definitions.AlarmType)cmbAlertType.SelectedItem == Definitions.AlarmType.VAR_OUT_OF_STATSTICAL_LIMITS) {
                    _parameters = new string[2, 2];
                    _parameters[0, 0] = "Stat Min";
                    _parameters[1, 0] = "Stat Max";
                    _parameters[0, 1] = static_Low.ToString("0.0##");
                    _parameters[1, 1] = static_High.ToString("0.0##");
                }
                if ((Definitions.AlarmType)cmbAlertType.SelectedItem == Definitions.AlarmType.DYNAMIC_CHANGE_RARE) {
                    _parameters = new string[1, 2];
                    _parameters[0, 0] = "Trigger Value";
                    _parameters[0, 1] = txtParameter1.Text.ToString();
                }
                if ((Definitions.AlarmType)cmbAlertType.SelectedItem == Definitions.AlarmType.VAR_FIXED)
                {
                    _parameters = new string[1, 2];
                }
                if ((Definitions.AlarmType)cmbAlertType.SelectedItem == Definitions.AlarmType.VAR_ROC) {
                    _parameters = new string[1, 2];
                }
            } catch (Exception err) {
                this.myMDModelManager.myLogManager.AddLine2LogFile(err.Message, this.GetType().Name, System.Reflection.MethodBase.GetCurrentMethod().Name, 4, Thread.CurrentThread.Name);
            }
        }
        /// <summary>
        /// When this form moves, only the limits calibration form stays docked to its right edge;
        /// the other calibration forms stay where they opened.
        /// </summary>
        private void frmAlertPolicy_LocationChanged(object sender, EventArgs e) {
            fEventCalibration.Top = this.Top;
            fEventCalibration.Left = this.Left + this.Width;
        }
        /// <summary>
        /// Closes the limits calibration form along with this one. Cancel only hides, so this runs
        /// only when the form is really closed.
        /// </summary>
        private void frmAlertPolicy_FormClosed(object sender, FormClosedEventArgs e) {
            fEventCalibration.Close();
        }
        /// <summary>
        /// Reloads the change history each time the selected key changes.
        /// </summary>
        private void cmbAlertKey_SelectedIndexChanged(object sender, EventArgs e) {
            try {
                getDetectorHistory();
            } catch (Exception err) {
                this.myMDModelManager.myLogManager.AddLine2LogFile(err.Message, this.GetType().Name, System.Reflection.MethodBase.GetCurrentMethod().Name, 4, Thread.CurrentThread.Name);
            }
        }
        /// <summary>
        /// Lists the history timestamps, newest first, for the selected type key and key text.
        /// Returns early when no detector key was given, leaving the list as it was. It is called
        /// from Load, Activated and both combo change handlers, and each call takes and frees its
        /// own connection.
        /// </summary>
        private void getDetectorHistory() {
            string sCmd = "";
            int iDBConn = -1;
            System.Data.SqlClient.SqlDataReader dr = null;
            try {
                if (detectorkey.Equals("")) {
                    return;
                }
                lstHistory.Items.Clear();
                // The history lookup uses the current key selection and the same 2^(index - 1) type key as the save methods.
                sCmd = "select * from ModelAlertPolicyHistory WITH(NOLOCK) where  AlarmTypeKey = " + Math.Pow(2, cmbAlertType.SelectedIndex - 1) + " and AlertKey = '" + sqlText(cmbAlertKey.Text) + "' order by TimeStamp desc ";
                iDBConn = myMDModelManager.myDBManager.GetFreeDBConn("getDetectorHistory", modelname);
                myMDModelManager.myDBManager.GetDataReader(sCmd, iDBConn, ref dr);
                // When no reader comes back, the list is left empty after the clear.
                if (dr != null) {
                    while (dr.Read()) {
                        // The TimeStamp column is unboxed as DateTime, so a NULL makes the cast
                        // throw and ends the listing with a logged error. getDetectorHistoryItem
                        // parses the displayed text back into a date.
                        DateTime TimeStamp = (DateTime)dr["TimeStamp"];
                        lstHistory.Items.Add(TimeStamp.ToString("yyyy/MM/dd HH:mm:ss"));
                    }
                    dr.Close();
                }
                myMDModelManager.myDBManager.FreeDBConn(iDBConn);
            } catch (Exception err) {
                this.myMDModelManager.myLogManager.AddLine2LogFile(err.Message, this.GetType().Name, System.Reflection.MethodBase.GetCurrentMethod().Name, 4, Thread.CurrentThread.Name);
            } finally {
                myMDModelManager.myDBManager.FreeDBConn(iDBConn);
            }
        }
        /// <summary>
        /// Shows one history entry as name/value rows. The list text is parsed back to a DateTime
        /// and formatted with the invariant culture so the WHERE matches the stored stamp to the
        /// second. Only the first row read is shown. With no matching row, Read returns false, the
        /// grid is still cleared, and the first column access throws and is logged.
        /// </summary>
        private void getDetectorHistoryItem(string stimestamp) {
            string sCmd = "";
            int iDBConn = -1;
            System.Data.SqlClient.SqlDataReader dr = null;
            // Each row is a two-element array. Rows.Add fills one cell per element, and a null
            // second element leaves the value cell empty.
            string[] row = new string[2];
            try {
                if (cmbAlertKey.SelectedIndex == -1) {
                    return;
                }
                DateTime ts = DateTime.Parse(stimestamp);
                sCmd = "select * from ModelAlertPolicyHistory WITH(NOLOCK) where TimeStamp = '" + ts.ToString("yyyy/MM/dd HH:mm:ss", CultureInfo.InvariantCulture) + "' and  AlarmTypeKey = " + Math.Pow(2, cmbAlertType.SelectedIndex - 1) + " and AlertKey = '" + sqlText(cmbAlertKey.Text) + "' order by TimeStamp desc ";
                iDBConn = myMDModelManager.myDBManager.GetFreeDBConn("getDetectorHistory", modelname);
                myMDModelManager.myDBManager.GetDataReader(sCmd, iDBConn, ref dr);
                if (dr != null) {
                    dr.Read();
                    dgHistory.Rows.Clear();
                    row[0] = "Delay";
                    if (dr["Delay"] != DBNull.Value) {
                        // Integer columns are unboxed as int and the parameters as double, so the
                        // database column types must match exactly or the cast throws.
                        row[1] = ((int)dr["Delay"]).ToString();
                    }
                    dgHistory.Rows.Add(row);
                    row = new string[2] { "OperationWait", null };
                    if (dr["OperationWait"] != DBNull.Value) {
                        row[1] = ((int)dr["OperationWait"]).ToString();
                    }
                    dgHistory.Rows.Add(row);
                    row = new string[2] { "DelayAfterClose", null };
                    if (dr["DelayAfterClose"] != DBNull.Value) {
                        row[1] = ((int)dr["DelayAfterClose"]).ToString();
                    }
                    dgHistory.Rows.Add(row);
                    row = new string[2] { "NotificationPolicy", null };
                    if (dr["NotificationPolicy"] != DBNull.Value) {
                        row[1] = ((int)dr["NotificationPolicy"]).ToString();
                    }
                    dgHistory.Rows.Add(row);
                    row = new string[2] { "BaseSeverity", null };
                    if (dr["BaseSeverity"] != DBNull.Value) {
                        row[1] = ((int)dr["BaseSeverity"]).ToString();
                    }
                    dgHistory.Rows.Add(row);
                    row = new string[2] { "P1", null };
                    if (dr["P1"] != DBNull.Value) {
                        row[1] = ((double)dr["P1"]).ToString();
                    }
                    dgHistory.Rows.Add(row);
                    row = new string[2] { "P2", null };
                    if (dr["P2"] != DBNull.Value) {
                        row[1] = ((double)dr["P2"]).ToString();
                    }
                    dgHistory.Rows.Add(row);
                    row = new string[2] { "P3", null };
                    if (dr["P3"] != DBNull.Value) {
                        row[1] = ((double)dr["P3"]).ToString();
                    }
                    dgHistory.Rows.Add(row);
                    row = new string[2] { "BaseSeverity", null };
                    if (dr["BaseSeverity"] != DBNull.Value) {
                        row[1] = ((int)dr["BaseSeverity"]).ToString();
                    }
                    dgHistory.Rows.Add(row);
                    row = new string[2] { "BlockOnRule", null };
                    if (dr["BlockOnRule"] != DBNull.Value) {
                        row[1] = ((string)dr["BlockOnRule"]).ToString();
                    }
                    dgHistory.Rows.Add(row);
                    row = new string[2] { "BlockOffRule", null };
                    if (dr["BlockOffRule"] != DBNull.Value) {
                        row[1] = ((string)dr["BlockOffRule"]).ToString();
                    }
                    dgHistory.Rows.Add(row);
                    dr.Close();
                }
                myMDModelManager.myDBManager.FreeDBConn(iDBConn);
            } catch (Exception err) {
                this.myMDModelManager.myLogManager.AddLine2LogFile(err.Message, this.GetType().Name, System.Reflection.MethodBase.GetCurrentMethod().Name, 4, Thread.CurrentThread.Name);
            } finally {
                myMDModelManager.myDBManager.FreeDBConn(iDBConn);
            }
        }
        /// <summary>
        /// Reading history again on each activation picks up entries written while the form was
        /// hidden, such as after a save.
        /// </summary>
        private void frmAlertPolicy_Activated(object sender, EventArgs e) {
            try {
                getDetectorHistory();
            } catch (Exception err) {
                this.myMDModelManager.myLogManager.AddLine2LogFile(err.Message, this.GetType().Name, System.Reflection.MethodBase.GetCurrentMethod().Name, 4, Thread.CurrentThread.Name);
            }
        }
        /// <summary>
        /// A click that leaves no item selected makes SelectedItem null; the resulting exception is
        /// caught and logged.
        /// </summary>
        private void lstHistory_MouseClick(object sender, MouseEventArgs e) {
            string TimeStamp = "";
            try {
                TimeStamp = lstHistory.SelectedItem.ToString();
                getDetectorHistoryItem(TimeStamp);
            } catch (Exception err) {
                this.myMDModelManager.myLogManager.AddLine2LogFile(err.Message, this.GetType().Name, System.Reflection.MethodBase.GetCurrentMethod().Name, 4, Thread.CurrentThread.Name);
            }
        }
        /// <summary>
        /// Runs the good/bad learning for the current key and type text synchronously on the UI
        /// thread under a wait cursor. It then stamps both the label and the model's
        /// ValidateDate_DetectorPerformence with the current time. The cursor is restored both on
        /// success and in the catch.
        /// </summary>
        private void btnLearnDetectorsPerformence_Click(object sender, EventArgs e) {
            string alertKey = "";
            string alertType = "";
            try {
                alertKey = cmbAlertKey.Text;
                alertType = cmbAlertType.Text;
                this.Cursor = Cursors.WaitCursor;
                DetectorsGoodBadLearning myDGoodBadLearning = new DetectorsGoodBadLearning(myMDModelManager, modelname, modelindex);
                myDGoodBadLearning.RunMe(alertKey, alertType);
                lblLastCalculation.Text = DateTime.Now.ToString("yyyy/MM/dd HH:mm:ss");
                myMDModelManager.myDataRepository.Models[modelindex].ValidateDate_DetectorPerformence = DateTime.Now;
                this.Cursor = Cursors.Default;
            } catch (Exception err) {
                this.myMDModelManager.myLogManager.AddLine2LogFile(err.Message, this.GetType().Name, System.Reflection.MethodBase.GetCurrentMethod().Name, 4, Thread.CurrentThread.Name);
                this.Cursor = Cursors.Default;
            }
        }

        /// <summary>
        /// Container for designer components; Dispose releases it.
        /// </summary>
        private IContainer components = null;
        private Label label1;
        private Label label2;
        private Label label5;
        private Label label6;
        private Label label7;
        private Label label8;
        private ComboBox cmbAlertType;
        private ComboBox cmbAlertKey;
        private Button btnCancel;
        private Button btnOk;
        /// <summary>
        /// These controls are public, unlike most here, so other classes can reach them;
        /// UpdateCaliberationFileds writes to the same controls from calibration values.
        /// </summary>
        public NumericUpDown nudDelayBeforeTrigger;
        public NumericUpDown nudDelayAfterOperationalChange;
        public NumericUpDown nudDelayAfterLastEvent;
        public ComboBox cmbNotificationPolicy;
        public CheckBox cbActive;
        private Label lblParameter1;
        private Label lblParameter2;
        private Label lblParameter3;
        public TextBox txtParameter2;
        public TextBox txtParameter3;
        private Label label3;
        /// <summary>
        /// Despite its prefix this is a ComboBox. Its SelectedIndex, 0 to 4, is what gets stored as
        /// BaseSeverity, so "3 - HIGH" stores 3.
        /// </summary>
        public ComboBox nudBaseSeverity;
        private Label label4;
        private Label label9;
        /// <summary>
        /// Both combos start with sample items from InitializeComponent, which loadRulescmbList
        /// replaces with a blank entry and the rule tags.
        /// </summary>
        public ComboBox cmbBlockOnRule;
        public ComboBox cmbBlockOffRule;
        public TextBox txtParameter1;
        private Label label10;
        private Button btnAutoTune;
        public CheckBox cbAutoTune;
        private GroupBox groupBox1;
        private TextBox txtInfo;
        public DataGridView dgDetectorsHistory;
        private GroupBox grpHistory;
        /// <summary>
        /// Timestamps are listed newest first; clicking one loads its stored values into dgHistory.
        /// </summary>
        private ListBox lstHistory;
        private DataGridView dgHistory;
        private DataGridViewTextBoxColumn clmVarName;
        private DataGridViewTextBoxColumn clmValue;
        public TextBox txtParameter4;
        private Label lblParameter4;
        public TextBox txtParameter5;
        private Label lblParameter5;
        public TextBox txtParameter6;
        private Label lblParameter6;
        private Label label11;
        private Label label12;
        private Label lblEventsDateRange;
        private Label lblLastCalculation;
        private Button btnLearnDetectorsPerformence;
        private DataGridViewTextBoxColumn clmTP;
        private DataGridViewTextBoxColumn clmFP;
        private DataGridViewTextBoxColumn clnFN;
        private DataGridViewTextBoxColumn clnNC;
        private DataGridViewTextBoxColumn clmOther;

        /// <summary>
        /// Disposes the designer container only when called from Dispose() and the container
        /// exists, then lets the base form release its controls.
        /// </summary>
        protected override void Dispose(bool disposing) {
            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer layout. It builds and places the controls, sets the 0 to 32767 range of the
        /// three delay inputs and the notification and severity choices, and wires Load, Activated,
        /// LocationChanged, FormClosed, both combo change handlers, the history click and the
        /// button clicks. It runs first in the constructor because every later setup step reads
        /// these controls.
        /// </summary>
        private void InitializeComponent() {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(frmAlertPolicy));
            this.label1 = new Label();
            this.label2 = new Label();
            this.label5 = new Label();
            this.label6 = new Label();
            this.label7 = new Label();
            this.label8 = new Label();
            this.cmbAlertType = new ComboBox();
            this.cmbAlertKey = new ComboBox();
            this.cbActive = new CheckBox();
            this.nudDelayBeforeTrigger = new NumericUpDown();
            this.nudDelayAfterOperationalChange = new NumericUpDown();
            this.nudDelayAfterLastEvent = new NumericUpDown();
            this.cmbNotificationPolicy = new ComboBox();
            this.btnCancel = new Button();
            this.btnOk = new Button();
            this.lblParameter1 = new Label();
            this.lblParameter2 = new Label();
            this.lblParameter3 = new Label();
            this.txtParameter2 = new TextBox();
            this.txtParameter3 = new TextBox();
            this.label3 = new Label();
            this.nudBaseSeverity = new ComboBox();
            this.label4 = new Label();
            this.label9 = new Label();
            this.cmbBlockOnRule = new ComboBox();
            this.cmbBlockOffRule = new ComboBox();
            this.txtParameter1 = new TextBox();
            this.dgDetectorsHistory = new DataGridView();
            this.clmTP = new DataGridViewTextBoxColumn();
            this.clmFP = new DataGridViewTextBoxColumn();
            this.clnFN = new DataGridViewTextBoxColumn();
            this.clnNC = new DataGridViewTextBoxColumn();
            this.clmOther = new DataGridViewTextBoxColumn();
            this.label10 = new Label();
            this.btnAutoTune = new Button();
            this.cbAutoTune = new CheckBox();
            this.groupBox1 = new GroupBox();
            this.txtInfo = new TextBox();
            this.grpHistory = new GroupBox();
            this.dgHistory = new DataGridView();
            this.clmVarName = new DataGridViewTextBoxColumn();
            this.clmValue = new DataGridViewTextBoxColumn();
            this.lstHistory = new ListBox();
            this.txtParameter4 = new TextBox();
            this.lblParameter4 = new Label();
            this.txtParameter5 = new TextBox();
            this.lblParameter5 = new Label();
            this.txtParameter6 = new TextBox();
            this.lblParameter6 = new Label();
            this.label11 = new Label();
            this.label12 = new Label();
            this.lblEventsDateRange = new Label();
            this.lblLastCalculation = new Label();
            this.btnLearnDetectorsPerformence = new Button();
            ((ISupportInitialize)(this.nudDelayBeforeTrigger)).BeginInit();
            ((ISupportInitialize)(this.nudDelayAfterOperationalChange)).BeginInit();
            ((ISupportInitialize)(this.nudDelayAfterLastEvent)).BeginInit();
            ((ISupportInitialize)(this.dgDetectorsHistory)).BeginInit();
            this.groupBox1.SuspendLayout();
            this.grpHistory.SuspendLayout();
            ((ISupportInitialize)(this.dgHistory)).BeginInit();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new Point(18, 20);
            this.label1.Name = "label1";
            this.label1.Size = new Size(71, 13);
            this.label1.TabIndex = 0;
            this.label1.Text = "Detector type";
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new Point(18, 59);
            this.label2.Name = "label2";
            this.label2.Size = new Size(68, 13);
            this.label2.TabIndex = 1;
            this.label2.Text = "Detector key";
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Location = new Point(18, 87);
            this.label5.Name = "label5";
            this.label5.Size = new Size(124, 13);
            this.label5.TabIndex = 4;
            this.label5.Text = "Delay before trigger (min)";
            // 
            // label6
            // 
            this.label6.AutoSize = true;
            this.label6.Location = new Point(18, 116);
            this.label6.Name = "label6";
            this.label6.Size = new Size(177, 13);
            this.label6.TabIndex = 5;
            this.label6.Text = "Delay after operational change (min)";
            // 
            // label7
            // 
            this.label7.AutoSize = true;
            this.label7.Location = new Point(18, 147);
            this.label7.Name = "label7";
            this.label7.Size = new Size(160, 13);
            this.label7.TabIndex = 6;
            this.label7.Text = "Delay after last event close (min)";
            // 
            // label8
            // 
            this.label8.AutoSize = true;
            this.label8.Location = new Point(18, 189);
            this.label8.Name = "label8";
            this.label8.Size = new Size(90, 13);
            this.label8.TabIndex = 7;
            this.label8.Text = "Notification policy";
            // 
            // cmbAlertType
            // 
            this.cmbAlertType.DropDownStyle = ComboBoxStyle.DropDownList;
            this.cmbAlertType.FormattingEnabled = true;
            this.cmbAlertType.Location = new Point(224, 22);
            this.cmbAlertType.Name = "cmbAlertType";
            this.cmbAlertType.Size = new Size(504, 21);
            this.cmbAlertType.TabIndex = 8;
            this.cmbAlertType.SelectedIndexChanged += new EventHandler(this.cmbAlertType_SelectedIndexChanged);
            // 
            // cmbAlertKey
            // 
            this.cmbAlertKey.DropDownStyle = ComboBoxStyle.DropDownList;
            this.cmbAlertKey.FormattingEnabled = true;
            this.cmbAlertKey.Location = new Point(224, 53);
            this.cmbAlertKey.Name = "cmbAlertKey";
            this.cmbAlertKey.Size = new Size(191, 21);
            this.cmbAlertKey.TabIndex = 9;
            this.cmbAlertKey.SelectedIndexChanged += new EventHandler(this.cmbAlertKey_SelectedIndexChanged);
            // 
            // cbActive
            // 
            this.cbActive.AutoSize = true;
            this.cbActive.Location = new Point(449, 57);
            this.cbActive.Name = "cbActive";
            this.cbActive.Size = new Size(56, 17);
            this.cbActive.TabIndex = 10;
            this.cbActive.Text = "Active";
            this.cbActive.UseVisualStyleBackColor = true;
            // 
            // nudDelayBeforeTrigger
            // 
            this.nudDelayBeforeTrigger.Location = new Point(224, 87);
            this.nudDelayBeforeTrigger.Maximum = new decimal(new int[] { 32767, 0, 0, 0 });
            this.nudDelayBeforeTrigger.Name = "nudDelayBeforeTrigger";
            this.nudDelayBeforeTrigger.Size = new Size(70, 20);
            this.nudDelayBeforeTrigger.TabIndex = 11;
            this.nudDelayBeforeTrigger.TextAlign = HorizontalAlignment.Center;
            // 
            // nudDelayAfterOperationalChange
            // 
            this.nudDelayAfterOperationalChange.Location = new Point(224, 116);
            this.nudDelayAfterOperationalChange.Maximum = new decimal(new int[] { 32767, 0, 0, 0 });
            this.nudDelayAfterOperationalChange.Name = "nudDelayAfterOperationalChange";
            this.nudDelayAfterOperationalChange.Size = new Size(70, 20);
            this.nudDelayAfterOperationalChange.TabIndex = 12;
            this.nudDelayAfterOperationalChange.TextAlign = HorizontalAlignment.Center;
            // 
            // nudDelayAfterLastEvent
            // 
            this.nudDelayAfterLastEvent.Location = new Point(224, 147);
            this.nudDelayAfterLastEvent.Maximum = new decimal(new int[] { 32767, 0, 0, 0 });
            this.nudDelayAfterLastEvent.Name = "nudDelayAfterLastEvent";
            this.nudDelayAfterLastEvent.Size = new Size(70, 20);
            this.nudDelayAfterLastEvent.TabIndex = 13;
            this.nudDelayAfterLastEvent.TextAlign = HorizontalAlignment.Center;
            // 
            // cmbNotificationPolicy
            // 
            this.cmbNotificationPolicy.DropDownStyle = ComboBoxStyle.DropDownList;
            this.cmbNotificationPolicy.FormattingEnabled = true;
            this.cmbNotificationPolicy.Items.AddRange(new object[] {
            "0 - Every trigger",
            "1 - Every hour",
            "2 - Once per day",
            "3 - Never"});
            this.cmbNotificationPolicy.Location = new Point(224, 183);
            this.cmbNotificationPolicy.Name = "cmbNotificationPolicy";
            this.cmbNotificationPolicy.Size = new Size(191, 21);
            this.cmbNotificationPolicy.TabIndex = 14;
            // 
            // btnCancel
            // 
            this.btnCancel.Anchor = ((AnchorStyles)((AnchorStyles.Bottom | AnchorStyles.Left)));
            this.btnCancel.Image = ((Image)(resources.GetObject("btnCancel.Image")));
            this.btnCancel.Location = new Point(77, 610);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new Size(48, 41);
            this.btnCancel.TabIndex = 30;
            this.btnCancel.UseVisualStyleBackColor = true;
            this.btnCancel.Click += new EventHandler(this.btnCancel_Click);
            // 
            // btnOk
            // 
            this.btnOk.Anchor = ((AnchorStyles)((AnchorStyles.Bottom | AnchorStyles.Left)));
            this.btnOk.Image = ((Image)(resources.GetObject("btnOk.Image")));
            this.btnOk.Location = new Point(21, 610);
            this.btnOk.Name = "btnOk";
            this.btnOk.Size = new Size(48, 41);
            this.btnOk.TabIndex = 29;
            this.btnOk.UseVisualStyleBackColor = true;
            this.btnOk.Click += new EventHandler(this.btnOk_Click);
            // 
            // lblParameter1
            // 
            this.lblParameter1.Location = new Point(18, 310);
            this.lblParameter1.Name = "lblParameter1";
            this.lblParameter1.Size = new Size(200, 21);
            this.lblParameter1.TabIndex = 31;
            this.lblParameter1.Text = "Parameter 1";
            this.lblParameter1.TextAlign = ContentAlignment.MiddleLeft;
            // 
            // lblParameter2
            // 
            this.lblParameter2.Location = new Point(18, 335);
            this.lblParameter2.Name = "lblParameter2";
            this.lblParameter2.Size = new Size(200, 21);
            this.lblParameter2.TabIndex = 32;
            this.lblParameter2.Text = "Parameter 2";
            this.lblParameter2.TextAlign = ContentAlignment.MiddleLeft;
            // 
            // lblParameter3
            // 
            this.lblParameter3.Location = new Point(18, 360);
            this.lblParameter3.Name = "lblParameter3";
            this.lblParameter3.Size = new Size(200, 21);
            this.lblParameter3.TabIndex = 33;
            this.lblParameter3.Text = "Parameter 3";
            this.lblParameter3.TextAlign = ContentAlignment.MiddleLeft;
            // 
            // txtParameter2
            // 
            this.txtParameter2.Location = new Point(224, 336);
            this.txtParameter2.Name = "txtParameter2";
            this.txtParameter2.Size = new Size(100, 20);
            this.txtParameter2.TabIndex = 35;
            // 
            // txtParameter3
            // 
            this.txtParameter3.Location = new Point(224, 361);
            this.txtParameter3.Name = "txtParameter3";
            this.txtParameter3.Size = new Size(100, 20);
            this.txtParameter3.TabIndex = 36;
            // 
            // label3
            // 
            this.label3.Location = new Point(18, 210);
            this.label3.Name = "label3";
            this.label3.Size = new Size(124, 21);
            this.label3.TabIndex = 37;
            this.label3.Text = "Base severity";
            this.label3.TextAlign = ContentAlignment.MiddleLeft;
            // 
            // nudBaseSeverity
            // 
            this.nudBaseSeverity.DropDownStyle = ComboBoxStyle.DropDownList;
            this.nudBaseSeverity.FormattingEnabled = true;
            this.nudBaseSeverity.Items.AddRange(new object[] {
            "0 - NO_SEVERITY",
            "1 - LOW",
            "2 - MEDIUM",
            "3 - HIGH",
            "4 - URGENT"});
            this.nudBaseSeverity.Location = new Point(224, 210);
            this.nudBaseSeverity.Name = "nudBaseSeverity";
            this.nudBaseSeverity.Size = new Size(191, 21);
            this.nudBaseSeverity.TabIndex = 40;
            // 
            // label4
            // 
            this.label4.Location = new Point(18, 237);
            this.label4.Name = "label4";
            this.label4.Size = new Size(160, 21);
            this.label4.TabIndex = 41;
            this.label4.Text = "Block On Rule";
            this.label4.TextAlign = ContentAlignment.MiddleLeft;
            // 
            // label9
            // 
            this.label9.Location = new Point(18, 264);
            this.label9.Name = "label9";
            this.label9.Size = new Size(160, 21);
            this.label9.TabIndex = 42;
            this.label9.Text = "Block Off Rule";
            this.label9.TextAlign = ContentAlignment.MiddleLeft;
            // 
            // cmbBlockOnRule
            // 
            this.cmbBlockOnRule.DropDownStyle = ComboBoxStyle.DropDownList;
            this.cmbBlockOnRule.FormattingEnabled = true;
            this.cmbBlockOnRule.Items.AddRange(new object[] {
            "NO_SEVERITY",
            "LOW",
            "MEDIUM",
            "HIGH"});
            this.cmbBlockOnRule.Location = new Point(224, 237);
            this.cmbBlockOnRule.Name = "cmbBlockOnRule";
            this.cmbBlockOnRule.Size = new Size(191, 21);
            this.cmbBlockOnRule.TabIndex = 43;
            // 
            // cmbBlockOffRule
            // 
            this.cmbBlockOffRule.DropDownStyle = ComboBoxStyle.DropDownList;
            this.cmbBlockOffRule.FormattingEnabled = true;
            this.cmbBlockOffRule.Items.AddRange(new object[] {
            "NO_SEVERITY",
            "LOW",
            "MEDIUM",
            "HIGH"});
            this.cmbBlockOffRule.Location = new Point(224, 265);
            this.cmbBlockOffRule.Name = "cmbBlockOffRule";
            this.cmbBlockOffRule.Size = new Size(191, 21);
            this.cmbBlockOffRule.TabIndex = 44;
            // 
            // txtParameter1
            // 
            this.txtParameter1.Location = new Point(224, 311);
            this.txtParameter1.Name = "txtParameter1";
            this.txtParameter1.Size = new Size(100, 20);
            this.txtParameter1.TabIndex = 56;
            // 
            // dgDetectorsHistory
            // 
            this.dgDetectorsHistory.AllowUserToAddRows = false;
            this.dgDetectorsHistory.AllowUserToDeleteRows = false;
            this.dgDetectorsHistory.AllowUserToResizeColumns = false;
            this.dgDetectorsHistory.AllowUserToResizeRows = false;
            this.dgDetectorsHistory.Anchor = ((AnchorStyles)((AnchorStyles.Bottom | AnchorStyles.Left)));
            this.dgDetectorsHistory.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dgDetectorsHistory.Columns.AddRange(new DataGridViewColumn[] {
            this.clmTP,
            this.clmFP,
            this.clnFN,
            this.clnNC,
            this.clmOther});
            this.dgDetectorsHistory.Enabled = false;
            this.dgDetectorsHistory.Location = new Point(21, 497);
            this.dgDetectorsHistory.Name = "dgDetectorsHistory";
            this.dgDetectorsHistory.RowHeadersVisible = false;
            this.dgDetectorsHistory.Size = new Size(251, 47);
            this.dgDetectorsHistory.TabIndex = 68;
            // 
            // clmTP
            // 
            this.clmTP.AutoSizeMode = DataGridViewAutoSizeColumnMode.ColumnHeader;
            this.clmTP.FillWeight = 50F;
            this.clmTP.HeaderText = "TP";
            this.clmTP.Name = "clmTP";
            this.clmTP.ReadOnly = true;
            this.clmTP.ToolTipText = "True Positive";
            this.clmTP.Width = 46;
            // 
            // clmFP
            // 
            this.clmFP.FillWeight = 50F;
            this.clmFP.HeaderText = "FP";
            this.clmFP.Name = "clmFP";
            this.clmFP.ReadOnly = true;
            this.clmFP.ToolTipText = "False positive";
            this.clmFP.Width = 50;
            // 
            // clnFN
            // 
            this.clnFN.FillWeight = 50F;
            this.clnFN.HeaderText = "FN";
            this.clnFN.Name = "clnFN";
            this.clnFN.ReadOnly = true;
            this.clnFN.ToolTipText = "False Negative";
            this.clnFN.Width = 50;
            // 
            // clnNC
            // 
            this.clnNC.FillWeight = 50F;
            this.clnNC.HeaderText = "NC";
            this.clnNC.Name = "clnNC";
            this.clnNC.ReadOnly = true;
            this.clnNC.ToolTipText = "Not classified";
            this.clnNC.Width = 50;
            // 
            // clmOther
            // 
            this.clmOther.FillWeight = 50F;
            this.clmOther.HeaderText = "OT+IG";
            this.clmOther.Name = "clmOther";
            this.clmOther.ReadOnly = true;
            this.clmOther.Width = 50;
            // 
            // label10
            // 
            this.label10.AutoSize = true;
            this.label10.Font = new Font("Microsoft Sans Serif", 14.25F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
            this.label10.Location = new Point(17, 470);
            this.label10.Name = "label10";
            this.label10.Size = new Size(213, 24);
            this.label10.TabIndex = 69;
            this.label10.Text = "Detector performence";
            // 
            // btnAutoTune
            // 
            this.btnAutoTune.Anchor = ((AnchorStyles)((AnchorStyles.Bottom | AnchorStyles.Left)));
            this.btnAutoTune.Image = ((Image)(resources.GetObject("btnAutoTune.Image")));
            this.btnAutoTune.Location = new Point(187, 610);
            this.btnAutoTune.Name = "btnAutoTune";
            this.btnAutoTune.Size = new Size(48, 41);
            this.btnAutoTune.TabIndex = 70;
            this.btnAutoTune.UseVisualStyleBackColor = true;
            this.btnAutoTune.Click += new EventHandler(this.btnAutoTune_Click);
            // 
            // cbAutoTune
            // 
            this.cbAutoTune.AutoSize = true;
            this.cbAutoTune.Location = new Point(367, 610);
            this.cbAutoTune.Name = "cbAutoTune";
            this.cbAutoTune.Size = new Size(76, 17);
            this.cbAutoTune.TabIndex = 71;
            this.cbAutoTune.Text = "Auto Tune";
            this.cbAutoTune.UseVisualStyleBackColor = true;
            this.cbAutoTune.Visible = false;
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.txtInfo);
            this.groupBox1.Location = new Point(449, 87);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new Size(279, 205);
            this.groupBox1.TabIndex = 72;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "Info";
            // 
            // txtInfo
            // 
            this.txtInfo.Font = new Font("Miriam Fixed", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.txtInfo.Location = new Point(7, 20);
            this.txtInfo.Multiline = true;
            this.txtInfo.Name = "txtInfo";
            this.txtInfo.ReadOnly = true;
            this.txtInfo.Size = new Size(263, 178);
            this.txtInfo.TabIndex = 0;
            // 
            // grpHistory
            // 
            this.grpHistory.Controls.Add(this.dgHistory);
            this.grpHistory.Controls.Add(this.lstHistory);
            this.grpHistory.Location = new Point(449, 298);
            this.grpHistory.Name = "grpHistory";
            this.grpHistory.Size = new Size(279, 340);
            this.grpHistory.TabIndex = 73;
            this.grpHistory.TabStop = false;
            this.grpHistory.Text = "History of changes";
            // 
            // dgHistory
            // 
            this.dgHistory.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dgHistory.Columns.AddRange(new DataGridViewColumn[] {
            this.clmVarName,
            this.clmValue});
            this.dgHistory.Location = new Point(7, 107);
            this.dgHistory.Name = "dgHistory";
            this.dgHistory.RowHeadersVisible = false;
            this.dgHistory.Size = new Size(263, 222);
            this.dgHistory.TabIndex = 1;
            // 
            // clmVarName
            // 
            this.clmVarName.AutoSizeMode = DataGridViewAutoSizeColumnMode.AllCells;
            this.clmVarName.Frozen = true;
            this.clmVarName.HeaderText = "Name";
            this.clmVarName.Name = "clmVarName";
            this.clmVarName.ReadOnly = true;
            this.clmVarName.Width = 60;
            // 
            // clmValue
            // 
            this.clmValue.Frozen = true;
            this.clmValue.HeaderText = "Value";
            this.clmValue.Name = "clmValue";
            this.clmValue.ReadOnly = true;
            // 
            // lstHistory
            // 
            this.lstHistory.FormattingEnabled = true;
            this.lstHistory.HorizontalScrollbar = true;
            this.lstHistory.Location = new Point(7, 19);
            this.lstHistory.MultiColumn = true;
            this.lstHistory.Name = "lstHistory";
            this.lstHistory.Size = new Size(263, 82);
            this.lstHistory.TabIndex = 0;
            this.lstHistory.MouseClick += new MouseEventHandler(this.lstHistory_MouseClick);
            // 
            // txtParameter4
            // 
            this.txtParameter4.Location = new Point(224, 384);
            this.txtParameter4.Name = "txtParameter4";
            this.txtParameter4.Size = new Size(100, 20);
            this.txtParameter4.TabIndex = 75;
            // 
            // lblParameter4
            // 
            this.lblParameter4.Location = new Point(18, 385);
            this.lblParameter4.Name = "lblParameter4";
            this.lblParameter4.Size = new Size(200, 21);
            this.lblParameter4.TabIndex = 74;
            this.lblParameter4.Text = "Parameter 4";
            this.lblParameter4.TextAlign = ContentAlignment.MiddleLeft;
            // 
            // txtParameter5
            // 
            this.txtParameter5.Location = new Point(224, 410);
            this.txtParameter5.Name = "txtParameter5";
            this.txtParameter5.Size = new Size(100, 20);
            this.txtParameter5.TabIndex = 77;
            // 
            // lblParameter5
            // 
            this.lblParameter5.Location = new Point(18, 410);
            this.lblParameter5.Name = "lblParameter5";
            this.lblParameter5.Size = new Size(200, 21);
            this.lblParameter5.TabIndex = 76;
            this.lblParameter5.Text = "Parameter 5";
            this.lblParameter5.TextAlign = ContentAlignment.MiddleLeft;
            // 
            // txtParameter6
            // 
            this.txtParameter6.Location = new Point(224, 435);
            this.txtParameter6.Name = "txtParameter6";
            this.txtParameter6.Size = new Size(100, 20);
            this.txtParameter6.TabIndex = 79;
            // 
            // lblParameter6
            // 
            this.lblParameter6.Location = new Point(18, 435);
            this.lblParameter6.Name = "lblParameter6";
            this.lblParameter6.Size = new Size(200, 21);
            this.lblParameter6.TabIndex = 78;
            this.lblParameter6.Text = "Parameter 6";
            this.lblParameter6.TextAlign = ContentAlignment.MiddleLeft;
            // 
            // label11
            // 
            this.label11.Location = new Point(21, 551);
            this.label11.Name = "label11";
            this.label11.Size = new Size(100, 23);
            this.label11.TabIndex = 80;
            this.label11.Text = "Events date range";
            // 
            // label12
            // 
            this.label12.Location = new Point(21, 574);
            this.label12.Name = "label12";
            this.label12.Size = new Size(94, 13);
            this.label12.TabIndex = 81;
            this.label12.Text = "Last calculation";
            // 
            // lblEventsDateRange
            // 
            this.lblEventsDateRange.BorderStyle = BorderStyle.FixedSingle;
            this.lblEventsDateRange.Location = new Point(140, 547);
            this.lblEventsDateRange.Name = "lblEventsDateRange";
            this.lblEventsDateRange.Size = new Size(275, 23);
            this.lblEventsDateRange.TabIndex = 82;
            // 
            // lblLastCalculation
            // 
            this.lblLastCalculation.BorderStyle = BorderStyle.FixedSingle;
            this.lblLastCalculation.Location = new Point(140, 573);
            this.lblLastCalculation.Name = "lblLastCalculation";
            this.lblLastCalculation.Size = new Size(275, 23);
            this.lblLastCalculation.TabIndex = 83;
            // 
            // btnLearnDetectorsPerformence
            // 
            this.btnLearnDetectorsPerformence.Font = new Font("Microsoft Sans Serif", 12F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
            this.btnLearnDetectorsPerformence.Image = ((Image)(resources.GetObject("btnLearnDetectorsPerformence.Image")));
            this.btnLearnDetectorsPerformence.Location = new Point(133, 610);
            this.btnLearnDetectorsPerformence.Name = "btnLearnDetectorsPerformence";
            this.btnLearnDetectorsPerformence.Size = new Size(48, 41);
            this.btnLearnDetectorsPerformence.TabIndex = 93;
            this.btnLearnDetectorsPerformence.UseVisualStyleBackColor = true;
            this.btnLearnDetectorsPerformence.Click += new EventHandler(this.btnLearnDetectorsPerformence_Click);
            // 
            // frmAlertPolicy
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(737, 663);
            this.Controls.Add(this.btnLearnDetectorsPerformence);
            this.Controls.Add(this.lblLastCalculation);
            this.Controls.Add(this.lblEventsDateRange);
            this.Controls.Add(this.label12);
            this.Controls.Add(this.label11);
            this.Controls.Add(this.txtParameter6);
            this.Controls.Add(this.lblParameter6);
            this.Controls.Add(this.txtParameter5);
            this.Controls.Add(this.lblParameter5);
            this.Controls.Add(this.txtParameter4);
            this.Controls.Add(this.lblParameter4);
            this.Controls.Add(this.grpHistory);
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.cbAutoTune);
            this.Controls.Add(this.btnAutoTune);
            this.Controls.Add(this.label10);
            this.Controls.Add(this.dgDetectorsHistory);
            this.Controls.Add(this.txtParameter1);
            this.Controls.Add(this.cmbBlockOffRule);
            this.Controls.Add(this.cmbBlockOnRule);
            this.Controls.Add(this.label9);
            this.Controls.Add(this.label4);
            this.Controls.Add(this.nudBaseSeverity);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.txtParameter3);
            this.Controls.Add(this.txtParameter2);
            this.Controls.Add(this.lblParameter3);
            this.Controls.Add(this.lblParameter2);
            this.Controls.Add(this.lblParameter1);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnOk);
            this.Controls.Add(this.cmbNotificationPolicy);
            this.Controls.Add(this.nudDelayAfterLastEvent);
            this.Controls.Add(this.nudDelayAfterOperationalChange);
            this.Controls.Add(this.nudDelayBeforeTrigger);
            this.Controls.Add(this.cbActive);
            this.Controls.Add(this.cmbAlertKey);
            this.Controls.Add(this.cmbAlertType);
            this.Controls.Add(this.label8);
            this.Controls.Add(this.label7);
            this.Controls.Add(this.label6);
            this.Controls.Add(this.label5);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.label1);
            this.FormBorderStyle = FormBorderStyle.Fixed3D;
            this.Icon = ((Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmAlertPolicy";
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "Detector Policy Editor";
            this.Activated += new EventHandler(this.frmAlertPolicy_Activated);
            this.FormClosed += new FormClosedEventHandler(this.frmAlertPolicy_FormClosed);
            this.Load += new EventHandler(this.frmAlertPolicy_Load);
            this.LocationChanged += new EventHandler(this.frmAlertPolicy_LocationChanged);
            ((ISupportInitialize)(this.nudDelayBeforeTrigger)).EndInit();
            ((ISupportInitialize)(this.nudDelayAfterOperationalChange)).EndInit();
            ((ISupportInitialize)(this.nudDelayAfterLastEvent)).EndInit();
            ((ISupportInitialize)(this.dgDetectorsHistory)).EndInit();
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.grpHistory.ResumeLayout(false);
            ((ISupportInitialize)(this.dgHistory)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
