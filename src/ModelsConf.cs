/*
 * Builds a table of per-variable limits and statistics for the models named through AddModel,
 * reading them from the owner's data repository. AddModel collects names. GetData then creates a
 * fresh Results table with twelve text columns and calls getModelData for each collected name.
 * getModelData adds one row per named variable of every repository model whose name matches.
 * Errors are logged through the owner's log manager with severity 4 rather than thrown.
 */
using System;
using System.Data;

namespace DetectorThinClient
{
    public class ModelsConf
    {
        Program owner;
        frmServerReports report_owner;
        public DataTable Results;
        /// <summary>
        /// Starts with one empty slot. The first name fills it and each later name grows the array
        /// by one, so adding "A" then "B" gives ["A", "B"].
        /// </summary>
        private string[] modelsList = new string[1];
        
        //
        // Constructor
        //
        public ModelsConf(Program obj, frmServerReports rep)
        {
            this.owner = obj;
            this.report_owner = rep;
        }

        //
        // addModel
        // 
        public void AddModel(string modelName)
        {
            try
            {
                // A null slot 0 marks an empty list, so adding a null name as the first entry
                // leaves the list still empty.
                if (modelsList[0] == null)
                    modelsList[0] = modelName;
                else
                {
                    // Array.Resize copies into a new array one element longer, so each add copies
                    // the whole list.
                    Array.Resize(ref modelsList, modelsList.Length + 1);
                    modelsList[modelsList.Length - 1] = modelName;
                }
            }
            catch(Exception ex)
            {
                this.owner.myLogManager.AddLine2LogFile(ex.Message, this.GetType().Name, System.Reflection.MethodBase.GetCurrentMethod().Name, 4, "");
            }
        }



        public DataTable GetData()
        {
            try
            {
                // Results is replaced on every call, so a table returned earlier is not changed by
                // later calls.
                Results = new DataTable();
                // Columns added by name alone default to the string type, which matches the
                // formatted strings placed in each row.
                Results.Columns.Add("Model Name");
                Results.Columns.Add("Variable");
                Results.Columns.Add("Semantic");
                Results.Columns.Add("User Min");
                Results.Columns.Add("User Max");
                Results.Columns.Add("Stat Min");
                Results.Columns.Add("Stat Max");
                Results.Columns.Add("Valid Min");
                Results.Columns.Add("Valid Max");
                Results.Columns.Add("Average");
                Results.Columns.Add("STD");
                Results.Columns.Add("Median");

                // Duplicate names here produce duplicate rows. With no model added, slot 0 is null
                // and matches no repository name, so the table comes back with columns but no
                // rows.
                for (int i = 0; i < modelsList.Length; i++)
                    getModelData(i);

                return Results;
            }
            catch (Exception ex)
            {
                this.owner.myLogManager.AddLine2LogFile(ex.Message, this.GetType().Name, System.Reflection.MethodBase.GetCurrentMethod().Name, 4, "");
                // Null tells the caller that the call failed, which is distinct from an empty
                // table.
                return null;
            }
        }

        //**************************************************************
        //
        // getModelData
        //
        private void getModelData(int modelIndex)
        {
            // One buffer is reused for every row. Rows.Add copies its values into a new DataRow,
            // so later writes to the buffer do not alter rows already added.
            string[] row = new string[12];

            
            try
            {
                row[0] = modelsList[modelIndex];

                // Every repository model with a matching name contributes its rows, so duplicate
                // names in the repository also give repeated rows.
                for (int j = 0; j < this.owner.myDataRepository.Models.Length; j++)
                {
                    if (owner.myDataRepository.Models[j].Name != null &&
                        owner.myDataRepository.Models[j].Name.Equals(modelsList[modelIndex]))
                    {
                        if (owner.myDataRepository.Models[j].Name != null)
                        {
                            // Variables are loaded on demand through getVarScemanticName before
                            // the loop below reads them.
                            if (owner.myDataRepository.Models[j].Variables == null)
                                owner.myDataRepository.getVarScemanticName(j, " ");

                            for (int i = 0; i < owner.myDataRepository.Models[j].Variables.Length; i++)
                            {
                                // A variable without a name produces no row.
                                if (this.owner.myDataRepository.Models[j].Variables[i].Name != null)
                                {
                                    row[1] = this.owner.myDataRepository.Models[j].Variables[i].Name;
                                    row[2] = this.owner.myDataRepository.Models[j].Variables[i].SemanticName;
                                    // Numbers use the "0.000" format; for example, 2.5 becomes
                                    // "2.500" and 1.23456 becomes "1.235".
                                    row[3] = this.owner.myDataRepository.Models[j].Variables[i].UserLow.ToString("0.000");
                                    row[4] = this.owner.myDataRepository.Models[j].Variables[i].UserHigh.ToString("0.000");
                                    row[5] = this.owner.myDataRepository.Models[j].Variables[i].StatisticsLow.ToString("0.000");
                                    row[6] = this.owner.myDataRepository.Models[j].Variables[i].StatisticsHigh.ToString("0.000");
                                    row[7] = this.owner.myDataRepository.Models[j].Variables[i].ValidLow.ToString("0.000");
                                    row[8] = this.owner.myDataRepository.Models[j].Variables[i].ValidHigh.ToString("0.000");
                                    row[9] = this.owner.myDataRepository.Models[j].Variables[i].Average.ToString("0.000");
                                    row[10] = this.owner.myDataRepository.Models[j].Variables[i].STD.ToString("0.000");
                                    row[11] = this.owner.myDataRepository.Models[j].Variables[i].Median.ToString("0.000");


                                    Results.Rows.Add(row);
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // An error stops the remaining rows for this model only. Rows already added stay,
                // and GetData moves on to the next name.
                this.owner.myLogManager.AddLine2LogFile(ex.Message, this.GetType().Name, System.Reflection.MethodBase.GetCurrentMethod().Name, 4, "");
            }
        }
    }
}
