/*
 * Builds an HTML report of how each variable's settings change across the stored model versions in
 * a date range, then opens it in a viewer form. getdataReader leaves an open reader in the dr
 * field and a connection in connidx. createReport walks that reader and parses each version's
 * ModelXML into one table, and RunReport then closes the reader and frees the connection.
 * valsHistory persists across versions, so buildRows can mark in yellow every value that differs
 * from the value the same variable had in the version read before it. Versions are read in
 * ascending id order, which fixes what "before" means.
 */
using DetectorThinClient;
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;
using System.Xml;
using System.IO;

namespace DetectorThinClient.Reports
{
    public class VariablesHistoricalSetup
    {
        /// <summary>
        /// Supplies the DB manager, the log manager and the context for the viewer form.
        /// </summary>
        private Program owner;
        private string htmlfileName;
        private string ModelName;
        private int ModelIndex;
        private string[] varNames = new string[1];
        private double[] low = new double[1];
        private double[] high = new double[1];
        /// <summary>
        /// Last value seen for each key of the form name|field, such as name|userhigh. It is kept
        /// for the whole run so changes are detected from one version to the next.
        /// </summary>
        private SortedList<string, string> valsHistory = new SortedList<string, string>();
        /// <summary>
        /// Opened by getdataReader, read by createReport and closed by RunReport.
        /// </summary>
        private SqlDataReader dr;
        private StreamWriter htmlfile;

        /// <summary>
        /// Connection behind dr; it stays taken until RunReport frees it after createReport.
        /// </summary>
        private int connidx = -1;

        public VariablesHistoricalSetup(Program obj, string filename, string ModelNme, int ModelIndx)
        {
            owner = obj;
            htmlfileName = filename;
            ModelName = ModelNme;
            ModelIndex = ModelIndx;
        }

        /// <summary>
        /// The header is written before the query, so a failed query leaves a closed file holding
        /// only the header. Any exception is logged and returns false.
        /// </summary>
        public bool RunReport(DateTime fromDate, DateTime toDate)
        {
            try
            {
                htmlfile = new StreamWriter(htmlfileName);

                printHeader(fromDate, toDate);

                if (getdataReader(fromDate, toDate) == false)
                {
                    htmlfile.Close();
                    return false;
                }
                // createReport catches its own errors, so the reader is closed and the connection
                // freed even when a version fails to parse.
                createReport();
                dr.Close();
                owner.myDBManager.FreeDBConn(connidx);

                htmlfile.WriteLine("</table>");
                htmlfile.WriteLine("</html>");
                htmlfile.Close();
                // Shown non-modally after the file is closed, so the viewer reads the complete
                // output.
                frmXMLDisplay frm = new frmXMLDisplay(htmlfileName, true, owner);
                frm.Show();
                frm.Text = htmlfileName;
                frm.StartPosition = FormStartPosition.CenterScreen;
                frm.BringToFront();
                return true;
            }
            catch (Exception ex)
            {
                owner.myLogManager.AddLine2LogFile(ex.Message, this.GetType().Name, System.Reflection.MethodBase.GetCurrentMethod().Name, 4, System.Threading.Thread.CurrentThread.Name);
                return false;
            }
        }

        private void printHeader(DateTime fromDate, DateTime toDate)
        {
            try
            {
                htmlfile.WriteLine("<!DOCTYPE html>");
                htmlfile.WriteLine("<html>");
                htmlfile.WriteLine("<head>");
                htmlfile.WriteLine("<meta charset=\"utf-8\" />");
                htmlfile.WriteLine("<title> EDS - Statistical limits by time</title>");
                htmlfile.WriteLine("</head>");
                htmlfile.WriteLine("<body>");
                htmlfile.WriteLine("<h1> Report 9 : EDS -  Variables setup by time</h1>");
                htmlfile.WriteLine("<h4>Site:" + ModelName + "     [ Server:" + owner.myDBManager.ServerName + "]</h4>");
                htmlfile.WriteLine("<h4>Report date:" + DateTime.Now.ToString("yyyy/MM/dd HH:mm:ss") + "</h4>");
                // A fromDate in or before 1950 is labelled All history. These dates use the
                // current culture, unlike the invariant timestamps in the query.
                if (fromDate.Year > 1950)
                    htmlfile.WriteLine("<h4>From date:" + fromDate.ToString("yyyy/MM/dd HH:mm:ss") + "     to date:" + toDate.ToString("yyyy/MM/dd HH:mm:ss") + "</h4>");
                else
                    htmlfile.WriteLine("<h4>All history</h4>");
            }
            catch (Exception ex)
            {
                owner.myLogManager.AddLine2LogFile(ex.Message, this.GetType().Name, System.Reflection.MethodBase.GetCurrentMethod().Name, 4, System.Threading.Thread.CurrentThread.Name);
            }
        }

        /// <summary>
        /// On true, the open reader is left in dr and the connection in connidx, and the caller
        /// must close and free them. If the reader request fails, the connection is freed here.
        /// </summary>
        private bool getdataReader(DateTime fromDate, DateTime toDate)
        {
            string SQLcmd = "";

            try
            {
                SQLcmd = "Select * from ModelVersions with(nolock) ";
                // The bounds are strict, so a version stamped exactly at fromDate or toDate is not
                // listed. The T in the format is copied literally between the date and the time.
                SQLcmd = SQLcmd + " where TimeStamp >'" + fromDate.ToString("yyyy-MM-ddTHH:mm:ss", CultureInfo.InvariantCulture) + "'";
                SQLcmd = SQLcmd + " and TimeStamp <'" + toDate.ToString("yyyy-MM-ddTHH:mm:ss", CultureInfo.InvariantCulture) + "'";

                // Ascending id decides which version counts as the previous one when highlighting.
                SQLcmd += " order by id asc";
                connidx = owner.myDBManager.GetFreeDBConn("getMinMaxDates", ModelName);
                if (connidx == -1)
                {
                    return false;
                }
                if (owner.myDBManager.GetDataReader(SQLcmd, connidx, ref dr) == false)
                {
                    owner.myDBManager.FreeDBConn(connidx);
                    return false;
                }

                return true;

            }

            catch (Exception ex)
            {
                owner.myLogManager.AddLine2LogFile(ex.Message, this.GetType().Name, System.Reflection.MethodBase.GetCurrentMethod().Name, 4, System.Threading.Thread.CurrentThread.Name);
                return false;
            }
        }

        /// <summary>
        /// Writes one table per version row, reusing the same XmlDocument; assigning InnerXml
        /// replaces its whole content. An exception in any row, such as a DBNull ModelXML or
        /// malformed XML, ends the loop and the remaining versions are left out.
        /// </summary>
        private void createReport()
        {
            DateTime timestamp = new DateTime(1900, 1, 1, 0, 0, 0);
            string modelXml;
            XmlDocument xmlDoc = new XmlDocument();

            try
            {
                while (dr.Read())
                {
                    modelXml = (string)dr["ModelXML"];
                    timestamp = (DateTime)dr["TimeStamp"];

                    xmlDoc.InnerXml = modelXml;

                    buildHeader(xmlDoc, timestamp);

                    buildRows(xmlDoc);

                    // Closes the table that buildHeader opened for this version.
                    htmlfile.WriteLine("</table>");
                    htmlfile.WriteLine("<br>");
                    htmlfile.WriteLine("<p>");
                }
            }

            catch (Exception ex)
            {
                owner.myLogManager.AddLine2LogFile(ex.Message, this.GetType().Name, System.Reflection.MethodBase.GetCurrentMethod().Name, 4, System.Threading.Thread.CurrentThread.Name);
            }
        }

        /// <summary>
        /// Prints the version timestamp and opens a table with one column per setting. The
        /// Similarity column is filled from the DensityVar element in buildRows, and createReport
        /// closes the table.
        /// </summary>
        private void buildHeader(XmlDocument xmlDoc, DateTime _timeStamp)
        {
            try
            {
                htmlfile.WriteLine("Version date:" + _timeStamp.ToString("yyyy/MM/dd HH:mm:ss"));
                htmlfile.WriteLine("<table border='1'  BORDERCOLOR=GRAY>");
                htmlfile.WriteLine("<tr>");      // Header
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
            catch (Exception ex)
            {
                owner.myLogManager.AddLine2LogFile(ex.Message, this.GetType().Name, System.Reflection.MethodBase.GetCurrentMethod().Name, 4, System.Threading.Thread.CurrentThread.Name);
            }
        }

        /// <summary>
        /// Each setting is reset before a Variable is read, so an element missing from the XML
        /// prints as 0 or an empty cell, not the previous variable's value. Numbers are parsed with
        /// the invariant culture. A value that fails to parse throws, and the catch ends this
        /// version's rows while createReport moves on to the next version.
        /// </summary>
        private void buildRows(XmlDocument xmlDoc)
        {
            double userLow, userHigh, varlow, varhigh;
            string varname = "";

            try
            {
                // Only Variable elements under DralaLiaModel/Variables are visited. A model with
                // no such path writes a table that has a header and no rows.
                foreach (XmlNode node in xmlDoc.SelectNodes("DralaLiaModel/Variables/Variable"))
                {
                    if (node.Name.Equals("Variable"))
                    {
                        userLow = 0;
                        userHigh = 0;
                        varname = "";
                        varlow = 0;
                        varhigh = 0;
                        string varTopology = "";
                        double varTarget = 0;
                        double varsigChange = 0;
                        double varWeigth = 0;
                        string varOp = "";
                        string varType = "";

                        // Children are matched by exact element name, so their order in the XML
                        // does not matter; a repeated element keeps its last value.
                        foreach (XmlNode aNode in node.ChildNodes)
                        {
                            if (aNode.Name.Equals("Name"))
                                varname = (aNode.InnerText.Trim());
                            if (aNode.Name.Equals("UserLow"))
                                userLow = Double.Parse(aNode.InnerText.Trim(), CultureInfo.InvariantCulture);
                            if (aNode.Name.Equals("UserHigh"))
                                userHigh = Double.Parse(aNode.InnerText.Trim(), CultureInfo.InvariantCulture);
                            if (aNode.Name.Equals("ValidLow"))
                                varlow = Double.Parse(aNode.InnerText.Trim(), CultureInfo.InvariantCulture);
                            if (aNode.Name.Equals("ValidHigh"))
                                varhigh = Double.Parse(aNode.InnerText.Trim(), CultureInfo.InvariantCulture);
                            if (aNode.Name.Equals("TopologyType"))
                                varTopology = (aNode.InnerText.Trim());
                            if (aNode.Name.Equals("TopologyTarget"))
                                varTarget = Double.Parse(aNode.InnerText.Trim(), CultureInfo.InvariantCulture);
                            if (aNode.Name.Equals("SignificantChange"))
                                varsigChange = Double.Parse(aNode.InnerText.Trim(), CultureInfo.InvariantCulture);
                            if (aNode.Name.Equals("Weight"))
                                varWeigth = Double.Parse(aNode.InnerText.Trim(), CultureInfo.InvariantCulture);
                            if (aNode.Name.Equals("OperationalVariable"))
                                varOp = (aNode.InnerText.Trim());
                            if (aNode.Name.Equals("DensityVar"))
                                varType = (aNode.InnerText.Trim());

                        }

                        htmlfile.WriteLine("<tr>");
                        htmlfile.WriteLine("<td>" + varname + "</td>");

                        // The comparison uses the value formatted by ToString, so 100 and 100.0 in
                        // the XML both become 100 and do not count as a change.
                        if (isNewValue(varname + "|userlow", userLow.ToString()))
                            htmlfile.WriteLine("<td bgcolor='yellow'>" + userLow.ToString() + "</td>");
                        else
                            htmlfile.WriteLine("<td>" + userLow.ToString() + "</td>");

                        if (isNewValue(varname + "|userhigh", userHigh.ToString()))
                            htmlfile.WriteLine("<td bgcolor='yellow'>" + userHigh.ToString() + "</td>");
                        else
                            htmlfile.WriteLine("<td>" + userHigh.ToString() + "</td>");

                        if (isNewValue(varname + "|validationLow", varlow.ToString()))
                            htmlfile.WriteLine("<td bgcolor='yellow'>" + varlow.ToString() + "</td>");
                        else
                            htmlfile.WriteLine("<td>" + varlow.ToString() + "</td>");

                        if (isNewValue(varname + "|validationHigh", varhigh.ToString()))
                            htmlfile.WriteLine("<td bgcolor='yellow'>" + varhigh.ToString() + "</td>");
                        else
                            htmlfile.WriteLine("<td>" + varhigh.ToString() + "</td>");

                        if (isNewValue(varname + "|Topology", varTopology.ToString()))
                            htmlfile.WriteLine("<td bgcolor='yellow'>" + varTopology.ToString() + "</td>");
                        else
                            htmlfile.WriteLine("<td>" + varTopology.ToString() + "</td>");

                        if (isNewValue(varname + "|Target", varTarget.ToString()))
                            htmlfile.WriteLine("<td bgcolor='yellow'>" + varTarget.ToString() + "</td>");
                        else
                            htmlfile.WriteLine("<td>" + varTarget.ToString() + "</td>");

                        if (isNewValue(varname + "|sigChange", varsigChange.ToString()))
                            htmlfile.WriteLine("<td bgcolor='yellow'>" + varsigChange.ToString() + "</td>");
                        else
                            htmlfile.WriteLine("<td>" + varsigChange.ToString() + "</td>");

                        if (isNewValue(varname + "|weigth", varWeigth.ToString()))
                            htmlfile.WriteLine("<td bgcolor='yellow'>" + varWeigth.ToString() + "</td>");
                        else
                            htmlfile.WriteLine("<td>" + varWeigth.ToString() + "</td>");

                        if (isNewValue(varname + "|operational", varOp.ToString()))
                            htmlfile.WriteLine("<td bgcolor='yellow'>" + varOp.ToString() + "</td>");
                        else
                            htmlfile.WriteLine("<td>" + varOp.ToString() + "</td>");

                        if (isNewValue(varname + "|similarity", varType.ToString()))
                            htmlfile.WriteLine("<td bgcolor='yellow'>" + varType.ToString() + "</td>");
                        else
                            htmlfile.WriteLine("<td>" + varType.ToString() + "</td>");

                        htmlfile.WriteLine("</tr>");

                    }
                }
            }
            catch (Exception ex)
            {
                owner.myLogManager.AddLine2LogFile(ex.Message, this.GetType().Name, System.Reflection.MethodBase.GetCurrentMethod().Name, 4, System.Threading.Thread.CurrentThread.Name);
            }
        }

        /// <summary>
        /// Returns true only when the key was seen before with a different string. The first
        /// sighting stores the value and returns false, so nothing is highlighted in the first
        /// version listed. For name|userhigh across versions holding 100, 100 and 120, the results
        /// are false, false, true, and 120 becomes the stored value.
        /// </summary>
        private bool isNewValue(string thekey, string theval)
        {
            string tmpvalue = "";
            try
            {
                if (valsHistory.ContainsKey(thekey))
                {
                    if (valsHistory.TryGetValue(thekey, out tmpvalue))
                    {
                        if (tmpvalue.Equals(theval))
                        {
                            return false;
                        }
                        else
                        {
                            // Remove then Add replaces the stored value, so the next version is
                            // compared with this one.
                            valsHistory.Remove(thekey);
                            valsHistory.Add(thekey, theval);
                            return true;
                        }
                    }
                    else
                    {
                        return false;
                    }
                }
                else
                {
                    // First sighting: the value becomes the baseline for later versions.
                    valsHistory.Add(thekey, theval);
                    return false;
                }
            }

            catch (Exception ex)
            {
                owner.myLogManager.AddLine2LogFile(ex.Message, this.GetType().Name, System.Reflection.MethodBase.GetCurrentMethod().Name, 4, System.Threading.Thread.CurrentThread.Name);
                return false;
            }
        }
    }
}
