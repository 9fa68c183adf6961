/*
 * Opens a small window that describes one station status icon. The caller passes a key such as
 * "regok" or "pumphigh". When the form loads, the key is lowercased and matched against a fixed
 * table of station-type and status pairs. A match loads a PNG from a fixed folder under
 * C:\DetectorThinClient\Icons into the picture box and puts a readable caption in the label. The
 * key lives in a field that the constructor sets, so it must be in place before the Load event
 * fires.
 */
namespace DetectorThinClient.GUI
{
    using System;
    using System.Drawing;
    using System.Windows.Forms;

    public partial class IconInfo : Form
    {

        /// <summary>
        /// Takes the icon key but does nothing with it until Load runs, so a caller may still
        /// overwrite iconname after construction and before Show or ShowDialog.
        /// </summary>
        public IconInfo(string name)
        {
            // Stored before InitializeComponent, though only IconInfo_Load reads it, and that
            // handler runs only after the designer has wired it to Load.
            iconname = name;
            InitializeComponent();
        }
        /// <summary>
        /// Public key that the Load handler switches on; if it is null, ToLower throws
        /// NullReferenceException when the form loads.
        /// </summary>
        public string iconname;
        /// <summary>
        /// Runs once, on the form's Load event. Every accepted key is a station-type prefix (reg,
        /// bat, outres, res, inres, red, pump) followed by a state suffix (ok, high, med, low,
        /// comm, off), which gives 42 cases in total.
        /// </summary>
        private void IconInfo_Load(object sender, EventArgs e)
        {

            // Lowercasing makes the match case-insensitive: "RegHigh" becomes "reghigh" and
            // selects the Regular Station high-alert image. ToLower uses the current culture.
            string name = iconname.ToLower();
            // There is no default branch, so an unknown key leaves the picture box empty and the
            // label showing the designer text "label1". Matching is exact, so "res" keys never
            // collide with "inres" or "outres" keys.
            switch (name)
            {
                #region REGULAR STATION

                // Image.FromFile throws FileNotFoundException if the PNG is missing and
                // OutOfMemoryException if the file is not a readable image; neither is caught in
                // this method. The loaded image keeps its file locked until it is disposed, and
                // the picture box stretches it to 192 by 257 pixels whatever its own size.
                case "regok":
                    pictureBox1.Image = Image.FromFile(@"C:\DetectorThinClient\Icons\Regular Station\ok.PNG");
                    // label1 is AutoSize, so it widens to fit longer captions such as "Battaries
                    // Station - Communication Problem"; the form is 861 pixels wide with a fixed
                    // border.
                    label1.Text = "Regular Station - Ok";
                    break;
                case "reghigh":
                    pictureBox1.Image = Image.FromFile(@"C:\DetectorThinClient\Icons\Regular Station\high.PNG");
                    label1.Text = "Regular Station - High Alert";
                    break;
                case "regmed":
                    pictureBox1.Image = Image.FromFile(@"C:\DetectorThinClient\Icons\Regular Station\med.PNG");
                    label1.Text = "Regular Station - Medium Alert";
                    break;
                case "reglow":
                    pictureBox1.Image = Image.FromFile(@"C:\DetectorThinClient\Icons\Regular Station\low.PNG");
                    label1.Text = "Regular Station - Low Alert";
                    break;
                case "regcomm":
                    pictureBox1.Image = Image.FromFile(@"C:\DetectorThinClient\Icons\Regular Station\comm.PNG");
                    label1.Text = "Regular Station - Communication Problem";
                    break;
                // In every group the off suffix loads poweroff.PNG, not off.PNG.
                case "regoff":
                    pictureBox1.Image = Image.FromFile(@"C:\DetectorThinClient\Icons\Regular Station\poweroff.PNG");
                    label1.Text = "Regular Station - Station Off";
                    break;
                #endregion

                #region BAT STATION
                // bat keys read from the Battary Operated folder. The paths are absolute literals,
                // so the folder name must match the directory on disk letter for letter.
                case "batok":
                    pictureBox1.Image = Image.FromFile(@"C:\DetectorThinClient\Icons\Battary Operated\ok.PNG");
                    label1.Text = "Battaries Station - Ok";
                    break;
                case "bathigh":
                    pictureBox1.Image = Image.FromFile(@"C:\DetectorThinClient\Icons\Battary Operated\high.PNG");
                    label1.Text = "Battaries Station - High Alert";
                    break;
                case "batmed":
                    pictureBox1.Image = Image.FromFile(@"C:\DetectorThinClient\Icons\Battary Operated\med.PNG");
                    label1.Text = "Battaries Station - Medium Alert";
                    break;
                case "batlow":
                    pictureBox1.Image = Image.FromFile(@"C:\DetectorThinClient\Icons\Battary Operated\low.PNG");
                    label1.Text = "Battaries Station - Low Alert";
                    break;
                case "batcomm":
                    pictureBox1.Image = Image.FromFile(@"C:\DetectorThinClient\Icons\Battary Operated\comm.PNG");
                    label1.Text = "Battaries Station - Communication Problem";
                    break;
                case "batoff":
                    pictureBox1.Image = Image.FromFile(@"C:\DetectorThinClient\Icons\Battary Operated\poweroff.PNG");
                    label1.Text = "Battaries Station - Station Off";
                    break;
                #endregion

                #region OUTRES STATION
                // outres keys read from the external pump folder and are captioned External Pump.
                case "outresok":
                    pictureBox1.Image = Image.FromFile(@"C:\DetectorThinClient\Icons\external pump\ok.PNG");
                    label1.Text = "External Pump - Ok";
                    break;
                case "outreshigh":
                    pictureBox1.Image = Image.FromFile(@"C:\DetectorThinClient\Icons\external pump\high.PNG");
                    label1.Text = "External Pump - High Alert";
                    break;
                case "outresmed":
                    pictureBox1.Image = Image.FromFile(@"C:\DetectorThinClient\Icons\external pump\med.PNG");
                    label1.Text = "External Pump - Medium Alert";
                    break;
                case "outreslow":
                    pictureBox1.Image = Image.FromFile(@"C:\DetectorThinClient\Icons\external pump\low.PNG");
                    label1.Text = "External Pump - Low Alert";
                    break;
                case "outrescomm":
                    pictureBox1.Image = Image.FromFile(@"C:\DetectorThinClient\Icons\external pump\comm.PNG");
                    label1.Text = "External Pump - Communication Problem";
                    break;
                case "outresoff":
                    pictureBox1.Image = Image.FromFile(@"C:\DetectorThinClient\Icons\external pump\poweroff.PNG");
                    label1.Text = "External Pump - Station Off";
                    break;


                #endregion

                #region RESIN STATION
                // Plain res keys use the ResIn folder and the caption Reservoir (In).
                case "resok":
                    pictureBox1.Image = Image.FromFile(@"C:\DetectorThinClient\Icons\ResIn\ok.PNG");
                    label1.Text = "Reservoir (In) - Ok";
                    break;
                case "reshigh":
                    pictureBox1.Image = Image.FromFile(@"C:\DetectorThinClient\Icons\ResIn\high.PNG");
                    label1.Text = "Reservoir (In) - High Alert";
                    break;
                case "resmed":
                    pictureBox1.Image = Image.FromFile(@"C:\DetectorThinClient\Icons\ResIn\med.PNG");
                    label1.Text = "Reservoir (In) - Medium Alert";
                    break;
                case "reslow":
                    pictureBox1.Image = Image.FromFile(@"C:\DetectorThinClient\Icons\ResIn\low.PNG");
                    label1.Text = "Reservoir (In) - Low Alert";
                    break;
                case "rescomm":
                    pictureBox1.Image = Image.FromFile(@"C:\DetectorThinClient\Icons\ResIn\comm.PNG");
                    label1.Text = "Reservoir (In) - Communication Problem";
                    break;
                case "resoff":
                    pictureBox1.Image = Image.FromFile(@"C:\DetectorThinClient\Icons\ResIn\poweroff.PNG");
                    label1.Text = "Reservoir (In) - Power Off";
                    break;
                #endregion

                #region INRES STATION
                // inres keys map to the ResOut folder and the caption Reservoir (Out).
                case "inresok":
                    pictureBox1.Image = Image.FromFile(@"C:\DetectorThinClient\Icons\ResOut\ok.PNG");
                    label1.Text = "Reservoir (Out) - Ok";
                    break;
                case "inreshigh":
                    pictureBox1.Image = Image.FromFile(@"C:\DetectorThinClient\Icons\ResOut\high.PNG");
                    label1.Text = "Reservoir (Out) - High Alert";
                    break;
                case "inresmed":
                    pictureBox1.Image = Image.FromFile(@"C:\DetectorThinClient\Icons\ResOut\med.PNG");
                    label1.Text = "Reservoir (Out) - Medium Alert";
                    break;
                case "inreslow":
                    pictureBox1.Image = Image.FromFile(@"C:\DetectorThinClient\Icons\ResOut\low.PNG");
                    label1.Text = "Reservoir (Out) - Low Alert";
                    break;
                case "inrescomm":
                    pictureBox1.Image = Image.FromFile(@"C:\DetectorThinClient\Icons\ResOut\comm.PNG");
                    label1.Text = "Reservoir (Out) - Communication Problem";
                    break;
                case "inresoff":
                    pictureBox1.Image = Image.FromFile(@"C:\DetectorThinClient\Icons\ResOut\poweroff.PNG");
                    label1.Text = "Reservoir (Out) - Power Off";
                    break;
                #endregion

                #region RED STATION
                // red keys show the Pressure Reducer images and captions.
                case "redok":
                    pictureBox1.Image = Image.FromFile(@"C:\DetectorThinClient\Icons\Pressure Reducer\ok.PNG");
                    label1.Text = "Pressure Reducer - Ok";
                    break;
                case "redhigh":
                    pictureBox1.Image = Image.FromFile(@"C:\DetectorThinClient\Icons\Pressure Reducer\high.PNG");
                    label1.Text = "Pressure Reducer - High Alert";
                    break;
                case "redmed":
                    pictureBox1.Image = Image.FromFile(@"C:\DetectorThinClient\Icons\Pressure Reducer\med.PNG");
                    label1.Text = "Pressure Reducer - Medium Alert";
                    break;
                case "redlow":
                    pictureBox1.Image = Image.FromFile(@"C:\DetectorThinClient\Icons\Pressure Reducer\low.PNG");
                    label1.Text = "Pressure Reducer - Low Alert";
                    break;
                case "redcomm":
                    pictureBox1.Image = Image.FromFile(@"C:\DetectorThinClient\Icons\Pressure Reducer\comm.PNG");
                    label1.Text = "Pressure Reducer - Communication Problem";
                    break;
                case "redoff":
                    pictureBox1.Image = Image.FromFile(@"C:\DetectorThinClient\Icons\Pressure Reducer\poweroff.PNG");
                    label1.Text = "Pressure Reducer - Power Off";
                    break;
                #endregion

                #region PUMP STATION
                // pump keys use the local pump folder. Worked example: new IconInfo("PumpHigh")
                // lowercases to "pumphigh", loads local pump\high.PNG and shows "Local Pump - High
                // Alert".
                case "pumpok":
                    pictureBox1.Image = Image.FromFile(@"C:\DetectorThinClient\Icons\local pump\ok.PNG");
                    label1.Text = "Local Pump - Ok";
                    break;
                case "pumphigh":
                    pictureBox1.Image = Image.FromFile(@"C:\DetectorThinClient\Icons\local pump\high.PNG");
                    label1.Text = "Local Pump - High Alert";
                    break;
                case "pumpmed":
                    pictureBox1.Image = Image.FromFile(@"C:\DetectorThinClient\Icons\local pump\med.PNG");
                    label1.Text = "Local Pump - Medium Alert";
                    break;
                case "pumplow":
                    pictureBox1.Image = Image.FromFile(@"C:\DetectorThinClient\Icons\local pump\low.PNG");
                    label1.Text = "Local Pump - Low Alert";
                    break;
                case "pumpcomm":
                    pictureBox1.Image = Image.FromFile(@"C:\DetectorThinClient\Icons\local pump\comm.PNG");
                    label1.Text = "Local Pump - Communication Problem";
                    break;
                // Last case. Here the off caption reads Power Off, as in the two reservoir groups
                // and the pressure reducer group, while the regular, battery and external pump
                // groups say Station Off.
                case "pumpoff":
                    pictureBox1.Image = Image.FromFile(@"C:\DetectorThinClient\Icons\local pump\poweroff.PNG");
                    label1.Text = "Local Pump - Power Off";
                    break;
                    #endregion

            }
        }
    }
}
