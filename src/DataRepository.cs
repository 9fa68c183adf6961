/*
 * Holds an in-memory table of up to 1000 models and fills each model's Variables and Rules arrays
 * from model XML. The two name-lookup methods work on a model that has no cached XML yet in a
 * fixed order. They first read the newest ModelXML row through the owner's database manager. They
 * then pass it to parseXML, which caches the document in Modelxml and copies each Variable and
 * Rule element into the arrays. Finally they search the cached XML. Every method except
 * getModelIndex catches exceptions and writes them to the owner's log manager, so callers get a
 * default value ('*', false, an empty string or no change) rather than an exception. The owner
 * Program passed to the constructor supplies the database manager, the log manager and the
 * DBIsOpen flag that this class uses.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Reflection;
using System.Xml;

namespace DetectorThinClient
{
    public class DataRepository
    {
        public int UserLevel = 3;
        private Program owner;
        /// <summary>
        /// Fixed pool of 1000 model slots; every method addresses a model by its position here, and
        /// getModelIndex maps a name to that position by linear scan.
        /// </summary>
        public Definitions.ModelProperties[] Models = new Definitions.ModelProperties[1000];
        public SortedList<string, int> ModelsIndexList = new SortedList<string, int>();

        /// <summary>
        /// Keeps the owning Program, whose myLogManager, myDBManager and DBIsOpen the other methods
        /// reach through this field; no other setup happens here.
        /// </summary>
        public DataRepository(Program obj)
        {
            try
            {
                owner = obj;
            }
            catch (Exception ex)
            {
                owner.myLogManager.AddLine2LogFile(ex.Message, GetType().Name, MethodBase.GetCurrentMethod().Name,
                    5, System.Threading.Thread.CurrentThread.Name);
            }
        }

        private int _varcount;

        /// <summary>
        /// Reuses the first slot whose Name is null, otherwise grows Variables by one and appends,
        /// so the array never shrinks here. Example: slots A, null, C put the new variable in slot
        /// 1; if all three are named, the array becomes length 4 with it at index 3. Names are not
        /// checked for duplicates. A null Variables array or a bad model index throws and is only
        /// logged.
        /// </summary>
        public void addVariable(int modelindex, Definitions.Variable aVar)
        {
            bool added = false;
            try
            {
                for (int i = 0; i < Models[modelindex].Variables.Length; i++)
                {
                    if (Models[modelindex].Variables[i].Name == null)
                    {
                        Models[modelindex].Variables[i] = aVar;
                        added = true;
                        break;
                    }
                }

                // Reached only when the scan above found no slot with a null Name.
                if (!added)
                {
                    Array.Resize(ref Models[modelindex].Variables, Models[modelindex].Variables.Length + 1);
                    Models[modelindex].Variables[Models[modelindex].Variables.Length - 1] = aVar;
                }
            }
            catch (Exception ex)
            {
                owner.myLogManager.AddLine2LogFile(ex.Message, GetType().Name, MethodBase
                    .GetCurrentMethod().Name, 5, System.Threading.Thread.CurrentThread.Name);
            }
        }

        /// <summary>
        /// Removes the first variable whose Name equals aVar.Name by shifting later entries left
        /// one place and clearing the last slot. The array length stays the same, which lets
        /// addVariable reuse the cleared slot. Example: A, B, C minus B gives A, C, default. Only
        /// names are compared. An empty slot (null Name) reached before the match throws on Equals,
        /// is logged, and leaves the array unchanged.
        /// </summary>
        public void deleteVar(int modelindex, Definitions.Variable aVar)
        {
            try
            {
                for (int i = 0; i < Models[modelindex].Variables.Length; i++)
                {
                    if (Models[modelindex].Variables[i].Name.Equals(aVar.Name))
                    {
                        for (int j = i; j < Models[modelindex].Variables.Length - 1; j++)
                        {
                            Models[modelindex].Variables[j] = Models[modelindex].Variables[j + 1];
                        }

                        // After the shift the last slot duplicates its left neighbour, so it is
                        // reset to the default value.
                        Models[modelindex].Variables[Models[modelindex].Variables.Length - 1] =
                            default(Definitions.Variable);
                        break;
                    }
                }
            }
            catch (Exception ex)
            {
                owner.myLogManager.AddLine2LogFile(ex.Message, GetType().Name, MethodBase
                    .GetCurrentMethod().Name, 5, System.Threading.Thread.CurrentThread.Name);
            }
        }

        /// <summary>
        /// Linear scan returning the first slot whose Name equals name, or -1 when none does. Slots
        /// with a null Name never match, since Equals against null is false. There is no try block
        /// here, so a null name throws to the caller.
        /// </summary>
        public int getModelIndex(string name)
        {
            int result = -1;
            for (int i = 0; i < owner.myDataRepository.Models.Length; i++)
            {
                if (name.Equals(owner.myDataRepository.Models[i].Name))
                {
                    result = i;
                    break;
                }
            }

            return result;
        }

        /// <summary>
        /// Returns the SemanticName of the variable matched by varname, loading and parsing the
        /// model XML first if this model has none cached. The result is '*' for an empty name, for
        /// no match, or for any exception. A null varname throws inside the first check and also
        /// ends as '*' through the catch.
        /// </summary>
        public string getVarScemanticName(int modelIndex, string varname)
        {
            string str;
            int reader = -1;
            System.Data.SqlClient.SqlDataReader result = null;
            XmlDocument xmlDocument = new XmlDocument();
            bool found = false;

            try
            {
                if (varname.Equals("") || varname == null)
                {
                    return "*";
                }

                // First use of this model: Variables is replaced by 32 fresh slots because
                // parseXML writes by the 1-based No value into an existing array and cannot grow
                // it. A No above 32 therefore makes parseXML fail at that variable.
                if (owner.myDataRepository.Models[modelIndex].Modelxml == null)
                {
                    owner.myDataRepository.Models[modelIndex].Variables = new Definitions.Variable[32];
                    // reader holds a connection handle, and -1 means none was obtained; that
                    // outcome is mirrored into owner.DBIsOpen.
                    reader = owner.myDBManager.GetFreeDBConn("GetCurrentModelVariables-semantic",
                        owner.myDataRepository.Models[modelIndex].Name);
                    if (reader == -1)
                    {
                        owner.DBIsOpen = false;
                    }
                    else
                    {
                        owner.DBIsOpen = true;
                    }
                    // The query takes the single ModelVersions row with the highest Id and does
                    // not filter on the model; the model name only reaches GetFreeDBConn. The
                    // nolock hint lets SQL Server read without taking shared locks.
                    if (owner.myDBManager.GetDataReader(
                        "SELECT top 1 ModelXML from ModelVersions with(nolock) order by Id desc", reader, ref result))
                    {
                        // With top 1 there is at most one row. A null ModelXML leaves xmlDocument
                        // empty, so parseXML finds no header and Modelxml stays null; the search
                        // below then throws and the method returns '*'.
                        while (result.Read())
                        {
                            if (result[0] != DBNull.Value)
                            {
                                str = result[0].ToString();
                                xmlDocument.LoadXml(str);
                            }
                        }

                        // The boolean from parseXML is not checked. If it failed after caching
                        // Modelxml, the search below still runs on the cached document.
                        owner.myDataRepository.parseXML(xmlDocument, modelIndex);
                    }
                }

                owner.myDBManager.FreeDBConn(reader);
                // A match is any child whose text equals varname, not only the Name child. found
                // is never reset between Variable elements, so the answer is the next SemanticName
                // child reached after the match. That child is in the same Variable if it follows
                // the match there, otherwise in a later one. Example: Name=Flow then
                // SemanticName=Rate returns Rate for 'Flow'.
                foreach (XmlNode variableNode in Models[modelIndex].Modelxml.SelectNodes("DralaLiaModel/Variables/Variable"))
                {
                    foreach (XmlNode childNode in variableNode.ChildNodes)
                    {
                        if (childNode.InnerText.Equals(varname))
                        {
                            found = true;
                        }

                        if (childNode.Name.Equals("SemanticName") & found)
                        {
                            return childNode.InnerText;
                        }
                    }
                }

                owner.myDBManager.FreeDBConn(reader);
                return "*";
            }
            catch (Exception ex)
            {
                owner.myLogManager.AddLine2LogFile(ex.Message, GetType().Name, MethodBase
                    .GetCurrentMethod().Name, 5, System.Threading.Thread.CurrentThread.Name);
                return "*";
            }
        }

        /// <summary>
        /// Reverse of getVarScemanticName: returns the Name of the variable whose child text equals
        /// varsemanticname. It uses the same lazy loading and gives the same '*' results for empty
        /// input, no match or exceptions.
        /// </summary>
        public string getVarName(int modelIndex, string varsemanticname)
        {
            string str;
            int reader = -1;
            System.Data.SqlClient.SqlDataReader result = null;
            XmlDocument xmlDocument = new XmlDocument();
            bool found = false;
            string varName = "";

            try
            {
                // Same empty and null handling as getVarScemanticName: a null value throws here
                // and is turned into '*' by the catch.
                if (varsemanticname.Equals("") || varsemanticname == null)
                {
                    return "*";
                }

                // Same first-use load as getVarScemanticName, including the reset of Variables to
                // 32 fresh slots before parsing.
                if (owner.myDataRepository.Models[modelIndex].Modelxml == null)
                {
                    owner.myDataRepository.Models[modelIndex].Variables = new Definitions.Variable[32];
                    reader = owner.myDBManager.GetFreeDBConn("GetCurrentModelVariables-semantic",
                        owner.myDataRepository.Models[modelIndex].Name);
                    if (reader == -1)
                    {
                        owner.DBIsOpen = false;
                    }
                    else
                    {
                        owner.DBIsOpen = true;
                    }
                    if (owner.myDBManager.GetDataReader(
                        "SELECT top 1 ModelXML from ModelVersions with(nolock) order by Id desc", reader, ref result))
                    {
                        while (result.Read())
                        {
                            if (result[0] != DBNull.Value)
                            {
                                str = result[0].ToString();
                                xmlDocument.LoadXml(str);
                            }
                        }

                        owner.myDataRepository.parseXML(xmlDocument, modelIndex);
                    }
                }

                owner.myDBManager.FreeDBConn(reader);
                // varName holds the last Name child seen, across Variable elements, and the method
                // returns as soon as any child's text matches. So the returned Name belongs to the
                // matching Variable only when Name precedes the match there. Otherwise it is the
                // previous variable's Name, or an empty string for the first Variable. Example:
                // Name=Flow, SemanticName=Rate returns Flow for 'Rate'. Text equal to a Name also
                // matches and returns that name.
                foreach (XmlNode variableNode in Models[modelIndex].Modelxml.SelectNodes("DralaLiaModel/Variables/Variable"))
                {
                    foreach (XmlNode childNode in variableNode.ChildNodes)
                    {
                        if (childNode.Name.Equals("Name"))
                        {
                            varName = childNode.InnerText;
                        }

                        if (childNode.InnerText.Equals(varsemanticname))
                        {
                            found = true;
                        }

                        if (found)
                        {
                            owner.myDBManager.FreeDBConn(reader);
                            return varName;
                        }
                    }
                }

                owner.myDBManager.FreeDBConn(reader);
                return "*";
            }
            catch (Exception ex)
            {
                owner.myLogManager.AddLine2LogFile(ex.Message, GetType().Name, MethodBase
                    .GetCurrentMethod().Name, 5, System.Threading.Thread.CurrentThread.Name);
                return "*";
            }
        }

        /// <summary>
        /// Copies the model document into Models[ModelIndex]. It caches the document in Modelxml
        /// when a Header/InputDataFile node exists, fills Variables from each Variable element and
        /// rebuilds Rules from each Rule element. Variables must already have enough slots, since
        /// elements are written by their 1-based No and never appended. Any bad number, bool or
        /// enum text, or No out of range, stops the parse, logs it and returns false, keeping the
        /// fields set so far.
        /// </summary>
        public bool parseXML(XmlDocument xmlDoc, int ModelIndex)
        {
            int index = 0;
            double result;

            try
            {
                // Without this node the document is logged and not cached, yet its variables and
                // rules are still read below.
                if (xmlDoc.SelectSingleNode("DralaLiaModel/Header/InputDataFile") != null)
                {
                    Models[ModelIndex].Modelxml = xmlDoc;
                }
                else
                {
                    owner.myLogManager.AddLine2LogFile("Missing parameter in XML file: InputDataFile", GetType().Name,
                        MethodBase.GetCurrentMethod().Name, 5,
                        System.Threading.Thread.CurrentThread.Name);
                }

                // index is set only by a No child, so every field child must come after No within
                // its Variable. Earlier children write to the slot of the previous variable's No;
                // for the very first Variable, index is 0 and index - 1 throws. No 1 writes slot
                // 0.
                foreach (XmlNode variableNode in xmlDoc.SelectNodes("DralaLiaModel/Variables/Variable"))
                {
                    if (variableNode.Name.Equals("Variable"))
                    {
                        XmlNodeList childNodes = variableNode.ChildNodes;
                        foreach (XmlNode childNode in childNodes)
                        {
                            if (childNode.Name.Equals("No"))
                            {
                                index = int.Parse(childNode.InnerText.Trim());
                            }

                            if (childNode.Name.Equals("Name"))
                            {
                                Models[ModelIndex].Variables[index - 1].Name = childNode.InnerText.Trim();
                            }

                            // Roles outside 0..3 fall back to 1, while text that is not an integer
                            // still throws and ends the parse.
                            if (childNode.Name.Equals("VarRole"))
                            {
                                Models[ModelIndex].Variables[index - 1].VarRole =
                                    int.Parse(childNode.InnerText.Trim());
                                if ((Models[ModelIndex].Variables[index - 1].VarRole < 0) |
                                    (Models[ModelIndex].Variables[index - 1].VarRole > 3))
                                {
                                    Models[ModelIndex].Variables[index - 1].VarRole = 1;
                                }
                            }

                            if (childNode.Name.Equals("VarFormat"))
                            {
                                Models[ModelIndex].Variables[index - 1].Format = childNode.InnerText.Trim();
                            }

                            if (childNode.Name.Equals("ValidHigh"))
                            {
                                Models[ModelIndex].Variables[index - 1].ValidHigh =
                                    double.Parse(childNode.InnerText.Trim());
                            }

                            if (childNode.Name.Equals("ValidLow"))
                            {
                                Models[ModelIndex].Variables[index - 1].ValidLow =
                                    double.Parse(childNode.InnerText.Trim());
                            }

                            if (childNode.Name.Equals("Units"))
                            {
                                Models[ModelIndex].Variables[index - 1].Units = childNode.InnerText.Trim();
                            }

                            if (childNode.Name.Equals("UserHigh"))
                            {
                                Models[ModelIndex].Variables[index - 1].UserHigh =
                                    double.Parse(childNode.InnerText.Trim());
                            }

                            if (childNode.Name.Equals("UserLow"))
                            {
                                Models[ModelIndex].Variables[index - 1].UserLow =
                                    double.Parse(childNode.InnerText.Trim());
                            }

                            if (childNode.Name.Equals("DataHigh"))
                            {
                                Models[ModelIndex].Variables[index - 1].DataHigh =
                                    double.Parse(childNode.InnerText.Trim());
                            }

                            if (childNode.Name.Equals("DataLow"))
                            {
                                Models[ModelIndex].Variables[index - 1].DataLow =
                                    double.Parse(childNode.InnerText.Trim());
                            }

                            if (childNode.Name.Equals("Average"))
                            {
                                Models[ModelIndex].Variables[index - 1].Average =
                                    double.Parse(childNode.InnerText.Trim());
                            }

                            if (childNode.Name.Equals("Median"))
                            {
                                Models[ModelIndex].Variables[index - 1].Median =
                                    double.Parse(childNode.InnerText.Trim());
                            }

                            if (childNode.Name.Equals("STD"))
                            {
                                Models[ModelIndex].Variables[index - 1].STD =
                                    double.Parse(childNode.InnerText.Trim());
                            }

                            // Text that is not a number falls back to UserLow times 1.01: UserLow
                            // 100 gives 101, and -100 gives -101. The value of UserLow is read
                            // when this child is reached, so UserLow must come earlier in the
                            // element to be used.
                            if (childNode.Name.Equals("StatisticsLow"))
                            {
                                if (double.TryParse(childNode.InnerText.Trim(), out result))
                                {
                                    Models[ModelIndex].Variables[index - 1].StatisticsLow =
                                        double.Parse(childNode.InnerText.Trim());
                                }
                                else
                                {
                                    Models[ModelIndex].Variables[index - 1].StatisticsLow =
                                        Models[ModelIndex].Variables[index - 1].UserLow * 1.01;
                                }
                            }

                            // Fallback is UserHigh times 0.99, e.g. 200 gives 198, with the same
                            // ordering rule as StatisticsLow.
                            if (childNode.Name.Equals("StatisticsHigh"))
                            {
                                if (double.TryParse(childNode.InnerText.Trim(), out result))
                                {
                                    Models[ModelIndex].Variables[index - 1].StatisticsHigh =
                                        double.Parse(childNode.InnerText.Trim());
                                }
                                else
                                {
                                    Models[ModelIndex].Variables[index - 1].StatisticsHigh =
                                        Models[ModelIndex].Variables[index - 1].UserHigh * 0.99;
                                }
                            }

                            if (childNode.Name.Equals("OperationalVariable"))
                            {
                                Models[ModelIndex].Variables[index - 1].OperationalVariable =
                                    bool.Parse(childNode.InnerText.Trim());
                            }

                            if (childNode.Name.Equals("IntervalSize"))
                            {
                                Models[ModelIndex].Variables[index - 1].IntervalSize =
                                    double.Parse(childNode.InnerText.Trim());
                            }

                            if (childNode.Name.Equals("RoundFactor"))
                            {
                                Models[ModelIndex].Variables[index - 1].RoundFactor =
                                    int.Parse(childNode.InnerText.Trim());
                            }

                            if (childNode.Name.Equals("DensityVar"))
                            {
                                Models[ModelIndex].Variables[index - 1].DensityVariable =
                                    bool.Parse(childNode.InnerText.Trim());
                            }

                            // Enum.Parse accepts a member name or numeric text and is
                            // case-sensitive in this overload. Unknown text throws and ends the
                            // parse.
                            if (childNode.Name.Equals("TopologyType"))
                            {
                                Models[ModelIndex].Variables[index - 1].VarTopology =
                                    (Definitions.TopologyType) Enum.Parse(typeof(Definitions.TopologyType),
                                        childNode.InnerText.ToString().Trim());
                            }

                            if (childNode.Name.Equals("TopologyTarget"))
                            {
                                Models[ModelIndex].Variables[index - 1].VarTarget =
                                    double.Parse(childNode.InnerText.Trim());
                            }

                            if (childNode.Name.Equals("Chart_AutoScale"))
                            {
                                Models[ModelIndex].Variables[index - 1].Chart_autoscale =
                                    bool.Parse(childNode.InnerText.Trim());
                            }

                            // The integer is split into bytes least significant first, and the
                            // bytes are reversed on big-endian machines so the order is the same.
                            // The low byte becomes red, the next green and the third blue. The top
                            // byte is ignored and alpha is 255. Example: 255 gives red 255, and
                            // 65280 gives pure green.
                            if (childNode.Name.Equals("Chart_Color"))
                            {
                                byte[] byteData = BitConverter.GetBytes(int.Parse(childNode.InnerText.Trim()));
                                if (!BitConverter.IsLittleEndian)
                                {
                                    Array.Reverse(byteData);
                                }

                                Models[ModelIndex].Variables[index - 1].Chart_Color =
                                    Color.FromArgb(byteData[0], byteData[1], byteData[2]);
                            }

                            if (childNode.Name.Equals("Chart_Min"))
                            {
                                Models[ModelIndex].Variables[index - 1].Chart_Min =
                                    double.Parse(childNode.InnerText.Trim());
                            }

                            if (childNode.Name.Equals("Chart_Max"))
                            {
                                Models[ModelIndex].Variables[index - 1].Chart_Max =
                                    double.Parse(childNode.InnerText.Trim());
                            }

                            if (childNode.Name.Equals("SignificantChange"))
                            {
                                Models[ModelIndex].Variables[index - 1].significantChange =
                                    double.Parse(childNode.InnerText.Trim());
                            }

                            if (childNode.Name.Equals("Weight"))
                            {
                                Models[ModelIndex].Variables[index - 1].weight =
                                    double.Parse(childNode.InnerText.Trim());
                            }

                            if (childNode.Name.Equals("SemanticName"))
                            {
                                Models[ModelIndex].Variables[index - 1].SemanticName =
                                    childNode.InnerText.Trim();
                            }

                            // Unparseable tail text keeps the slot's earlier value instead of
                            // failing the parse, as HideIndication does below.
                            if (childNode.Name.Equals("TailLow"))
                            {
                                if (double.TryParse(childNode.InnerText.Trim(), out result))
                                {
                                    Models[ModelIndex].Variables[index - 1].LowTail = result;
                                }
                            }

                            if (childNode.Name.Equals("TailHigh"))
                            {
                                if (double.TryParse(childNode.InnerText.Trim(), out result))
                                {
                                    Models[ModelIndex].Variables[index - 1].HighTail = result;
                                }
                            }

                            if (childNode.Name.Equals("HideIndication"))
                            {
                                var temp = false;
                                if (bool.TryParse(childNode.InnerText.Trim(), out temp))
                                {
                                    Models[ModelIndex].Variables[index - 1].HideIndication = temp;
                                }
                            }
                        }
                    }
                }

                // Rules is rebuilt from scratch on every parse, starting with one slot.
                owner.myDataRepository.Models[ModelIndex].Rules = new Definitions.Rule[1];
                foreach (XmlNode ruleNode in xmlDoc.SelectNodes("DralaLiaModel/Rules/Rule"))
                {
                    if (ruleNode.Name.Equals("Rule"))
                    {
                        foreach (XmlNode childNode in ruleNode.ChildNodes)
                        {
                            // Ids are 1-based. The array grows to index + 1 only when it is
                            // shorter than index: Id 3 on a length-1 array gives length 4 and uses
                            // slot 2, while Id 1 uses slot 0 with no resize. Id 0 or below fails
                            // the parse. Children before Id use the index left by the previous
                            // rule, or by the last variable for the first rule.
                            if (childNode.Name.Equals("Id"))
                            {
                                index = int.Parse(childNode.InnerText.Trim());
                                if (owner.myDataRepository.Models[ModelIndex].Rules.Length < index)
                                {
                                    Array.Resize(ref owner.myDataRepository.Models[ModelIndex].Rules, index + 1);
                                }
                            }

                            if (childNode.Name.Equals("Tag"))
                            {
                                owner.myDataRepository.Models[ModelIndex].Rules[index - 1].Tag =
                                    childNode.InnerText.Trim();
                            }

                            if (childNode.Name.Equals("Description"))
                            {
                                owner.myDataRepository.Models[ModelIndex].Rules[index - 1].Description =
                                    childNode.InnerText.Trim();
                            }

                            if (childNode.Name.Equals("Status"))
                            {
                                owner.myDataRepository.Models[ModelIndex].Rules[index - 1].Status =
                                    int.Parse(childNode.InnerText.Trim());
                            }

                            if (childNode.Name.Equals("Logic"))
                            {
                                owner.myDataRepository.Models[ModelIndex].Rules[index - 1].Logic =
                                    childNode.InnerText.Trim();
                            }
                        }
                    }
                }

                return true;
            }
            catch (Exception ex)
            {
                owner.myLogManager.AddLine2LogFile(ex.Message, GetType().Name, MethodBase
                    .GetCurrentMethod().Name, 5, System.Threading.Thread.CurrentThread.Name);
                return false;
            }
        }

        /// <summary>
        /// Formats the RGB channels as '0x' plus two lowercase hex digits each and drops alpha.
        /// Example: red 255, green 16, blue 32 gives '0xff1020'. Errors give an empty string and
        /// are logged at level 4, where the other methods use 5.
        /// </summary>
        public string HexConverter(Color c)
        {
            string result = string.Empty;
            try
            {
                result = "0x" + c.R.ToString("x2") + c.G.ToString("x2") + c.B.ToString("x2");
            }
            catch (Exception ex)
            {
                owner.myLogManager.AddLine2LogFile(ex.Message, GetType().Name, MethodBase
                    .GetCurrentMethod().Name, 4, System.Threading.Thread.CurrentThread.Name);
            }

            return result;
        }
    }
}
