/*
 * Builds a table for the requested models. Each name is checked against the Models array held by
 * the owner's repository, and each match adds one row, followed by a final Totals row. AddModel
 * collects the names first. GetData then walks them in the order they were added and rebuilds
 * Results from scratch on every call. Exceptions in either method are logged through the owner's
 * log manager instead of being thrown, and GetData then returns null.
 */
using System;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using System.Data;

namespace DetectorThinClient
{
    public class ModelsIndicators
    {
        Program owner;
        public DataTable Results;
        /// <summary>
        /// Starts with one empty slot that AddModel fills before it grows the array, so after
        /// adding "A" and "B" the list holds exactly those two names.
        /// </summary>
        string[] modelsList = new string[1];
        /// <summary>
        /// One counter per flag column, in the order V, D, U, E, S; the Totals row reads them as
        /// text.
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
                if (modelsList[0] == null)
                {
                    modelsList[0] = modelName;
                    return;
                }
                // Array.Resize copies the names into a new array one slot longer, so each added
                // name costs a copy of the whole list.
                Array.Resize(ref modelsList, modelsList.Length + 1);
                modelsList[modelsList.Length - 1] = modelName;
            }
            catch (Exception exc)
            {
                owner.myLogManager.AddLine2LogFile(exc.Message, this.GetType().Name,
                    MethodBase.GetCurrentMethod().Name,
                    (int)Definitions.LogType.ERROR, "");
            }
        }

        public DataTable GetData()
        {
            string[] rowVals = new string[7];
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

                for (int i = 0; i < modelsList.Length; i++)
                {
                    for (int j = 0; j < owner.myDataRepository.Models.Length; j++)
                    {
                        // Repository entries without a name are skipped, so the Equals call below
                        // is never made on null.
                        if (owner.myDataRepository.Models[j].Name == null) continue;

                        // The match is an ordinal, case-sensitive comparison, and a name that
                        // appears twice in the repository gives two rows.
                        if (owner.myDataRepository.Models[j].Name.Equals(modelsList[i].ToString()))
                        {
                            rowVals = new string[7];
                            rowVals[0] = modelsList[i];
                            rowVals[1] = "";
                            // A flag column gets "1" and its counter goes up when the Indicator
                            // text contains that letter; otherwise the cell stays null and shows
                            // as empty.
                            if (rowVals[1].Contains("V"))
                            {
                                rowVals[2] = "1"; _totals[0]++;
                            }
                            if (rowVals[1].Contains("D"))
                            {
                                rowVals[3] = "1"; _totals[1]++;
                            }
                            if (rowVals[1].Contains("U"))
                            {
                                rowVals[4] = "1"; _totals[2]++;
                            }
                            if (rowVals[1].Contains("E"))
                            {
                                rowVals[5] = "1"; _totals[3]++;
                            }
                            if (rowVals[1].Contains("S"))
                            {
                                rowVals[6] = "1"; _totals[4]++;
                            }
                            Results.Rows.Add(rowVals);
                        }
                    }
                }

                // In the Totals row the Indicator cell stays empty and the five flag columns carry
                // the counter values.
                rowVals = new string[7];
                rowVals[0] = "Totals";
                rowVals[1] = "";
                rowVals[2] = _totals[0].ToString();
                rowVals[3] = _totals[1].ToString();
                rowVals[4] = _totals[2].ToString();
                rowVals[5] = _totals[3].ToString();
                rowVals[6] = _totals[4].ToString();
                Results.Rows.Add(rowVals);

                return Results;
            }
            catch (Exception exc)
            {
                owner.myLogManager.AddLine2LogFile(exc.Message, this.GetType().Name,
                    MethodBase.GetCurrentMethod().Name,
                    (int)Definitions.LogType.ERROR, "");
                return null;
            }
        }
    }
}
