/*
 * Answers lookups against the models held in owner.myDataRepository: a variable name by its
 * semantic name, the limits of a variable, the distinct semantic names of a model, and a
 * comma-separated list of model names. Models are matched by exact, case-sensitive name. Before
 * reading semantic names, the lookups ask the repository to fill them through getVarScemanticName.
 * Most failures are logged through owner.myLogManager and turned into an empty or zeroed return
 * value, so callers never see an exception from a lookup.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace DetectorThinClient
{
    public class Patterns_External_Source
    {
        Program owner;
        /// <summary>
        /// Every query reads owner.myDataRepository, and the catch blocks log through
        /// owner.myLogManager, so owner has to be set before any method is called.
        /// </summary>
        public Patterns_External_Source(Program obj)
        {
            try
            {
                owner = obj;
            }
            catch (Exception ex)
            {

            }
        }


        /// <summary>
        /// Returns the Name of the first variable of the model named modelName whose SemanticName
        /// equals SemanticName. Returns "" when nothing matches or on any exception.
        /// </summary>
        public string getVarNameForSemanticName(string modelName, string SemanticName) //get semantic name
        {
            try
            {
                // Models are scanned in array order. When several models share modelName, each one
                // is searched until a match is found.
                for (int i=0;i< owner.myDataRepository.Models.Length;i++)
                {
                    if (owner.myDataRepository.Models[i].Name != null && owner.myDataRepository.Models[i].Name.Equals(modelName))
                    {
                        int kVar = 0;
                        // The model's variables are loaded from its XML on first use.
                        if (owner.myDataRepository.Models[i].Variables == null)
                            owner.myDataRepository.getVarScemanticName(i, "*");

                        while (kVar < owner.myDataRepository.Models[i].Variables.Length)
                        {
                            // A variable without a semantic name triggers another repository load,
                            // and then the same variable is checked again. If it still has no
                            // semantic name, it is skipped.
                            if (owner.myDataRepository.Models[i].Variables[kVar].SemanticName == null)
                                owner.myDataRepository.getVarScemanticName(i, "*");

                            if (owner.myDataRepository.Models[i].Variables[kVar].SemanticName != null)
                                if (owner.myDataRepository.Models[i].Variables[kVar].SemanticName.Equals(SemanticName))
                                {
                                    return owner.myDataRepository.Models[i].Variables[kVar].Name;
                                }

                            kVar++;
                        }
                    }
                }          


                return "";
            }
            catch (Exception ex)
            {
                // Logged at level 5 together with the class, method and thread name; the caller
                // only receives the empty string.
                owner.myLogManager.AddLine2LogFile(ex.Message, this.GetType().Name, System.Reflection.MethodBase.GetCurrentMethod().Name, 5, System.Threading.Thread.CurrentThread.Name);
                return "";
            }
        }

        /// <summary>
        /// Returns six values in a fixed order: ValidHigh, ValidLow, UserHigh, UserLow,
        /// StatisticsHigh, StatisticsLow, of the variable varName of the model named modelName.
        /// When nothing matches, all six stay 0, which callers cannot tell apart from real zero
        /// limits.
        /// </summary>
        public double[] getLimitsForVarName(string modelName, string varName)
        {
            // Allocated before the try, so both the no-match path and the exception path return it
            // with all six values still 0.
            double[] ret = new double[6];
            try
            {
                for (int i = 0; i < owner.myDataRepository.Models.Length; i++)
                {
                    if (owner.myDataRepository.Models[i].Name != null && owner.myDataRepository.Models[i].Name.Equals(modelName))
                    {
                        int kVar = 0;
                        if (owner.myDataRepository.Models[i].Variables == null)
                            owner.myDataRepository.getVarScemanticName(i, "*");

                        while (kVar < owner.myDataRepository.Models[i].Variables.Length)
                        {
                            if (owner.myDataRepository.Models[i].Variables[kVar].SemanticName == null)
                                owner.myDataRepository.getVarScemanticName(i, "*");

                            // The match is made on Name, but a variable whose SemanticName stays
                            // null is still skipped here, even when its Name equals varName.
                            if (owner.myDataRepository.Models[i].Variables[kVar].SemanticName != null)
                                if (owner.myDataRepository.Models[i].Variables[kVar].Name.Equals(varName))
                                {
                                    ret[0] = owner.myDataRepository.Models[i].Variables[kVar].ValidHigh;
                                    ret[1] = owner.myDataRepository.Models[i].Variables[kVar].ValidLow;
                                    ret[2] = owner.myDataRepository.Models[i].Variables[kVar].UserHigh;
                                    ret[3] = owner.myDataRepository.Models[i].Variables[kVar].UserLow;
                                    ret[4] = owner.myDataRepository.Models[i].Variables[kVar].StatisticsHigh;
                                    ret[5] = owner.myDataRepository.Models[i].Variables[kVar].StatisticsLow;
                                    return ret;
                                }

                            kVar++;
                        }
                    }
                }

                return ret;
            }
            catch (Exception ex)
            {
                owner.myLogManager.AddLine2LogFile(ex.Message, this.GetType().Name, System.Reflection.MethodBase.GetCurrentMethod().Name, 5, System.Threading.Thread.CurrentThread.Name);
                return ret;
            }
        }



        /// <summary>
        /// Returns the distinct semantic names of every model named _selectedModel, in variable
        /// order. Unlike the two lookups above, it does not load Variables when the array is null.
        /// A null array throws, and the catch logs at level 4 and returns the names gathered so
        /// far.
        /// </summary>
        public List<string> loadSiteParameters(string _selectedModel)
        {
            List<string> ret = new List<string>();

            try
            {

                //----   semantic names !!!!
                for (int i = 0; i < owner.myDataRepository.Models.Length; i++)
                {
                    if (owner.myDataRepository.Models[i].Name != null)
                        if (owner.myDataRepository.Models[i].Name != null)
                            if (owner.myDataRepository.Models[i].Name.Equals(_selectedModel))
                            {
                                for (int kVar = 0; kVar < owner.myDataRepository.Models[i].Variables.Length; kVar++)
                                {
                                    // Here the repository is called with "" as its second
                                    // argument, where the other lookups pass "*".
                                    if (owner.myDataRepository.Models[i].Variables[kVar].SemanticName == null)
                                        owner.myDataRepository.getVarScemanticName(i, "");

                                    if (owner.myDataRepository.Models[i].Variables[kVar].SemanticName != null)
              
                                        if (!ret.Contains(owner.myDataRepository.Models[i].Variables[kVar].SemanticName))

                                            ret.Add(owner.myDataRepository.Models[i].Variables[kVar].SemanticName);
                                }
                          
                            }
                           

                }
                return ret;
            }
            catch (Exception ex)
            {
                owner.myLogManager.AddLine2LogFile(ex.Message, this.GetType().Name, System.Reflection.MethodBase.GetCurrentMethod().Name, 4, System.Threading.Thread.CurrentThread.Name);
                return ret;
            }
        }

        /// <summary>
        /// Joins the non-null model names with commas, for example "A,B". The comma is decided by
        /// whether the text built so far is empty, so leading models with an empty name add
        /// nothing: names "" and "B" give "B".
        /// </summary>
        public string getModelsList()
        {
            string ret = "";
            try
            {
                for (int i = 0; i < owner.myDataRepository.Models.Length; i++)
                {
                    if (owner.myDataRepository.Models[i].Name != null)
                    {
                        if (!ret.Equals(""))
                            ret += ",";

                        ret += owner.myDataRepository.Models[i].Name;
                    }

                }
                return ret;
            }
            catch (Exception ex)
            {
  
                // Unlike the other lookups, this failure is not logged.
                return "";
            }
        }
    }
}
