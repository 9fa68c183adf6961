/*
 * Reloads the in-memory model table from the ModelsList database table. UpdateModelsStatus borrows
 * a pooled connection from the owner's database manager and reads each model with a positive
 * status. It maps each model name to a slot in the shared Models array through ModelsIndexList,
 * keeping a known name's slot or claiming the first unnamed one. It then copies the row's columns
 * into that slot and resizes the array to cover every stored index. Errors are logged through the
 * owner's log manager, and the connection is returned in the finally block.
 */
using System;
using System.Reflection;
using System.Data.SqlClient;
using System.Windows.Forms;
using System.Threading;
using System.Collections.Concurrent;
using static DetectorThinClient.Definitions;



namespace DetectorThinClient
{
    // this class update all Models Alarm    
    public class SQLManager
    {
        /// <summary>
        /// Set once by the constructor; every method reaches the database, the data repository and
        /// the log through it.
        /// </summary>
        private Program owner;

        public SQLManager(Program obj)
        {
            try
            {
                owner = obj;
            }
            catch (Exception ex)
            {
                owner.myLogManager.AddLine2LogFile(ex.Message, GetType().Name, MethodBase.GetCurrentMethod().Name, (int)LoggingLevel.High, Thread.CurrentThread.Name);
            }
        }

        public void UpdateModelsStatus()
        {
            string name;
            int idx;
            int stationIndex = -1;
            string errmsg = "";
            SqlDataReader myReader = null;
            int realcount = 0;

            try
            {
                // The pooled index decides DBIsOpen, with -1 meaning no free connection; the same
                // index is used for the query and released in the finally block.
                stationIndex = owner.myDBManager.GetFreeDBConn("UpdateModelsStatus-first", "MindsetDetectorSystem");
                if (stationIndex == -1)
                    owner.DBIsOpen = false;
                else
                    owner.DBIsOpen = true;

                // Sorting by Domain, then model name, fixes the order in which new names claim
                // empty slots.
                errmsg = "Select * from ModelsList with(nolock) where ModelStatus > 0 order by Domain asc, modelname asc";
                owner.myDBManager.GetDataReader(errmsg, stationIndex, ref myReader);
                while (myReader.Read())
                {
                    idx = -1;
                    name = (string)myReader["ModelName"];
                    if (!owner.myDataRepository.ModelsIndexList.ContainsKey(name))
                    {
                        // When getFirstEmptyLocation returns -1, the name is still recorded with
                        // -1, and the idx check below skips its row.
                        idx = getFirstEmptyLocation();
                        owner.myDataRepository.ModelsIndexList.Add(name, idx);
                    }
                    else
                    {
                        // A known name keeps the slot it got on an earlier pass, so slot positions
                        // stay stable between refreshes.
                        owner.myDataRepository.ModelsIndexList.TryGetValue(name, out idx);
                    }
                    if (idx > -1)
                    {
                        owner.myDataRepository.Models[idx].Name = (string)myReader["ModelName"];
                        owner.myDataRepository.Models[idx].Status = (int)myReader["ModelStatus"];
                        // Nullable columns are copied only when present, so a NULL leaves the
                        // slot's earlier value in place.
                        if (myReader["GIS_Lat"] != DBNull.Value)
                            owner.myDataRepository.Models[idx].GIS_Lat = (float)myReader["GIS_Lat"];
                        if (myReader["GIS_Lon"] != DBNull.Value)
                            owner.myDataRepository.Models[idx].GIS_Lon = (float)myReader["GIS_Lon"];
                        if (myReader["LastProcessedTimeStamp"] != DBNull.Value)
                        {
                            owner.myDataRepository.Models[idx].LastRecordTimeStamp = (DateTime)myReader["LastProcessedTimeStamp"];
                            // LastRecordScannedTimeStamp only moves forward: model times 10:00 and
                            // 10:05 leave it at 10:05, unless it was already later.
                            if (DateTime.Compare(owner.LastRecordScannedTimeStamp, owner.myDataRepository.Models[idx].LastRecordTimeStamp) < 0)
                                owner.LastRecordScannedTimeStamp = (DateTime)owner.myDataRepository.Models[idx].LastRecordTimeStamp;
                        }
                        if (myReader["ModelAlarmStatus"] != DBNull.Value)
                            owner.myDataRepository.Models[idx].AlarmStatus = myReader["ModelAlarmStatus"].ToString();
                        if (myReader["ModelDescription"] != DBNull.Value)
                            owner.myDataRepository.Models[idx].Description = myReader["ModelDescription"].ToString();
                        if (myReader["Domain"] != DBNull.Value)
                            owner.myDataRepository.Models[idx].Domain = myReader["Domain"].ToString();
                        if (myReader["SiteType"] != DBNull.Value)
                            owner.myDataRepository.Models[idx].StationType = (int)myReader["SiteType"];
                         realcount++;
                    }
                }
                // Keeps enough entries to cover every stored index, plus one slot that
                // getFirstEmptyLocation can hand to a new model on the next pass.
                int maxIdx = -1;
                foreach (int storedIdx in owner.myDataRepository.ModelsIndexList.Values)
                    if (storedIdx > maxIdx) maxIdx = storedIdx;
                // Example: realcount 3 and stored indices 0, 1 and 4 give maxIdx 4, so the new
                // length is Max(3, 5) + 1 = 6.
                Array.Resize(ref owner.myDataRepository.Models, Math.Max(realcount, maxIdx + 1) + 1);
            }
            catch (Exception e)
            {
                owner.myLogManager.AddLine2LogFile(e.Message, GetType().Name, MethodBase.GetCurrentMethod().Name, (int)LoggingLevel.High, Thread.CurrentThread.Name);
            }
            finally
            {
                owner.myDBManager.FreeDBConn(stationIndex);
            }
        }

        /// <summary>
        /// Returns the stored slot for the name, or -1 for an unknown name or when the lookup
        /// throws.
        /// </summary>
        private int GetModelIndex(string _ModelName)
        {
            int idx = -1;
            try
            {
                if (owner.myDataRepository.ModelsIndexList.ContainsKey(_ModelName))
                {
                    if (owner.myDataRepository.ModelsIndexList.TryGetValue(_ModelName, out idx))
                    {
                        return idx;
                    }
                    else
                    {
                        return -1;
                    }

                }
            }
            catch (Exception)
            {
                // do nothing
            }
            return idx;
        }

        /// <summary>
        /// Returns the first slot from index 0 whose Name is null; a full array shows a message box
        /// and yields -1, as does a logged exception.
        /// </summary>
        private int getFirstEmptyLocation()
        {
            try
            {
                for (int i = 0; i < owner.myDataRepository.Models.Length; i++)
                    if (owner.myDataRepository.Models[i].Name == null) return i;
                MessageBox.Show("Models list array is full!!!");
                return -1;
            }
            catch (Exception e)
            {
                owner.myLogManager.AddLine2LogFile(e.Message, GetType().Name, MethodBase.GetCurrentMethod().Name, (int)LoggingLevel.High, Thread.CurrentThread.Name);
                return -1;
            }
        }
    }
}
