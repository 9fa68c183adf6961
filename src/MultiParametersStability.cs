/*
 * Writes an HTML report for one model that lists each stored model version between two dates, with
 * its record counts and its uncertainty and stability indices, then opens the file in a viewer
 * form. RunReport drives the sequence: it opens the file, writes the page head, takes a pooled
 * database connection and reader, streams one table row per record, closes the tags and the file,
 * shows the viewer and releases the connection. The writer and reader live in fields shared by the
 * private methods, so those methods only work inside RunReport, after the file is open and the
 * reader has been obtained. printHeader, createReport and the row writers log their own exceptions
 * and return, so RunReport carries on after them.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using System.Xml;
using System.Data.SqlClient;
using System.Globalization;

namespace DetectorThinClient
{
    public class MultiParametersStability
    {
        Program owner;
        string htmlfileName, ModelName;
        int ModelIndex;
        SqlDataReader dr;
        StreamWriter htmlfile;
        string _shtml = "";
        string[] varNames = new string[1];
        double[] low = new double[1], high = new double[1];

        /// <summary>
        /// Index of the connection taken from the owner's DB manager; getdataReader also hands it
        /// back to RunReport through its ref argument.
        /// </summary>
        int connidx = -1;

        public MultiParametersStability(Program obj, string filename, string Mname, int Mindex)
        {
            owner = obj;
            ModelName = Mname; ModelIndex = Mindex;
            htmlfileName = filename;
        }

        public bool RunReport(DateTime fromDate, DateTime toDate)
        {
            // Stays -1 if no connection was obtained.
            int i = -1;
            try
            {
                // StreamWriter creates the file, or overwrites an existing file at the same path.
                htmlfile = new StreamWriter(htmlfileName); //open file for writing
                printHeader(fromDate, toDate);
                // If no reader was obtained, the file is closed and no viewer is shown.
                if (!getdataReader(fromDate, toDate, ref i))
                {
                    htmlfile.Close();
                    return false;
                }
                createReport();

                htmlfile.WriteLine("</table>");
                htmlfile.WriteLine("</html>");
                htmlfile.Close();

                // The viewer is given only the file name and loads the report from disk, so the
                // writer has to be closed before this point.
                DetectorThinClient.Reports.frmXMLDisplay f = new Reports.frmXMLDisplay(htmlfileName, true, owner);
                f.Show();
                f.Text = htmlfileName;
                f.StartPosition = FormStartPosition.CenterScreen;
                f.BringToFront();

                // The connection is released only after createReport has read the reader to its
                // end.
                owner.myDBManager.FreeDBConn(i);

                return true;
            }
            catch (Exception exc)
            {
                owner.myLogManager.AddLine2LogFile(exc.Message, this.GetType().Name,
                    MethodBase.GetCurrentMethod().Name,
                    (int)Definitions.LogType.ERROR, Thread.CurrentThread.Name);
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
                htmlfile.WriteLine("<title> EDS - Multi Parameters Stability</title>");
                htmlfile.WriteLine("</head>");
                htmlfile.WriteLine("<body>");
                htmlfile.WriteLine("<h1> Report 8 : EDS -   Multi Parameters Stability</h1>");
                htmlfile.WriteLine("<h4>Site:" + ModelName +
                    "     [ Server:" + owner.myDBManager.ServerName + "]</h4>");
                htmlfile.WriteLine("<h4>Report date:" + DateTime.Now.ToString("yyyy/MM/dd HH:mm:ss") + "</h4>");
                // A year of 1950 or earlier counts as no range given, so a default DateTime prints
                // "All history"; the query still uses the dates exactly as passed.
                if (fromDate.Year > 1950)
                {
                    htmlfile.WriteLine("<h4>From date:" + fromDate.ToString("yyyy/MM/dd HH:mm:ss") +
                        "     to date:" + toDate.ToString("yyyy/MM/dd HH:mm:ss") + "</h4>");
                }
                else
                {
                    htmlfile.WriteLine("<h4>All history</h4>");
                }

            }
            catch (Exception exc)
            {
                owner.myLogManager.AddLine2LogFile(exc.Message, this.GetType().Name,
                    MethodBase.GetCurrentMethod().Name,
                    (int)Definitions.LogType.ERROR, Thread.CurrentThread.Name);
            }
        }

        private bool getdataReader(DateTime fromDate, DateTime toDate, ref int conIdx)
        {
            string sqlCmd = "";
            try
            {
                // Reset first so that every early return leaves the caller with -1 and nothing to
                // release.
                conIdx = -1;

                sqlCmd = "Select * from ModelVersions with(nolock)";
                // Both bounds are exclusive and are formatted with the invariant culture, so the
                // literal reads as year/month/day with 24-hour time whatever the machine's locale.
                sqlCmd += " where TimeStamp >'" + fromDate.ToString("yyyy/MM/dd HH:mm:ss", CultureInfo.InvariantCulture) + "'";
                sqlCmd += " and TimeStamp <'" + toDate.ToString("yyyy/MM/dd HH:mm:ss", CultureInfo.InvariantCulture) + "'";
                // Descending id puts the most recently inserted version first in the report.
                sqlCmd += " order by id desc";

                connidx = owner.myDBManager.GetFreeDBConn("getdataReader", ModelName);
                if (connidx == -1)
                {
                    return false;
                }

                // If no reader can be created, the connection is handed back here because the
                // caller will not receive its index.
                if (!owner.myDBManager.GetDataReader(sqlCmd, connidx, ref dr))
                {
                    owner.myDBManager.FreeDBConn(connidx);
                    return false;
                }
                conIdx = connidx;

                return true;
            }
            catch (Exception exc)
            {
                owner.myLogManager.AddLine2LogFile(exc.Message, this.GetType().Name,
                    MethodBase.GetCurrentMethod().Name,
                    (int)Definitions.LogType.ERROR, Thread.CurrentThread.Name);
                return false;
            }

        }

        private void createReport()
        {
            DateTime _ts = new DateTime(1900, 1, 1, 0, 0, 0);
            string _xmlStr;
            XmlDocument xmlDoc = new XmlDocument();
            int ctr = 0;

            try
            {
                // Each record's ModelXML text replaces the previous content of the same
                // XmlDocument and is rendered as one row. The column header is written only before
                // the first record, so an empty result writes no header at all.
                while (dr.Read())
                {
                    // A DBNull in ModelXML or TimeStamp makes the cast throw; the exception is
                    // logged and the remaining records are not read.
                    _xmlStr = (string)dr["ModelXML"];
                    _ts = (DateTime)dr["TimeStamp"];
                    xmlDoc.InnerXml = _xmlStr;
                    if (ctr == 0)
                    {
                        buildHeader(xmlDoc);
                    }
                    buildRow(xmlDoc);
                    ctr++;
                }
            }
            catch (Exception exc)
            {
                owner.myLogManager.AddLine2LogFile(exc.Message, this.GetType().Name,
                    MethodBase.GetCurrentMethod().Name,
                    (int)Definitions.LogType.ERROR, Thread.CurrentThread.Name);
            }
        }

        private void buildHeader(XmlDocument xmlDoc)
        {
            try
            {

                // The arrays are sized from the variable count of the repository model at
                // ModelIndex, not from the XML document passed in.
                varNames = new string[owner.myDataRepository.Models[ModelIndex].Variables.Length];
                low = new double[varNames.Length];
                high = new double[varNames.Length];

                // Opens the table that RunReport closes once createReport returns.
                htmlfile.WriteLine("<table border='1'  BORDERCOLOR=GRAY>");
                htmlfile.WriteLine("<hr width = '100%' >");

                htmlfile.WriteLine("<tr>");
                htmlfile.WriteLine("<th>TimeStamp</th>");
                htmlfile.WriteLine("<th>Total Records</th>");
                htmlfile.WriteLine("<th>Filtered Records</th>");
                htmlfile.WriteLine("<th>DensityTable Rows</th>");
                htmlfile.WriteLine("<th>Uncertainty Index</th>");
                htmlfile.WriteLine("<th>Stability Index</th>");
                htmlfile.WriteLine("</tr>");
            }
            catch (Exception exc)
            {
                owner.myLogManager.AddLine2LogFile(exc.Message, this.GetType().Name,
                    MethodBase.GetCurrentMethod().Name,
                    (int)Definitions.LogType.ERROR, Thread.CurrentThread.Name);
            }
        }

        private void buildRow(XmlDocument xmlDoc)
        {
            try
            {
                htmlfile.WriteLine("<tr>");

                htmlfile.WriteLine("<td>");
                // Paths start at the document root. A missing element gives a null node, so
                // InnerText throws; the exception is logged, the rest of that row is skipped and
                // createReport continues with the next record.
                XmlNode node = xmlDoc.SelectSingleNode("DralaLiaModel/Header/CreateDate");
                htmlfile.WriteLine(node.InnerText);
                htmlfile.WriteLine("</td>");

                htmlfile.WriteLine("<td>");
                node = xmlDoc.SelectSingleNode("DralaLiaModel/Density/TotalRecords");
                htmlfile.WriteLine(node.InnerText);
                htmlfile.WriteLine("</td>");

                htmlfile.WriteLine("<td>");
                node = xmlDoc.SelectSingleNode("DralaLiaModel/Density/TotalFilterRecordsCount");
                htmlfile.WriteLine(node.InnerText);
                htmlfile.WriteLine("</td>");

                htmlfile.WriteLine("<td>");
                node = xmlDoc.SelectSingleNode("DralaLiaModel/Density/DensityRows");
                htmlfile.WriteLine(node.InnerText);
                htmlfile.WriteLine("</td>");

                htmlfile.WriteLine("<td>");
                node = xmlDoc.SelectSingleNode("DralaLiaModel/Density/UncertaintyIndex");
                htmlfile.WriteLine(node.InnerText);
                htmlfile.WriteLine("</td>");

                htmlfile.WriteLine("<td>");
                node = xmlDoc.SelectSingleNode("DralaLiaModel/Density/StabilityIndex");
                htmlfile.WriteLine(node.InnerText);
                htmlfile.WriteLine("</td>");

                htmlfile.WriteLine("</tr>");

            }
            catch (Exception exc)
            {
                owner.myLogManager.AddLine2LogFile(exc.Message, this.GetType().Name,
                    MethodBase.GetCurrentMethod().Name,
                    (int)Definitions.LogType.ERROR, Thread.CurrentThread.Name);
            }
        }

    }
}
