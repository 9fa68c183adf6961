/*
 * Writes an HTML report of stability figures for one model over a time range, then opens the file
 * in a viewer form. RunReport drives the order: create the output file, write the page header, get
 * a database reader over stored model versions, turn each row's model XML into a table row, close
 * the markup and show the file. The reader and the writer are kept in fields, so createReport,
 * buildHeader and buildRow only work after the writer is created and getdataReader has succeeded.
 * The table header is written once, on the first row, and every row reads its cells from fixed XML
 * paths.
 */
using System;
using System.Linq;
using System.Xml;
using System.Data.SqlClient;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using System.Threading;

namespace DetectorThinClient.Reports
{
    public class MultiParametersStability
    {
        Program owner;
        string htmlfileName;
        string ModelName;
        int ModelIndex;
        string _shtml = "";
        SqlDataReader dr;
        StreamWriter htmlfile;
        string[] varNames = new string[1];
        double[] low = new double[1], high = new double[1];
        /// <summary>
        /// Connection index from the owner's database manager; -1 means none was obtained.
        /// getdataReader copies it out through its ref parameter so that RunReport can free it.
        /// </summary>
        int connidx = -1;

        public MultiParametersStability(Program obj, string filename, string ModelN, int ModelInd)
        {
            owner = obj;
            htmlfileName = filename;
            ModelName = ModelN;
            ModelIndex = ModelInd;
        }

        /// <summary>
        /// The method returns false when no connection or reader was obtained by getdataReader.
        /// In that case the file is closed and no viewer is shown.
        /// </summary>
        public Boolean RunReport(DateTime fromDate, DateTime toDate)
        {
            int conIndex=-1;

            try
            {
                // Creating the writer this way replaces any existing file at this path.
                htmlfile = new StreamWriter(htmlfileName);
                printHeader(fromDate, toDate);
                // On a false result the page header is already written, so closing the writer
                // leaves a file that holds only the header.
                if (!getdataReader(fromDate, toDate, ref conIndex))
                {
                    htmlfile.Close();
                    return false;
                }
                // The table's opening tag is written only inside createReport, and the closing
                // tags below follow whatever it managed to write.
                createReport();
                htmlfile.WriteLine("</table>");
                htmlfile.WriteLine("</html>");
                htmlfile.Close();

                frmXMLDisplay frmdis = new frmXMLDisplay(htmlfileName, true, owner);
                frmdis.Show();
                frmdis.Text = htmlfileName;
                frmdis.StartPosition = FormStartPosition.CenterScreen;
                frmdis.BringToFront();

                // conIndex holds the connection obtained by getdataReader. If any earlier step
                // throws, the connection is not freed here at all.
                owner.myDBManager.FreeDBConn(conIndex);
                return true;
            }
            catch (Exception ex)
            {
                owner.myLogManager.AddLine2LogFile(ex.Message, GetType().Name, MethodBase.GetCurrentMethod().Name, (int)Definitions.LogType.Event, Thread.CurrentThread.Name);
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
                // ModelName is printed as the site, and the server name is read from the owner's
                // database manager.
                htmlfile.WriteLine("<h4>Site:" + ModelName + "     [ Server:" + owner.myDBManager.ServerName + "]</h4>");
                htmlfile.WriteLine("<h4>Report date:" + DateTime.Now.ToString("yyyy/MM/dd HH:mm:ss") + "</h4>");
                // A from-date in or before 1950, such as DateTime.MinValue, is treated as no range
                // and prints "All history"; getdataReader still filters on both dates.
                if (fromDate.Year > 1950)
                {
                    htmlfile.WriteLine("<h4>From date:" + fromDate.ToString("yyyy/MM/dd HH:mm:ss") + "     to date:" + toDate.ToString("yyyy/MM/dd HH:mm:ss") + "</h4>");
                }
                else
                {
                    htmlfile.WriteLine("<h4>All history</h4>");
                }
            }
            catch (Exception ex)
            {
                owner.myLogManager.AddLine2LogFile(ex.Message, GetType().Name, MethodBase.GetCurrentMethod().Name, (int)Definitions.LogType.Event, Thread.CurrentThread.Name);
            }
        }
        private Boolean getdataReader(DateTime fromDate, DateTime toDate, ref int conIdx)
        {
            string sql;
            try
            {
                conIdx = -1;
                sql = "Select * from ModelVersions with(nolock) ";
                // Both bounds are strict, so rows stamped exactly at fromDate or toDate are left
                // out. The dates are inserted as text in year/month/day order with seconds.
                sql = sql + " where TimeStamp >'" + fromDate.ToString("yyyy/MM/dd HH:mm:ss") + "'";
                sql = sql + " and TimeStamp <'" + toDate.ToString("yyyy/MM/dd HH:mm:ss") + "'";
                // Newest id first, so the first row read, which triggers the table header, has the
                // highest id in the range.
                sql = sql + " order by id desc ";

                // On -1 no connection exists, so there is nothing to free and the method only
                // returns false.
                connidx = owner.myDBManager.GetFreeDBConn("getdataReader", ModelName);
                if (connidx == -1)
                {
                    return false;
                }

                // When the reader cannot be opened, the connection is freed here, so the caller
                // has to free it only after a true result.
                if (!owner.myDBManager.GetDataReader(sql, connidx, ref dr))
                {
                    owner.myDBManager.FreeDBConn(connidx);
                    return false;
                }
                // conIdx is set only here, so it stays -1 on every false return from this method.
                conIdx = connidx;
                return true;
            }
            catch (Exception ex)
            {
                owner.myLogManager.AddLine2LogFile(ex.Message, GetType().Name, MethodBase.GetCurrentMethod().Name, (int)Definitions.LogType.Event, Thread.CurrentThread.Name);
                return false;
            }
        }
        private void createReport()
        {
            string ModelXml;
            DateTime xmlTimeStamp = new DateTime(1900, 1, 1, 0, 0, 0);
            XmlDocument xmlDoc = new XmlDocument();
            int rowIndex = 0;

            try
            {
                // Each row holds one stored model as XML text, plus its timestamp. Setting
                // InnerXml replaces the previous content, so one XmlDocument serves every row.
                while (dr.Read())
                {
                    // A null ModelXML value makes this cast throw; the catch then logs and ends
                    // the loop, so later rows are not written.
                    ModelXml = (string)dr["ModelXML"];
                    xmlTimeStamp = (DateTime)dr["TimeStamp"];
                    xmlDoc.InnerXml = ModelXml;
                    // rowIndex is 0 only for the first row, so the table opening and the column
                    // headings appear once; with no rows they are not written at all.
                    if (rowIndex == 0)
                    {
                        buildHeader(xmlDoc);
                    }

                    buildRow(xmlDoc);
                    rowIndex++;
                }
            }
            catch (Exception ex)
            {
                owner.myLogManager.AddLine2LogFile(ex.Message, GetType().Name, MethodBase.GetCurrentMethod().Name, (int)Definitions.LogType.Event, Thread.CurrentThread.Name);
            }
        }

        private void buildHeader(XmlDocument xmlDoc)
        {
            try
            {
                // The three arrays are sized to the variable count of the repository model at
                // ModelIndex. An index outside the repository's model array throws here, before
                // the table tag is written.
                varNames = new string[owner.myDataRepository.Models[ModelIndex].Variables.Length];
                low = new double[varNames.Length];
                high = new double[varNames.Length];
                // Opens the table that RunReport closes after createReport returns.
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
            catch (Exception ex)
            {
                owner.myLogManager.AddLine2LogFile(ex.Message, GetType().Name, MethodBase.GetCurrentMethod().Name, (int)Definitions.LogType.Event, Thread.CurrentThread.Name);
            }
        }

        private void buildRow(XmlDocument xmlDoc)
        {
            XmlNode node;

            try
            {
                // Cells are written in the same order as the headings from buildHeader: create
                // date, total records, filtered records, density rows, uncertainty index and
                // stability index.
                htmlfile.WriteLine("<tr>");
                htmlfile.WriteLine("<td>");
                // Each cell takes the inner text of a fixed path under the DralaLiaModel root. If
                // a path is missing, node is null and reading InnerText throws, so the catch logs
                // and leaves this row's row and cell tags open.
                node = xmlDoc.SelectSingleNode("DralaLiaModel/Header/CreateDate");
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
            catch (Exception ex)
            {
                owner.myLogManager.AddLine2LogFile(ex.Message, GetType().Name, MethodBase.GetCurrentMethod().Name, (int)Definitions.LogType.Event, Thread.CurrentThread.Name);
            }
        }
    }
}
