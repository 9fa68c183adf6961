/*
 * Recomputes per-rule outcome counts for one model's alarm policy records from classified events
 * in the database, then writes them back. RunDetectorsLearn walks every policy record and calls
 * RunMe with its Key and AlarmTypeKey text. RunMe resets the History counters of the matching
 * records, opens a reader over qualifying ModelEvents rows, tallies each row's matching Alarm
 * entries by user classification, then issues one UPDATE per matching record. The reader lives in
 * the field dr, so getEventsDR must succeed before doCalcStatistics reads it, and RunMe frees the
 * connection index that getEventsDR hands back. Errors are logged through the owner's log manager,
 * and the public methods do not throw them.
 */
using System;
using System.Windows.Forms;
using System.Data.SqlClient;
using System.Xml;
using System.Threading;

namespace DetectorThinClient.GUI
{
	/// <summary>
	/// Holds the owner, the model index used to find the policy records, and the model name used
	/// when requesting connections; one instance serves a single model.
	/// </summary>
	public class DetectorsGoodBadLearning
	{

        private Program owner;
        /// <summary>
        /// Reader opened by getEventsDR and consumed by doCalcStatistics within one RunMe call;
        /// each call replaces it.
        /// </summary>
        private SqlDataReader dr;
        private int modelindex;
        private string modelname;

		public DetectorsGoodBadLearning( Program obj, string mname, int mindex )
		{
            owner=obj;
            modelname = mname;
            modelindex = mindex;
		}

        /// <summary>
        /// Calls RunMe once per policy record, so the full event query runs again for every record;
        /// a record whose key and detector repeat another's is recounted and ends with identical
        /// totals. RunMe logs its own errors, so an exception caught here comes from reaching the
        /// records themselves and ends the loop early.
        /// </summary>
        public void RunDetectorsLearn()
        {
            try
            {
                int n;
                string keystring, detectorstring;                

                for( n = 0; n < owner.myDataRepository.Models[modelindex].myAlertPolicyManager.alarmPolicyRecords.Length; n++ )
                {
                    detectorstring = owner.myDataRepository.Models[modelindex].myAlertPolicyManager.alarmPolicyRecords[n].AlarmTypeKey.ToString();
                    keystring = owner.myDataRepository.Models[modelindex].myAlertPolicyManager.alarmPolicyRecords[n].Key;
                    RunMe( keystring, detectorstring );
                }
            }
            catch( Exception exc )
            {
                owner.myLogManager.AddLine2LogFile( exc.Message,
                                                    GetType().Name,
                                                    System.Reflection.MethodBase.GetCurrentMethod().Name,
                                                    4,
                                                    Thread.CurrentThread.Name );
            }
        }
		/// <summary>
		/// The steps must run in this order: counters are zeroed before counting so totals are not
		/// added to an earlier run, and the database is updated only after the scan finishes. If no
		/// connection or reader is obtained, RunMe returns early, the in-memory counters stay at
		/// zero and the database keeps its old values.
		/// </summary>
		public void RunMe( string key, string detector )
		{
            int conidx = -1;

            try
            {
                zeroCounters( key, detector );
                if( !getEventsDR( ref conidx ) )
                { return; }
                doCalcStatistics( key, detector );
                doUpdateDB(key, detector);
                owner.myDBManager.FreeDBConn(conidx);
                // Reset so the catch block below does not free the same connection a second time.
                conidx = -1;
            }
            catch ( Exception exc )
            {
                // Reached when doCalcStatistics rethrows; conidx then still holds the reader's
                // connection, which is released here.
                if( conidx != -1 )
                { owner.myDBManager.FreeDBConn(conidx); }
                owner.myLogManager.AddLine2LogFile( exc.Message,
                                        GetType().Name,
                                        System.Reflection.MethodBase.GetCurrentMethod().Name,
                                        4,
                                        Thread.CurrentThread.Name );
            }
		}

        /// <summary>
        /// Every record with the same key and detector text is reset, not just the first. Of the
        /// five counters, History_FN is not incremented anywhere in this class, so after a run it
        /// is written back as zero.
        /// </summary>
        private void zeroCounters( string key, string detector )
        {  
            try
            {
                // zero counters in object repository
                for ( int n = 0; n < owner.myDataRepository.Models[modelindex].myAlertPolicyManager.alarmPolicyRecords.Length; n++ )
                {
                    // AlarmTypeKey is compared through its ToString text, matching the string
                    // RunDetectorsLearn passed in; the comparison is case-sensitive.
                    if(    owner.myDataRepository.Models[modelindex].myAlertPolicyManager.alarmPolicyRecords[n].Key.Equals( key )
                        && owner.myDataRepository.Models[modelindex].myAlertPolicyManager.alarmPolicyRecords[n].AlarmTypeKey.ToString().Equals( detector ) )
                    {
                        owner.myDataRepository.Models[modelindex].myAlertPolicyManager.alarmPolicyRecords[n].History_TP = 0;
                        owner.myDataRepository.Models[modelindex].myAlertPolicyManager.alarmPolicyRecords[n].History_FP = 0;
                        owner.myDataRepository.Models[modelindex].myAlertPolicyManager.alarmPolicyRecords[n].History_FN = 0;
                        owner.myDataRepository.Models[modelindex].myAlertPolicyManager.alarmPolicyRecords[n].History_NC = 0;
                        owner.myDataRepository.Models[modelindex].myAlertPolicyManager.alarmPolicyRecords[n].History_OT = 0;
                    }
                }
            }
            catch( Exception exc )
            {
                owner.myLogManager.AddLine2LogFile( exc.Message,
                                        GetType().Name,
                                        System.Reflection.MethodBase.GetCurrentMethod().Name,
                                        4,
                                        Thread.CurrentThread.Name );
            }
        }


        private bool getEventsDR( ref int conIdx )
        {
            DateTime begindate;
            DateTime enddate;                 
            string ds1 = "";
            string ds2 = "";
            int IDX;

            try
            {
                begindate = new DateTime();
                enddate = new DateTime();
                
                // Cleared first so that every failure path leaves RunMe holding -1 and nothing to
                // free.
                conIdx = -1;

                // When ds1 does not parse, the window falls back to 2000-01-01 through 2100-01-01;
                // both bounds are exclusive in the query.
                if(!DateTime.TryParse(ds1,out begindate))
                {begindate = new DateTime(2000,1,1);}

                if(!DateTime.TryParse(ds1,out enddate))
                 {enddate = new DateTime(2100,1,1);}


                // Selects events in status 4, 6 or 7 whose PendingTimeStamp lies strictly inside
                // the window and whose EventDetails holds more than five bytes; NOLOCK lets the
                // read proceed without waiting on other transactions' locks.
                ds2 = "Select * from " + "[dbo].[ModelEvents] WITH(NOLOCK) where (Eventstatus = 4 or Eventstatus = 6 or Eventstatus = 7 )";
                ds2 = ds2 + " and PendingTimeStamp >'" + begindate.ToString( "yyyy/MM/dd HH:mm:ss" ) + "'";
                ds2 = ds2 + " and PendingTimeStamp <'" + enddate.ToString( "yyyy/MM/dd HH:mm:ss" ) + "'";
                ds2 = ds2 + " and EventDetails is not null ";
                ds2 = ds2 + " and DATALENGTH(EventDetails) > 5 ";

                // A result of -1 means no connection was available; nothing is held, so false is
                // returned directly.
                IDX = owner.myDBManager.GetFreeDBConn("getDataReader", modelname);
                if ( IDX == -1 )
                { return false; }

                // On reader failure the connection is returned here, because conIdx is still -1
                // and RunMe would not free it.
                if(! owner.myDBManager.GetDataReader( ds2, IDX, ref dr ) )
                {
                    owner.myDBManager.FreeDBConn(IDX);
                    return false;
                }
                conIdx = IDX;
                return true;
            }
            catch( Exception exc )
            {
                owner.myLogManager.AddLine2LogFile( exc.Message,
                                        GetType().Name,
                                        System.Reflection.MethodBase.GetCurrentMethod().Name,
                                        4,
                                        Thread.CurrentThread.Name );
                return false;
            }
        }

        /// <summary>
        /// Scans every event row and adds to the counters of the rule matching key and detector. An
        /// exception ends the scan and is passed on to the caller after being logged.
        /// </summary>
        private void doCalcStatistics( string key, string detector )
        {
            string edetails;
            int uclassification;
            XmlDocument myXMLDoc;
            XmlNode myNode;
            string detectorname;
            string keyname;
            DateTime mytime;
            bool useevent;

            edetails = "";
            uclassification = 0;
            myXMLDoc = new XmlDocument();
            detectorname = "";
            keyname="";
            useevent = false;

            try
            {
                while ( dr.Read() )
                {
                    if( dr["EventDetails"] != System.DBNull.Value )
                    {
                        edetails = (string) dr["EventDetails"];
                        // A null classification is treated as 0 and later counted as NC.
                        if( dr["UserClassification"] == System.DBNull.Value )
                        {uclassification = 0;}
                        else
                        { uclassification = (int) dr["UserClassification"]; }

                        // The same document object is reused across rows and LoadXml replaces its
                        // contents; malformed XML throws, which ends the whole scan through the
                        // catch below.
                        myXMLDoc.LoadXml(edetails);

                        XmlNodeList detectorlist = myXMLDoc.SelectNodes("EventDetails/Alarm");
                        foreach (XmlNode detectornode in detectorlist )
                        {
                            // A missing Key or AlarmTypeKey child makes SelectSingleNode return
                            // null, so the InnerText access throws and the scan ends before
                            // doUpdateDB runs.
                            myNode = detectornode.SelectSingleNode("Key");
                            keyname = myNode.InnerText;
                            myNode = detectornode.SelectSingleNode("AlarmTypeKey");
                            detectorname = myNode.InnerText;

                            if( key.Equals( keyname ) && detector.Equals( detectorname ) )
                            {
                                myNode = detectornode.SelectSingleNode("TriggerTimeStamp");
                                // Alarms without a TriggerTimeStamp node are skipped for every
                                // classification.
                                if( myNode != null )
                                {
                                    if(DateTime.TryParse(myNode.InnerText, out mytime))
                                    { useevent = true; }
                                    else
                                    { useevent = false; }

                                    // Only TP and FP require the timestamp to parse;
                                    // classifications 0, 2 and 3 count whenever the node exists.
                                    // For example, classification 4 with timestamp text that does
                                    // not parse adds nothing, while classification 2 with the same
                                    // text adds one OT. Values outside 0 to 4 add nothing.
                                    if( useevent && uclassification == 4 )
                                    { addCounter( detectorname,keyname,"TP" ); }


                                    if( useevent && uclassification == 1 )
                                    { addCounter( detectorname,keyname,"FP" ); }

                                    if( uclassification == 0 )
                                    { addCounter( detectorname,keyname,"NC" ); }

                                    // Both 3 and 2 feed the OT counter.
                                    if( uclassification == 3 )
                                    { addCounter( detectorname,keyname,"OT" ); }

                                    if( uclassification == 2 )
                                    { addCounter( detectorname,keyname,"OT" ); }
                                }
                            }
                        }
                    }
               }
            }
            catch( Exception exc )
            {
                owner.myLogManager.AddLine2LogFile( exc.Message,
                                        GetType().Name,
                                        System.Reflection.MethodBase.GetCurrentMethod().Name,
                                        4,
                                        Thread.CurrentThread.Name );
                // Rethrown so RunMe skips doUpdateDB and frees the reader's connection.
                throw;
            }
        }

        /// <summary>
        /// Increments one counter on every record whose detector text and key match; a counter name
        /// other than TP, FP, NC or OT changes nothing. The parameters come detector first, then
        /// key, the reverse of the other methods.
        /// </summary>
        private void addCounter( string detector, string key, string typeofcounter )
        {
            try
            {
                for( int n = 0; n < owner.myDataRepository.Models[modelindex].myAlertPolicyManager.alarmPolicyRecords.Length; n++ )
                {
                    if(   (owner.myDataRepository.Models[modelindex].myAlertPolicyManager.alarmPolicyRecords[n].AlarmTypeKey.ToString().Equals( detector ) )
                        &&(owner.myDataRepository.Models[modelindex].myAlertPolicyManager.alarmPolicyRecords[n].Key.Equals( key )                          ))
                    {
                        if( typeofcounter.Equals("TP") )
                        { owner.myDataRepository.Models[modelindex].myAlertPolicyManager.alarmPolicyRecords[n].History_TP++; }
                        if( typeofcounter.Equals("FP") )
                        { owner.myDataRepository.Models[modelindex].myAlertPolicyManager.alarmPolicyRecords[n].History_FP++; }
                        if( typeofcounter.Equals("NC") )
                        { owner.myDataRepository.Models[modelindex].myAlertPolicyManager.alarmPolicyRecords[n].History_NC++; }
                        if( typeofcounter.Equals("OT") )
                        { owner.myDataRepository.Models[modelindex].myAlertPolicyManager.alarmPolicyRecords[n].History_OT++; }
                    }
                }
            }
            catch( Exception exc )
            {
                owner.myLogManager.AddLine2LogFile( exc.Message,
                                        GetType().Name,
                                        System.Reflection.MethodBase.GetCurrentMethod().Name,
                                        4,
                                        Thread.CurrentThread.Name );
            }
        }

        /// <summary>
        /// Writes the five counters of each matching record with its own UPDATE built as text;
        /// single quotes in the key are doubled so the key stays inside the SQL string literal, and
        /// AlarmTypeKey is written as its integer value.
        /// </summary>
        private void doUpdateDB( string key, string detector )
        {
            string str;
            int selidx;
            int rc = 0;

            try
            {
                // update database with new counter values 
                for ( int n = 0; n < owner.myDataRepository.Models[modelindex].myAlertPolicyManager.alarmPolicyRecords.Length; n++ )
                {
                    if(    owner.myDataRepository.Models[modelindex].myAlertPolicyManager.alarmPolicyRecords[n].Key.Equals( key )
                        && owner.myDataRepository.Models[modelindex].myAlertPolicyManager.alarmPolicyRecords[n].AlarmTypeKey.ToString().Equals( detector ) )
                    {
                        str = "Update ModelAlertPolicy set ";
                        str = str + " History_TP = " + owner.myDataRepository.Models[modelindex].myAlertPolicyManager.alarmPolicyRecords[n].History_TP.ToString() + ",";
                        str = str + " History_FP = " + owner.myDataRepository.Models[modelindex].myAlertPolicyManager.alarmPolicyRecords[n].History_FP.ToString() + ",";
                        str = str + " History_FN = " + owner.myDataRepository.Models[modelindex].myAlertPolicyManager.alarmPolicyRecords[n].History_FN.ToString() + ",";
                        str = str + " History_NC = " + owner.myDataRepository.Models[modelindex].myAlertPolicyManager.alarmPolicyRecords[n].History_NC.ToString() + ",";
                        str = str + " History_OT = " + owner.myDataRepository.Models[modelindex].myAlertPolicyManager.alarmPolicyRecords[n].History_OT.ToString();
                        str = str + " where AlarmTypeKey = " + ((int) (owner.myDataRepository.Models[modelindex].myAlertPolicyManager.alarmPolicyRecords[n].AlarmTypeKey)).ToString();
                        str = str + " and AlertKey = '" + owner.myDataRepository.Models[modelindex].myAlertPolicyManager.alarmPolicyRecords[n].Key.ToString().Replace( "'", "''" ) + "'";

                        // Each UPDATE requests another connection while RunMe still holds the
                        // reader's connection.
                        selidx = owner.myDBManager.GetFreeDBConn("doUpdateDB_" + modelname,modelname);
                        // A failed update is logged, and the loop continues with the next matching
                        // record.
                        if(! owner.myDBManager.ExeCmd( str, selidx, ref rc ) )
                        {
                            owner.myLogManager.AddLine2LogFile( "Unable to update detector history:" + owner.myDataRepository.Models[modelindex].myAlertPolicyManager.alarmPolicyRecords[n].AlarmTypeKey.ToString() + ":" + owner.myDataRepository.Models[modelindex].myAlertPolicyManager.alarmPolicyRecords[n].Key,
                                    GetType().Name,
                                    System.Reflection.MethodBase.GetCurrentMethod().Name,
                                    4,
                                    Thread.CurrentThread.Name );
                        }
                        // Only a valid index is returned to the pool.
                        if( selidx != -1 )
                        { owner.myDBManager.FreeDBConn(selidx); }
                     }
                }
            }
            catch( Exception exc )
            {
                owner.myLogManager.AddLine2LogFile( exc.Message,
                                        GetType().Name,
                                        System.Reflection.MethodBase.GetCurrentMethod().Name,
                                        4,
                                        Thread.CurrentThread.Name );
            }
        }
	}
}
