/*
 * Exports the prediction and user limits of each PublishPairs row, ordered by id, to a CSV file.
 * The header line comes from the reader's column names, and each row follows as comma-joined text.
 * A pooled connection is borrowed from the owner's DB manager and handed back by number. Failures
 * are logged rather than thrown.
 */
using System;
using System.Data.SqlClient;
using System.IO;
using System.Reflection;
using System.Threading;

namespace DetectorThinClient.Utilities
{
    /// <summary>
    /// Spatial-model file exports.
    /// </summary>
    public class SPAUtilities
    {
        private Program owner;

        public SPAUtilities(Program obj)
        {
            owner = obj;
        }

        // writes the prediction and user limits of every spatial pair to a CSV file
        public void ReportSPALimits(string csvFileName)
        {
            SqlDataReader dr = null;
            try
            {
                // The returned number identifies the borrowed connection and is passed to both
                // GetDataReader and FreeDBConn.
                int conNo = owner.myDBManager.GetFreeDBConn("SPALimitsReport", "SpatialModels");
                owner.myDBManager.GetDataReader("select id,SPA_Cluster,StationA,StationB,Measurment,Units,PredictionLowLimit,PredictionHighLimit,User_Low,User_High from PublishPairs order by id", conNo, ref dr);
                // Passing false overwrites any existing file instead of appending to it.
                using (StreamWriter writer = new StreamWriter(csvFileName, false))
                {
                    // One buffer sized to the column count (10 for this query) is reused for the
                    // header and for every row.
                    string[] values = new string[dr.FieldCount];
                    for (int i = 0; i < dr.FieldCount; i++)
                        values[i] = dr.GetName(i);
                    writer.WriteLine(string.Join(",", values));
                    while (dr.Read())
                    {
                        for (int i = 0; i < dr.FieldCount; i++)
                            values[i] = dr[i].ToString();
                        writer.WriteLine(string.Join(",", values));
                    }
                }
                dr.Close();
                owner.myDBManager.FreeDBConn(conNo);
            }
            catch (Exception ex)
            {
                owner.myLogManager.AddLine2LogFile(ex.Message, GetType().Name, MethodBase.GetCurrentMethod().Name, 4, Thread.CurrentThread.Name);
            }
        }
    }
}
