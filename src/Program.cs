/*
 * Starts the thin client. Main builds a Program and calls RunMe. RunMe either restores saved
 * connection details from a serialized credentials file and goes straight to the map window, or
 * shows the login form. Continue creates the shared managers in dependency order and then shows
 * the map window modally, so it blocks until the map closes. Classes such as ModelsConf and
 * ParametersManager reach the log, database, SQL and repository managers through their owner
 * reference to this instance.
 */
using ChartDirector;
using System;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using System.Windows.Forms;
using System.Threading;
using DetectorThinClient.GUI;
using System.Runtime.Serialization;



namespace DetectorThinClient {
    public class Program
    {
        public int UserLevel;
        public string ServerName;
        public frmMap fMap;
        public string ModelFileName;
        public bool Authorized;
        public Definitions myDefinitions;
        public GeneralLib myGenerslLib;
        public DBManager myDBManager;
        public GUI.frmLogin flogin;
        public int RequestedChartModelIndex;
        public string RequestedChartModelName;
        public Thread t;
        public bool DetectorsOffExists;
        public LogManager myLogManager;
        public SQLManager mySQLManager;
        public RegManager rg;
        public DataRepository myDataRepository;
        public bool RequestForChart;
        public DateTime RequestForChartDateTime;
        public bool SwitchToPanel;
        public int SwitchPanelIndex;
        public string AlarmingVars;
        public DateTime LastRecordScannedTimeStamp;
        public bool DBIsOpen;
        private string GoogleMapKey = "YOUR_GOOGLE_MAPS_API_KEY&callback";
        private string Connectionpath = @"C:\DetectorThinClient\Servers\Connection.bin";

        /// <summary>
        /// ERROR = 4 matches the severity 4 that other classes pass to AddLine2LogFile for
        /// exceptions.
        /// </summary>
        public enum Message { ERROR = 4 }
        public enum eventSeverity { none, Low, Medium, High }
        public enum userEventClassificationType { notClassified, False, Ignore, Other, True }

        /// <summary>
        /// Windows Forms dialogs need a single-threaded apartment on the UI thread.
        /// </summary>
        [STAThread]
        static void Main(string[] args)

        {
            try
            {
                Program obj = new Program();
                obj.RunMe();
            }
            catch(Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        

        /// <summary>
        /// Subtracts 2 from each character code; for example, "c" becomes "a". The fields read from
        /// the connection file are kept in this shifted form.
        /// </summary>
        private string RvealText(string s)
        {
            string tmp = "";

            for (int i = 0; i < s.Length; i++)
            {
                // Cast arithmetic is unchecked by default, so a character code below 2 wraps
                // around to the top of the char range instead of throwing.
                tmp = tmp + ((char)(s[i] - 2)).ToString();
            }
            return tmp;
        }


        public void RunMe()
        {
            try
            {
                // DBManager and the login form are created before the file is read, so both the
                // restore path and the login path can use them.
                this.myDBManager = new DBManager(this);
                flogin = new frmLogin(this);

                if (!Directory.Exists(@"C:\DetectorThinClient\Servers"))
                    Directory.CreateDirectory(@"C:\DetectorThinClient\Servers");


            // When a saved connection file exists, the login form is skipped unless restoring
            // fails.
            if (File.Exists(Connectionpath))
                {
                    Credentials cred = null;
                    FileStream fs = new FileStream(Connectionpath, FileMode.Open, FileAccess.Read);
                    IFormatter formatter = new BinaryFormatter();
                    // The binder limits deserialization to the Credentials type. Any other type
                    // name throws, which leads to the login form.
                    formatter.Binder = new CredentialsBinder();
                    try
                    {
                        cred = (Credentials)formatter.Deserialize(fs);
                        // Username, password and server are restored through RvealText; the level
                        // is used as stored.
                        this.myDBManager.UserName = RvealText(cred.getUsername());
                        this.myDBManager.Password = RvealText(cred.getpassword());
                        this.UserLevel = cred.getLevel();
                        this.ServerName = RvealText(cred.getServer());
                        this.myDBManager.ServerName = RvealText(cred.getServer());
                        fs.Close();

                        // Continue blocks until the map window is closed.
                        Continue();
                    }
                    catch (Exception exx)
                    {
                        // An unreadable file is closed and ignored. fMap is still null in that
                        // case, so the login form is shown below.
                        fs.Close();
                    }

                    // fMap stays null when Continue failed before creating the map, so the user
                    // falls back to the login form.
                    if (fMap == null)
                        flogin.ShowDialog();
                }
                else
                    flogin.ShowDialog();
            }
            catch (Exception ex)
            {
                flogin.ShowDialog();
            }
        }


        public void Continue()
        { 

            try
            {
                // The log manager is created first because the managers created after it log
                // through the owner.
                this.myLogManager = new LogManager(@"c:\DTC_Logs\", false);
                this.myDefinitions = new Definitions();
                this.mySQLManager = new SQLManager(this);
                myDataRepository = new DataRepository(this);
                this.myGenerslLib = new GeneralLib(this);
                // Refreshes the model status once before the map opens; OneMinuteProcess repeats
                // this refresh.
                this.mySQLManager.UpdateModelsStatus();


                this.fMap = new frmMap(this);
                fMap.ShowDialog();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        /// <summary>
        /// Exceptions are swallowed, so a failed refresh never reaches the caller.
        /// </summary>
        public void OneMinuteProcess()
        {
            try
            {
                Console.WriteLine("One Minute process " + DateTime.Now.ToString());
                this.mySQLManager.UpdateModelsStatus();

            }
            catch (Exception ex)
            {

            }
        }

        private sealed class CredentialsBinder : SerializationBinder
        {
            /// <summary>
            /// Only the type name is compared; the assembly name is ignored.
            /// </summary>
            public override Type BindToType(string assemblyName, string typeName)
            {
                if (typeName == typeof(Credentials).FullName)
                    return typeof(Credentials);

                throw new SerializationException("Unexpected type in connection file: " + typeName);
            }
        }
    }
}
