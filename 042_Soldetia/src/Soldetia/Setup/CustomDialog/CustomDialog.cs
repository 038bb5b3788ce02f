/*
 * Lets the user pick a machine configuration XML file and a key XML file, then stores each file's
 * XML markup as a registry value when the form closes. File pickers run on a separate STA thread
 * that the caller joins, so each picker call blocks until it returns. The static DialogState
 * passes the dialog in and the result back out. A static Cancel flag, set by the cancel button and
 * cleared by the pickers and the closing path, tells the closing handler to skip validation and
 * writing. Any false result from the closing path, including a cancel, shows the failure message.
 */
using System;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using System.Xml;
using Soldetia.Setup.CustomDialog.Properties;
using Soldetia.Shared.Common.Registry;

namespace Soldetia.Setup.CustomDialog
{
    public partial class CustomDialog : Form
    {
        /// <summary>
        /// Shared by the UI thread and the picker thread: Dlg is set before the thread starts and
        /// Result is read only after Join, which keeps the accesses ordered.
        /// </summary>
        public static class DialogState
        {
            public static DialogResult Result;
            public static OpenFileDialog Dlg;

            public static void ThreadProcShowDialog()
            {
                Result = Dlg.ShowDialog();
            }
        }

        private const string SubKey = @"Software\Mellavio\PC7000";
        /// <summary>
        /// Second subkey, used only for the key file's value.
        /// </summary>
        private const string SubKeyProxy = @"Software\{141F0557-F406-41B7-8057-E137D9131DC8}";
        private const string ConfigFileName = @"MachineConfig.xml";
        private const string KeyFileName = @"Num.xml";

        /// <summary>
        /// Static, so it is shared by every instance; each closing attempt resets it to false.
        /// </summary>
        private static bool Cancel;
        private readonly ModifyRegistry _registry;

        public CustomDialog()
        {
            InitializeComponent();

            // SubKey starts as the configuration subkey; WriteToRegistry sets it again before each
            // write.
            _registry = new ModifyRegistry
            {
                LogError = true,
                SubKey = SubKey
            };
        }

        private void bu_OpenFile_Click(object sender, EventArgs e)
        {
            Cancel = false;
            ofd.CheckFileExists = true;

            // Returns only after the picker closes, so Result already holds this dialog's outcome.
            STAShowDialog(ofd);
            if (DialogState.Result == DialogResult.OK)
                tb_Path.Text = ofd.FileName;
        }

        /// <summary>
        /// OpenFileDialog needs a single-threaded apartment, so it is shown on a new STA thread;
        /// Join blocks the calling thread until the dialog closes.
        /// </summary>
        public void STAShowDialog(OpenFileDialog dialog)
        {
            DialogState.Dlg = dialog;

            var t = new Thread(DialogState.ThreadProcShowDialog);
            t.SetApartmentState(ApartmentState.STA);
            t.Start();
            t.Join();
        }

        private void bu_Continue_Click(object sender, EventArgs e)
        {
            // Closing raises FormClosing, where the paths are checked and the registry is written.
            this.Close();
        }

        private void bu_Cancel_Click(object sender, EventArgs e)
        {
            // "No" keeps the form open and leaves Cancel unchanged.
            if (MessageBox.Show(Resources.MessageBoxErrorText, Resources.AttentionText, MessageBoxButtons.YesNo) == DialogResult.No)
                return;

            // Set before Close so that WriteToRegistry skips the checks and writes nothing.
            Cancel = true;
            this.Close();
        }

        private void mainWindow_FormClosing(object sender, FormClosingEventArgs e)
        {
            // WriteToRegistry can set e.Cancel and keep the form open.
            if (WriteToRegistry(e))
            {
                MessageBox.Show(Resources.ConfigOk, Resources.Registry, MessageBoxButtons.OK);
                return;
            }

            MessageBox.Show(Resources.ConfigFailed, Resources.MessageBoxErrorText, MessageBoxButtons.OK);
        }

        private void CopyFiles(FormClosingEventArgs e)
        {
            if (!Directory.Exists(@"C:\ProgramData\Mellavio\PC7000\Einstellungen"))
                Directory.CreateDirectory(@"C:\ProgramData\Mellavio\PC7000\Einstellungen");

            var configFile = Path.Combine(@"C:\ProgramData\Mellavio\PC7000\Einstellungen", ConfigFileName);
            var keyFile = Path.Combine(@"C:\ProgramData\Mellavio\PC7000\Einstellungen", KeyFileName);
            if (!(tb_Path.Text.EndsWith(@"MachineConfig.xml") && tb_Key.Text.EndsWith(@"Num.xml")) && !Cancel)
            {
                if (MessageBox.Show(Resources.MessageBoxErrorText, Resources.AttentionText, MessageBoxButtons.YesNo) == DialogResult.No)
                    e.Cancel = true;

                Cancel = false;
                return;
            }

            if (Cancel)
            {
                Cancel = false;
                return;
            }

            File.Copy(tb_Path.Text, configFile, true);
            File.Copy(tb_Key.Text, keyFile, true);
            Cancel = false;
        }

        private bool WriteToRegistry(FormClosingEventArgs e)
        {
            var result = false;
            // For example, "D:\x\MachineConfig.xml" with "D:\Num.xml" passes, while an empty key
            // path fails and triggers the prompt.
            if (!(tb_Path.Text.EndsWith(@"MachineConfig.xml") && tb_Key.Text.EndsWith(@"Num.xml")) && !Cancel)
            {
                // "No" keeps the form open so the paths can be corrected, and "Yes" lets it close
                // without writing.
                if (MessageBox.Show(Resources.MessageBoxErrorText, Resources.AttentionText, MessageBoxButtons.YesNo) == DialogResult.No)
                    e.Cancel = true;

                Cancel = false;
                return result;
            }

            if (Cancel)
            {
                Cancel = false;
                return result;
            }

            bool writeResult;
            try
            {
                using (var fs = File.Open(tb_Path.Text, FileMode.Open, FileAccess.Read))
                {
                    // A null resolver stops external references from being fetched while the XML
                    // loads.
                    var document = new XmlDocument { XmlResolver = null };
                    document.Load(fs);
                    // Reassigned before each write because one instance writes under two subkeys.
                    _registry.SubKey = SubKey;
                    writeResult = _registry.Write("Configuration", document.InnerXml);
                }
            }
            catch (Exception)
            {
                // A missing file or malformed XML counts as a failed write, and the key file is
                // still tried.
                writeResult = false;
            }

            bool writeResultKey;
            try
            {
                using (var fsKey = File.Open(tb_Key.Text, FileMode.Open, FileAccess.Read))
                {
                    var document = new XmlDocument { XmlResolver = null };
                    document.Load(fsKey);
                    _registry.SubKey = SubKeyProxy;
                    writeResultKey = _registry.Write("ProxyKey", document.InnerXml);
                }
            }
            catch (Exception)
            {
                writeResultKey = false;
            }

            // Reports success only when both values were written.
            result = writeResult && writeResultKey;

            Cancel = false;
            return result;
        }

        private void bu_ofd2_Click(object sender, EventArgs e)
        {
            Cancel = false;
            ofd.CheckFileExists = true;

            // Uses the second picker, but the result is still read from the shared
            // DialogState.Result.
            STAShowDialog(ofd2);
            if (DialogState.Result == DialogResult.OK)
                tb_Key.Text = ofd2.FileName;
        }
    }
}
