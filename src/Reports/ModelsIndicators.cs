/*
 * Builds a table with one row per selected model that matches a named model in the shared
 * repository, then adds a final totals row. AddModel collects names into a list that GetData
 * walks, and for each name GetData scans every repository model. So a name added twice, or
 * matching several repository entries, yields several rows. Each of the five flag columns V, D, U,
 * E and S gets "1" and bumps its counter when the row's indicator text contains that letter, and
 * the counters feed the totals row. Errors are logged through the owner, and GetData then returns
 * null.
 */
using System;
using System.Linq;
using System.Data;
using System.Data.SqlClient;
using System.Reflection;

namespace DetectorThinClient.Reports
{
    public class ModelsIndicators
    {
        Program owner;
        public DataTable Results;
        /// <summary>
        /// Starts with one null slot, which the first AddModel fills; each later call grows the
        /// array by one. Example: adding "A" then "B" gives ["A"], then ["A", "B"].
        /// </summary>
        string[] modelsList = new string[1];
        /// <summary>
        /// Counters for V, D, U, E and S, in that order. They are never reset, so a second GetData
        /// call on the same instance adds to the totals of the first.
        /// </summary>
        int[] _totals = new int[5];

        public ModelsIndicators(Program obj)
        {
            owner = obj;
        }

        public void AddModel(string modelName)
        {
            try
            {
                // A null slot 0 marks a list that has had no model added yet.
                if (modelsList[0] == null)
                {
                    modelsList[0] = modelName;
                    return;
                }

                Array.Resize(ref modelsList, modelsList.Length + 1);
                modelsList[modelsList.Length - 1] = modelName;

            }
            catch (Exception ex)
            {
                owner.myLogManager.AddLine2LogFile(ex.Message, GetType().Name,  MethodBase.GetCurrentMethod().Name, (int)Definitions.LogType.Event, "");
            }
        }

        public DataTable GetData()
        {
            string[] rowInfo = new string[7];
            int modelIndex, intIndex;

            try
            {
                Results = new DataTable();
                Results.Columns.Add("Model Name");
                Results.Columns.Add("Indicator");
                Results.Columns.Add("V");
                Results.Columns.Add("D");
                Results.Columns.Add("U");
                Results.Columns.Add("E");
                Results.Columns.Add("S");

                for (modelIndex = 0; modelIndex < modelsList.Length; modelIndex++)
                {
                    for (intIndex = 0; intIndex < owner.myDataRepository.Models.Length; intIndex++)
                    {
                        // If no model was added, modelsList[0] is null, so the first named
                        // repository model makes ToString throw; the catch then logs and GetData
                        // returns null.
                        if (owner.myDataRepository.Models[intIndex].Name != null && owner.myDataRepository.Models[intIndex].Name.Equals(modelsList[modelIndex].ToString()) == true)
                        {
                            rowInfo = new string[7];
                            rowInfo[0] = modelsList[modelIndex];
                            // The indicator cell is written as an empty string here, and each
                            // letter test below reads this cell.
                            rowInfo[1] = "";
                            if (rowInfo[1].Contains("V") == true)
                            {
                                rowInfo[2] = "1";
                                _totals[0] = _totals[0] + 1;
                            }
                            if (rowInfo[1].Contains("D") == true)
                            {
                                rowInfo[3] = "1";
                                _totals[1] = _totals[1] + 1;
                            }

                            if (rowInfo[1].Contains("U") == true)
                            {
                                rowInfo[4] = "1";
                                _totals[2] = _totals[2] + 1;
                            }
                            if (rowInfo[1].Contains("E") == true)
                            {
                                rowInfo[5] = "1";
                                _totals[3] = _totals[3] + 1;
                            }

                            if (rowInfo[1].Contains("S") == true)
                            {
                                rowInfo[6] = "1";
                                _totals[4] = _totals[4] + 1;
                            }
                            Results.Rows.Add(rowInfo);
                        }

                    }

                }

                // The totals row leaves the indicator cell empty and writes each counter as text,
                // so a counter that was never bumped shows "0".
                rowInfo = new string[7];
                rowInfo[0] = "Totals";
                rowInfo[1] = "";
                rowInfo[2] = _totals[0].ToString();
                rowInfo[3] = _totals[1].ToString();
                rowInfo[4] = _totals[2].ToString();
                rowInfo[5] = _totals[3].ToString();
                rowInfo[6] = _totals[4].ToString();
                Results.Rows.Add(rowInfo);
                return Results;
            }
            catch (Exception ex)
            {
                owner.myLogManager.AddLine2LogFile(ex.Message, GetType().Name,  MethodBase.GetCurrentMethod().Name, (int)Definitions.LogType.Event, "");
                return null;
            }
        }


    }
}
