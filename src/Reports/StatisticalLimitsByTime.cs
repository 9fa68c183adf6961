/*
 * Writes an HTML page that lists, for each stored model version saved between two dates, every
 * variable's statistical low and high limits with their tail values, then opens the page in a
 * display form. RunReport opens the writer and writes the page head, then reserves a connection
 * and a reader over ModelVersions. createReport walks that reader and loads each row's ModelXML
 * into an XmlDocument. The first row calls buildHeader, which fixes the column order into varNames
 * from the in-memory model. Every row then goes to buildRow, which fills the four value arrays by
 * matching variable names and writes one table row. The arrays are fields kept across rows, so a
 * variable absent from a later version shows the value from the version before it. Each step
 * catches and logs its own exceptions, so the steps after a failed one still run.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using System.IO;
using System.Reflection;
using System.Data.SqlClient;
using System.Threading;
using System.Xml;
using Definitions;

namespace DetectorThinClient.Reports
{
    public class StatisticalLimitsByTime
    {
        /// <summary>
        /// Supplies the database manager, the log manager and the in-memory model repository that
        /// every step below relies on.
        /// </summary>
        Program owner;
        string ModelName;
        int ModelIndex;
        string _shtml = "";

        private string htmlfileName;
        /// <summary>
        /// Opened by getdataReader, read by createReport and closed by RunReport, so the three must
        /// run in that order on one instance.
        /// </summary>
        private SqlDataReader dr;

        private System.IO.StreamWriter htmlfile;

        /// <summary>
        /// These are length-one placeholders until buildHeader sizes them. Index i in varNames,
        /// low, high, tailLow and tailHigh always refers to the same variable.
        /// </summary>
        private string[] varNames = new string[1];
        private double[] low = new double[1];
        private double[] high = new double[1];
        private double[] tailLow = new double[1];
        private double[] tailHigh = new double[1];
        /// <summary>
        /// A value of -1 means no pooled connection is held.
        /// </summary>
        int connidx = -1;

        /// <summary>
        /// Only stores its arguments. No file or connection is opened until RunReport is called.
        /// </summary>
        public StatisticalLimitsByTime(Program obj, string filename, string name, int idx)
        {
            owner = obj;
            ModelName = name;
            ModelIndex = idx;
            htmlfileName = filename;
        }

        /// <summary>
        /// Returns true once the page has been written and shown. It returns false only when an
        /// exception reaches this level, for example when the output file cannot be created,
        /// because createReport and the builders log their own failures.
        /// </summary>
        public bool RunReport(DateTime fromDate, DateTime toDate)
        {
            try
            {
                // StreamWriter with a path creates the file or overwrites an existing one.
                htmlfile = new StreamWriter(htmlfileName);
                printHeader(fromDate,toDate);

                // The return value only decides whether the reader and connection are released.
                // If no connection or reader was obtained,
                // createReport throws on the null reader, logs it, and the page still gets closed
                // and shown with only its header.
                bool gotReader = getdataReader(fromDate, toDate);
                createReport();
                if (gotReader)
                {
                    if (dr != null) dr.Close();
                    owner.myDBManager.FreeDBConn(connidx);
                }

                htmlfile.WriteLine("</table>");
                htmlfile.WriteLine("</html>");
                // Closing flushes the writer, so the file is complete on disk before the display
                // form is given its path.
                htmlfile.Close();

                frmXMLDisplay frmXMLDisplay1 = new frmXMLDisplay(htmlfileName, true, owner);
                frmXMLDisplay1.Show();
                frmXMLDisplay1.Text = htmlfileName;
                frmXMLDisplay1.StartPosition = FormStartPosition.CenterScreen;
                frmXMLDisplay1.BringToFront();

                return true;
            }
            catch (Exception refEx)
            {
                owner.myLogManager.AddLine2LogFile(refEx.Message, this.GetType().Name, MethodBase.GetCurrentMethod().Name, (int)LogType.LOG_DBUG, Thread.CurrentThread.Name);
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
                htmlfile.WriteLine("<h1> Report 7 : EDS -  Statistical limits by time</h1>");

                htmlfile.WriteLine("<h4>Site:" + ModelName + "     [ Server:" + owner.myDBManager.ServerName + "]</h4>");
                htmlfile.WriteLine("<h4>Report date:" + DateTime.Now.ToString("yyyy/MM/dd HH:mm:ss") + "</h4>");
                // A start year of 1950 or earlier, such as DateTime.MinValue, is treated as "no
                // lower bound" and prints "All history". The query in getdataReader still uses
                // both dates as given.
                if (fromDate.Year > 1950)
                {
                    htmlfile.WriteLine("<h4>From date:" + fromDate.ToString("yyyy/MM/dd HH:mm:ss") + "     to date:" +
                        toDate.ToString("yyyy/MM/dd HH:mm:ss") + "</h4>");
                }
                else
                {
                    htmlfile.WriteLine("<h4>All history</h4>");
                }                
            }
            catch (Exception refEx)
            {
                owner.myLogManager.AddLine2LogFile(refEx.Message, this.GetType().Name, MethodBase.GetCurrentMethod().Name, (int)LogType.LOG_DBUG, Thread.CurrentThread.Name);
            }
        }

        private bool getdataReader(DateTime fromDate, DateTime toDate)
        {
            string sqlcmd = "";

            try
            {
                // Both bounds are exclusive, so a version stamped exactly at fromDate or toDate is
                // left out. Ordering by id makes the lowest-id version in range the first row that
                // createReport reads.
                sqlcmd = "Select * from ModelVersions with(nolock)";
                sqlcmd = sqlcmd + " where TimeStamp >'" + fromDate.ToString("yyyy/MM/dd HH:mm:ss") + "'";
                sqlcmd = sqlcmd + " and TimeStamp <'" + toDate.ToString("yyyy/MM/dd HH:mm:ss") + "'";
                sqlcmd += " Order by id ";

                // On success the connection stays reserved at connidx and the reader stays open in
                // dr. RunReport releases both once reading ends.
                connidx = owner.myDBManager.GetFreeDBConn(string.Concat("getMinMaxDates"), ModelName);
                // No connection was reserved, so there is nothing to free before returning.
                if (connidx == -1)
                {
                    return false;
                }
                if (!owner.myDBManager.GetDataReader(sqlcmd, connidx, ref dr))
                {
                    // The connection is freed here because RunReport, seeing false, will not free
                    // it.
                    owner.myDBManager.FreeDBConn(connidx);
                    return false;
                }
                return true;
            }
            catch (Exception refEx)
            {
                owner.myLogManager.AddLine2LogFile(refEx.Message, this.GetType().Name, MethodBase.GetCurrentMethod().Name, (int)LogType.LOG_DBUG, Thread.CurrentThread.Name);
                return false;
            }

        }

        private void createReport()
        {
            DateTime minDate = new DateTime(1900, 1, 1);
            string xmlFileStr;
            int recIdx = 0;
            // One document is reused for every row. Assigning InnerXml replaces the whole previous
            // content.
            XmlDocument xmlDoc = new XmlDocument();

            try
            {
                // The try surrounds the whole loop, so an exception on any row ends the report
                // there and the remaining versions are not written.
                while (dr.Read())
                {
                    // The casts need a non-null ModelXML string and a non-null TimeStamp. A DBNull
                    // in either throws InvalidCastException and stops the loop.
                    xmlFileStr = (string)dr["ModelXML"];
                    minDate = (DateTime)dr["TimeStamp"];

                    xmlDoc.InnerXml = xmlFileStr;

                    // Only the first version read decides the columns. A variable that appears
                    // only in later versions has no slot in varNames, so its values are never
                    // stored or shown.
                    if (recIdx == 0)
                    {
                        buildHeader(xmlDoc);
                    }
                    buildRow(xmlDoc);

                    recIdx++;
                }
            }
            catch (Exception refEx)
            {
                owner.myLogManager.AddLine2LogFile(refEx.Message, this.GetType().Name, MethodBase.GetCurrentMethod().Name, (int)LogType.LOG_DBUG, Thread.CurrentThread.Name);

            }
        }

        /// <summary>
        /// The arrays are sized to every variable slot, but only named variables are stored.
        /// Unnamed slots leave null entries at the end of varNames, which buildRow never matches.
        /// </summary>
        private void buildHeader(XmlDocument xmlDoc)
        {
            string varName = "";
            int varCounter = 0;
            // Alternates per named variable so that each group of four columns is plain or grey in
            // turn, starting with plain. buildRow repeats the same toggle so the cells line up
            // with the header shading.
            bool toggle = false;
            try
            {

                // The column set comes from the loaded model at ModelIndex, not from the XML of
                // the first version. All five arrays are reallocated here, which also resets any
                // values stored earlier.
                varNames = new string[owner.myDataRepository.Models[ModelIndex].Variables.Length];
                low = new double[varNames.Length];
                high = new double[varNames.Length];
                tailLow = new double[varNames.Length];
                tailHigh = new double[varNames.Length];

                // The table is opened only here, so no data rows can be written before the header
                // row.
                htmlfile.WriteLine("<table border='1'  BORDERCOLOR=GRAY>");
                htmlfile.WriteLine("<hr width = '100%' >");
                htmlfile.WriteLine("<tr>");
                // These two leading columns match the CreateDate and TailSize cells that buildRow
                // writes first in each row.
                htmlfile.WriteLine("<th>TimeStamp</th>");
                htmlfile.WriteLine("<th>Tail size</th>");
                for (int ind = 0; ind < owner.myDataRepository.Models[ModelIndex].Variables.Length; ind++)
                {
                    // varCounter advances only for named variables, so it can lag ind. For
                    // example, variables A, "", B give varNames A, B, null.
                    if (owner.myDataRepository.Models[ModelIndex].Variables[ind].Name != null &&
                        !owner.myDataRepository.Models[ModelIndex].Variables[ind].Name.Equals(""))
                    {
                        varName = owner.myDataRepository.Models[ModelIndex].Variables[ind].Name;
                        if (toggle)
                        {
                            htmlfile.WriteLine("<th bgcolor='#dddddd'>Tail size[L]</th>");
                            htmlfile.WriteLine("<th bgcolor='#dddddd'>" + varName + "[L]</th>");
                            htmlfile.WriteLine("<th bgcolor='#dddddd'>Tail size[H]</th>");
                            htmlfile.WriteLine("<th bgcolor='#dddddd'>" + varName + "[H]</th>");
                            toggle = false;
                        }
                        else
                        {
                            htmlfile.WriteLine("<th>Tail size[L]</th>");
                            htmlfile.WriteLine("<th>" + varName + "[L]</th>");
                            htmlfile.WriteLine("<th>Tail size[H]</th>");
                            htmlfile.WriteLine("<th>" + varName + "[H]</th>");
                            toggle = true;
                        }
                        varNames[varCounter] = varName;
                        varCounter++;
                    }
                }
                htmlfile.WriteLine("</tr>");


            }
            catch (Exception refEx)
            {
                owner.myLogManager.AddLine2LogFile(refEx.Message, this.GetType().Name, MethodBase.GetCurrentMethod().Name, (int)LogType.LOG_DBUG, Thread.CurrentThread.Name);
            }
        }


        private void buildRow(XmlDocument xmlDoc)
        {
            double varLow, varHigh, varTailLow, varTailHigh;
            string varName="";
            XmlNode tailSizeNode, modifyTimeNode;
            bool toggle = false;
            try
            {
                htmlfile.WriteLine("<tr>");
                htmlfile.WriteLine("<td>");
                // The first cell holds the CreateDate from the XML header, not the TimeStamp
                // column of the database row. If that node is missing, InnerText throws and the
                // rest of this row is not written.
                modifyTimeNode = xmlDoc.SelectSingleNode("DralaLiaModel/Header/CreateDate");
                htmlfile.WriteLine(modifyTimeNode.InnerText);
                htmlfile.WriteLine("</td>");

                // This may be null when the version has no TailSize node. That case is handled
                // when the cell is written below.
                tailSizeNode = xmlDoc.SelectSingleNode("DralaLiaModel/Learning/TailSize");

                foreach (XmlNode node in xmlDoc.SelectNodes("DralaLiaModel/Variables/Variable"))
                {
                    if (node.Name.Equals("Variable"))
                    {
                        // Children are read in document order and varName keeps the last Name
                        // seen. A value element must therefore follow its variable's Name element
                        // to be stored under the right variable.
                        foreach (XmlNode childnode in node.ChildNodes)
                        {
                            if (childnode.Name.Equals("Name"))
                            {
                                varName = childnode.InnerText.Trim();
                            }

                            if (childnode.Name.Equals("StatisticsLow"))
                            {
                                // double.Parse uses the current culture and throws on text it
                                // cannot parse, which ends this row. The tail values below use
                                // TryParse instead, so an unparsable tail is skipped and the
                                // earlier value is kept.
                                varLow = double.Parse(childnode.InnerText.Trim());
                                // Every slot with an equal name is updated. A linear search over
                                // all slots is done for each value element.
                                for (int ind = 0; ind < varNames.Length; ind++)
                                {
                                    if (varName.Equals(varNames[ind]))
                                    {
                                        low[ind] = varLow;
                                    }
                                }
                            }

                            if (childnode.Name.Equals("TailLow"))
                            {
                                if (double.TryParse(childnode.InnerText.Trim(), out varTailLow))
                                {
                                    for (int ind = 0; ind < varNames.Length; ind++)
                                    {
                                        if (varName.Equals(varNames[ind]))
                                        {
                                            tailLow[ind] = varTailLow;
                                        }
                                    }
                                }
                            }

                            if (childnode.Name.Equals("StatisticsHigh"))
                            {
                                varHigh = double.Parse(childnode.InnerText.Trim());
                                for (int ind = 0; ind < varNames.Length; ind++)
                                {
                                    if (varName.Equals(varNames[ind]))
                                    {
                                        high[ind] = varHigh;
                                    }
                                }
                            }

                            if (childnode.Name.Equals("TailHigh"))
                            {
                                if (double.TryParse(childnode.InnerText.Trim(), out varTailHigh))
                                {
                                    for (int ind = 0; ind < varNames.Length; ind++)
                                    {
                                        if (varName.Equals(varNames[ind]))
                                        {
                                            tailHigh[ind] = varTailHigh;
                                        }

                                    }
                                }
                            }

                        }
                    }
                }

                htmlfile.WriteLine("<td>");
                // Writes "???" in place of a tail size when the node is absent.
                if (tailSizeNode != null)
                {
                    htmlfile.WriteLine(tailSizeNode.InnerText);
                }
                else
                {
                    htmlfile.WriteLine("???");
                }
                htmlfile.WriteLine("</td>");

                toggle = false;
                // The cell order tailLow, low, tailHigh, high matches the header's Tail size[L],
                // name[L], Tail size[H], name[H] order.
                for (int ind = 0; ind < varNames.Length; ind++)
                {
                    if (toggle)
                    {
                        htmlfile.WriteLine("<td bgcolor='#dddddd'>");
                        htmlfile.WriteLine(tailLow[ind]);
                        htmlfile.WriteLine("</td>");
                        htmlfile.WriteLine("<td bgcolor='#dddddd'>");
                        htmlfile.WriteLine(low[ind]);
                        htmlfile.WriteLine("</td>");
                        htmlfile.WriteLine("<td bgcolor='#dddddd'>");
                        htmlfile.WriteLine(tailHigh[ind]);
                        htmlfile.WriteLine("</td>");
                        htmlfile.WriteLine("<td bgcolor='#dddddd'>");
                        htmlfile.WriteLine(high[ind]);
                        htmlfile.WriteLine("</td>");
                        toggle = false;
                    }
                    else
                    {
                        htmlfile.WriteLine("<td>");
                        htmlfile.WriteLine(tailLow[ind]);
                        htmlfile.WriteLine("</td>");
                        htmlfile.WriteLine("<td>");
                        htmlfile.WriteLine(low[ind]);
                        htmlfile.WriteLine("</td>");
                        htmlfile.WriteLine("<td>");
                        htmlfile.WriteLine(tailHigh[ind]);
                        htmlfile.WriteLine("</td>");
                        htmlfile.WriteLine("<td>");
                        htmlfile.WriteLine(high[ind]);
                        htmlfile.WriteLine("</td>");
                        toggle = true;

                    }
                }
                htmlfile.WriteLine("</tr>");
            }
            catch (Exception refEx)
            {
                owner.myLogManager.AddLine2LogFile(refEx.Message, this.GetType().Name, MethodBase.GetCurrentMethod().Name, (int)LogType.LOG_DBUG, Thread.CurrentThread.Name);
            }
        }

    }
}
