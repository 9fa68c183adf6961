/*
 * Offers public methods that show message boxes, and keeps the map form passed to its constructor.
 */
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace DetectorThinClient { 
    /// <summary>
    /// ComVisible(true) makes this class's public methods callable through COM.
    /// </summary>
    [ComVisible(true)]
    public class ScriptManager
    {
        private frmMap mForm;

        public ScriptManager(frmMap form1)
        {
            mForm = form1;
        }

        public void MethodToCallFromScript()
        {
            DoSomething();
        }

        public void AnotherMethod(string message)
        {
            MessageBox.Show(message);
        }

        public void DoSomething()
        {
            MessageBox.Show("It worked!");
        }
    }
}
