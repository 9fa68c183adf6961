/*
 * Writes an HTML report of each variable's limits and settings across the stored model versions in
 * a time range, then opens it in a report window. RunReport opens the output file, writes the page
 * header and reads the ModelVersions rows in range through a pooled connection. For each version
 * it parses ModelXML and writes one table of variables. A cell is highlighted yellow when its
 * value differs from the same variable's value in the previous version. valsHistory carries those
 * earlier values forward, so the versions must arrive in order.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data.SqlClient;
using System.Globalization;
using System.IO;
using System.Windows.Forms;
using System.Xml; //reading Xml Data in database
using System.Threading;
using DetectorThinClient.Reports;


namespace DetectorThinClient
{
    public class VariablesHistoricalSetup
    {
        private Program owner;       
        private string htmlfileName;
        private string ModelName;
        private int ModelIndex;
        private SqlDataReader dr = null;
        /// <summary>
        /// The writer shared by every write method; it is open only while RunReport runs.
        /// </summary>
        private StreamWriter htmlfile;

        private string[] varNames = new string[1];
        private double[] low = new double[1];
        private double[] high = new double[1];
        /// <summary>
        /// Holds the last seen text for each "variable|field" key for the life of this object, so a
        /// second RunReport on the same instance compares against the last version from the
        /// previous run.
        /// </summary>
        SortedList<string, string> valsHistory = new SortedList<string, string>();
        /// <summary>
        /// Pool index from GetFreeDBConn, kept in a field so that RunReport can free it after
        /// reading; -1 means no connection was taken.
        /// </summary>
        private int connidx = -1;

        public VariablesHistoricalSetup(Program obj, string filename, string ModelN, int ModelIdx){
            this.owner = obj;
            this.ModelIndex = ModelIdx;
            this.ModelName = ModelN;
            this.htmlfileName = filename;
        }
        /// <summary>
        /// Returns false when no reader can be obtained, in which case the file holds only the
        /// header, or on an exception. Returns true once the page is written and shown.
        /// </summary>
        public bool RunReport(DateTime fromDate, DateTime toDate) {
            try {
                
                // StreamWriter creates the file, or overwrites it if it exists.
                this.htmlfile = new StreamWriter(this.htmlfileName);
                printHeader(fromDate,toDate);
                if (!getdataReader(fromDate,toDate)) {
                    htmlfile.Close();
                    return false;
                }
                createReport();
                // The reader is closed before its connection goes back to the pool.
                dr.Close();
                owner.myDBManager.FreeDBConn(connidx);
                htmlfile.WriteLine("</table>");
                htmlfile.WriteLine("</html>");
                htmlfile.Close();
                Reports.frmXMLDisplay win = new Reports.frmXMLDisplay(this.htmlfileName, true, owner);
                win.Show();
                win.Text = this.htmlfileName;
                win.StartPosition = FormStartPosition.CenterScreen;
                win.BringToFront();
                return true;
            }
            catch (Exception ex) {
                owner.myLogManager.AddLine2LogFile(ex.Message, GetType().Name,
                              System.Reflection.MethodBase.GetCurrentMethod().Name,
                              (int)Definitions.LogMsgType.Error, Thread.CurrentThread.Name);
                return false;
            }
        }
        /// <summary>
        /// Writes the page head and the site, server, run time and date range lines, leaving the
        /// body open for the version tables.
        /// </summary>
        private void printHeader(DateTime fromDate, DateTime toDate){
            try {
                htmlfile.WriteLine("<!DOCTYPE html>");
                htmlfile.WriteLine("<html>");
                htmlfile.WriteLine("<head>");
                htmlfile.WriteLine("<meta charset=\"utf-8\" />");
                htmlfile.WriteLine("<title> EDS - Statistical limits by time</title>");
                htmlfile.WriteLine("</head>");
                htmlfile.WriteLine("<body>");
                htmlfile.WriteLine("<h1> Report 9 : EDS -  Variables setup by time</h1>");
                htmlfile.WriteLine("<h4>Site:" + this.ModelName + "     [ Server:"+ owner.myDBManager.ServerName + "]</h4>");
                htmlfile.WriteLine("<h4>Report date:" + DateTime.Now.ToString("yyyy/MM/dd HH:mm:ss") + "</h4>");
                // A fromDate in 1950 or earlier is printed as all history; the query still uses
                // both dates as given.
                if (fromDate.Year > 1950) {
                    htmlfile.WriteLine("<h4>From date:" + fromDate.ToString("yyyy/MM/dd HH:mm:ss") + "     to date:"+ toDate.ToString("yyyy/MM/dd HH:mm:ss") + "</h4>");
                }
                else {
                    htmlfile.WriteLine("<h4>All history</h4>");
                }
            }
            catch (Exception ex) {
                owner.myLogManager.AddLine2LogFile(ex.Message, GetType().Name,
                              System.Reflection.MethodBase.GetCurrentMethod().Name,
                              (int)Definitions.LogMsgType.Error, Thread.CurrentThread.Name);
            }
        }
        private bool getdataReader(DateTime fromDate, DateTime toDate) {
            string query = "";
            try {
                // Both bounds are exclusive and are written into the query as yyyy/MM/dd HH:mm:ss
                // text. Sorting by ascending id feeds the versions to isNewValue in order, which
                // the change highlighting relies on.
                query = "Select * from ModelVersions with(nolock)";
                query += " where TimeStamp >'" + fromDate.ToString("yyyy/MM/dd HH:mm:ss") + "'";
                query += " and TimeStamp <'" + toDate.ToString("yyyy/MM/dd HH:mm:ss") + "'";
                query += " order by id asc";
                // GET CONNECTION
                this.connidx = owner.myDBManager.GetFreeDBConn("getMinMaxDates", ModelName);
                if (connidx == -1) {
                    return false;
                }
                if(!owner.myDBManager.GetDataReader(query, connidx, ref dr)) {
                    owner.myDBManager.FreeDBConn(connidx);
                    return false;
                }
                return true;
            }
            catch (Exception ex) {
                owner.myLogManager.AddLine2LogFile(ex.Message, GetType().Name,
                              System.Reflection.MethodBase.GetCurrentMethod().Name,
                              (int)Definitions.LogMsgType.Error, Thread.CurrentThread.Name);
                return false;
            }
        }
        /// <summary>
        /// Each version row becomes one table: its XML replaces the contents of the same
        /// XmlDocument, and then the header, the rows and the closing tag are written. A NULL or
        /// non-text ModelXML, a missing TimeStamp, or XML that fails to parse throws. The error is
        /// logged and the loop ends, so later versions are not written.
        /// </summary>
        private void createReport() {
            DateTime _time = new DateTime(1900, 1, 1, 0, 0, 0);
            string xmlContent;
            XmlDocument detXml = new XmlDocument();
            try {
                while (dr.Read()) {
                    xmlContent = (string)dr["ModelXML"];
                    _time = (DateTime)dr["TimeStamp"];
                    detXml.InnerXml = xmlContent;
                    buildHeader(detXml,_time);
                    buildRows(detXml);
                    htmlfile.WriteLine("</table>");
                    htmlfile.WriteLine("<br>");
                    htmlfile.WriteLine("<p>");
                }
            }
            catch (Exception ex) {
                owner.myLogManager.AddLine2LogFile(ex.Message, GetType().Name,
                              System.Reflection.MethodBase.GetCurrentMethod().Name,
                              (int)Definitions.LogMsgType.Error, Thread.CurrentThread.Name);
            }
        }
        /// <summary>
        /// Writes the version date and opens a table with eleven header cells. They follow the
        /// order in which buildRows writes its cells, so a change to one needs the same change in
        /// the other.
        /// </summary>
        private void buildHeader(XmlDocument xmlDoc,DateTime _timeStamp){
            try {
                htmlfile.WriteLine("Version date:" + _timeStamp.ToString("yyyy/MM/dd HH:mm:ss"));
                htmlfile.WriteLine("<table border='1'  BORDERCOLOR=GRAY>");
                htmlfile.WriteLine("<tr>");

                htmlfile.WriteLine("<th>VarName</th>");
                htmlfile.WriteLine("<th>User Low</th>");
                htmlfile.WriteLine("<th>User High</th>");
                htmlfile.WriteLine("<th>Validation Low</th>");
                htmlfile.WriteLine("<th>Validation High</th>");
                htmlfile.WriteLine("<th>Topology</th>");
                htmlfile.WriteLine("<th>Target</th>");
                htmlfile.WriteLine("<th>Sig change</th>");
                htmlfile.WriteLine("<th>Weigth</th>");
                htmlfile.WriteLine("<th>Operational</th>");
                htmlfile.WriteLine("<th>Similarity</th>");

                htmlfile.WriteLine("</tr>");
            }
            catch (Exception ex) {
                owner.myLogManager.AddLine2LogFile(ex.Message, GetType().Name,
                              System.Reflection.MethodBase.GetCurrentMethod().Name,
                              (int)Definitions.LogMsgType.Error, Thread.CurrentThread.Name);
            }
        }
        private void buildRows(XmlDocument xmlDoc) {
            double uslow = 0, ushigh = 0;
            string _varName = "";
            try {
                double vallow = 0, valhigh = 0;
                string topology;
                double target = 0, sigchange = 0, weigth = 0;
                string operational;
                string similarity;

                // Selects Variable elements under Variables under a DralaLiaModel root; a document
                // with any other root yields no rows.
                foreach (XmlNode nlVars in xmlDoc.SelectNodes("DralaLiaModel/Variables/Variable")) {
                    if (nlVars.Name.Equals("Variable")) {
                        // Values are reset for each variable, so a child element missing from this
                        // variable shows as 0 or empty rather than the previous variable's value.
                        uslow = 0;
                        ushigh = 0;
                        _varName = "";
                        vallow = 0;
                        valhigh = 0;
                        topology = "";
                        target = 0;
                        sigchange = 0;
                        weigth = 0;
                        operational = "";
                        similarity = "";
                        // Children are matched by element name and unknown names are ignored. A
                        // numeric child that fails to parse throws out of both loops; the catch
                        // logs it, and the rest of this version's variables are not written.
                        foreach (XmlNode nlVar in nlVars.ChildNodes) {
                            if (nlVar.Name.Equals("Name")) {
                                _varName = (nlVar.InnerText).Trim();
                            }
                            if (nlVar.Name.Equals("UserLow")) {
                                // Numbers are read with the invariant culture, so a '.' decimal
                                // separator reads the same whatever the machine's culture.
                                uslow = double.Parse((nlVar.InnerText).Trim(), CultureInfo.InvariantCulture);
                            }
                            if (nlVar.Name.Equals("UserHigh")) {
                                ushigh = double.Parse((nlVar.InnerText).Trim(), CultureInfo.InvariantCulture);
                            }
                            if (nlVar.Name.Equals("ValidationLow")) {
                                vallow = double.Parse((nlVar.InnerText).Trim(), CultureInfo.InvariantCulture);
                            }
                            if (nlVar.Name.Equals("ValidationHigh")) {
                                valhigh = double.Parse((nlVar.InnerText).Trim(), CultureInfo.InvariantCulture);
                            }
                            if (nlVar.Name.Equals("TopologyType")) {
                                topology = (nlVar.InnerText).Trim();
                            }
                            if (nlVar.Name.Equals("TopologyTarget")) {
                                target = double.Parse((nlVar.InnerText).Trim(), CultureInfo.InvariantCulture);
                            }
                            if (nlVar.Name.Equals("SignificantChange")) {
                                sigchange = double.Parse((nlVar.InnerText).Trim(), CultureInfo.InvariantCulture);
                            }
                            if (nlVar.Name.Equals("Weight")) {
                                weigth = double.Parse((nlVar.InnerText).Trim(), CultureInfo.InvariantCulture);
                            }
                            if (nlVar.Name.Equals("OperationalVariable")) {
                                operational = (nlVar.InnerText).Trim();
                            }
                            if (nlVar.Name.Equals("DensityVar")) {
                                similarity = (nlVar.InnerText).Trim();
                            }
                        }
                        htmlfile.WriteLine("<tr>");
                        htmlfile.WriteLine("<td>" + _varName + "</td>");
                        // Each cell is compared as text under the key made of the variable name,
                        // "|" and a field tag, and is written yellow when it changed since the
                        // previous version. Numbers use the current culture's default format for
                        // both comparing and printing, so 1.0 and 1 compare equal. Variables with
                        // an empty Name share the same keys.
                        if (isNewValue((_varName + "|userlow"), uslow.ToString())) {
                            htmlfile.WriteLine("<td bgcolor='yellow'>" + uslow + "</td>");
                        }
                        else {
                            htmlfile.WriteLine("<td>" + uslow + "</td>");
                        }
                        if (isNewValue((_varName + "|userhigh"), ushigh.ToString())) {
                            htmlfile.WriteLine("<td bgcolor='yellow'>" + ushigh + "</td>");
                        }
                        else {
                            htmlfile.WriteLine("<td>" + ushigh + "</td>");
                        }
                        if (isNewValue((_varName + "|validationLow"), vallow.ToString())) {
                            htmlfile.WriteLine("<td bgcolor='yellow'>" + vallow + "</td>");
                        }
                        else {
                            htmlfile.WriteLine("<td>" + vallow + "</td>");
                        }
                        if (isNewValue((_varName + "|validationHigh"), valhigh.ToString())) {
                            htmlfile.WriteLine("<td bgcolor='yellow'>" + valhigh + "</td>");
                        }
                        else {
                            htmlfile.WriteLine("<td>" + valhigh + "</td>");
                        }
                        if (isNewValue((_varName + "|Topology"), topology.ToString())) {
                            htmlfile.WriteLine("<td bgcolor='yellow'>" + topology + "</td>");
                        }
                        else {
                            htmlfile.WriteLine("<td>" + topology + "</td>");
                        }
                        if (isNewValue((_varName + "|Target"), target.ToString())) {
                            htmlfile.WriteLine("<td bgcolor='yellow'>" + target + "</td>");
                        }
                        else {
                            htmlfile.WriteLine("<td>" + target + "</td>");
                        }
                        if (isNewValue((_varName + "|sigChange"), sigchange.ToString())) {
                            htmlfile.WriteLine("<td bgcolor='yellow'>" + sigchange + "</td>");
                        }
                        else {
                            htmlfile.WriteLine("<td>" + sigchange + "</td>");
                        }
                        if (isNewValue((_varName + "|weigth"), weigth.ToString())) {
                            htmlfile.WriteLine("<td bgcolor='yellow'>" + weigth + "</td>");
                        }
                        else {
                            htmlfile.WriteLine("<td>" + weigth + "</td>");
                        }
                        if (isNewValue((_varName + "|operational"), operational.ToString())) {
                            htmlfile.WriteLine("<td bgcolor='yellow'>" + operational + "</td>");
                        }
                        else {
                            htmlfile.WriteLine("<td>" + operational + "</td>");
                        }
                        if (isNewValue((_varName + "|similarity"), similarity.ToString())) {
                            htmlfile.WriteLine("<td bgcolor='yellow'>" + similarity + "</td>");
                        }
                        else {
                            htmlfile.WriteLine("<td>" + similarity + "</td>");
                        }
                        htmlfile.WriteLine("</tr>");
                    }
                }
            }
            catch (Exception ex) {
                owner.myLogManager.AddLine2LogFile(ex.Message, GetType().Name,
                              System.Reflection.MethodBase.GetCurrentMethod().Name,
                              (int)Definitions.LogMsgType.Error, Thread.CurrentThread.Name);
            }
        }
        /// <summary>
        /// Returns true only when the key was seen before with different text, and then stores the
        /// new text. A first sighting stores the value and returns false, so the first version in
        /// range is never highlighted. Example: a user low of 5, 5, then 7 over three versions
        /// gives false, false, true, and 7 is kept.
        /// </summary>
        private bool isNewValue(string thekey, string theval) {
            string valVal = "";
            try {
                if (valsHistory.ContainsKey(thekey)) {
                    // Updtade values
                    if (valsHistory.TryGetValue(thekey, out valVal)) {
                        if (valVal.Equals(theval)) {
                            return false;                            
                        }
                        else {
                            valsHistory.Remove(thekey);
                            valsHistory.Add(thekey, theval);
                            return true;
                        }
                    }
                    return false;
                }
                else {
                    // Add new var
                    valsHistory.Add(thekey, theval);
                    return false;
                }
            }
            catch (Exception ex) {
                owner.myLogManager.AddLine2LogFile(ex.Message, GetType().Name,
                              System.Reflection.MethodBase.GetCurrentMethod().Name,
                              (int)Definitions.LogMsgType.Error, Thread.CurrentThread.Name);
                return false;
            }
        }
    }
}
