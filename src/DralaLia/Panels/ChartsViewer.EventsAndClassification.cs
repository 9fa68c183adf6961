/*
 * Reads model events and manual quality samples for the chart's time window, shows them beside the
 * chart, and lets the user classify one event and tag the matching data rows. displayEventsBar
 * queries ModelEvents, places a marker for each event by its fractional position in the window,
 * and fills lstEvents. Each list item is checked again when its minute key is in EventToMarkDate,
 * which updateMarksList rebuilds from the checked items. getManualSamples reads ChartStartDate and
 * ChartEndDate, which displayEventsBar assigns only while it reads event rows.
 * TagHistoricalRecords takes the first checked list item, loads that event, shows the
 * classification dialog, and then updates ModelEvents and ModelData over one connection.
 */
using System;
using System.Data.SqlClient;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using System.Xml;
using System.Xml.Linq;
using System.Globalization;
using ChartDirector;
using DetectorThinClient;
using static DetectorThinClient.Definitions;

namespace DralaLia.Panels
{
    public partial class ChartsViewer : System.Windows.Forms.UserControl
    {
        #region Events - timeline, marking, tagging
        /// <summary>
        /// Rebuilds the event markers and the event list. In history mode the window runs between
        /// the two date pickers; otherwise it runs from now minus LastXDays days and LastXHoures
        /// hours up to now. A row is kept only if its EventDetails is longer than 5 bytes, its
        /// UserClassification is not 2, and its EventStatus is 2, 4, 6 or 7. Rows come back in
        /// trigger order, so list items appear in time order.
        /// </summary>
        private void displayEventsBar()
        {
            SqlDataReader sqlrdr = null;
            string sqlr = "";
            int con = -1;
            DateTime eventdate;
            double xzone;
            int EventServerity;
            int eventid =0;
            int event_current_state = 0;
            string eventXML = "";
            XmlDocument UserDetailsxml = new XmlDocument();
            string alarmname = "";
            string alarmtype = "";
            string comment = "";
            bool isManual = false;
            try
            {
                // Old markers are removed before new ones are added. The panel takes the chart's
                // left edge and width on every call, so it stays lined up with the chart after a
                // resize.
                pnlEventsTimeLine.Controls.Clear();
                pnlEventsTimeLine.Left = theChart.Left;
                pnlEventsTimeLine.Width = theChart.Width;

                // getting events from DB
                if (rbHistoryChart.Checked)
                {
                    // Both bounds are formatted with the invariant culture as yyyy/MM/dd HH:mm:ss,
                    // so the SQL text does not depend on the machine's date settings.
                    sqlr = "Select * from ModelEvents with(nolock) where TriggerTimeStamp >='" + dtStartTime.Value.ToString("yyyy/MM/dd HH:mm:ss", CultureInfo.InvariantCulture) + "'";
                    sqlr += " and  TriggerTimeStamp <= '" + dtEnddate.Value.ToString("yyyy/MM/dd HH:mm:ss", CultureInfo.InvariantCulture) + "'";
                }
                else
                {
                    sqlr = "Select * from ModelEvents with(nolock) where TriggerTimeStamp >='" + DateTime.Now.AddDays(-(double)LastXDays.Value).AddHours(-(double)LastXHoures.Value).ToString("yyyy/MM/dd HH:mm:ss", CultureInfo.InvariantCulture) + "'";
                    sqlr += " and  TriggerTimeStamp <= '" + DateTime.Now.ToString("yyyy/MM/dd HH:mm:ss", CultureInfo.InvariantCulture) + "'";
                }

                sqlr += " and EventDetails is not null ";
                sqlr += " and (UserClassification <> 2 or UserClassification is null) ";
                sqlr += " and DATALENGTH(EventDetails) > 5 ";
                sqlr += " and (EventStatus = 2 or EventStatus = 4 or EventStatus = 6 or EventStatus = 7) order by TriggerTimeStamp";

                // GetFreeDBConn returns -1 when no connection is free; the user is told and
                // nothing is queried or cleared.
                con = owner.myDBManager.GetFreeDBConn("displayRawDataCharts" + modelname, modelname);
                if (con == -1)
                {
                    MessageBox.Show("Unable to get free database connection");
                    return;
                }

                owner.myDBManager.GetDataReader(sqlr, con, ref sqlrdr);

                // The list is emptied only after a connection is obtained, so a failed connection
                // leaves the previous list on screen.
                lstEvents.Items.Clear();

                if (sqlrdr.HasRows)
                {
                    while (sqlrdr.Read())
                    {
                        eventdate = (DateTime)sqlrdr["TriggerTimeStamp"];
                        EventServerity = (int)sqlrdr["EventSeverity"];
                        eventid = (int)sqlrdr["Id"];
                        event_current_state = (int)sqlrdr["EventStatus"];

                        if (rbHistoryChart.Checked)
                        {
                            // The chart window comes from the same controls as the query. The
                            // results go into shared fields that getManualSamples reads later.
                            ChartStartDate = Convert.ToDateTime(dtStartTime.Value);
                            ChartEndDate = Convert.ToDateTime(dtEnddate.Value);
                        }
                        else
                        {
                            ChartStartDate = DateTime.Now.AddDays(-(double)LastXDays.Value).AddHours(-(double)LastXHoures.Value);
                            ChartEndDate = DateTime.Now;
                        }
                    
                        // This is the event's position in the window, from 0 at the start to 1 at
                        // the end. For example, with a window from 00:00 to 24:00, an event at
                        // 06:00 gives 6/24 = 0.25.
                        xzone = (double)(eventdate.Ticks - ChartStartDate.Ticks) / (double)(ChartEndDate.Ticks - ChartStartDate.Ticks);

                        comment = "";
                        if (sqlrdr["EventDetails"] != DBNull.Value)
                        {
                            eventXML = (string)sqlrdr["EventDetails"];
                            if (!eventXML.Equals(""))
                            {
                                UserDetailsxml.LoadXml(eventXML);
                                isManual = false;
                                // Each Alarm element under EventDetails adds a line in the form
                                // "Key - AlarmTypeKey". Two alarms A/High and B/Low give "A -
                                // High\nB - Low\n". If the Key or AlarmTypeKey child is missing,
                                // the call throws, and the catch below ends the whole pass, so
                                // later events are not drawn.
                                foreach (XmlNode node in UserDetailsxml.SelectNodes("EventDetails/Alarm"))
                                {
                                    alarmname = node.SelectSingleNode("Key").InnerText;
                                    alarmtype = node.SelectSingleNode("AlarmTypeKey").InnerText;
                                    // comment is reset for each event, so it lists that event's
                                    // alarms, one a line.
                                    comment = comment + alarmname + " - " + alarmtype + "\n";
                                    // An alarm whose Key is "*" flags the event as manual for the
                                    // marker.
                                    if (alarmname.Equals("*")) isManual = true;
                                }
                            }
                        }
                        initEventsTimeLine(xzone, eventdate, EventServerity, comment, eventid, event_current_state, isManual);

                        // The item text is the trigger time to the minute, then "   ,   ", then
                        // the id. updateMarksList and TagHistoricalRecords split this text on the
                        // comma. For example, id 42 leaves "   42" after the split, and trimming
                        // gives "42".
                        if (EventToMarkDate.ContainsKey(eventdate.ToString("yyyy/MM/dd HH:mm")))
                            lstEvents.Items.Add(eventdate.ToString("yyyy/MM/dd HH:mm") + "   ,   " + eventid.ToString(), true);
                        else
                            lstEvents.Items.Add(eventdate.ToString("yyyy/MM/dd HH:mm") + "   ,   " + eventid.ToString(), false);
                    }
                }
                // On success the reader is closed and the connection freed. The catch frees only
                // the connection.
                sqlrdr.Close();
                owner.myDBManager.FreeDBConn(con);
            }
            catch (Exception ex)
            {
                owner.myDBManager.FreeDBConn(con);
                owner.myLogManager.AddLine2LogFile(ex.Message, this.GetType().Name, MethodBase.GetCurrentMethod().Name, 4, Thread.CurrentThread.Name);
            }
        }

        /// <summary>
        /// Fills dgSamples with ManualQualitySamples rows between ChartStartDate and ChartEndDate,
        /// in five columns. These are the date as yyyy/MM/dd, the sample count zero-padded to three
        /// digits (7 becomes "007"), and FreeCL, TotalCL and Turbidity to two decimals (0.5 becomes
        /// "0.50").
        /// </summary>
        void getManualSamples()
        {
            SqlDataReader sqlrdr = null;
            string sqlr = "";
            int con = -1;
            DateTime tDate = new DateTime();
            int sampleCount = 0;
            double tFreeCLValue = 0, tTotalCLValue = 0, tTurbidityValue = 0;
            string[] fields = new string[5];

            try
            {
                sqlr = "Select * from ManualQualitySamples with(nolock) where TimeStamp >='" + ChartStartDate.ToString("yyyy/MM/dd HH:mm:ss", CultureInfo.InvariantCulture) + "'";
                sqlr += " and  TimeStamp <= '" + ChartEndDate.ToString("yyyy/MM/dd HH:mm:ss", CultureInfo.InvariantCulture) + "'";

                con = owner.myDBManager.GetFreeDBConn("displayManualSamples", modelname);
                if (con == -1)
                {
                    MessageBox.Show("Unable to get free database connection");
                    return;
                }

                owner.myDBManager.GetDataReader(sqlr, con, ref sqlrdr);

                // The grid is cleared first, so an empty period shows no samples.
                dgSamples.Rows.Clear();
                if (sqlrdr.HasRows)
                {
                    while (sqlrdr.Read())
                    {
                        // Each row gets a fresh array, so a NULL column leaves that cell empty
                        // instead of repeating the previous row's value.
                        fields = new string[5];
                        if (sqlrdr["TimeStamp"] != DBNull.Value)
                        {
                            tDate = (DateTime)sqlrdr["TimeStamp"];
                            // Only the date part is shown. updateSamplesList later uses this text
                            // as a dictionary key.
                            fields[0] = tDate.ToString("yyyy/MM/dd");
                        }
                        if (sqlrdr["SampleCount"] != DBNull.Value)
                        {
                            sampleCount = (int)sqlrdr["SampleCount"];
                            fields[1] = sampleCount.ToString("000");
                        }
                        if (sqlrdr["FreeCL"] != DBNull.Value)
                        {

                            tFreeCLValue = (double)sqlrdr["FreeCL"];
                            fields[2] = tFreeCLValue.ToString("0.00");
                        }
                        if (sqlrdr["TotalCL"] != DBNull.Value)
                        {

                            tTotalCLValue = (double)sqlrdr["TotalCL"];
                            fields[3] = tTotalCLValue.ToString("0.00");
                        }
                        if (sqlrdr["Turbidity"] != DBNull.Value)
                        {
                            tTurbidityValue = (double)sqlrdr["Turbidity"];
                            fields[4] = tTurbidityValue.ToString("0.00");
                        }
                        dgSamples.Rows.Add(fields);
                    }
                }
                sqlrdr.Close();
                owner.myDBManager.FreeDBConn(con);
            }
            catch (Exception ex)
            {
                owner.myDBManager.FreeDBConn(con);
                owner.myLogManager.AddLine2LogFile(ex.Message, this.GetType().Name, MethodBase.GetCurrentMethod().Name, 4, Thread.CurrentThread.Name);
            }
        }
        #endregion
        /// <summary>
        /// Refreshes the color box when visibility changes. Any exception is swallowed, so this UI
        /// event never raises.
        /// </summary>
        private void ChartsViewer_VisibleChanged(object sender, EventArgs e)
        {
            try
            {
                updateColorBox();
            }
            catch { }
        }

        /// <summary>
        /// Refreshes the color box when the control gets focus. As in the visibility handler,
        /// exceptions are swallowed.
        /// </summary>
        private void ChartsViewer_Enter(object sender, EventArgs e)
        {
            try
            {
                updateColorBox();
            }
            catch { }
        }

        #region XML validation


        /// <summary>
        /// Returns true when XDocument.Parse accepts the text. Otherwise it logs the parser message
        /// and returns false, so an empty string gives false. TagHistoricalRecords calls this
        /// before getPatterns.
        /// </summary>
        public bool IsValidXml(string xml)
        {
            try
            {
                XDocument.Parse(xml);
                return true;
            }
            catch (Exception ex)
            {
                owner.myLogManager.AddLine2LogFile(ex.Message, this.GetType().Name, MethodBase.GetCurrentMethod().Name, 4, Thread.CurrentThread.Name);
                return false;
            }
        }

        /// <summary>
        /// Returns the inner text of the first direct child of the root named UserFreeText. It
        /// returns "" when there is no such child, or when the text does not load as XML; in that
        /// case the error is logged, including for an empty string.
        /// </summary>
        public string getUserFreeText(string xml)
        {
            string freeText = "";
            XmlDocument userxml = new XmlDocument();

            try
            {
                userxml.LoadXml(xml);
                // Only the root's direct children are checked. For example,
                // <UserDetails><UserFreeText>leak</UserFreeText></UserDetails> gives "leak", but a
                // UserFreeText nested one level deeper is not found.
                foreach (XmlNode node in userxml.DocumentElement)
                {
                    if (node.Name.Equals("UserFreeText"))
                    {
                        freeText = node.InnerText;
                        break;
                    }
                }
                return freeText;
            }
            catch (Exception ex)
            {
                owner.myLogManager.AddLine2LogFile(ex.Message, this.GetType().Name, MethodBase.GetCurrentMethod().Name, 4, Thread.CurrentThread.Name);
            }
            return freeText;
        }

        /// <summary>
        /// Joins the trimmed text of each Pattern child under UserDetails/Patterns, adding
        /// Environment.NewLine after each one. For example, " a " and "b" give "a" + NewLine + "b"
        /// + NewLine. If there is no Patterns node, SelectSingleNode returns null and reading
        /// ChildNodes throws; the error is logged and "" is returned.
        /// </summary>
        private string getPatterns(string xml)
        {
            string patt = "";
            XmlDocument userxml = new XmlDocument();

            try
            {
                userxml.LoadXml(xml);
                foreach (XmlNode node in userxml.SelectSingleNode("UserDetails/Patterns").ChildNodes)
                {
                    if (node.Name.Equals("Pattern"))
                    {
                        patt = patt + node.InnerText.Trim() + Environment.NewLine;
                    }
                }
                return patt;
            }
            catch (Exception ex)
            {
                owner.myLogManager.AddLine2LogFile(ex.Message, this.GetType().Name, MethodBase.GetCurrentMethod().Name, 4, Thread.CurrentThread.Name);
            }

            return patt;
        }
        #endregion

        private void btnTagHistoricalRecords_Click(object sender, EventArgs e)
        {
            TagHistoricalRecords();
        }

        /// <summary>
        /// Appends a block to C:\DetectorChanges\&lt;modelname&gt;.txt, framed by separator lines.
        /// The block holds the event id, the current time, the dialog's first classification,
        /// description, timestamps, second classification and event group index. With append set to
        /// true, StreamWriter creates the file if it is absent.
        /// </summary>
        private void recordEventsClassification(frmClassifiyEvent f, int eventid)
        {
            StreamWriter fileS = null;

            try
            {

                if (!Directory.Exists("DetectorChanges"))
                {
                    // CreateDirectory does nothing when the folder already exists.
                    Directory.CreateDirectory(@"C:\DetectorChanges\");
                }


                fileS = new StreamWriter(@"C:\DetectorChanges\" + modelname + ".txt", true);

                fileS.WriteLine("=========================================================");
                fileS.WriteLine("Event id...................:" + eventid.ToString());
                fileS.WriteLine("Date of change.............:" + DateTime.Now.ToString("yyyy/MM/dd HH:mm:ss"));
                fileS.WriteLine("User first classification..:" + f.LastClassification);
                fileS.WriteLine("User description...........:" + f.txtUserDescription.Text);
                fileS.WriteLine("Pending time stamp.........:" + f.lblPendingTimeStamp.Text);
                fileS.WriteLine("Trigger time stamp.........:" + f.lblTriggerTimeStamp.Text);
                fileS.WriteLine("Closing time stamp.........:" + f.lblClosingTimeStamp.Text);
                fileS.WriteLine("User second classification.:" + f.txtUserClassification.Text);
                fileS.WriteLine("User description...........:" + f.txtUserDescription.Text);
                fileS.WriteLine("Event Group................:" + f.cmbEventGroupClassification.SelectedIndex.ToString());
                fileS.WriteLine("=========================================================");
                fileS.Close();
                return;
            }
            catch (Exception ex)
            {
                owner.myLogManager.AddLine2LogFile(ex.Message, this.GetType().Name, MethodBase.GetCurrentMethod().Name, 4, Thread.CurrentThread.Name);
                return;
            }
            finally
            {
                // The finally also closes the writer when a write throws. A second Close after the
                // one in the try has no effect.
                if (fileS != null) fileS.Close();
            }
        }

        /// <summary>
        /// Classifies the first checked event. It reads the event row, prefills frmClassifiyEvent,
        /// and, if the dialog confirms, updates the ModelEvents row. It then sets UserTag on the
        /// ModelData rows in the event's time span. Timestamps are read with ToString, so they
        /// carry the current culture's text form.
        /// </summary>
        private void TagHistoricalRecords()
        {
            int Id = -1, con = -1, con2 = -1;
            string s = "", cimestamp = "", triggertimestamp = "",
                closetimestamp = "", classificationT = "", userdetails = "", sqlr = "",
                userClassificationCommand = "", UserTagsCommand = "";
            SqlDataReader _DataReader = null;
            string xmlRecord = "";
            int recordcount = 0;
            int recordcount2 = 0;
            int userclassvalue = 0;
            string user_comment = "";

            try
            {
                // Only the first checked item is used, even when several are checked.
                if (lstEvents.CheckedItems.Count == 0)
                {
                    MessageBox.Show("Please select event for classification");
                    return;
                }


                s = lstEvents.CheckedItems[0].ToString();
                // This gets the id from the list text built by displayEventsBar. For example, "…
                // ,   42" gives 42.
                Id = int.Parse(s.Split(',')[1].Trim());

                //getting event dates from database

                sqlr = "select * from ModelEvents where Id = " + Id;
                con = owner.myDBManager.GetFreeDBConn("getmodeleventdata", modelname);
                // If the read fails, every field stays "" and the group index stays 0, but the
                // dialog is still shown.
                if (owner.myDBManager.GetDataReader(sqlr, con, ref _DataReader))
                {
                    if (_DataReader.HasRows)
                    {
                        while (_DataReader.Read())
                        {
                            cimestamp = _DataReader["PendingTimeStamp"].ToString();
                            triggertimestamp = _DataReader["TriggerTimeStamp"].ToString();
                            closetimestamp = _DataReader["CloseTimeStamp"].ToString();
                            classificationT = _DataReader["CLassificationTimeStamp"].ToString();
                            string gd = _DataReader["EventGroupClassification"].ToString();
                            // Enum.Parse accepts an enum name or a numeric string. An empty column
                            // keeps index 0, and an unknown name throws, which ends the action in
                            // the catch.
                            if (!gd.Equals(""))
                                userclassvalue = (int)Enum.Parse(typeof(EventGroupClassification), gd);

                            xmlRecord = _DataReader["UserDetails"].ToString();

                        }
                    }
                }
                if (_DataReader != null) _DataReader.Close();
                owner.myDBManager.FreeDBConn(con);
                // The free text is read even when xmlRecord is empty; getUserFreeText then logs a
                // load error and returns "".
                user_comment = getUserFreeText(xmlRecord);

                frmClassifiyEvent f = new frmClassifiyEvent(ref owner, 1, modelindex);
                f.txtSystemDescription.Text = classificationT;
                f.txtUserDescription.Text = "";
                f.lblPendingTimeStamp.Text = cimestamp;
                f.lblTriggerTimeStamp.Text = triggertimestamp;
                f.lblClosingTimeStamp.Text = closetimestamp;
                f.lblClassificationTime.Text = classificationT;
                f.txtSystemDescription.Text = classificationT;
                // userdetails is not assigned in this method, so the second-classification box and
                // LastClassification both start empty.
                f.txtUserClassification.Text = userdetails;
                f.MultiSelectList.Items.Add(s);

                // The free text and patterns are prefilled only in single-class mode. Patterns are
                // read only when the XML parses.
                if (f.SingleClass)
                {
                    f.txtUserDescription.Text = user_comment;
                    if (IsValidXml(xmlRecord))
                        f.patternstext.Text = getPatterns(xmlRecord);
                }
                // The enum's integer value is used directly as the combo index. A value past the
                // item count throws, and the catch ends the action.
                f.cmbEventGroupClassification.SelectedIndex = userclassvalue;
                f.LastClassification = userdetails;
                // ShowDialog blocks until the dialog closes. ExistandUpdate then decides whether
                // anything is written.
                f.ShowDialog();

                if (f.ExistandUpdate)
                {

                    // composeXML runs before userdetails_xml_text is read into the command below.
                    if (f.SingleClass) f.composeXML();

                    // The SET list holds the classification, the group index, the classification
                    // time, the UserDetails XML in single-class mode, and the last-update time.
                    // Each part ends with a comma except the last.
                    userClassificationCommand = "Update ModelEvents set UserClassification = " + f.Classification.ToString() + ",";
                    userClassificationCommand += " EventGroupClassification = " + f.cmbEventGroupClassification.SelectedIndex.ToString() + ",";
                    userClassificationCommand += " CLassificationTimeStamp = '" + DateTime.Now.ToString("yyyy/MM/dd HH:mm:ss", CultureInfo.InvariantCulture) + "',";

                    if (f.SingleClass)
                        userClassificationCommand += " UserDetails = '" + (f.userdetails_xml_text ?? "").Replace("'", "''") + "',";

                    userClassificationCommand += " LastUpdateTimeStamp = '" + DateTime.Now.ToString("yyyy/MM/dd HH:mm:ss", CultureInfo.InvariantCulture) + "'";

                    userClassificationCommand += " where Id = " + Id;
                    // Without Overwrite, only a row with UserClassification 0 or NULL is updated.
                    // An already classified event then affects 0 rows, which stops the action
                    // below before ModelData is touched.
                    if (!f.Overwrite)
                        userClassificationCommand += " and (UserClassification = 0 or UserClassification is null)";

                    con2 = owner.myDBManager.GetFreeDBConn("UpdateEventsClassification", modelname);
                    if (con2 < 0)
                    {
                        MessageBox.Show("No free connections!");
                        return;
                    }
                    // A failed command or a count of zero affected rows both abort here, and the
                    // connection is freed first.
                    if (!owner.myDBManager.ExeCmd(userClassificationCommand, con2, ref recordcount) || recordcount == 0)
                    {
                        MessageBox.Show("Unable to update event classification. Please see log file for details");
                        owner.myDBManager.FreeDBConn(con2);
                        return;
                    }

                    // The change file is written only when this checkbox is ticked, and only after
                    // the event row was updated.
                    if (f.cbIgrnorExistingStatus.Checked)
                    {
                        /// recoding the chagnes in a file
                        recordEventsClassification(f, Id);
                    }

                    // This loop runs once.
                    for (int countx = 0; countx < 1; countx++)
                    {
                        // This tags the data rows from the trigger time to the close time with the
                        // classification value.
                        UserTagsCommand = "Update ModelData ";
                        UserTagsCommand += " set UserTag = " + f.Classification.ToString();
                        UserTagsCommand += " where TimeStamp >='" + triggertimestamp + "'";
                        // An empty close time leaves no upper bound, so every row from the trigger
                        // onward is tagged.
                        if (!closetimestamp.Equals(""))
                        {
                            // The timestamps are compared as the times they stand for.
                            if (Convert.ToDateTime(triggertimestamp) <= Convert.ToDateTime(closetimestamp))
                                UserTagsCommand += " and TimeStamp <='" + closetimestamp + "'";
                            else
                                UserTagsCommand += " and TimeStamp <='" + triggertimestamp + "'";
                        }

                        // The same connection as the event update is reused. recordcount2 is not
                        // checked, so tagging zero rows is not treated as an error.
                        if (!owner.myDBManager.ExeCmd(UserTagsCommand, con2, ref recordcount2))
                        {
                            MessageBox.Show("Unable to update data table user tag classification. Please see log file for details");
                            owner.myDBManager.FreeDBConn(con2);
                            return;
                        }
                    }
                    owner.myDBManager.FreeDBConn(con2);
                }
            }
            catch (Exception ex)
            {
                // Only con2 is freed here. con was freed earlier, right after the event row was
                // read.
                owner.myDBManager.FreeDBConn(con2);
                owner.myLogManager.AddLine2LogFile(ex.Message, this.GetType().Name, MethodBase.GetCurrentMethod().Name, 4, Thread.CurrentThread.Name);
                return;
            }
        }

        private void btnCreatePDF_Click(object sender, EventArgs e)
        {
            try
            {
                // Passes true to doShowChart and logs any exception.
                doShowChart(true);

            }
            catch (Exception ex)
            {
                owner.myLogManager.AddLine2LogFile(ex.Message, this.GetType().Name, MethodBase.GetCurrentMethod().Name, 4, Thread.CurrentThread.Name);
            }
        }

        private void lstEvents_SelectedIndexChanged(object sender, EventArgs e)
        {
            try
            {
                // Only reads the selected text. When nothing is selected, SelectedItem is null,
                // and the resulting exception is logged.
                string selectedevent = lstEvents.SelectedItem.ToString();
            }
            catch (Exception ex)
            {
                owner.myLogManager.AddLine2LogFile(ex.Message, this.GetType().Name, MethodBase.GetCurrentMethod().Name, 4, Thread.CurrentThread.Name);

            }
        }

        /// <summary>
        /// Rebuilds EventToMarkDate from the checked list items. The key is the minute-precision
        /// time and the value is the id text. displayEventsBar uses these keys to check items again
        /// after a reload.
        /// </summary>
        void updateMarksList()
        {
            string[] fields = new string[] { "" };
            try
            {
                EventToMarkDate.Clear();
                for (int k = 0; k < lstEvents.Items.Count; k++)
                {
                    if (lstEvents.GetItemChecked(k))
                    {
                        fields = lstEvents.Items[k].ToString().Split(',');
                        // If two checked events fall in the same minute, Add throws on the
                        // duplicate key. The catch logs it and the remaining items are not added.
                        EventToMarkDate.Add(fields[0].ToString().Trim(), fields[1].ToString().Trim());
                    }
                }
            }
            catch (Exception ex)
            {
                owner.myLogManager.AddLine2LogFile(ex.Message, this.GetType().Name, MethodBase.GetCurrentMethod().Name, 4, Thread.CurrentThread.Name);
            }
        }

        /// <summary>
        /// Rebuilds SamplesToMarkDate from the selected grid rows. The key is the date column text
        /// and the value is the count column text.
        /// </summary>
        void updateSamplesList()
        {
            string[] fields = new string[] { "" };
            try
            {
                SamplesToMarkDate.Clear();
                for (int k = 0; k < dgSamples.Rows.Count; k++)
                {
                    if (dgSamples.Rows[k].Selected)
                    {
                        // If two selected samples share a date, Add throws on the duplicate key. A
                        // NULL cell makes ToString throw. In both cases the catch logs the error
                        // and stops the loop.
                        SamplesToMarkDate.Add(dgSamples[0, k].Value.ToString(), dgSamples[1, k].Value.ToString());
                    }
                }
            }
            catch (Exception ex)
            {
                owner.myLogManager.AddLine2LogFile(ex.Message, this.GetType().Name, MethodBase.GetCurrentMethod().Name, 4, Thread.CurrentThread.Name);
            }
        }

        private void grpBox_Enter(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Maps a variable name to a fixed chart color, ignoring case. For example, "Turbidity"
        /// gives DarkBlue. Some names share a color: ph and diso2 give Fuchsia, and chlorine and
        /// freecl give DarkGreen.
        /// </summary>
        Color getColor(string colorName, int _defaultcolor)
        {
            Color c = Color.Black;
            // ToLower runs before the try, so a null name throws to the caller instead of being
            // logged.
            string val = colorName.ToLower();
            try
            {
                switch (val)
                {
                    case "ph":
                        c = Color.Fuchsia;
                        break;
                    case "chlorine":
                        c = Color.DarkGreen;
                        break;
                    case "conductivity":
                        c = Color.Purple;
                        break;
                    case "pressure":
                        c = Color.Black;
                        break;
                    case "redox":
                        c = Color.Red;
                        break;
                    case "turbidity":
                        c = Color.DarkBlue;
                        break;
                    case "temperature":
                        c = Color.Olive;
                        break;
                    case "flow":
                        c = Color.Orange;
                        break;
                    case "toc":
                        c = Color.DarkCyan;
                        break;
                    case "freecl":
                        c = Color.DarkGreen;
                        break;
                    case "totalcl":
                        c = Color.LawnGreen;
                        break;
                    case "uv":
                        c = Color.Brown;
                        break;
                    case "level":
                        c = Color.DarkGray;
                        break;
                    case "orp":
                        c = Color.DarkRed;
                        break;
                    case "diso2":
                        c = Color.Fuchsia;
                        break;
                    default:
                        // An unknown name falls back to _defaultcolor: 1 gives Blue, 2 Red, 3
                        // DarkGreen and 4 Orange. Any other value keeps Black, so "Level2" with 2
                        // gives Red.
                        switch (_defaultcolor)
                        {
                            case 1:
                                c = Color.Blue;
                                break;
                            case 2:
                                c = Color.Red;
                                break;
                            case 3:
                                c = Color.DarkGreen;
                                break;
                            case 4:
                                c = Color.Orange;
                                break;
                        }
                        break;
                }
                return c;

            }
            catch (Exception ex)
            {
                owner.myLogManager.AddLine2LogFile(ex.Message, this.GetType().Name, MethodBase.GetCurrentMethod().Name, 4, Thread.CurrentThread.Name);
                return Color.Black;
            }
        }

        private void clbVars_SelectedIndexChanged(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Disposes the designer components container only when called with disposing set to true,
        /// then lets the base UserControl release its own resources.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

    }
}
