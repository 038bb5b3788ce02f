using System;
using System.Collections;
using System.ComponentModel;
using System.Configuration.Install;
using System.Threading;
using System.Windows.Forms;
using Soldetia.Setup.CustomDialog;
using Soldetia.Setup.LanguageChooser;

namespace Soldetia.Setup.CustomAction
{
    [RunInstaller(true)]
    public class CustomAction : System.Configuration.Install.Installer
    {
        #region Component Designer generated code
        /// <summary>
        /// Constructor for the CustomAction.  The designer must have a public constructor with no 
        /// parameters in order to support the Add Custom Action Dialog.
        /// </summary>
        public CustomAction()
            : base()
        {
            // This call is required by the Component Designer.
            InitializeComponent();
        }



        public override void Install(IDictionary stateSaver)
        {
            Soldetia.Setup.CustomDialog.CustomDialog MyCustomDialog = new Soldetia.Setup.CustomDialog.CustomDialog();
            Soldetia.Setup.LanguageChooser.LanguageChooser MyLanguageChooser =
                new Soldetia.Setup.LanguageChooser.LanguageChooser(Context.Parameters["assemblypath"]);

            STAShowDialog(MyCustomDialog);
            STAShowDialog(MyLanguageChooser);

            // This runs only after both dialogs have closed.
            base.Install(stateSaver);
        }

        public void STAShowDialog(System.Windows.Forms.Form form)
        {
            // The form goes through a static field because the thread procedure takes no
            // arguments, so it must be set before the thread starts.
            DialogState.form = form;
            System.Threading.Thread t = new System.Threading.Thread(DialogState.ThreadProcShowDialog);
            // Windows Forms dialogs need a single-threaded apartment, and the apartment state must
            // be set before Start.
            t.SetApartmentState(System.Threading.ApartmentState.STA);
            t.Start();
            // Join blocks until the dialog closes, so the dialogs appear one at a time.
            t.Join();
        }

        public static class DialogState
        {
            public static System.Windows.Forms.DialogResult Result;
            public static System.Windows.Forms.Form form;

            public static void ThreadProcShowDialog()
            {

                // This is overwritten by each dialog, so it holds only the most recent result.
                Result = form.ShowDialog();
            }
        }




        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }


        private System.ComponentModel.IContainer components;

        // NOTE: The following procedure is required by the Component Designer
        // It can be modified using the Component Designer.  
        // Do not modify it using the code editor.
        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
        }
        #endregion
    }
}
