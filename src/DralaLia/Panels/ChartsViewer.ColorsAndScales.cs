using System;
using System.Drawing;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;

namespace DralaLia.Panels
{
    // The members the other parts call and no part defines.
    public partial class ChartsViewer : UserControl
    {
        private string HexConverter(Color c)
        {
            return owner.myDataRepository.HexConverter(c);
        }

        // Every read loop checks stopReport; the Stop button is what sets it.
        private void btnStop_Click(object sender, EventArgs e)
        {
            stopReport = true;
        }

        private void setColorArray()
        {
            for (int k = 0; k < colors.Length; k++)
                colors[k] = Convert.ToInt32(HexConverter(getColor("", k % 4 + 1)), 16);
        }

        /// <summary>
        /// The scale boxes of the first four checked variables (the raw chart's order): the colour and
        /// scale kept in VarColorScale, or else the model's ones and the default colour of the name.
        /// </summary>
        private void updateColorBox()
        {
            GroupBox[] grp = { grpVar1, grpVar2, grpVar3, grpVar4 };
            Button[] btn = { btnColorVar1, btnColorVar2, btnColorVar3, btnColorVar4 };
            TextBox[] low = { txtLow1, txtLow2, txtLow3, txtLow4 }, high = { txtHigh1, txtHigh2, txtHigh3, txtHigh4 };
            try
            {
                for (int n = 0; n < 4 && n < clbVars.CheckedItems.Count; n++)
                {
                    string name = clbVars.CheckedItems[n].ToString();
                    Color col = Color.Empty;
                    double min = 0, max = 0;
                    int k = Array.FindIndex(myColorScaleManager.VarColorScaleList, v => name.Equals(v.VarName));
                    if (k >= 0)
                    {
                        col = Color.FromArgb(255, Color.FromArgb(Convert.ToInt32(myColorScaleManager.VarColorScaleList[k].VarColor, 16)));
                        min = myColorScaleManager.VarColorScaleList[k].MinValue;
                        max = myColorScaleManager.VarColorScaleList[k].MaxValue;
                    }
                    else
                    {
                        myColorScaleManager.getColorScale(modelindex, name, ref col, ref min, ref max);
                        if (col.A == 0)
                            col = SetColor.NameHasColor(name) ? SetColor.GetColor4Name(name) : getColor(owner.myDataRepository.getVarScemanticName(modelindex, name), n + 1);
                    }
                    grp[n].Text = name;
                    btn[n].BackColor = col;
                    low[n].Text = min.ToString();
                    high[n].Text = max.ToString();
                }
            }
            catch (Exception ex)
            {
                owner.myLogManager.AddLine2LogFile(ex.Message, GetType().Name, MethodBase.GetCurrentMethod().Name, 4, Thread.CurrentThread.Name);
            }
        }

        /// <summary>
        /// Keeps the colour and scale the raw chart was drawn with, per variable, in VarColorScale.
        /// </summary>
        private void saveVarsScaleFormat()
        {
            Button[] btn = { btnColorVar1, btnColorVar2, btnColorVar3, btnColorVar4 };
            TextBox[] low = { txtLow1, txtLow2, txtLow3, txtLow4 }, high = { txtHigh1, txtHigh2, txtHigh3, txtHigh4 };
            try
            {
                for (int n = 0; n < 4 && n < clbVars.CheckedItems.Count; n++)
                {
                    string name = clbVars.CheckedItems[n].ToString();
                    double min, max;
                    double.TryParse(low[n].Text, out min);
                    double.TryParse(high[n].Text, out max);
                    if (myColorScaleManager.checkColor(name))
                        myColorScaleManager.UpdateColorScale(name, btn[n].BackColor, min, max);
                    else
                        myColorScaleManager.AddColorScale(name, btn[n].BackColor, min, max);
                }
            }
            catch (Exception ex)
            {
                owner.myLogManager.AddLine2LogFile(ex.Message, GetType().Name, MethodBase.GetCurrentMethod().Name, 4, Thread.CurrentThread.Name);
            }
        }

        /// <summary>
        /// One '1'/'0' per option a chart type reads, in this order.
        /// </summary>
        private void setEnableDisable(string flags)
        {
            Control[] opt = { cbShowAbsolutCases, cbShowTopolog, cbShowDistancetoCluster, cbHistogramALData, cbSampleData, cbShowValidOnly, cbManualY };
            for (int k = 0; k < opt.Length; k++)
                opt[k].Enabled = flags[k] == '1';
        }
    }
}
