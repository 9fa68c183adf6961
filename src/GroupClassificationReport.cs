/*
 * Counts a date range's events per model by group classification and fills Results with one row
 * per model. RunReport walks Models, taking and opening a connection for each name. For each model
 * it runs a grouped count of ModelEvents between FromDate and ToDate. It then maps each group's
 * user and system classifications through parseGroupClass onto four severity levels, which fill
 * the User and System columns. Callers set FromDate, ToDate and Models before calling RunReport
 * and read Results afterwards.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using System.Data.SqlClient;
using System.IO;
using System.Reflection;
using System.Threading;

using System.Windows.Forms;
using System.Globalization;

namespace DetectorThinClient
{
   public  class GroupClassificationReport
    {
       private Program owner;

       private string htmlfileName;
       private string ModelName;
       private int ModelIndex;
       int connidx = -1;
       StreamWriter htmlfile;
        public DateTime FromDate;
        public DateTime ToDate;
        public bool FilterFromDate;
        public bool FilterToDate;
       SqlDataReader dr;
       /// <summary>
       /// Model names to report on; each name also selects that model's database connection, and
       /// each model whose query succeeds adds a row in list order.
       /// </summary>
       public List<string> Models = new List<string>();
       /// <summary>
       /// Replaced on every RunReport call, so rows from an earlier run are not kept.
       /// </summary>
       public DataTable Results;
       private string _shtml = "";

       public GroupClassificationReport(Program obj)
       {
           this.owner = obj;
       }

       /// <summary>
       /// Maps a group classification to a severity. threat, FixProblem, rebootOSRestart,
       /// EDSEndPointDied, BatteryLevel and HVlevel map to Critical. recovery, SegmentedMode,
       /// Warmup and EDSRestart map to Low. ferestStandby, forestRelocate and QualityTest map to
       /// None, and the remaining listed values map to Medium.
       /// </summary>
       private int parseGroupClass(int _class)
       {
           try
           {
               switch (_class)
               {
                   case (int)Definitions.EventGroupClassification.recovery:
                       return (int)Definitions.EventClassifications.Low;
                       
                   case (int)Definitions.EventGroupClassification.exposure:
                       return (int)Definitions.EventClassifications.Medium;
                       
                   case (int)Definitions.EventGroupClassification.threat:
                       return (int)Definitions.EventClassifications.Critical;
                       
                   case (int)Definitions.EventGroupClassification.unknown:
                       return (int)Definitions.EventClassifications.Medium;
                       
                   case (int)Definitions.EventGroupClassification.noevent:
                       return (int)Definitions.EventClassifications.Medium;
                       
                   case (int)Definitions.EventGroupClassification.other:
                       return (int)Definitions.EventClassifications.Medium;
                       
                   case (int)Definitions.EventGroupClassification.outrage:
                       return (int)Definitions.EventClassifications.Medium;
                       
                   case (int)Definitions.EventGroupClassification.ferestStandby:
                       return (int)Definitions.EventClassifications.None;
                       
                   case (int)Definitions.EventGroupClassification.forestRelocate:
                       return (int)Definitions.EventClassifications.None;
                       
                   case (int)Definitions.EventGroupClassification.FixProblem:
                       return (int)Definitions.EventClassifications.Critical;
                      
                   case (int)Definitions.EventGroupClassification.rebootOSRestart:
                       return (int)Definitions.EventClassifications.Critical;
                       
                   case (int)Definitions.EventGroupClassification.worngCanalInLowMode:
                       return (int)Definitions.EventClassifications.Medium;
                       
                   case (int)Definitions.EventGroupClassification.EDSEndPointDied:
                       return (int)Definitions.EventClassifications.Critical;
                       
                   case (int)Definitions.EventGroupClassification.BatteryLevel:
                       return (int)Definitions.EventClassifications.Critical;
                       
                   case (int)Definitions.EventGroupClassification.HVlevel:
                       return (int)Definitions.EventClassifications.Critical;
                       
                   case (int)Definitions.EventGroupClassification.SegmentedMode:
                       return (int)Definitions.EventClassifications.Low;
                      
                   case (int)Definitions.EventGroupClassification.Warmup:
                       return (int)Definitions.EventClassifications.Low;
                       
                   case (int)Definitions.EventGroupClassification.QualityTest:
                       return (int)Definitions.EventClassifications.None;
                       
                   case (int)Definitions.EventGroupClassification.EDSRestart:
                       return (int)Definitions.EventClassifications.Low;
              
               }
           }
           catch (Exception ex)
           {
               owner.myLogManager.AddLine2LogFile(ex.Message, this.GetType().Name,
                                    MethodBase.GetCurrentMethod().Name, (int)Definitions.eLogType.CRITICAL, Thread.CurrentThread.Name);

           }
           // Reached for unlisted values and after a logged exception; whether 0 lands in a column
           // depends on which EventClassifications member, if any, has that value.
           return 0;
       }

       public bool RunReport()
       {
           int conidx = -1;
           // Both bounds are inclusive here and rows are not limited by status, so every event
           // pending in the range is grouped by its pair of system and user classifications.
           string cmdusergroups =" select count(*) as Counting, SystemEventGroupClassification , EventGroupClassification from ModelEvents where PendingTimeStamp >= '"+FromDate.ToString("yyyy/MM/dd HH:mm:ss", CultureInfo.InvariantCulture)+"' and PendingTimeStamp <= '"+ToDate.ToString("yyyy/MM/dd HH:mm:ss", CultureInfo.InvariantCulture)+"'";
           string cmdend = " group by SystemEventGroupClassification,EventGroupClassification " ;
           SqlDataReader dr = null;
          int userFalse =0;
          int userIgnore = 0;
          int userOther = 0;
          int userTrue = 0;
          int systemFalse = 0;
          int systemIgnore = 0;
          int systemOther = 0;
          int systemTrue = 0;
          int totalCounting = 0;
           try
           {
               Results = new DataTable();
               Results.Columns.Add("SiteName");
               Results.Columns.Add("Total");
               Results.Columns.Add("User False");
               Results.Columns.Add("User Ignore");
               Results.Columns.Add("User Other");
               Results.Columns.Add("User True");
               Results.Columns.Add("System False");
               Results.Columns.Add("System Ignore");
               Results.Columns.Add("System Other");
               Results.Columns.Add("System True");

               // Reused for every model; slot 0 holds the model name and slots 1 to 9 follow the
               // column order set up above.
               object[] paramList = new object[10];
               for (int i = 0; i < this.Models.Count; i++)
               {
                   conidx = owner.myDBManager.GetFreeDBConn("GroupClassificationreport_" + Models.ElementAt(i), Models.ElementAt(i));
                   // The connection index is opened before use; if opening fails, no row is added
                   // for that model, but the index is still freed below.
                   if (owner.myDBManager.OpenDBConn(conidx, "GroupClassificationreport_" + Models.ElementAt(i)))
                   {

                       if (owner.myDBManager.GetDataReader(cmdusergroups + cmdend, conidx, ref dr))
                       {
                           if (dr != null)
                           {
                               paramList[0] = Models.ElementAt(i);

                               while (dr.Read())
                               {
                                   
                                   // Null and 0 mean unclassified and are skipped. Each other
                                   // value adds the group's count to the column for its severity:
                                   // None to False, Low to Ignore, Medium to Other and Critical to
                                   // True. For example, 5 events grouped as threat add 5 to User
                                   // True.
                                   if (dr["EventGroupClassification"] != System.DBNull.Value &&   !dr["EventGroupClassification"].ToString().Equals("0"))
                                 
                                   
                                   {
                                      int index = Convert.ToInt32(dr["EventGroupClassification"].ToString());
                                       int val = parseGroupClass(index);
                                       // Total adds the count once per classified side, so a group
                                       // of 3 events with both a user and a system classification
                                       // adds 6 to Total, while a group with neither adds nothing.
                                       totalCounting += Convert.ToInt32(dr["Counting"].ToString());
                                       switch (val)
                                       {
                                           case (int)Definitions.EventClassifications.None:
                                               userFalse += Convert.ToInt32(dr["Counting"].ToString());
                                               break;
                                           case (int)Definitions.EventClassifications.Low:
                                               userIgnore += Convert.ToInt32(dr["Counting"].ToString());
                                               break;
                                           case (int)Definitions.EventClassifications.Medium:
                                               userOther += Convert.ToInt32(dr["Counting"].ToString());
                                               break;
                                           case (int)Definitions.EventClassifications.Critical:
                                               userTrue += Convert.ToInt32(dr["Counting"].ToString());
                                               break;
                                       
                                       }
                                   }
                                   // The system side uses the same mapping into the System
                                   // columns.
                                   if (dr["SystemEventGroupClassification"] != System.DBNull.Value &&dr["SystemEventGroupClassification"].ToString() !="0")
                                     
                                   
                                   {
                                       int index = Convert.ToInt32(dr["SystemEventGroupClassification"].ToString());
                                       int val = parseGroupClass(index);
                                       totalCounting += Convert.ToInt32(dr["Counting"].ToString());
                                       switch (val)
                                       {
                                           case (int)Definitions.EventClassifications.None:
                                               systemFalse += Convert.ToInt32(dr["Counting"].ToString());
                                               break;
                                           case (int)Definitions.EventClassifications.Low:
                                               systemIgnore += Convert.ToInt32(dr["Counting"].ToString());
                                               break;
                                           case (int)Definitions.EventClassifications.Medium:
                                               systemOther += Convert.ToInt32(dr["Counting"].ToString());
                                               break;
                                           case (int)Definitions.EventClassifications.Critical:
                                               systemTrue += Convert.ToInt32(dr["Counting"].ToString());
                                               break;

                                       }
                                   }
                               }

                               paramList[1] = totalCounting.ToString();
                               paramList[2] = userFalse.ToString();
                               paramList[3] =userIgnore.ToString();
                               paramList[4] = userOther.ToString();
                               paramList[5] = userTrue.ToString();
                               paramList[6] = systemFalse.ToString();
                               paramList[7] = systemIgnore.ToString();
                               paramList[8] = systemOther.ToString();
                               paramList[9] = systemTrue.ToString();
                               Results.Rows.Add(paramList);

                               // Counters reset after each model's row so the next model starts
                               // from zero.
                               userFalse = 0;
                               userIgnore = 0;
                               userOther = 0;
                               userTrue = 0;
                               systemFalse = 0;
                               systemIgnore = 0;
                               systemOther = 0;
                               systemTrue = 0;
                               totalCounting = 0;
                               
                           }
                          
                       }
                      
                       
                   }
                   // The reader and connection are released for each model before the next one is
                   // taken.
                   if (dr != null) dr.Close();
                   owner.myDBManager.FreeDBConn(conidx);
               }
           }
        catch (Exception ex)
        {
            // An exception is logged and stops the loop, leaving Results with the rows for the
            // models already done; the method still returns true.
            owner.myLogManager.AddLine2LogFile(ex.Message, this.GetType().Name,
                                 MethodBase.GetCurrentMethod().Name, (int)Definitions.eLogType.CRITICAL, Thread.CurrentThread.Name);
            
        }
           return true;
       }
    }
}
