/*
 * Edits the rule list of one model in the owner's data repository, picked by the model index given
 * at construction. The rules live in an array whose last slot counts as free when its Tag is null:
 * adding fills that slot or grows the array by one, and deleting shifts later rules down and
 * blanks the last slot. Each method catches any exception, logs it as an error through the owner's
 * log manager and returns false instead of throwing.
 */
using System;
using System.Data;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using System.Xml.Serialization;
using static DetectorThinClient.Definitions;


namespace DetectorThinClient
{
    public class RulesEditMonitor
    {
        private Program owner;
        private string modelname;
        /// <summary>
        /// Position in the owner's Models array that every method edits; it is not checked here, so
        /// a bad value shows up as a logged failure on each call.
        /// </summary>
        private int modelindex;

        public RulesEditMonitor(Program obj, string name, int index)
        {
            modelname = name;
            modelindex = index;
            owner = obj;
        }

        /// <summary>
        /// With 3 rules whose last Tag is set, the array grows to 4 and the rule lands at index 3;
        /// if that last Tag is null, the rule overwrites index 2 and the length stays 3.
        /// </summary>
        public bool AddRule (Definitions.Rule aRule)
        {
            try
            {
                //Sizeup rules array
                if (owner.myDataRepository.Models[modelindex].Rules[owner.myDataRepository.Models[modelindex].Rules.Length-1].Tag!=null)
                    Array.Resize(ref owner.myDataRepository.Models[modelindex].Rules,owner.myDataRepository.Models[modelindex].Rules.Length + 1);

                owner.myDataRepository.Models[modelindex].Rules[owner.myDataRepository.Models[modelindex].Rules.Length - 1] = aRule;
                return true;
            }
            catch (Exception ex)
            {
                owner.myLogManager.AddLine2LogFile(ex.Message, GetType().Name, MethodBase.GetCurrentMethod().Name, (int)Constant.typMessage.Err, Thread.CurrentThread.Name);
                return false;
            }

        }

        /// <summary>
        /// Replaces the whole rule at array position ruleindex; an out-of-range index is caught,
        /// logged, and returns false.
        /// </summary>
        public bool UpdateRule(int ruleindex, Definitions.Rule aRule)
        {
            try
            {
                owner.myDataRepository.Models[modelindex].Rules[ruleindex] = aRule;

                return true;
            }
            catch (Exception ex)
            {
                owner.myLogManager.AddLine2LogFile(ex.Message, GetType().Name, MethodBase.GetCurrentMethod().Name, (int)Constant.typMessage.Err, Thread.CurrentThread.Name);
                return false;
            }
        }

        /// <summary>
        /// ruleid is used as an array position; with 4 slots and ruleid 1, slots 1 and 2 take the
        /// rules from 2 and 3, then slot 3 is blanked while the length stays 4.
        /// </summary>
        public bool DeleteRule(int ruleid)
        {
            try
            {
                for (int i=ruleid; i < owner.myDataRepository.Models[modelindex].Rules.Length-1 ;i++)
                {
                    owner.myDataRepository.Models[modelindex].Rules[i] = owner.myDataRepository.Models[modelindex].Rules[i + 1];
                }
                // A null Tag marks this slot as free, so the next AddRule fills it rather than
                // resizing.
                owner.myDataRepository.Models[modelindex].Rules[owner.myDataRepository.Models[modelindex].Rules.Length - 1].Tag = null;
                owner.myDataRepository.Models[modelindex].Rules[owner.myDataRepository.Models[modelindex].Rules.Length - 1].Description = null;
                owner.myDataRepository.Models[modelindex].Rules[owner.myDataRepository.Models[modelindex].Rules.Length - 1].Logic = null;
                owner.myDataRepository.Models[modelindex].Rules[owner.myDataRepository.Models[modelindex].Rules.Length - 1].Status = (int)Rule_Status.DEACTIVATE;
                return true;
            }
            catch (Exception ex)
            {
                owner.myLogManager.AddLine2LogFile(ex.Message, GetType().Name, MethodBase.GetCurrentMethod().Name, (int)Constant.typMessage.Err, Thread.CurrentThread.Name);
                return false;
            }
        }

        /// <summary>
        /// Only the Status field changes; the rule's other fields are left as they are.
        /// </summary>
        public bool ActivateRule(int ruleid)
        {
            try
            {
                owner.myDataRepository.Models[modelindex].Rules[ruleid].Status = (int)Rule_Status.ACTIVATE;

                return true;
            }
            catch (Exception ex)
            {
                owner.myLogManager.AddLine2LogFile(ex.Message, GetType().Name, MethodBase.GetCurrentMethod().Name, (int)Constant.typMessage.Err, Thread.CurrentThread.Name);
                return false;
            }
        }

        public bool DeActivateRule(int ruleid)
        {
            try
            {
                owner.myDataRepository.Models[modelindex].Rules[ruleid].Status = (int)Rule_Status.DEACTIVATE;
                return true;
            }
            catch (Exception ex)
            {
                owner.myLogManager.AddLine2LogFile(ex.Message, GetType().Name, MethodBase.GetCurrentMethod().Name, (int)Constant.typMessage.Err, Thread.CurrentThread.Name);
                return false;
            }
        }
    }

}
