/*
 * Checks a typed login by opening a connection to the system database on the chosen server. Only
 * when that succeeds does it mark the owning Program as authorized and record the server. If
 * asked, it also saves the login as a Credentials object written with BinaryFormatter, with the
 * user, password and server strings shifted by HideText. The form then hides, hands control to
 * owner.Continue and closes when that returns. Cancel ends the whole process.
 */
using System;
using System.IO;
using System.Reflection;
using System.Runtime.Serialization.Formatters.Binary;
using System.Threading;
using System.Windows.Forms;

namespace DetectorThinClient.GUI
{
    /// <summary>
    /// Login to a server: tests the user's login on MindsetDetectorSystem, optionally saves it to
    /// the connection file that Program.RunMe reads, then hands on to Program.Continue.
    /// </summary>
    public partial class frmLogin : Form
    {
        private Program owner;
        /// <summary>
        /// Replaced in full (FileMode.Create) each time a login is remembered; if the directory
        /// does not exist, the write throws.
        /// </summary>
        private string Connectionpath = @"C:\DetectorThinClient\Servers\Connection.bin";

        public frmLogin(Program obj)
        {
            owner = obj;
            InitializeComponent();
            // The combo box allows typing, and btnOK_Click reads its Text, so a server that is not
            // in the list can still be entered.
            cmbServer.Items.AddRange(owner.myDBManager.Servers);
            if (cmbServer.Items.Count > 0)
                cmbServer.SelectedIndex = 0;
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            string server = cmbServer.Text.Trim();
            try
            {
                owner.myDBManager.SetDBManagerConnParams(server, "MindsetDetectorSystem", txtUser.Text, txtPassword.Text);
                // Connection slot 0 is pointed at the system database before LoginOpenDBConn opens
                // that same slot.
                owner.myDBManager.DBNames[0] = "MindsetDetectorSystem";
                if (!owner.myDBManager.LoginOpenDBConn(0, "Login", txtUser.Text, txtPassword.Text))
                {
                    MessageBox.Show("Login failed: check the server, user name and password.", "Login", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return;
                }
                // Set only after the connection has opened.
                owner.ServerName = server;
                owner.Authorized = true;
                if (chkRemember.Checked)
                {
                    // The user level is stored as it is, without the shift applied to the three
                    // strings.
                    Credentials cred = new Credentials(HideText(txtUser.Text), HideText(txtPassword.Text), owner.UserLevel, HideText(server));
                    using (FileStream fs = new FileStream(Connectionpath, FileMode.Create))
                        new BinaryFormatter().Serialize(fs, cred);
                }
                // The form is hidden during owner.Continue and closed only after it returns.
                Hide();
                owner.Continue();
                Close();
            }
            catch (Exception ex)
            {
                // A failure while saving the file is also reported here, but by then Authorized is
                // already true.
                MessageBox.Show(ex.Message);
            }
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            // Exits the process with code 0 instead of just closing the form.
            Environment.Exit(0);
        }

        // The inverse of Program.RvealText: each character code shifted up by 2.
        private string HideText(string s)
        {
            string tmp = "";
            for (int i = 0; i < s.Length; i++)
                tmp = tmp + ((char)(s[i] + 2)).ToString();
            return tmp;
        }
    }

    /// <summary>
    /// A saved login; its strings are kept shifted (see frmLogin.HideText).
    /// </summary>
    [Serializable]
    public class Credentials
    {
        /// <summary>
        /// Read only through the getters below; [Serializable] lets BinaryFormatter write these
        /// private fields.
        /// </summary>
        private string username, password, server;
        private int level;

        public Credentials(string username, string password, int level, string server)
        {
            this.username = username;
            this.password = password;
            this.level = level;
            this.server = server;
        }

        public string getUsername() { return username; }
        public string getpassword() { return password; }
        public int getLevel() { return level; }
        public string getServer() { return server; }
    }
}
