/*
 * Displays one record of pattern statistics in a fixed-size list box: a date line first, then one
 * labelled line per comma-separated value. ShowProperties splits the record and pairs each field's
 * position with a label from getpropertyDescription, so the order of values in the input must
 * match the label order. The Load handler does nothing, and the list is filled only when a caller
 * invokes ShowProperties. Errors while filling are swallowed, so the list keeps whatever items
 * were added before the failure.
 */
using System;
using System.Windows.Forms;


namespace DetectorThinClient
{
    public partial class frmPatternWindowsProperties : Form
    {
        /// <summary>
        /// InitializeComponent creates lstProperties and wires the Load event, so it has to run
        /// before ShowProperties touches the list.
        /// </summary>
        public frmPatternWindowsProperties()
        {
            InitializeComponent();
        }

        private void frmPatternWindowsProperties_Load(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Clearing the list first means repeated calls replace the display rather than append to
        /// it. The date string is shown as given and is not parsed. For example, a date and
        /// "1.5,0.2,1.4" give four items: the date, "AVG_0................:1.5",
        /// "STD_0................:0.2" and "Median_0.............:1.4".
        /// </summary>
        public  void ShowProperties( string sdate , string line)
        {
            // Any exception is discarded without logging. If line is null, Split throws before
            // Clear runs, so the list keeps the previous record.
            try
            {
                // Split keeps empty fields. For example, "1,,3" yields three entries, and the
                // second shows its label with nothing after it. A trailing comma adds an empty
                // last entry in the same way.
                string[] savp = line.Split(',');
                lstProperties.Items.Clear();
                lstProperties.Items.Add(sdate);
                // The index is both the field's position in the input and the label selector. A
                // record with more than sixty fields gets the default label for every field from
                // index 60 on.
                for(int i = 0; i < savp.Length; i++)
                {
                    lstProperties.Items.Add(getpropertyDescription(i) + savp[i]);
                }
            }
            catch (Exception)
            {
                
            }
        }
        /// <summary>
        /// Maps a field index to a fixed-width label. The list box uses Courier New, so the dot
        /// padding lines up all the values in one column. Indices run 0 to 59 as four groups of
        /// fifteen statistics with suffixes _0 to _3. The group is i / 15 and the statistic is i %
        /// 15; for example, 17 is group 1, statistic 2, giving Median_1. A new statistic has to be
        /// added to every group, and every index after it has to be renumbered.
        /// </summary>
        private string getpropertyDescription(int i)
        {
            // Each case returns directly, which ends the switch without break statements. Labels
            // are 22 characters wide, so values start in the same column.
            switch (i)
            {
                // Cases 0 to 14 form group 0, which is the first fifteen fields of the record.
                case 0:
                    return "AVG_0................:";
                    
                case 1:
                    return "STD_0................:";
                    
                case 2:
                    return "Median_0.............:";
                    
                case 3:
                    return "Max_0................:";
                    
                case 4:
                    return "Min_0................:";
                    
                case 5:
                    return "High_Normal_0........:";
                    
                case 6:
                    return "Low_Normal_0.........:";
                    
                case 7:
                    return "AreaAboveBelow_0.....:";
                    
                case 8:
                    return "FirstDerivative_0....:";
                    
                case 9:
                    return "SecondDerivative_0...:";
                    
                case 10:
                    return "PositiveToNegative_0.:";
                    
                case 11:
                    return "NegativeToPositive_0.:";
                    
                case 12:
                    return "PositiveDerivative_0.:";
                    
                case 13:
                    return "NegativeDerivative_0.:";
                    
                case 14:
                    return "CV1_0................:";
                    
                // From here the same fifteen statistics repeat for group 1, in the same order,
                // with only the suffix changed.
                case 15:
                    return "AVG_1................:";
                    
                case 16:
                    return "STD_1................:";
                    
                case 17:
                    return "Median_1.............:";
                    
                case 18:
                    return "Max_1................:";
                    
                case 19:
                    return "Min_1................:";
                    
                case 20:
                    return "High_Normal_1........:";
                    
                case 21:
                    return "Low_Normal_1.........:";
                    
                case 22:
                    return "AreaAboveBelow_1.....:";
                    
                case 23:
                    return "FirstDerivative_1....:";
                    
                case 24:
                    return "SecondDerivative_1...:";
                    
                case 25:
                    return "PositiveToNegative_1.:";
                    
                case 26:
                    return "NegativeToPositive_1.:";
                    
                case 27:
                    return "PositiveDerivative_1.:";
                    
                case 28:
                    return "NegativeDerivative_1.:";
                    
                case 29:
                    return "CV1_1................:";
                    
                // Group 2 starts here at index 30 and follows the same order.
                case 30:
                    return "AVG_2................:";
                    
                case 31:
                    return "STD_2................:";
                    
                case 32:
                    return "Median_2.............:";
                    
                case 33:
                    return "Max_2................:";
                    
                case 34:
                    return "Min_2................:";
                    
                case 35:
                    return "High_Normal_2........:";
                    
                case 36:
                    return "Low_Normal_2.........:";
                    
                case 37:
                    return "AreaAboveBelow_2.....:";
                    
                case 38:
                    return "FirstDerivative_2....:";
                    
                case 39:
                    return "SecondDerivative_2...:";
                    
                case 40:
                    return "PositiveToNegative_2.:";
                    
                case 41:
                    return "NegativeToPositive_2.:";
                    
                case 42:
                    return "PositiveDerivative_2.:";
                    
                case 43:
                    return "NegativeDerivative_2.:";
                    
                case 44:
                    return "CV1_2................:";
                    
                // Group 3 starts here at index 45 and ends at 59, the last named field.
                case 45:
                    return "AVG_3................:";
                    
                case 46:
                    return "STD_3................:";
                    
                case 47:
                    return "Median_3.............:";
                    
                case 48:
                    return "Max_3................:";
                    
                case 49:
                    return "Min_3................:";
                    
                case 50:
                    return "High_Normal_3........:";
                    
                case 51:
                    return "Low_Normal_3.........:";
                    
                case 52:
                    return "AreaAboveBelow_3.....:";
                    
                case 53:
                    return "FirstDerivative_3....:";
                    
                case 54:
                    return "SecondDerivative_3...:";
                    
                case 55:
                    return "PositiveToNegative_3.:";
                    
                case 56:
                    return "NegativeToPositive_3.:";
                    
                case 57:
                    return "PositiveDerivative_3.:";
                    
                case 58:
                    return "NegativeDerivative_3.:";
                    
                case 59:
                    return "CV1_3................:";
                    
                // Indices outside 0 to 59 get this marker. It is 16 characters long rather than
                // 22, so its value starts further left than the others.
                default :
                    return "?????????......:";
            }
            
        }
    }
}
