/*
 * Produces an HTML report of how one model's statistical limits changed across its saved versions,
 * then shows it in a viewer form. RunReport drives the steps in order: it opens the output file,
 * printHeader writes the title block, getdataReader takes a pooled connection and opens a reader
 * over ModelVersions in the date window, and createReport walks the rows, loading each ModelXML
 * into an XmlDocument. The first row triggers buildHeader, which fixes the variable list and
 * allocates the per-variable arrays; every row, the first included, then goes through buildRow.
 * htmlfile, dr, connidx and those arrays are shared fields, and the arrays carry values from one
 * row into the next.
 */
using System;
using static DetectorThinClient.Definitions;
using System.Data.SqlClient;
using System.Xml;
using System.Threading;
using System.IO;
using System.Globalization;
using DetectorThinClient.Reports;

namespace DetectorThinClient
{
    /// <summary>
    /// Writes an HTML table with one row per saved model version inside the date range, showing
    /// each variable's statistical low/high limits and tail sizes, and then opens it in a viewer form.
    /// </summary>
    public class StatisticalLimitsByTime
    {
        #region >>> private members <<<

        private Program owner;
        private string htmlfileName;
        private string ModelName;
        private int ModelIndex;
        private SqlDataReader dr;
        private StreamWriter htmlfile;
        private string _shtml = "";
        /// <summary>
        /// Named variables of the model in repository order, packed to the front; slots after the
        /// last name stay null, and every loop over it stops at the first null.
        /// </summary>
        private string[] varNames = new string[1];
        /// <summary>
        /// Indexed like varNames and allocated once per report by buildHeader; buildRow overwrites
        /// an entry only when a version's XML supplies it, so a missing value shows the previous
        /// row's value, or 0 in the first row.
        /// </summary>
        private double[] low = new double[1];
        private double[] high = new double[1];
        private double[] tailLow = new double[1];
        private double[] tailHigh = new double[1];
        /// <summary>
        /// Index of the pooled connection from GetFreeDBConn; -1 means none is held.
        /// </summary>
        private int connidx = -1;
        #endregion

        #region >>> Constructor <<<
        /// <summary>
        /// ModelN names the catalog used for the connection and the heading, while ModelIdx indexes
        /// owner.myDataRepository.Models for the variable list, so both must refer to the same
        /// model.
        /// </summary>
        public StatisticalLimitsByTime(Program obj, string filename, string ModelN, int ModelIdx)
        {
            owner = obj;
            ModelName = ModelN;
            ModelIndex = ModelIdx;
            htmlfileName = filename;
        }
        #endregion

        #region >>> functions <<<

        /// <summary>
        /// Returns false with only the heading written when no connection or reader could be
        /// obtained. On success the file is closed before its name goes to the viewer, so the form
        /// reads a complete file; the form is shown modeless and the method returns without waiting
        /// for it.
        /// </summary>
        public bool RunReport(DateTime fromDate, DateTime toDate)
        {
            try
            {
                // StreamWriter(path) creates the file or overwrites an existing one.
                htmlfile = new StreamWriter(htmlfileName);
                printHeader(fromDate, toDate);
                if (!getdataReader(fromDate,toDate))
                {
                    htmlfile.Close();
                    return false;
                }
                createReport();
                htmlfile.WriteLine("</table>");
                htmlfile.WriteLine("</html>");
                htmlfile.Close();
                frmXMLDisplay fxml;
                fxml = new frmXMLDisplay(htmlfileName, true, owner);
                fxml.Show();
                fxml.Text = htmlfileName;
                fxml.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
                fxml.BringToFront();
                return true;
            }
            catch (Exception ex)
            {
                owner.myLogManager.AddLine2LogFile(ex.Message, GetType().Name, System.Reflection.MethodBase.GetCurrentMethod().Name, 4, Thread.CurrentThread.Name);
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
                htmlfile.WriteLine("<h4>Site:" + ModelName.ToString() + "     [ Server:" + owner.myDBManager.ServerName + "]</h4>");
                htmlfile.WriteLine("<h4>Report date:" + DateTime.Now.ToString("yyyy/MM/dd HH:mm:ss") +"</h4>");
                // A fromDate before 1951 is shown as "All history": 1900/01/01 prints no range
                // line, although the query still applies both bounds.
                if (fromDate.Year> 1950)
                {
                    htmlfile.WriteLine("<h4>From date:" + fromDate.ToString("yyyy/MM/dd HH:mm:ss") + "     to date:" + toDate.ToString("yyyy/MM/dd HH:mm:ss") +"</h4>");
                }
                else
                {
                    htmlfile.WriteLine("<h4>All history</h4>");
                }
            }
            catch (Exception ex)
            {
                owner.myLogManager.AddLine2LogFile(ex.Message, GetType().Name, System.Reflection.MethodBase.GetCurrentMethod().Name, 4, Thread.CurrentThread.Name);
            }
        }

        private bool getdataReader(DateTime fromDate, DateTime toDate)
        {
            string tcmd;
            try
            {
                tcmd = "Select * from ModelVersions with(nolock)";
                // Both bounds are exclusive and compared as invariant-culture text at whole
                // seconds, so a version stamped exactly at fromDate is left out.
                tcmd = tcmd + " where TimeStamp >'" + fromDate.ToString("yyyy/MM/dd HH:mm:ss", CultureInfo.InvariantCulture) + "'";
                tcmd = tcmd + " and TimeStamp <'" + toDate.ToString("yyyy/MM/dd HH:mm:ss", CultureInfo.InvariantCulture) + "'";
                tcmd = tcmd + " Order by id ";

                // The pooled connection is released here on the failure path, and by
                // createReport once the rows have been read.
                connidx = owner.myDBManager.GetFreeDBConn("getMinMaxDates", ModelName);
                // No free pooled connection: nothing is held, so nothing is released.
                if (connidx == -1)
                {
                      return false;
                }
                if(!owner.myDBManager.GetDataReader(tcmd, connidx, ref dr))
                {
                    owner.myDBManager.FreeDBConn(connidx);
                    return false;
                }
                return true;
            }
            catch (Exception ex)
            {
                owner.myLogManager.AddLine2LogFile(ex.Message, GetType().Name, System.Reflection.MethodBase.GetCurrentMethod().Name, 4, Thread.CurrentThread.Name);
                return false;
            }
        }


        /// <summary>
        /// Reads the versions in id order. The header is written once, before the first row, from
        /// the repository's variables rather than from the XML; with no rows neither the table
        /// opening nor a header is written. The finally block closes the reader and returns connidx
        /// to the pool even when a row throws, which ends the loop early.
        /// </summary>
        private void createReport()
        {
            DateTime Tstamp = new DateTime(1900, 1, 1, 0, 0, 0);
            string resultXML;
            XmlDocument doc = new XmlDocument();
            int i = 0;
            try
            {
                while (dr.Read())
                {
                    resultXML = (string)dr["ModelXML"];
                    Tstamp = (DateTime)dr["TimeStamp"];
                    // Setting InnerXml replaces the whole document, so one XmlDocument serves
                    // every version.
                    doc.InnerXml = resultXML;
                    if (i == 0)
                    {
                        buildHeader(doc);
                    }
                    buildRow(doc);
                    i++;
                }
            }
            catch (Exception ex)
            {
                owner.myLogManager.AddLine2LogFile(ex.Message, GetType().Name, System.Reflection.MethodBase.GetCurrentMethod().Name, 4, Thread.CurrentThread.Name);
            }
            finally
            {
                if (dr != null)
                {
                    dr.Close();
                }
                owner.myDBManager.FreeDBConn(connidx);
            }
        }

        /// <summary>
        /// Writes the table start and a header row: TimeStamp, Tail size, then four columns per
        /// named variable. Shading alternates starting unshaded, so with A, B and C only B's
        /// headers are gray. Variables with a null or empty Name get no columns and no varNames
        /// slot: names ["A","","B"] give varNames ["A","B",null].
        /// </summary>
        private void buildHeader(XmlDocument xmlDoc)
        {
            string name = "";
            int i = 0;
            bool colorgray = false;
            try
            {
                // Sized to all repository variables, so unnamed ones leave trailing null and zero
                // slots.
                varNames = new string[owner.myDataRepository.Models[ModelIndex].Variables.Length];
                low = new double[varNames.Length];
                high = new double[varNames.Length];
                tailLow = new double[varNames.Length];
                tailHigh = new double[varNames.Length];
                htmlfile.WriteLine("<table border='1'  BORDERCOLOR=GRAY>");
                htmlfile.WriteLine("<hr width = '100%' >");
                htmlfile.WriteLine("<tr>");
                htmlfile.WriteLine("<th>TimeStamp</th>");
                htmlfile.WriteLine("<th>Tail size</th>");
                for (int v= 0; v< owner.myDataRepository.Models[ModelIndex].Variables.Length; v++)
                {
                    if (owner.myDataRepository.Models[ModelIndex].Variables[v].Name != null && !owner.myDataRepository.Models[ModelIndex].Variables[v].Name.Equals(""))
                    {
                        name = owner.myDataRepository.Models[ModelIndex].Variables[v].Name;
                        if (colorgray)
                        {
                            htmlfile.WriteLine("<th bgcolor='#dddddd'>Tail size[L]</th>");
                            htmlfile.WriteLine("<th bgcolor='#dddddd'>" + name + "[L]</th>");
                            htmlfile.WriteLine("<th bgcolor='#dddddd'>Tail size[H]</th>");
                            htmlfile.WriteLine("<th bgcolor='#dddddd'>" + name + "[H]</th>");
                            colorgray = false;
                        }
                        else
                        {
                            htmlfile.WriteLine("<th>Tail size[L]</th>");
                            htmlfile.WriteLine("<th>" + name + "[L]</th>");
                            htmlfile.WriteLine("<th>Tail size[H]</th>");
                            htmlfile.WriteLine("<th>" + name + "[H]</th>");
                            colorgray = true;
                        }
                        varNames[i] = name;
                        i++;
                    }
                }
                htmlfile.WriteLine("</tr>");
            }
            catch (Exception ex)
            {
                owner.myLogManager.AddLine2LogFile(ex.Message, GetType().Name, System.Reflection.MethodBase.GetCurrentMethod().Name, 4, Thread.CurrentThread.Name);
            }
        }

        /// <summary>
        /// Writes one table row for a version: the Header/CreateDate text, the Learning/TailSize
        /// text, then tailLow, low, tailHigh and high for each entry of varNames. Values are
        /// matched to columns by variable name, not position, so the XML may list variables in any
        /// order or include ones the header lacks, which are ignored.
        /// </summary>
        private void buildRow(XmlDocument xmlDoc)
        {
            double w, x, y, z;
            string name = "";
            XmlNode nodeVars;
            XmlNode nodeTail;
            int k = 0;
            bool colorgray = false;

            try
            {
                htmlfile.WriteLine("<tr>");
                htmlfile.WriteLine("<td>");
                nodeVars = xmlDoc.SelectSingleNode("DralaLiaModel/Header/CreateDate");
                htmlfile.WriteLine(nodeVars.InnerText);
                htmlfile.WriteLine("</td>");

                nodeTail = xmlDoc.SelectSingleNode("DralaLiaModel/Learning/TailSize");
                foreach (XmlNode node in xmlDoc.SelectNodes("DralaLiaModel/Variables/Variable"))
                {
                    if (node.Name.Equals("Variable"))
                    {
                        foreach (XmlNode nod in node.ChildNodes)
                        {
                            // name keeps the last Name element read, even across Variable nodes,
                            // so each limit element must come after its own variable's Name child
                            // or it is credited to the variable read before it.
                            if (nod.Name.Equals("Name"))
                            {
                                name = nod.InnerText.Trim();
                            }
                            if (nod.Name.Equals("StatisticsLow"))
                            {
                                // double.Parse throws on an empty or non-numeric StatisticsLow,
                                // which aborts the rest of the row. The tail sizes use TryParse
                                // and keep their old value instead.
                                y = double.Parse(nod.InnerText.Trim());
                                for ( int ii= 0; ii< varNames.Length; ii++)
                                {
                                    if (varNames[ii] == null)
                                    {
                                        break;
                                    }
                                    // Comparison is ordinal and case-sensitive against the trimmed
                                    // XML text.
                                    if (varNames[ii].Equals(name))
                                    {
                                        low[ii] = y;
                                    }
                                }
                            }

                            if (nod.Name.Equals("TailLow"))
                                if (double.TryParse(nod.InnerText.Trim(), out z))
                                {
                                    for (int ii = 0; ii < varNames.Length; ii++)
                                    {
                                        if (varNames[ii] == null)
                                        {
                                            break;
                                        }
                                        if (varNames[ii].Equals(name))
                                        {
                                            tailLow[ii] = z;
                                        }
                                    }
                                }
                            if (nod.Name.Equals("StatisticsHigh"))
                            {
                                x = double.Parse(nod.InnerText.Trim());
                                for (int ii = 0; ii < varNames.Length; ii++)
                                {
                                    if (varNames[ii] == null)
                                    {
                                        break;
                                    }
                                    if (varNames[ii].Equals(name))
                                    {
                                        high[ii] = x;
                                    }
                                }
                            }

                            if (nod.Name.Equals("TailHigh"))
                                if (double.TryParse(nod.InnerText.Trim(), out w))
                                {
                                    for (int ii = 0; ii < varNames.Length; ii++)
                                    {
                                        if (varNames[ii] == null)
                                        {
                                            break;
                                        }
                                        if (varNames[ii].Equals(name))
                                        {
                                            tailHigh[ii] = w;
                                        }
                                    }
                                }
                        }
                    }
                    k++;
                }

                htmlfile.WriteLine("<td>");
                // A version without Learning/TailSize gets "???" in that cell.
                if (nodeTail != null)
                {
                    htmlfile.WriteLine(nodeTail.InnerText);
                }
                else
                {
                    htmlfile.WriteLine("???");
                }
                htmlfile.WriteLine("</td>");
                // Starts from the same shade as buildHeader so each variable's cells match its
                // header colour.
                colorgray = false;
                for (int i= 0;i< varNames.Length;i++)
                {
                    if (varNames[i] == null)
                    {
                        break;
                    }
                    if (colorgray)
                    {
                        htmlfile.WriteLine("<td bgcolor='#dddddd'>");
                        // WriteLine(double) formats the number with the current culture.
                        htmlfile.WriteLine(tailLow[i]);
                        htmlfile.WriteLine("</td>");
                        htmlfile.WriteLine("<td bgcolor='#dddddd'>");
                        htmlfile.WriteLine(low[i]);
                        htmlfile.WriteLine("</td>");
                        htmlfile.WriteLine("<td bgcolor='#dddddd'>");
                        htmlfile.WriteLine(tailHigh[i]);
                        htmlfile.WriteLine("</td>");
                        htmlfile.WriteLine("<td bgcolor='#dddddd'>");
                        htmlfile.WriteLine(high[i]);
                        htmlfile.WriteLine("</td>");
                        colorgray = false;
                    }
                    else
                    {
                        htmlfile.WriteLine("<td>");
                        htmlfile.WriteLine(tailLow[i]);
                        htmlfile.WriteLine("</td>");
                        htmlfile.WriteLine("<td>");
                        htmlfile.WriteLine(low[i]);
                        htmlfile.WriteLine("</td>");
                        htmlfile.WriteLine("<td>");
                        htmlfile.WriteLine(tailHigh[i]);
                        htmlfile.WriteLine("</td>");
                        htmlfile.WriteLine("<td>");
                        htmlfile.WriteLine(high[i]);
                        htmlfile.WriteLine("</td>");
                        colorgray = true;
                    }
                }
                htmlfile.WriteLine("</tr>");
            }
            catch (Exception ex)
            {
                owner.myLogManager.AddLine2LogFile(ex.Message, GetType().Name, System.Reflection.MethodBase.GetCurrentMethod().Name, 4, Thread.CurrentThread.Name);
            }
        }

      #endregion
    }

}
