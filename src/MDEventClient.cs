/*
 * Tracks one model's alarm event in memory and mirrors it into the ModelEvents table, one row per
 * event keyed by its pending timestamp. The constructor loads any open rows through
 * GetCurrentEvent, which parses the stored EventDetails XML back into EventAlarmDetailsList.
 * Callers push per-alarm updates through UpdateEventDetail, which merges items by AlarmTypeKey and
 * Key and refreshes their min/max values from ModelData. Private helpers move items through
 * pending, triggered and closed timing, derive severity, notification policy and classification
 * flags, and write the row and its XML back through updateEventsDBTable. All of this works on
 * shared public fields and the EventAlarmDetailsList array, and most methods log exceptions
 * through owner.myLogManager and return a fallback value instead of throwing.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Windows.Forms;
using System.Xml;
using System.Threading;
using System.Globalization;
using static DetectorThinClient.Definitions;

namespace DetectorThinClient
{
    //*******************************************
    public class MDEventClient
    {
        /// <summary>
        /// Supplies the database manager, the log manager and the data repository that every query,
        /// log line and variable lookup here goes through.
        /// </summary>
        private Program owner;

        public AlarmType AlarmFlages = AlarmType.NO_ALARM;
        /// <summary>
        /// Written to the AlarmFlages column by openEventInDB and updateEventsInDB; AlarmFlages
        /// itself is read back from the database and tested against NODATA in check4OpenAlarm.
        /// </summary>
        public AlarmType AlarmFlagesAccumulated = AlarmType.NO_ALARM;
        public AlarmStatuses EventStatus = AlarmStatuses.IDLE;
        public EventClassification Event_System_Classification = EventClassification.GENERAL;
        public EventClassification Event_User_Classification = EventClassification.GENERAL;
        /// <summary>
        /// The year checks throughout treat a year of 1900 or less as "not set". PendingTime also
        /// identifies the database row, because every lookup and update matches on PendingTimeStamp
        /// formatted to whole seconds.
        /// </summary>
        public DateTime PendingTime = new DateTime(1900, 1, 1);
        public DateTime TriggerTime = new DateTime(1900, 1, 1);
        public DateTime CloseTime = new DateTime(1900, 1, 1);
        public DateTime AcknowledgeTime = new DateTime(1900, 1, 1);
        public DateTime StartOfQualityAlarm = new DateTime(1900, 1, 1);
        public DateTime EndOfQualityAlarm = new DateTime(1900, 1, 1);

        /// <summary>
        /// Stays -1 until GetCurrentEvent reads an Id or getEventId looks one up; CloseCurrentEvent
        /// uses it in its where clause, so -1 matches no row.
        /// </summary>
        public int EventId = -1;
        /// <summary>
        /// Set only by GetCurrentEvent: close minus pending for a closed row, otherwise now minus
        /// pending.
        /// </summary>
        public TimeSpan TotalTime;
        public int Severity;
        /// <summary>
        /// Copy of Severity taken at the end of each updateEventSeverity pass.
        /// </summary>
        public int CurrentSeverity;
        /// <summary>
        /// Highest Severity seen since the last ResetEvent; it only rises.
        /// </summary>
        public int MostHighSeverity;
        public bool OnlyOnerFix = false;

        /// <summary>
        /// Starts with a single default slot. UpdateEventDetail treats a slot whose AlarmTypeKey is
        /// zero as empty and fills it before growing the array, and every scan below walks all
        /// slots, including such an empty one.
        /// </summary>
        public EventAlarmDetailsItem[] EventAlarmDetailsList = new EventAlarmDetailsItem[1];
        /// <summary>
        /// Recomputed by updateEventNotificationPolicy as the lowest enum value found among all
        /// items.
        /// </summary>
        public NotificationPolicy NotificationPolicy;
        public int SecondsDelayBeforeTrigger;
        public int DelayAfterEventClose;
        public DateTime LastTimeStampUpdate;
        /// <summary>
        /// Upper bound of the ModelData window in getVarMaxMin; it is not assigned anywhere in this
        /// class, so until a caller sets it the min/max queries are skipped.
        /// </summary>
        public DateTime CurrentTimeStamp = new DateTime(1900, 1, 1);
        /// <summary>
        /// Throttle marker for updateEventNotificationPolicy; it only moves forward to DateTime.Now
        /// once an hour or a day has passed, depending on the policy.
        /// </summary>
        public DateTime LastTimeEmailSent;
        /// <summary>
        /// Recomputed on every check4OpenAlarm call; true while any item IsOn or the flags equal
        /// NODATA.
        /// </summary>
        public bool OpenAlarmExist = false;

        private int lastSeverityReported = 0;
        private bool sendtriggermail = false;
        private bool sendclosemail = false;

        public string EventDescription = "";
        public string UserRemarks = "";

        /// <summary>
        /// The five ThisIs flags are set by the classification checks below and cleared only by
        /// ResetEvent or by a later check that overrides them.
        /// </summary>
        public bool ThisIsDataError = false;
        public bool ThisIsCommunicationError = false;
        public bool ThisIsOperationalEvent = false;
        public bool ThisIsOperationalAndQualityEvent = false;
        public bool ThisIsQualityEvent = false;
        /// <summary>
        /// Holds an EventClassification value or a literal number written by the data-error and
        /// quality checks.
        /// </summary>
        public int systemClassification = 0;
        public bool AccessControlPositive = false;
        /// <summary>
        /// Sum built by updateEventSeverity on each pass; MaxTotalSeverity keeps its peak and is
        /// written into the event XML.
        /// </summary>
        public int TotalSeverity;
        public int MaxTotalSeverity = 0;

        /// <summary>
        /// Passed to ExeCmd and GetFreeDBConn so the DB manager can pick the model's database.
        /// </summary>
        private string ModelName;
        /// <summary>
        /// Index into owner.myDataRepository.Models, used to look up variable definitions by name.
        /// </summary>
        private int ModelIndex;
        private bool i_am_running;

        //****************************************************
        public MDEventClient(Program obj, string _ModelName, int _ModelIndex)
        {
            owner = obj;
            ModelIndex = _ModelIndex;
            ModelName = _ModelName;
            // Runs after owner and ModelName are assigned because it queries through them;
            // owner.myDBManager and owner.myLogManager must already work when the object is built.
            // Load failures are only logged and leave the field defaults in place.
            GetCurrentEvent();
        }
        
        //********
        // Reset event variables to initial values
        //******************************************
        public void ResetEvent()
        {
            // EventId, CurrentSeverity, systemClassification, NotificationPolicy,
            // LastTimeEmailSent, CurrentTimeStamp and UserRemarks are not touched here, so they
            // carry over into the next event.
            AlarmFlages = AlarmType.NO_ALARM;
            AlarmFlagesAccumulated = AlarmType.NO_ALARM;
            EventStatus = AlarmStatuses.IDLE;
            SecondsDelayBeforeTrigger = 0;

            // DateTime(0) has year 1, unlike the year-1900 initializers, but every year check
            // below still reads it as "not set".
            PendingTime = new DateTime(0);
            TriggerTime = new DateTime(0);
            CloseTime = new DateTime(0);
            AcknowledgeTime = new DateTime(0);
            LastTimeStampUpdate = new DateTime(0);

            EventDescription = "";

            // Replacing the array drops every item, including its history, trigger times and the
            // IsPending/IsTriggered state.
            EventAlarmDetailsList = new EventAlarmDetailsItem[1];

            Severity = 0;
            MostHighSeverity = 0;
            sendtriggermail = false;
            sendclosemail = false;

            ThisIsCommunicationError = false;
            ThisIsDataError = false;
            ThisIsOperationalAndQualityEvent = false;
            ThisIsOperationalEvent = false;
            ThisIsQualityEvent = false;
            TotalSeverity = 0;
            MaxTotalSeverity = 0;
        }
        
        //****************************************
        // Close Current Unclosed Event
        //****************************************
        public bool CloseCurrentEvent(int status)
        {
            string strCmd;
            int rowCount=0;
           
            try
            {
                // close the current unclosed event
                strCmd = "Update ModelEvents set EventStatus = " + status.ToString() + ", CloseTimeStamp = getDate() where Id = " + EventId.ToString() + " and EventStatus <> 4 and getDate() > TriggerTimeStamp ";
                owner.myDBManager.ExeCmd(strCmd, ref rowCount, ModelName);

                // rowCount is 0 when no row matched (for example, EventId still -1 or the row
                // already at status 4); then the in-memory event is left intact and false is
                // returned.
                if (rowCount > 0)
                {
                    ResetEvent();
                    return true;
                }
                else
                    return false;
            }
            catch (Exception ex)
            {
                owner.myLogManager.AddLine2LogFile(ex.Message, this.GetType().Name, System.Reflection.MethodBase.GetCurrentMethod().Name, (int)LogEventType.ERROR, Thread.CurrentThread.Name);
                return false;
            }
        }

        /*********************************************
         * Drop all pending events
         ***********************************************/
        public void dropEvents()
        {
            string strCmd;
            int rowCount = 0;

            try
            {
                // drop the pending events immediately
                strCmd = "Update ModelEvents set EventStatus = 5,  CloseTimeStamp = getDate() where EventStatus = 1";
                owner.myDBManager.ExeCmd(strCmd, ref rowCount, ModelName);
            }
            catch (Exception ex)
            {
                owner.myLogManager.AddLine2LogFile(ex.Message, this.GetType().Name, System.Reflection.MethodBase.GetCurrentMethod().Name, (int)LogEventType.ERROR, Thread.CurrentThread.Name);
            }
        }

        //******************************************
        // Get Current Event from the DataBase
        //***********************************************
        public void GetCurrentEvent()
        {
            string strCmd;
            XmlDocument aXmlDocument = new XmlDocument();

            int itemindex = 0;
            int connindex;

            SqlDataReader myReader = null;
            int alarmcount = 0;
            DateTime xTimestamp = new DateTime();

            try
            {
                // Reads every row with status 1 or 2. Scalar fields are overwritten row by row, so
                // with several rows the values of the last row read win. Alarms from each row's
                // XML are appended, because alarmcount is never reset between rows.
                strCmd = "select * from ModelEvents with(nolock) where EventStatus = 1 or EventStatus = 2 ";
                // The index names a pooled connection that GetDataReader runs the query on.
                connindex = owner.myDBManager.GetFreeDBConn("getCurrentEvent", ModelName);
                owner.myDBManager.GetDataReader(strCmd, connindex, ref myReader);
                if (myReader.HasRows)
                {
                    while (myReader.Read())
                    {
                        // Each timestamp column is copied only when it is not NULL, so a NULL
                        // column keeps the field's previous value.
                        if (myReader["PendingTimeStamp"] != System.DBNull.Value)
                            if (DateTime.TryParse(((DateTime)myReader["PendingTimeStamp"]).ToString(), out xTimestamp))
                                PendingTime = (DateTime)myReader["PendingTimeStamp"];

                        if (myReader["TriggerTimeStamp"] != System.DBNull.Value)
                            if (DateTime.TryParse(((DateTime)myReader["TriggerTimeStamp"]).ToString(), out xTimestamp))
                                TriggerTime = (DateTime)myReader["TriggerTimeStamp"];

                        if (myReader["CloseTimeStamp"] != System.DBNull.Value)
                            if (DateTime.TryParse(((DateTime)myReader["CloseTimeStamp"]).ToString(), out xTimestamp))
                                CloseTime = (DateTime)myReader["CloseTimeStamp"];

                        
                        // Example: pending at 10:00 with no close time gives TotalTime = now minus
                        // 10:00, so at 10:45 that is 45 minutes; a close at 10:30 gives 30
                        // minutes.
                        if (CloseTime.Year > 1900)
                            TotalTime = CloseTime.Subtract(PendingTime);
                        else
                            TotalTime = DateTime.Now.Subtract(PendingTime);
                        
                        // Casting unboxes the column directly, so Id and EventSeverity must come
                        // back as int; a different SQL type throws and is logged.
                        if (myReader["Id"] != null)
                            EventId = (int)myReader["Id"];

                        if (myReader["EventStatus"] != null)
                            EventStatus = (AlarmStatuses)myReader["EventStatus"];

                        if (myReader["AlarmFlages"] != null)
                            AlarmFlages = (AlarmType)myReader["AlarmFlages"];

                        if (myReader["EventSeverity"] != null)
                            Severity = (int)myReader["EventSeverity"];

                        // A NULL EventDetails keeps the previous description, so the previous
                        // row's XML can be parsed again.
                        if (myReader["EventDetails"] != System.DBNull.Value)
                            EventDescription = (string)myReader["EventDetails"];

                        //fetch db xml
                        if (EventDescription != "")
                        {
                            // Malformed XML throws here; the exception is logged and the rest of
                            // the load, including updateEventSeverity, is skipped.
                            aXmlDocument.InnerXml = EventDescription;
                        }

                        // Matches the layout getEventDetailsXML writes: an EventDetails root with
                        // one Alarm child per item. The MaxTotalSeverity and CloseCondition
                        // elements are not read back.
                        foreach (XmlNode xmlNode in aXmlDocument.SelectNodes("EventDetails/Alarm"))
                        {
                            // Increase array length
                            alarmcount++;
                            // The list starts with one slot, so the first Alarm uses it. Example:
                            // three Alarm nodes give alarmcount 1 in slot 0, then resizes to 2 and
                            // 3 slots.
                            if (EventAlarmDetailsList.Length < alarmcount)
                                Array.Resize(ref EventAlarmDetailsList, EventAlarmDetailsList.Length + 1);

                            if (xmlNode.Name.Equals("Alarm"))
                            {
                                foreach (XmlNode subNode in xmlNode.ChildNodes)
                                {
                                    // Parses the enum by the name that ToString wrote into the
                                    // XML; an unknown name leaves the key at its default value.
                                    if (subNode.Name.Equals("AlarmTypeKey"))
                                        Enum.TryParse<AlarmType>(subNode.InnerText, out EventAlarmDetailsList[alarmcount - 1].AlarmTypeKey);

                                    if (subNode.Name.Equals("Key"))
                                        EventAlarmDetailsList[alarmcount - 1].Key = subNode.InnerText;

                                    if (subNode.Name.Equals("Description"))
                                        EventAlarmDetailsList[alarmcount - 1].Description = subNode.InnerText;

                                    if (subNode.Name.Equals("StartTimeStamp"))
                                        EventAlarmDetailsList[alarmcount - 1].StartTimeStamp = Convert.ToDateTime(subNode.InnerText);

                                    if (subNode.Name.Equals("TriggerTimeStamp"))
                                        EventAlarmDetailsList[alarmcount - 1].TriggerTimeStamp = Convert.ToDateTime(subNode.InnerText);

                                    // The XML element is TriggeringItem; it fills the item field
                                    // spelled TriggerringItem.
                                    if (subNode.Name.Equals("TriggeringItem"))
                                        EventAlarmDetailsList[alarmcount - 1].TriggerringItem = Convert.ToBoolean(subNode.InnerText);

                                    if (subNode.Name.Equals("MinValue"))
                                        EventAlarmDetailsList[alarmcount - 1].MinValue = Convert.ToDouble(subNode.InnerText);

                                    if (subNode.Name.Equals("MaxValue"))
                                        EventAlarmDetailsList[alarmcount - 1].MaxValue = Convert.ToDouble(subNode.InnerText);

                                    if (subNode.Name.Equals("EndTimeStamp"))
                                        EventAlarmDetailsList[alarmcount - 1].EndTimeStamp = Convert.ToDateTime(subNode.InnerText);

                                    // Every Alarm read back counts as on. The No and ItemHistory
                                    // elements and IsTriggered are not restored, so history starts
                                    // empty after a reload.
                                    EventAlarmDetailsList[itemindex].IsOn = true;
                                }

                                itemindex++;
                            }
                        }
                    }
                }
                // Runs even when no rows were found; it compares the loaded Severity against items
                // already marked IsTriggered.
                updateEventSeverity();
            }
            catch (Exception ex)
            {
                owner.myLogManager.AddLine2LogFile(ex.Message, this.GetType().Name, System.Reflection.MethodBase.GetCurrentMethod().Name, (int)LogEventType.ERROR, Thread.CurrentThread.Name);
            }
        }

        //*********************************************
        // OnGoingEvent - check for unclose events
        //*********************************************
        private bool OnGoingEvent()
        {
            string strCmd;
            SqlDataReader myReader = null;
            int connindex = -1;
            int numevents = 0;

            try
            {
                // Only the count is needed, so a single row with column NN comes back.
                strCmd = "Select count(*) as NN from ModelEvents with(nolock) where (EventStatus = 1 or EventStatus = 2)";
                // Unlike the other queries in this method's neighbours, no model name is passed to
                // GetFreeDBConn.
                connindex = owner.myDBManager.GetFreeDBConn("OnGoingEvent");
                // With no free connection the method answers false, the same as when no events
                // exist.
                if (connindex == -1)
                    return false;
                if (owner.myDBManager.GetDataReader(strCmd, connindex, ref myReader))
                {
                    if (myReader != null)
                    {
                        if (myReader.Read())
                            numevents = (int)myReader["NN"];
                        else
                            numevents = 0;
                    }
                }
                else
                    numevents = 0;
                // The reader is closed before the connection index is handed back to the pool.
                if (myReader != null)
                    myReader.Close();

                owner.myDBManager.FreeDBConn(connindex);

                if (numevents > 0)
                    return true;
                else
                    return false;
            }
            catch (Exception ex)
            {
                // The connection is also released on failure so the pool slot is not kept.
                owner.myDBManager.FreeDBConn(connindex);
                owner.myLogManager.AddLine2LogFile(ex.Message, this.GetType().Name, System.Reflection.MethodBase.GetCurrentMethod().Name, (int)LogEventType.ERROR, Thread.CurrentThread.Name);
                return false;
            }
        }

        //**************************
        //mark triggered events
        //**************************
        private void markTriggeredEvents()
        {
            try
            {
                for (int i = 0; i < EventAlarmDetailsList.Length; i++)
                {
                    // Copies IsOn into TriggerringItem for every slot; getEventDetailsXML saves
                    // that value as TriggeringItem.
                    if (EventAlarmDetailsList[i].IsOn)
                        EventAlarmDetailsList[i].TriggerringItem = true;
                    else
                        EventAlarmDetailsList[i].TriggerringItem = false;
                }
            }
            catch (Exception ex)
            {
                owner.myLogManager.AddLine2LogFile(ex.Message, this.GetType().Name, System.Reflection.MethodBase.GetCurrentMethod().Name, (int)LogEventType.ERROR, Thread.CurrentThread.Name);
            }
        }

        //**************************
        //monitor alarm of item for minimum delay required
        //**************************
        private void check4TriggeredItems(DateTime timestamp)
        {
            try
            {
                // Per-item timing, driven by the caller's timestamp and not DateTime.Now. An off
                // item that comes on starts pending. It triggers once it has stayed on for
                // MinimumDelayAlarmSeconds, and closes when it goes off again. Example: with a
                // 30-second delay, on at 10:00:00 is pending, a call at 10:00:20 does nothing, and
                // a call at 10:00:35 triggers.
                for (int i = 0; i < EventAlarmDetailsList.Length; i++)
                {
                    // A set LastPendingTimeStamp means the item is in a pending or triggered
                    // cycle; the else branch starts a new cycle.
                    if (EventAlarmDetailsList[i].LastPendingTimeStamp.Year > 1900)
                    {
                        if (EventAlarmDetailsList[i].IsOn)
                        {
                            TimeSpan xTimeSpan = timestamp - EventAlarmDetailsList[i].LastPendingTimeStamp;
                            // check if minimum seconds alarm delay have elapsed
                            if (xTimeSpan.TotalSeconds >= EventAlarmDetailsList[i].MinimumDelayAlarmSeconds)
                            {
                                // this is the first time the item is triggered
                                if (!EventAlarmDetailsList[i].IsTriggered)
                                {
                                    EventAlarmDetailsList[i].LastTriggerTimeStamp = timestamp; // keep track of the last time this item was triggered for multi-zone

                                    // TriggerTimeStamp is kept from the first cycle, so it records
                                    // the earliest trigger while LastTriggerTimeStamp follows the
                                    // current one.
                                    if (EventAlarmDetailsList[i].TriggerTimeStamp.Year < 1900)
                                        EventAlarmDetailsList[i].TriggerTimeStamp = timestamp;

                                    // update item history - item triggered
                                    updateItemHistory(i, timestamp, "Trigger");
                                }
                                EventAlarmDetailsList[i].IsTriggered = true;
                            }
                        }
                        // in case the alarm is off
                        else
                        {
                            // check for item transition to close
                            if (EventAlarmDetailsList[i].IsTriggered || EventAlarmDetailsList[i].IsPending)
                            {
                                // update item history - item closed
                                updateItemHistory(i, timestamp, "Close");
                            }

                            // Clearing LastPendingTimeStamp sends the next on call back to the
                            // pending branch, so a noisy item logs Pending, Trigger and Close each
                            // time it flaps. IsPending is not cleared here.
                            EventAlarmDetailsList[i].IsTriggered = false;
                            EventAlarmDetailsList[i].LastTriggerTimeStamp = new DateTime();
                            EventAlarmDetailsList[i].LastPendingTimeStamp = new DateTime();
                        }
                    }
                    else
                    {
                        // update first time that the item went on 
                        if (EventAlarmDetailsList[i].IsOn)
                        {
                            EventAlarmDetailsList[i].LastPendingTimeStamp = timestamp;

                            // StartTimeStamp likewise keeps the first time the item went on during
                            // this event.
                            if (EventAlarmDetailsList[i].StartTimeStamp.Year < 1900)
                                EventAlarmDetailsList[i].StartTimeStamp = timestamp;

                            // update item history - item pending
                            updateItemHistory(i, timestamp, "Pending");

                            EventAlarmDetailsList[i].IsPending = true;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                owner.myLogManager.AddLine2LogFile(ex.Message, this.GetType().Name, System.Reflection.MethodBase.GetCurrentMethod().Name, (int)LogEventType.ERROR, Thread.CurrentThread.Name);
            }
        }

        //*********************************
        //return true if any of the items is triggered
        //*********************************
        private bool anyItemTriggered()
        {
            try
            {
                // Stops at the first triggered slot; false when none is triggered or the scan
                // throws.
                for (int i = 0; i < EventAlarmDetailsList.Length; i++)
                {
                    if (EventAlarmDetailsList[i].IsTriggered)
                        return true;
                }

                return false;
            }
            catch (Exception ex)
            {

                owner.myLogManager.AddLine2LogFile(ex.Message, this.GetType().Name, System.Reflection.MethodBase.GetCurrentMethod().Name, (int)LogEventType.ERROR, Thread.CurrentThread.Name);
                return false;
            }
        }

        //*****************************************
        // return true if fix is the only one triggered
        //*****************************************
        private bool CheckForSingleFixed()
        {
            bool triggeredexist = false;
            int triggeredFixcounter = 0;

            try
            {
                // Only triggered items count. Example: one triggered VAR_FIXED gives true; two
                // triggered VAR_FIXED give false; VAR_FIXED plus VAR_ROC gives false; nothing
                // triggered gives false.
                for (int i = 0; i < EventAlarmDetailsList.Length; i++)
                {
                    if (EventAlarmDetailsList[i].IsTriggered)
                    {
                        if (EventAlarmDetailsList[i].AlarmTypeKey != AlarmType.VAR_FIXED)
                            triggeredexist = true;
                        if (EventAlarmDetailsList[i].AlarmTypeKey == AlarmType.VAR_FIXED)
                            triggeredFixcounter++;
                    }
                }

                if (!triggeredexist && triggeredFixcounter == 1)
                    return true;
                else
                    return false;
            }
            catch (Exception ex)
            {
                owner.myLogManager.AddLine2LogFile(ex.Message, this.GetType().Name, System.Reflection.MethodBase.GetCurrentMethod().Name, (int)LogEventType.ERROR, Thread.CurrentThread.Name);
                return false;
            }
        }

        //**************************
        //Check for existence of alarm events
        //**************************
        private void check4OpenAlarm(DateTime timestamp, Boolean forceClose)
        {

            try
            {
                // Cleared first so the flag reflects only this call.
                OpenAlarmExist = false;
                // in case there are still items that are open, set OpenAlarmExist to TRUE
                for (int i = 0; i < EventAlarmDetailsList.Length; i++)
                {
                    // Any item still on keeps the event open and returns before the forceClose
                    // reset can run.
                    if (EventAlarmDetailsList[i].IsOn)
                    {
                        OpenAlarmExist = true;
                        return;
                    }
                }
                // A NODATA flag keeps the event open even when no item is on.
                if (AlarmFlages == AlarmType.NODATA)
                {
                    OpenAlarmExist = true;
                    return;
                }

                // there are no open items -> reset the event to close
                if (forceClose)
                    ResetEvent();

            }
            catch (Exception ex)
            {
                owner.myLogManager.AddLine2LogFile(ex.Message, this.GetType().Name, System.Reflection.MethodBase.GetCurrentMethod().Name, (int)LogEventType.ERROR, Thread.CurrentThread.Name);
            }
        }


        //****************************************************
        // update event severity from the event details table
        //****************************************************
        private void updateEventSeverity()
        {
            int alarmTotalSeverity = 0;
            try
            {
                for (int i = 0; i < EventAlarmDetailsList.Length; i++)
                {

                    // Severity only rises, and the total grows only when an item beats the running
                    // maximum, so it adds successive new maxima rather than every item. Example:
                    // starting at 0 with triggered severities 2, 5, 3 gives 2 then 7, and 3 adds
                    // nothing, so the total is 7. If Severity already was 5, the total is 0.
                    if (EventAlarmDetailsList[i].IsTriggered && EventAlarmDetailsList[i].Severity > Severity)
                    {
                        Severity = EventAlarmDetailsList[i].Severity;
                        alarmTotalSeverity = alarmTotalSeverity + Severity;
                    }
                }

                // MostHighSeverity keeps the peak across calls, because Severity itself is never
                // lowered here.
                if (Severity >= MostHighSeverity)
                    MostHighSeverity = Severity;

                CurrentSeverity = Severity;
                TotalSeverity = alarmTotalSeverity;

                // MaxTotalSeverity keeps the largest total seen since the last ResetEvent and is
                // stored in the event XML.
                if (TotalSeverity > MaxTotalSeverity)
                    MaxTotalSeverity = TotalSeverity;
            }
            catch (Exception ex)
            {
                owner.myLogManager.AddLine2LogFile(ex.Message, this.GetType().Name, System.Reflection.MethodBase.GetCurrentMethod().Name, (int)LogEventType.ERROR, Thread.CurrentThread.Name);
            }
        }

        //****************************************************
        // Update the event notification policy 
        //****************************************************
        private void updateEventNotificationPolicy()
        {
            try
            {
                // Starts from EVERY_EVENT and takes the lowest enum value over every slot, on or
                // off; a slot with a lower value makes it the event's policy.
                NotificationPolicy = NotificationPolicy.EVERY_EVENT;
                for (int i = 0; i < EventAlarmDetailsList.Length; i++)
                {
                    // the lowest enum value is the most important notification policy
                    if ((int)EventAlarmDetailsList[i].NotificationPolicy < (int)NotificationPolicy)
                        NotificationPolicy = EventAlarmDetailsList[i].NotificationPolicy;
                }
                TimeSpan xtimespan;
                // Example: last email marker at 09:00 and now 09:59 gives 59 minutes, so nothing
                // changes; at 10:00 the marker moves to now. The check uses the wall clock, not
                // the event timestamp.
                if (NotificationPolicy == NotificationPolicy.EVERY_HOUR)
                {
                    xtimespan = DateTime.Now - LastTimeEmailSent;
                    if (xtimespan.TotalMinutes >= 60)
                        LastTimeEmailSent = DateTime.Now;
                }

                // Same throttle with a window of 1440 minutes (24 × 60).
                if (NotificationPolicy == NotificationPolicy.EVERY_DAY)
                {
                    xtimespan = DateTime.Now - LastTimeEmailSent;
                    if (xtimespan.TotalMinutes >= 60*24)
                        LastTimeEmailSent = DateTime.Now;
                }
            }
            catch (Exception ex)
            {
                owner.myLogManager.AddLine2LogFile(ex.Message, this.GetType().Name, System.Reflection.MethodBase.GetCurrentMethod().Name, (int)LogEventType.ERROR, Thread.CurrentThread.Name);
            }
        }

        /// <summary>
        /// Update Event details. Search if the alarm already exists. If found -> update, else add
        /// </summary>
        /// <param name="EventDetails"></param>
        /// <param name="timestamp"></param>
        public void UpdateEventDetail(EventAlarmDetailsItem EventDetails, DateTime timestamp)
        {
            int Adex = -1;
            bool found = false;

            try
            {
                // locate alarm item in the alarm list
                for (int i = 0; i < EventAlarmDetailsList.Length; i++)
                {
                    // An item is identified by the pair AlarmTypeKey and Key; the same Key under
                    // another alarm type is a separate item.
                    if (EventAlarmDetailsList[i].AlarmTypeKey == EventDetails.AlarmTypeKey && EventAlarmDetailsList[i].Key == EventDetails.Key)
                    {
                        Adex = i;
                        found = true;
                        break;
                    }
                }

                // item key not found -> new event item
                if (Adex == -1)
                {
                    //if the last item in the array is empty, no need to increase the array's size
                    if (EventAlarmDetailsList[EventAlarmDetailsList.Length - 1].AlarmTypeKey != 0)
                        Array.Resize(ref EventAlarmDetailsList, EventAlarmDetailsList.Length + 1);

                    Adex = EventAlarmDetailsList.Length - 1;
                }

                // item key not found-> new event item
                if (!found)
                {
                    // A new item is stored whole and stamped with the update time.
                    EventAlarmDetailsList[Adex] = EventDetails;
                    EventAlarmDetailsList[Adex].LastUpdateTimeStamp = timestamp;
                    EventAlarmDetailsList[Adex].NotificationPolicy = EventDetails.NotificationPolicy;
                }
                // item key found -> update item
                else
                {
                    // For an existing item only EndTimeStamp, IsOn and the first trigger data
                    // change; description, severity, delay and policy keep the values from its
                    // first report.
                    EventAlarmDetailsList[Adex].EndTimeStamp = EventDetails.EndTimeStamp;

                    EventAlarmDetailsList[Adex].IsOn = EventDetails.IsOn;

                    // update trigger timestamp only  if alarm was not trigerred
                    if (EventAlarmDetailsList[Adex].TriggerTimeStamp.Year <= 1900 && EventDetails.TriggerTimeStamp.Year > 1900)
                    {
                        EventAlarmDetailsList[Adex].TriggerTimeStamp = EventDetails.TriggerTimeStamp;
                        EventAlarmDetailsList[Adex].TriggerValue1 = EventDetails.TriggerValue1;
                        EventAlarmDetailsList[Adex].TriggerValue2 = EventDetails.TriggerValue2;
                        EventAlarmDetailsList[Adex].TriggerValue3 = EventDetails.TriggerValue3;
                    }
                }

                // Runs after every update and queries ModelData once for each item whose Key is a
                // model variable.
                UpdateMaxMinValuesManager();

            }
            catch (Exception ex)
            {
                owner.myLogManager.AddLine2LogFile(ex.Message, this.GetType().Name, System.Reflection.MethodBase.GetCurrentMethod().Name, (int)LogEventType.ERROR, Thread.CurrentThread.Name);
            }
        }

        /// <summary>
        /// Get Event details
        /// </summary>
        /// <param name="searchEventDetails"></param>
        /// <param name="matchEventDetails"></param>
        /// <returns></returns>
        public bool GetEventDetail(EventAlarmDetailsItem searchEventDetails, ref EventAlarmDetailsItem matchEventDetails)
        {
            try
            {
                if (EventAlarmDetailsList != null)
                {
                    for (int i = 0; i < EventAlarmDetailsList.Length; i++)
                    {
                        // A match needs the same ModelName, AlarmTypeKey and Key, and the stored
                        // item must be on; items that are off are never returned. On false,
                        // matchEventDetails is left unchanged.
                        if (EventAlarmDetailsList[i].ModelName != null && EventAlarmDetailsList[i].ModelName.Equals(searchEventDetails.ModelName) &&
                            EventAlarmDetailsList[i].AlarmTypeKey == searchEventDetails.AlarmTypeKey && EventAlarmDetailsList[i].Key == searchEventDetails.Key &&
                            EventAlarmDetailsList[i].IsOn)
                        {
                            matchEventDetails = EventAlarmDetailsList[i];
                            return true;
                        }
                    }
                }
                return false;
            }
            catch (Exception ex)
            {
                owner.myLogManager.AddLine2LogFile(ex.Message, this.GetType().Name, System.Reflection.MethodBase.GetCurrentMethod().Name, (int)LogEventType.ERROR, Thread.CurrentThread.Name);
                return false;
            }
        }


        //*******************************
        // Update EventsDB table with the updated event
        //*******************************
        private bool updateEventsDBTable(string closeConditions)
        {
            bool retval = false;
            try
            {
                // Nothing is written until PendingTime is set; both the initializer and ResetEvent
                // leave it below this year check.
                if (PendingTime.Year > 1959)
                {
                    // check if row exists in database
                    if (!EventExistsInDB(PendingTime))
                        retval = openEventInDB();
                    else
                    {
                        // update event details in the database
                        retval = updateEventsInDB(PendingTime);

                        // The details XML is written only after the scalar update reports success.
                        if (retval)
                            retval = updateEventDetails(PendingTime, closeConditions);
                    }

                    // set the current event id
                    retval = getEventId(PendingTime, ref EventId);
                }

                return retval;
            }
            catch (Exception ex)
            {
                owner.myLogManager.AddLine2LogFile(ex.Message, this.GetType().Name, System.Reflection.MethodBase.GetCurrentMethod().Name, (int)LogEventType.ERROR, Thread.CurrentThread.Name);
                return false;
            }
        }

        //********************************
        // check if row exists in the DataBase
        //********************************
        private bool EventExistsInDB(DateTime timestamp)
        {
            string strCmd;
            int connindex;
            SqlDataReader myReader = null;
            try
            {
                // The pending time is formatted to whole seconds with the invariant culture, so
                // events whose pending times differ only in milliseconds map to the same row.
                if (timestamp.Year > 1950)
                    strCmd = "Select count(*) as NNCount from ModelEvents with(nolock) where PendingTimeStamp = '" + String.Format(CultureInfo.InvariantCulture, "{0:yyyy/MM/dd HH:mm:ss}", timestamp) + "'";
                else
                    strCmd = "Select count(*) as NNCount from ModelEvents with(nolock) where PendingTimeStamp = '1900/01/01 00:00:00' ";

                connindex = owner.myDBManager.GetFreeDBConn("NNCount");
                owner.myDBManager.GetDataReader(strCmd, connindex, ref myReader);

                int count = 0;
                // The count comes from the first row of the result; a null reader or no row counts
                // as 0, meaning no such event.
                if (myReader != null && myReader.Read())
                    count = (int)myReader["NNCount"];
                if (myReader != null)
                    myReader.Close();
                // The reader is closed before the connection index goes back to the pool.
                owner.myDBManager.FreeDBConn(connindex);
                return count > 0;
            }
            catch (Exception ex)
            {
                owner.myLogManager.AddLine2LogFile(ex.Message, this.GetType().Name, System.Reflection.MethodBase.GetCurrentMethod().Name, (int)LogEventType.ERROR, Thread.CurrentThread.Name);
                return false;
            }
            return true;
        }

        //********************************
        //insert event initial values into the dataBase
        //********************************
        private bool openEventInDB()
        {
            string strCmd;
            int rowCount = 0;
            try
            {
                //Insert opening event info
                strCmd = "Insert Into ModelEvents (PendingTimeStamp,TriggerTimeStamp,AlarmFlages,EventStatus,LastUpdateTimeStamp) values (";

                // The pending time written here is the key later used by EventExistsInDB,
                // updateEventsInDB and getEventId.
                strCmd = strCmd + "'" + String.Format(CultureInfo.InvariantCulture, "{0:yyyy/MM/dd HH:mm:ss}", PendingTime) + "',";

                // An unset trigger time is stored as a fixed placeholder literal instead of NULL.
                if (TriggerTime.Year > 1950)
                    strCmd = strCmd + "'" + String.Format(CultureInfo.InvariantCulture, "{0:yyyy/MM/dd HH:mm:ss}", TriggerTime) + "',";
                else
                    strCmd = strCmd + "'1900/01/01 00:00:00',";

                // The accumulated flags are stored, not the current AlarmFlages.
                strCmd = strCmd + ((int)AlarmFlagesAccumulated).ToString() + ",";
                strCmd = strCmd + ((int)EventStatus).ToString() + ",";
                strCmd = strCmd + "'" + String.Format(CultureInfo.InvariantCulture, "{0:yyyy/MM/dd HH:mm:ss}", DateTime.Now) + "')";

                // The affected row count is not examined; true means only that ExeCmd did not
                // throw.
                owner.myDBManager.ExeCmd(strCmd, ref rowCount, ModelName);
                return true;
            }
            catch (Exception ex)
            {
                owner.myLogManager.AddLine2LogFile(ex.Message, this.GetType().Name, System.Reflection.MethodBase.GetCurrentMethod().Name, (int)LogEventType.ERROR, Thread.CurrentThread.Name);
                return false;
            }
        }

        //********************************
        // update dataBase tables with event information
        //********************************
        private bool updateEventsInDB(DateTime timestamp)
        {
            string strCmd;
            int rowCount = 0;

            try
            {
                strCmd = "Update ModelEvents Set ";


                // Trigger and close columns are set only when those times are set, so an unset
                // value never overwrites a stored one.
                if (TriggerTime.Year > 1999)
                    strCmd = strCmd + " TriggerTimeStamp = '" + String.Format(CultureInfo.InvariantCulture, "{0:yyyy/MM/dd HH:mm:ss}", TriggerTime) + "',";

                if (CloseTime.Year > 1999)
                    strCmd = strCmd + " CloseTimeStamp = '" + String.Format(CultureInfo.InvariantCulture, "{0:yyyy/MM/dd HH:mm:ss}", CloseTime) + "',";

                // Each optional fragment ends with a comma, and LastUpdateTimeStamp comes last
                // without one, so the statement stays valid whichever optional columns are
                // present.
                strCmd = strCmd + " AlarmFlages = " + ((int)AlarmFlagesAccumulated).ToString() + ",";
                strCmd = strCmd + " EventStatus = " + ((int)EventStatus).ToString() + ",";
                strCmd = strCmd + " EventSeverity = " + Severity.ToString() + ",";
                strCmd = strCmd + " LastUpdateTimeStamp = '" + String.Format(CultureInfo.InvariantCulture, "{0:yyyy/MM/dd HH:mm:ss}", DateTime.Now) + "'";

                strCmd = strCmd + " where PendingTimeStamp = '" + String.Format(CultureInfo.InvariantCulture, "{0:yyyy/MM/dd HH:mm:ss}", timestamp) + "'";

                // True even if no row matched the pending time, because rowCount is not checked.
                owner.myDBManager.ExeCmd(strCmd, ref rowCount, ModelName);
                return true;
            }
            catch (Exception ex)
            {
                owner.myLogManager.AddLine2LogFile(ex.Message, this.GetType().Name, System.Reflection.MethodBase.GetCurrentMethod().Name, (int)LogEventType.ERROR, Thread.CurrentThread.Name);
                return false;
            }
        }

        //********************************
        // update DataBase table with event details
        //********************************
        private bool updateEventDetails(DateTime timestamp, string closeConditions)
        {
            XmlDocument aXmlDocument;
            string strCmd;
            int connindex = -1;
            SqlCommand myCommand = new SqlCommand();

            int rowCount;

            try
            {
                // The XML is built from the current in-memory list, so it should run after the
                // item updates for this pass.
                aXmlDocument = getEventDetailsXML(closeConditions);

                // The large XML text goes through parameters rather than being spliced into the
                // statement.
                strCmd = @"Update ModelEvents Set EventDetails = @EventDetails, LastUpdateTimeStamp = @LastUpdateTimeStamp where PendingTimeStamp = @PendingTimeStamp";

                connindex = owner.myDBManager.GetFreeDBConn("updateEventDetails");

                // The command runs directly on the pooled connection at connindex.
                myCommand = new SqlCommand(strCmd, owner.myDBManager.dbConns[connindex]);
                // The pending time parameter uses the same whole-second text as the other queries
                // so it matches the same row.
                myCommand.Parameters.AddWithValue("@PendingTimeStamp", String.Format(CultureInfo.InvariantCulture, "{0:yyyy/MM/dd HH:mm:ss}", timestamp));
                myCommand.Parameters.AddWithValue("@EventDetails", aXmlDocument.OuterXml);
                myCommand.Parameters.AddWithValue("@LastUpdateTimeStamp", String.Format("{0:yyy/MM/dd HH:mm:ss}", DateTime.Now));
                rowCount = myCommand.ExecuteNonQuery();

                owner.myDBManager.FreeDBConn(connindex);

                // Success here means at least one row with that pending time was updated.
                if (rowCount > 0)
                    return true;
                else
                    return false;
            }
            catch (Exception ex)
            {
                owner.myLogManager.AddLine2LogFile(ex.Message, this.GetType().Name, System.Reflection.MethodBase.GetCurrentMethod().Name, (int)LogEventType.ERROR, Thread.CurrentThread.Name);
                return false;
            }
        }

        //****************************
        // Get event Id from the database
        //***************************
        private bool getEventId(DateTime timestamp, ref int id)
        {
            string strCmd;
            DataTable aDT = new DataTable();

            try
            {
                // Looks up the row by the same whole-second pending time key used when it was
                // inserted.
                strCmd = "Select * from ModelEvents with(nolock) where PendingTimeStamp = '" + String.Format(CultureInfo.InvariantCulture, "{0:yyyy/MM/dd HH:mm:ss}", timestamp) + "'";

                if (owner.myDBManager.GetDataTable(strCmd, ref aDT, ""))
                {
                    // Takes the first column of the first row as the id. If several rows share the
                    // pending time, the first one returned is used; no rows makes Rows[0] throw,
                    // which is logged and reported as false.
                    id = int.Parse(aDT.Rows[0][0].ToString());
                    return true;
                }
                else
                    return false;
            }
            catch (Exception ex)
            {
                owner.myLogManager.AddLine2LogFile(ex.Message, this.GetType().Name, System.Reflection.MethodBase.GetCurrentMethod().Name, (int)LogEventType.ERROR, Thread.CurrentThread.Name);
                return false;
            }
        }

        /// <summary>
        /// Create the event details in xml format
        /// </summary>
        /// <param name="closeConditions"></param>
        /// <returns></returns>
        private XmlDocument getEventDetailsXML(string closeConditions)
        {
            XmlDocument aXmlDocument = new XmlDocument();

            try
            {
                // An XmlDeclaration node created without version text is placed before the root
                // element.
                XmlNode aXmlNode = aXmlDocument.CreateNode(XmlNodeType.XmlDeclaration, "", "");
                aXmlDocument.AppendChild(aXmlNode);

                XmlElement aXmlElement = aXmlDocument.CreateElement("", "EventDetails", "");

                XmlElement childElem;
                XmlElement dataElem;

                // MaxTotalSeverity and the close conditions come before the Alarm elements; only
                // the Alarm elements are parsed again when an event is reloaded.
                dataElem = aXmlDocument.CreateElement("", "MaxTotalSeverity", "");
                dataElem.InnerText = MaxTotalSeverity.ToString();
                aXmlElement.AppendChild(dataElem);

                dataElem = aXmlDocument.CreateElement("", "CloseCondition", "");
                dataElem.InnerText = closeConditions;
                aXmlElement.AppendChild(dataElem);

                string tempstring = "";

                // Writes one Alarm element per slot, including an empty slot left at the end of
                // the list.
                for (int itemindex = 0; itemindex < EventAlarmDetailsList.Length; itemindex++)
                {
                    dataElem = aXmlDocument.CreateElement("", "Alarm", "");

                    childElem = aXmlDocument.CreateElement("", "No", "");
                    // The "###" custom format drops leading zeros, so index 0 becomes "1" and
                    // index 11 becomes "12".
                    childElem.InnerText = (itemindex + 1).ToString("###");
                    dataElem.AppendChild(childElem);

                    childElem = aXmlDocument.CreateElement("", "AlarmTypeKey", "");
                    childElem.InnerText = (EventAlarmDetailsList[itemindex].AlarmTypeKey).ToString();
                    dataElem.AppendChild(childElem);

                    childElem = aXmlDocument.CreateElement("", "Key", "");
                    childElem.InnerText = EventAlarmDetailsList[itemindex].Key.ToString();
                    dataElem.AppendChild(childElem);

                    childElem = aXmlDocument.CreateElement("", "StartTimeStamp", "");
                    // These timestamps use the current culture, so '/' becomes that culture's date
                    // separator; GetCurrentEvent reads them back with Convert.ToDateTime in the
                    // same culture.
                    childElem.InnerText = (EventAlarmDetailsList[itemindex].StartTimeStamp).ToString("yyyy/MM/dd HH:mm:ss");
                    dataElem.AppendChild(childElem);

                    childElem = aXmlDocument.CreateElement("", "TriggerTimeStamp", "");
                    childElem.InnerText = (EventAlarmDetailsList[itemindex].TriggerTimeStamp).ToString("yyyy/MM/dd HH:mm:ss");
                    dataElem.AppendChild(childElem);

                    childElem = aXmlDocument.CreateElement("", "EndTimeStamp", "");
                    childElem.InnerText = (EventAlarmDetailsList[itemindex].EndTimeStamp).ToString("yyyy/MM/dd HH:mm:ss");
                    dataElem.AppendChild(childElem);

                    childElem = aXmlDocument.CreateElement("", "Description", "");
                    // A null Description throws here; the catch then returns the document built so
                    // far, which has no root element because the root is appended at the end.
                    childElem.InnerText = EventAlarmDetailsList[itemindex].Description.ToString();
                    dataElem.AppendChild(childElem);

                    childElem = aXmlDocument.CreateElement("", "MinValue", "");
                    childElem.InnerText = EventAlarmDetailsList[itemindex].MinValue.ToString();
                    dataElem.AppendChild(childElem);

                    childElem = aXmlDocument.CreateElement("", "MaxValue", "");
                    childElem.InnerText = EventAlarmDetailsList[itemindex].MaxValue.ToString();
                    dataElem.AppendChild(childElem);

                    childElem = aXmlDocument.CreateElement("", "ItemHistory", "");
                    tempstring = "";
                    // History entries are joined with " | " and null slots are skipped. Example:
                    // entries A, null, B give "A | B".
                    if (EventAlarmDetailsList[itemindex].History != null)
                        for (int i = 0; i < EventAlarmDetailsList[itemindex].History.Length; i++)
                        {
                            if (EventAlarmDetailsList[itemindex].History[i] != null)
                            {
                                if (!tempstring.Equals(""))
                                    tempstring += " | ";

                                tempstring += EventAlarmDetailsList[itemindex].History[i];
                            }
                        }
                    childElem.InnerText = tempstring;
                    dataElem.AppendChild(childElem);

                    childElem = aXmlDocument.CreateElement("", "TriggeringItem", "");
                    childElem.InnerText = (EventAlarmDetailsList[itemindex].TriggerringItem).ToString();
                    dataElem.AppendChild(childElem);

                    aXmlElement.AppendChild(dataElem);
                }
                // The root is attached only after all Alarm children are built.
                aXmlDocument.AppendChild(aXmlElement);

                return aXmlDocument;
            }
            catch (Exception ex)
            {
                owner.myLogManager.AddLine2LogFile(ex.Message, this.GetType().Name, System.Reflection.MethodBase.GetCurrentMethod().Name, (int)LogEventType.ERROR, Thread.CurrentThread.Name);
                return aXmlDocument;
            }
        }

        //*****************************************************
        // update event field with Communication / Data / Opertational / Quality event classification 
        //****************************************************
        private void checkEventAutoClassification()
        {
            try
            {
                //check for communication error
                checkCommunicationEvent();
                //check for data error
                checkDataErrorEvent();
                //check for operational event
                checkOperationalEvent();
                //check for event that is form operational to quality
                checkOperational2QualityEvent();
                //check for quality event
                checkQualityEvent();
            }
            catch (Exception ex)
            {
                owner.myLogManager.AddLine2LogFile(ex.Message, this.GetType().Name, System.Reflection.MethodBase.GetCurrentMethod().Name, (int)LogEventType.ERROR, Thread.CurrentThread.Name);
            }

        }

        //*****************************************
        // check if the current event should be categorized as communication event
        //*****************************************
        private void checkCommunicationEvent()
        {
            string varname = "";
            try
            {
                // no need to classifyas communication error if already classified as another error
                if (ThisIsOperationalEvent || ThisIsOperationalAndQualityEvent || ThisIsQualityEvent)
                    return;

                for (int i = 0; i < EventAlarmDetailsList.Length; i++)
                {
                    if (EventAlarmDetailsList[i].IsTriggered)
                    {
                        varname = EventAlarmDetailsList[i].Key;

                        // the event is communication related
                        if (VarInCommError(varname))
                        {
                            ThisIsCommunicationError = true;
                            systemClassification = (int)EventClassification.COMMUNICATION;

                            return;
                        }
                    }
                }
            }


            catch (Exception ex)
            {
                owner.myLogManager.AddLine2LogFile(ex.Message, this.GetType().Name, System.Reflection.MethodBase.GetCurrentMethod().Name, (int)LogEventType.ERROR, Thread.CurrentThread.Name);
            }
        }

        //*****************************************
        // check if the current event should be categorized as data error event
        //*****************************************
        private void checkDataErrorEvent()
        {
            bool normaltestexist = false;
            bool fixtestexist = false;

            try
            {
                // no need to classify as data error if already classified as another event
                if (ThisIsOperationalEvent || ThisIsOperationalAndQualityEvent || ThisIsQualityEvent)
                    return;

                for (int i = 0; i < EventAlarmDetailsList.Length; i++)
                {
                    if (EventAlarmDetailsList[i].IsTriggered)
                    {
                        // Example: triggered items of types VAR_FIXED and VAR_FIXED give a data
                        // error; VAR_FIXED plus VAR_ROC does not. Unlike CheckForSingleFixed, any
                        // number of VAR_FIXED items qualifies.
                        if (EventAlarmDetailsList[i].AlarmTypeKey == AlarmType.VAR_FIXED)
                            fixtestexist = true;
                        else
                            normaltestexist = true;
                    }
                }

                if (fixtestexist && !normaltestexist)
                {
                    ThisIsDataError = true;
                    // The same literal value is written by checkQualityEvent.
                    systemClassification = 3;
                }
            }
            catch (Exception ex)
            {
                owner.myLogManager.AddLine2LogFile(ex.Message, this.GetType().Name, System.Reflection.MethodBase.GetCurrentMethod().Name, (int)LogEventType.ERROR, Thread.CurrentThread.Name);
            }
        }

        //********************************************
        // check if the event should be classified as operational
        //********************************************
        private void checkOperationalEvent()
        {
            string varname = "";

            try
            {
                // no need to classify as operational if already classified as another event
                if (ThisIsOperationalEvent || ThisIsOperationalAndQualityEvent || ThisIsQualityEvent)
                    return;

                for (int i = 0; i < EventAlarmDetailsList.Length; i++)
                {
                    if (EventAlarmDetailsList[i].IsTriggered)
                    {
                        varname = EventAlarmDetailsList[i].Key;

                        // The variable must be marked operational in the model and must not also
                        // have a COMMUNICATION alarm in this event.
                        if (!VarInCommError(varname) && ThisisOperationalVar(varname))
                        {
                            if (EventAlarmDetailsList[i].AlarmTypeKey == AlarmType.VAR_LONG_TREND ||
                                EventAlarmDetailsList[i].AlarmTypeKey == AlarmType.VAR_OUT_OF_STATSTICAL_LIMITS ||
                                EventAlarmDetailsList[i].AlarmTypeKey == AlarmType.VAR_OUT_OF_USER_LIMITS
                                || EventAlarmDetailsList[i].AlarmTypeKey == AlarmType.VAR_ROC)
                            {
                                // Operational overrides the data and communication labels set
                                // earlier in the same pass.
                                ThisIsOperationalEvent = true;
                                ThisIsDataError = false;
                                ThisIsCommunicationError = false;
                                systemClassification = (int)EventClassification.OPERATIONAL;

                                return;
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                owner.myLogManager.AddLine2LogFile(ex.Message, this.GetType().Name, System.Reflection.MethodBase.GetCurrentMethod().Name, (int)LogEventType.ERROR, Thread.CurrentThread.Name);
            }
        }

        //********************************************
        // check if the event should be classified as operational and quality
        // check for this situation only if the event is already classified as quality event
        //********************************************
        private void checkOperational2QualityEvent()
        {
            string varname = "";
            try
            {
                // Only an event that is already quality can become operational and quality.
                if (ThisIsQualityEvent)
                {
                    for (int i = 0; i < EventAlarmDetailsList.Length; i++)
                    {
                        if (EventAlarmDetailsList[i].IsTriggered)
                        {
                            varname = EventAlarmDetailsList[i].Key;

                            if (!VarInCommError(varname) && ThisisOperationalVar(varname))
                            {
                                // check for operational event
                                if (EventAlarmDetailsList[i].AlarmTypeKey == AlarmType.VAR_LONG_TREND ||
                                    EventAlarmDetailsList[i].AlarmTypeKey == AlarmType.VAR_OUT_OF_STATSTICAL_LIMITS ||
                                    EventAlarmDetailsList[i].AlarmTypeKey == AlarmType.VAR_OUT_OF_USER_LIMITS
                                    || EventAlarmDetailsList[i].AlarmTypeKey == AlarmType.VAR_ROC)
                                {
                                    // The combined label replaces every other flag, so from then
                                    // on the quality and operational checks return early.
                                    ThisIsOperationalAndQualityEvent = true;
                                    ThisIsDataError = false;
                                    ThisIsCommunicationError = false;
                                    ThisIsQualityEvent = false;
                                    ThisIsOperationalEvent = false;

                                    systemClassification = (int)EventClassification.OPERATIONAL_and_QUALITY;
                                    return;
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                owner.myLogManager.AddLine2LogFile(ex.Message, this.GetType().Name, System.Reflection.MethodBase.GetCurrentMethod().Name, (int)LogEventType.ERROR, Thread.CurrentThread.Name);
            }
        }


        //********************************************
        // check if the event should be classified as quality event
        // no need to check this situation if the event is quality and operational or already classified as quality event
        //********************************************
        private void checkQualityEvent()
        {
            string varname = "";
            try
            {
                // Skipped once the event is quality or operational and quality; an operational
                // event can still become quality here.
                if (ThisIsOperationalAndQualityEvent || ThisIsQualityEvent)
                    return;

                for (int i = 0; i < EventAlarmDetailsList.Length; i++)
                {
                    if (EventAlarmDetailsList[i].IsTriggered)
                    {
                        varname = EventAlarmDetailsList[i].Key;

                        if (!VarInCommError(varname))
                        {
                            // Two ways qualify: a density variable with one of the four variable
                            // alarm types, or any of the four model-wide types
                            // (DYNAMIC_CHANGE_RARE, DYNAMIC_CHANGE_BAD, NO_SIMILARITY,
                            // BAD_SIMILARITY) whatever the variable is.
                            if ((ThisisQualityVar(varname) && (EventAlarmDetailsList[i].AlarmTypeKey == AlarmType.VAR_LONG_TREND ||
                                EventAlarmDetailsList[i].AlarmTypeKey == AlarmType.VAR_OUT_OF_STATSTICAL_LIMITS ||
                                EventAlarmDetailsList[i].AlarmTypeKey == AlarmType.VAR_OUT_OF_USER_LIMITS
                                || EventAlarmDetailsList[i].AlarmTypeKey == AlarmType.VAR_ROC) ||
                                ((EventAlarmDetailsList[i].AlarmTypeKey == AlarmType.DYNAMIC_CHANGE_RARE ||
                                EventAlarmDetailsList[i].AlarmTypeKey == AlarmType.DYNAMIC_CHANGE_BAD ||
                                EventAlarmDetailsList[i].AlarmTypeKey == AlarmType.NO_SIMILARITY ||
                                EventAlarmDetailsList[i].AlarmTypeKey == AlarmType.BAD_SIMILARITY))))
                            {
                                // Quality clears the data and communication labels but leaves
                                // ThisIsOperationalEvent as it was.
                                ThisIsQualityEvent = true;
                                ThisIsDataError = false;
                                ThisIsCommunicationError = false;
                                systemClassification = 3;

                                return;
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                owner.myLogManager.AddLine2LogFile(ex.Message, this.GetType().Name, System.Reflection.MethodBase.GetCurrentMethod().Name, (int)LogEventType.ERROR, Thread.CurrentThread.Name);
            }
        }

        //****************************************
        // return true if variable defined as opertational variable
        //****************************************
        private bool ThisisOperationalVar(string varname)
        {
            try
            {
                // A linear scan of the model's variables by exact, case-sensitive name; variables
                // with a null name are skipped.
                for (int i = 0; i < owner.myDataRepository.Models[ModelIndex].Variables.Length; i++)
                {
                    if (owner.myDataRepository.Models[ModelIndex].Variables[i].Name != null && owner.myDataRepository.Models[ModelIndex].Variables[i].Name.Equals(varname) &&
                        owner.myDataRepository.Models[ModelIndex].Variables[i].OperationalVariable)
                        return true;
                }

                return false;
            }
            catch (Exception ex)
            {
                owner.myLogManager.AddLine2LogFile(ex.Message, this.GetType().Name, System.Reflection.MethodBase.GetCurrentMethod().Name, (int)LogEventType.ERROR, Thread.CurrentThread.Name);
                return false;
            }
        }

        //****************************************
        // return true if variable defined as density variable
        //****************************************
        private bool ThisisQualityVar(string varname)
        {
            try
            {
                for (int i = 0; i < owner.myDataRepository.Models[ModelIndex].Variables.Length; i++)
                {
                    // Same scan as ThisisOperationalVar, but it tests the DensityVariable flag,
                    // which the quality check treats as a quality variable.
                    if (owner.myDataRepository.Models[ModelIndex].Variables[i].Name != null && owner.myDataRepository.Models[ModelIndex].Variables[i].Name.Equals(varname) &&
                        owner.myDataRepository.Models[ModelIndex].Variables[i].DensityVariable)
                        return true;
                }

                return false;
            }
            catch (Exception ex)
            {
                owner.myLogManager.AddLine2LogFile(ex.Message, this.GetType().Name, System.Reflection.MethodBase.GetCurrentMethod().Name, (int)LogEventType.ERROR, Thread.CurrentThread.Name);
                return false;
            }
        }

        //****************************************
        // return true if one of the maintenance alarms is also in the list of communication errors
        //****************************************
        private bool VarInCommError(string varname)
        {
            try
            {
                // check if varname is included in commErrorAlarmgroup as communication error
                for (int i = 0; i < EventAlarmDetailsList.Length; i++)
                {
                    // The communication group is this event's own alarm list: any slot with the
                    // same Key and the COMMUNICATION type.
                    if (EventAlarmDetailsList[i].Key.Equals(varname) && EventAlarmDetailsList[i].AlarmTypeKey == AlarmType.COMMUNICATION)
                        return true;
                }

                return false;
            }
            catch (Exception ex)
            {
                owner.myLogManager.AddLine2LogFile(ex.Message, this.GetType().Name, System.Reflection.MethodBase.GetCurrentMethod().Name, (int)LogEventType.ERROR, Thread.CurrentThread.Name);
                return false;
            }
        }

        //****************************************
        // check if there are any events with pending/triggered status that are not supposed to be oinging
        // update all of those events with time condition of cause closing
        //****************************************
        private void checkForLoseEvents(DateTime _timestamp)
        {
            string strCmd = "";
            SqlDataReader myReader = null;

            int connindex = -1;
            int rowCount = 0;
            bool opentriggered = false;

            try
            {
                //check for triggered events
                strCmd = "Select count(*) as Ncount from ModelEvents with(nolock) where EventStatus = 2 ";
                connindex = owner.myDBManager.GetFreeDBConn("checkForLoseTriggerEvents");

                // Without a connection the method returns before either pass, so no row is
                // changed.
                if (connindex == -1)
                {
                    owner.myLogManager.AddLine2LogFile("Unable to get free DB connection", this.GetType().Name, System.Reflection.MethodBase.GetCurrentMethod().Name, (int)LogEventType.ERROR, Thread.CurrentThread.Name);
                    return;
                }

                owner.myDBManager.GetDataReader(strCmd, connindex, ref myReader);

                if (myReader != null && myReader.HasRows)
                {
                    myReader.Read();
                    int numRows = (int)myReader["Ncount"];
                    myReader.Close();

                    if (numRows > 0)
                        opentriggered = true;
                }
                myReader.Close();
                owner.myDBManager.FreeDBConn(connindex);

                // The update runs only when the count found at least one row, saving a write when
                // there is none.
                if (opentriggered)
                {
                    strCmd = "Update ModelEvents set EventStatus = 4, CloseTimeStamp = '" + String.Format(CultureInfo.InvariantCulture, "{0:yyyy/MM/dd HH:mm:ss}", _timestamp) + "' where EventStatus = 2 ";
                    owner.myDBManager.ExeCmd(strCmd, ref rowCount, ModelName);
                }

                // Reset so the result of the first pass cannot trigger the second update.
                opentriggered = false;

                //check for pending events
                strCmd = "Select count(*) as Ncount from ModelEvents with(nolock) where EventStatus = 1";
                connindex = owner.myDBManager.GetFreeDBConn("checkForLoseTriggerEvents");

                if (connindex == -1)
                {
                    owner.myLogManager.AddLine2LogFile("Unable to get free DB connection", this.GetType().Name, System.Reflection.MethodBase.GetCurrentMethod().Name, (int)LogEventType.ERROR, Thread.CurrentThread.Name);
                    // A failure to get a connection here leaves the first pass's updates in place
                    // and skips only the second.
                    return;
                }

                owner.myDBManager.GetDataReader(strCmd, connindex, ref myReader);
                if (myReader != null && myReader.HasRows)
                {
                    myReader.Read();
                    int numRows = (int)myReader["Ncount"];
                    myReader.Close();

                    if (numRows > 0)
                        opentriggered = true;
                }
                myReader.Close();
                owner.myDBManager.FreeDBConn(connindex);

                if (opentriggered)
                {
                    // The time passed in, not the server clock, becomes CloseTimeStamp, so every
                    // closed row shares one close time.
                    strCmd = "Update ModelEvents set EventStatus = 3, CloseTimeStamp = '" + String.Format(CultureInfo.InvariantCulture, "{0:yyyy/MM/dd HH:mm:ss}", _timestamp) + "' where EventStatus = 1 ";
                    owner.myDBManager.ExeCmd(strCmd, ref rowCount, ModelName);
                }

            }
            catch (Exception ex)
            {
                owner.myLogManager.AddLine2LogFile(ex.Message, this.GetType().Name, System.Reflection.MethodBase.GetCurrentMethod().Name, (int)LogEventType.ERROR, Thread.CurrentThread.Name);
            }
        }

        //***********************************
        // update the history of alarm item
        // this is necessary for the case of noisy items
        //***********************************
        private void updateItemHistory(int itemindex, DateTime thetimestamp, string historyitem)
        {
            try
            {
                // History is created on first use with one empty slot.
                if (EventAlarmDetailsList[itemindex].History == null)
                    EventAlarmDetailsList[itemindex].History = new string[1];

                int index = EventAlarmDetailsList[itemindex].History.Length;
                // An empty last slot is reused, otherwise the array grows by one. Example: a new
                // item writes into slot 0 of [null]; the next call finds slot 0 filled, resizes to
                // 2 and writes slot 1.
                if (EventAlarmDetailsList[itemindex].History[index - 1] != null && !EventAlarmDetailsList[itemindex].History[index - 1].Equals(""))
                {
                    Array.Resize(ref EventAlarmDetailsList[itemindex].History, EventAlarmDetailsList[itemindex].History.Length + 1);
                    index = EventAlarmDetailsList[itemindex].History.Length;
                }

                // Entries have minute precision, so several transitions within one minute show the
                // same time and differ only in their label.
                EventAlarmDetailsList[itemindex].History[index - 1] = thetimestamp.ToString("yyyy/MM/dd HH:mm") + " (" + historyitem + ") ";
            }
            catch (Exception ex)
            {
                owner.myLogManager.AddLine2LogFile(ex.Message, this.GetType().Name, System.Reflection.MethodBase.GetCurrentMethod().Name, (int)LogEventType.ERROR, Thread.CurrentThread.Name);
            }
        }

        //***********************************
        // update UpdateMaxMinValuesManager
        //***********************************
        private void UpdateMaxMinValuesManager()
        {
            string xvarname;
            double minval = double.NaN;
            double maxval = double.NaN;

            try
            {
                for (int i = 0; i < EventAlarmDetailsList.Length; i++)
                {
                    xvarname = EventAlarmDetailsList[i].Key;
                    // Only keys that name a model variable are queried, because the key is used as
                    // a ModelData column name.
                    if (varInModel(xvarname))
                        if (getVarMaxMin(xvarname, ref minval, ref maxval))
                        {
                            if (minval != double.NaN)
                                EventAlarmDetailsList[i].MinValue = minval;

                            if (maxval != double.NaN)
                                EventAlarmDetailsList[i].MaxValue = maxval;
                        }

                }
            }
            catch (Exception ex)
            {
                owner.myLogManager.AddLine2LogFile(ex.Message, this.GetType().Name, System.Reflection.MethodBase.GetCurrentMethod().Name, (int)LogEventType.ERROR, Thread.CurrentThread.Name);
            }
        }
        //***********************************
        // check if this alarm item is in the model object
        //***********************************
        private bool varInModel(string varName)
        {
            try
            {
                for (int i = 0; i < owner.myDataRepository.Models[ModelIndex].Variables.Length; i++)
                {
                    // Exact, case-sensitive match against the model's variable names.
                    if (owner.myDataRepository.Models[ModelIndex].Variables[i].Name.Equals(varName))
                        return true;
                }
                return false;
            }
            catch (Exception ex)
            {
                owner.myLogManager.AddLine2LogFile(ex.Message, this.GetType().Name, System.Reflection.MethodBase.GetCurrentMethod().Name, (int)LogEventType.ERROR, Thread.CurrentThread.Name);
                return false;
            }
        }

        //***********************************
        // get the variable's min and max values during the event time frame
        //***********************************
        private bool getVarMaxMin(string varName, ref double minVal, ref double maxVal)
        {
            string strCmd;
            SqlDataReader myReader = null;

            int connindex = -1;

            try
            {
                // Both ends of the window must be set. This rejects the year-1 values ResetEvent
                // writes and a CurrentTimeStamp that was never assigned a real time.
                if (PendingTime.Year < 1900 || CurrentTimeStamp.Year < 1900)
                    return false;

                // The name is wrapped in brackets with any ']' doubled, so it is read as one
                // column identifier. Example: a]b becomes [a]]b].
                string column = "[" + varName.Replace("]", "]]") + "]";

                // get sensor min-max values for this event time frame
                strCmd = "Select Min(" + column + ") as vmin, Max(" + column + ") as vmax from ModelData with(nolock) where " + column + " IS NOT NULL ";
                strCmd = strCmd + " and TimeStamp >= '" + String.Format(CultureInfo.InvariantCulture, "{0:yyyy/MM/dd HH:mm:ss}", PendingTime) + "'";
                strCmd = strCmd + " and TimeStamp <='" + String.Format(CultureInfo.InvariantCulture, "{0:yyyy/MM/dd HH:mm:ss}", CurrentTimeStamp) + "'";

                connindex = owner.myDBManager.GetFreeDBConn("getVarMaxMin");

                if (connindex == -1)
                {
                    owner.myLogManager.AddLine2LogFile("Unable to get free DB connection", this.GetType().Name, System.Reflection.MethodBase.GetCurrentMethod().Name, (int)LogEventType.ERROR, Thread.CurrentThread.Name);
                    return false;
                }

                owner.myDBManager.GetDataReader(strCmd, connindex, ref myReader);

                // The aggregate always returns one row; an empty window yields NULLs, and the ref
                // arguments are then left as they were.
                if (myReader != null)
                {

                    myReader.Read();

                    if (myReader["vmin"] != System.DBNull.Value)
                        minVal = (double)myReader["vmin"];

                    if (myReader["vmax"] != System.DBNull.Value)
                        maxVal = (double)myReader["vmax"];
                }

                // True even when both aggregates were NULL, so a true result does not mean new
                // values were read.
                return true;
            }
            catch (Exception ex)
            {
                owner.myLogManager.AddLine2LogFile(ex.Message, this.GetType().Name, System.Reflection.MethodBase.GetCurrentMethod().Name, (int)LogEventType.ERROR, Thread.CurrentThread.Name);
                return false;
            }
            finally
            {
                // The finally block runs on every exit, including the early returns, so the reader
                // is closed and the connection index released.
                if (myReader != null)
                    myReader.Close();

                owner.myDBManager.FreeDBConn(connindex);
            }
        }
    }
}
