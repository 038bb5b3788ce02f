/*
 * A setup dialog lets the user choose which extra language files to copy from a per-user Temp
 * folder into the program's LanguageFiles folder. The constructor scans both folders once. A
 * language appears in the left checked list only if Temp holds its full set of four files. The add
 * and remove buttons keep listBox1 and arrayList matching. Installing or cancelling copies the
 * German and English files, every language already in LanguageFiles (forceInstall), and, on
 * install, the chosen ones. The base .xml file is always overwritten, while its .Diagnose,
 * .Messages and .Softkeys companions are copied only when missing.
 */
using System;
using System.Collections;
using System.IO;
using System.Linq;
using System.Windows.Forms;

namespace Soldetia.Setup.LanguageChooser
{
    public partial class LanguageChooser : Form
    {
        /* Define global Variables*/
        public int NumbersLanguage;
        public bool valueCheck;
        private bool CloseAfterInstall = false;
        public DirectoryInfo tempData;
        private string AppPath;
        private string destinationLanguagePath;
        /// <summary>
        /// Holds the languages moved to the right list and later receives the forceInstall names
        /// before the copy loop in Btn_InstallLanguage.
        /// </summary>
        public ArrayList arrayList = new ArrayList();
        public ArrayList arrayList2 = new ArrayList();//store all Files Data
        public ArrayList arrayList3 = new ArrayList();//get all files from tmp folder in arrays
        public ArrayList arrayList4 = new ArrayList();//get File direction
        public ArrayList arrayList5 = new ArrayList();
        /// <summary>
        /// Culture prefixes of the files found in LanguageFiles at start-up, without duplicates,
        /// such as "fr-FR" from "fr-FR.Messages.xml".
        /// </summary>
        ArrayList forceInstall = new ArrayList();
        /// <summary>
        /// installdir is a file path whose folder is taken: "C:\Prog\app.exe" gives AppPath
        /// "C:\Prog" and a language folder "C:\Prog\LanguageFiles". The scan runs after
        /// InitializeComponent because it fills checkedListBox1.
        /// </summary>
        public LanguageChooser(string installdir)
        {
            /* Windows form designer generated code*/
            InitializeComponent();

            /* Define here the full path for PC7000 Installation directory e.g: C:$passed Path$\PC7000\*/
            AppPath = Path.GetDirectoryName(installdir);
            CheckWichFileLanguageExist(valueCheck);
        }


        /// <summary>
        /// Closing through the Cancel button or the window frame asks for confirmation. On Yes, the
        /// German and English files and those of every forceInstall language are copied back from
        /// Temp. On No, the form stays open.
        /// </summary>
        protected override void OnClosing(System.ComponentModel.CancelEventArgs e)
        {
            /*Check if Installation dialog will be finished correctly */
            if (CloseAfterInstall == false)
            {
                /*ask if the user really want to cancel the Installation */
                if (MessageBox.Show(" Wollen Sie die Sprachauswahl wirklich abbrechen? ", "Hinweis! ", MessageBoxButtons.YesNo, MessageBoxIcon.Warning) == DialogResult.Yes)
                {
                    // If any copy throws, for example when Temp lacks a companion file, only the
                    // message is shown and base.OnClosing is skipped. e.Cancel stays false, so the
                    // form still closes.
                    try
                    {
                        /* If press Yes Restore the old state XML File*/
                        File.Copy(this.tempData + "\\" + "de-DE.xml", this.destinationLanguagePath + "\\" + "de-DE.xml", true);
                        // File.Copy with overwrite false throws IOException when the target
                        // exists, so each companion is copied only when absent.
                        if (!File.Exists(destinationLanguagePath + "\\" + "de-DE.Diagnose.xml"))
                        {
                            File.Copy(this.tempData + "\\" + "de-DE.Diagnose.xml", this.destinationLanguagePath + "\\" + "de-DE.Diagnose.xml", false);
                        }
                        if (!File.Exists(destinationLanguagePath + "\\" + "de-DE.Messages.xml"))
                        {
                            File.Copy(this.tempData + "\\" + "de-DE.Messages.xml", this.destinationLanguagePath + "\\" + "de-DE.Messages.xml", false);
                        }
                        if (!File.Exists(destinationLanguagePath + "\\" + "de-DE.Softkeys.xml"))
                        {
                            File.Copy(this.tempData + "\\" + "de-DE.Softkeys.xml", this.destinationLanguagePath + "\\" + "de-DE.Softkeys.xml", false);
                        }

                        File.Copy(this.tempData + "\\" + "en-GB.xml", this.destinationLanguagePath + "\\" + "en-GB.xml", true);
                        if (!File.Exists(destinationLanguagePath + "\\" + "en-GB.Diagnose.xml"))
                        {
                            File.Copy(this.tempData + "\\" + "en-GB.Diagnose.xml", this.destinationLanguagePath + "\\" + "en-GB.Diagnose.xml", false);
                        }
                        if (!File.Exists(destinationLanguagePath + "\\" + "en-GB.Messages.xml"))
                        {
                            File.Copy(this.tempData + "\\" + "en-GB.Messages.xml", this.destinationLanguagePath + "\\" + "en-GB.Messages.xml", false);
                        }
                        if (!File.Exists(destinationLanguagePath + "\\" + "en-GB.Softkeys.xml"))
                        {
                            File.Copy(this.tempData + "\\" + "en-GB.Softkeys.xml", this.destinationLanguagePath + "\\" + "en-GB.Softkeys.xml", false);
                        }
                        // Languages that were already installed get their base file restored as
                        // well, so cancelling does not leave them half changed.
                        foreach (var item in forceInstall)
                        {

                            File.Copy(this.tempData + "\\" + item + ".xml", this.destinationLanguagePath + "\\" + item + ".xml", true);
                            if (!File.Exists(destinationLanguagePath + "\\" + item + ".Diagnose.xml"))
                            {
                                File.Copy(this.tempData + "\\" + item + ".Diagnose.xml", this.destinationLanguagePath + "\\" + item + ".Diagnose.xml", false);
                            }
                            if (!File.Exists(destinationLanguagePath + "\\" + item + ".Messages.xml"))
                            {
                                File.Copy(this.tempData + "\\" + item + ".Messages.xml", this.destinationLanguagePath + "\\" + item + ".Messages.xml", false);
                            }
                            if (!File.Exists(destinationLanguagePath + "\\" + item + ".Softkeys.xml"))
                            {
                                File.Copy(this.tempData + "\\" + item + ".Softkeys.xml", this.destinationLanguagePath + "\\" + item + ".Softkeys.xml", false);
                            }

                        }

                        base.OnClosing(e);
                    }
                    catch (Exception) { MessageBox.Show("Die Installation ist möglicherweise Fehlgeschlagen!"); }
                }
                else
                {
                    e.Cancel = true;
                }
            }
            else
            {
                // Once CloseAfterInstall is set, closing is refused here. Btn_InstallLanguage ends
                // the form with Dispose instead.
                e.Cancel = true;
            }
        }

        /// <summary>
        /// Fills forceInstall from LanguageFiles and the offer list from Temp. If Temp does not
        /// exist, nothing is listed and both lists stay empty.
        /// </summary>
        public void CheckWichFileLanguageExist(bool valueCheck)
        {

            //folder that contains all the languages files 
            destinationLanguagePath = AppPath + "\\LanguageFiles";

            // A Temp folder under the current user's roaming ApplicationData folder is the source
            // of every later copy, including the restore on cancel.
            tempData = new DirectoryInfo(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData) + "\\Mellavio\\PC7000\\LanguageFiles\\Temp"); //get a direction to temp files with refresheing status in XML
            if (Directory.Exists(tempData.FullName))
            {
                // The LanguageFiles folder must exist when Temp does, otherwise GetFiles throws
                // DirectoryNotFoundException out of the constructor.
                DirectoryInfo dir = new DirectoryInfo(destinationLanguagePath);//direction folder to language

                foreach (FileInfo item in dir.GetFiles())//each
                {
                    // Only the part before the first dot is kept, so the four files of one
                    // language add a single entry.
                    if (forceInstall.Contains((Path.GetFileNameWithoutExtension(item.Name).Split('.')[0])) == false)
                    {
                        forceInstall.Add((Path.GetFileNameWithoutExtension(item.Name).Split('.')[0]).ToString());
                    }
                }
                int i = 0;
                string str = "";
                // Each language is offered only when its files arrive together, with the three
                // dotted files before the base file. For example, fr-FR.Diagnose.xml,
                // fr-FR.Messages.xml and fr-FR.Softkeys.xml raise i to 3, so fr-FR.xml is then
                // added and i reaches 4.
                // The count needs the files in name order, as Windows lists them; Mono lists them in
                // directory order.
                foreach (System.IO.FileInfo fi in tempData.GetFiles().OrderBy(f => f.Name, StringComparer.OrdinalIgnoreCase))
                {
                    /*get infos frme fi ( FileInfo) and get only .xml file languages*/
                    string[] strColl = Path.GetFileNameWithoutExtension(fi.Name).Split('.');
                    // firstStr is the culture prefix that groups a language's files.
                    string firstStr = strColl[0];
                    // German and English are installed in every case, so their files only advance
                    // the counter and never reach the offer list.
                    if (firstStr.ToString().Equals("de-DE") || firstStr.ToString().Equals("en-GB"))
                    {
                        i = i + 1;
                    }
                    else if (strColl != null && strColl.Length <= 1 && strColl.Length != 0 && i < 4)
                    {
                        // A base file completes a language only when three companion files of the
                        // same prefix came just before it.
                        if (i == 3)
                        {
                            arrayList3.Add(strColl[0]);
                            i = i + 1;
                        }
                        else if (i == 2)
                        {
                            // With only one or two companions, the language is dropped. For
                            // example, "es-ES.Messages.xml" followed by "es-ES.xml" leaves i at 1
                            // and adds nothing.
                            i = 1;
                        }
                        else if (i == 1)
                        {
                            i = 1;
                        }
                    }
                    else
                    {
                        // Dotted file names such as "it-IT.Softkeys" have more than one part and
                        // land here, each raising the count by one.
                        arrayList4.Add(fi.FullName);
                        i = i + 1;
                    }
                    // After a complete set, the counter returns to 0. arrayList5 then refers to
                    // the same list object as arrayList3, so it sees every language added so far.
                    if (4 == i)
                    {
                        arrayList5 = arrayList3;
                        i = 0;
                    }
                    // A new prefix restarts the count at 1, counting the current file as the first
                    // of its language. A leftover count from an incomplete language cannot carry
                    // over.
                    if (str != strColl[0] && i < 4)
                    {
                        i = 1;

                    }
                    str = strColl[0];
                }

                // Moves the collected language names into the checked list on the left.
                foreach (object item in arrayList5)
                {
                    if (!item.Equals(tempData.GetFiles()))
                    {
                        checkedListBox1.Items.Add(item.ToString()); //show in checkList all avaliable languages
                    }
                    else
                    {
                        listBox1.Items.Add(item.ToString());
                    }

                }
                if (checkedListBox1.Items.Count == 0)
                {
                    this.checkedListBox1.Enabled = true;//if no files found in tmp folder
                }
            }
        }
        /// <summary>
        /// The add button is enabled only while at least one language is checked.
        /// </summary>
        private void CheckedListBox1_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (checkedListBox1.CheckedItems.Count > 0)
            {
                this.AddLanguage.Enabled = true;// if at least one language file is found in tmp folder
            }
            else
            {
                this.AddLanguage.Enabled = false;// if no at least one language is avaliable
            }
        }
        // Add all selected languages to listbox on right side
        private void Btn_AddLanguage(object sender, EventArgs e)
        {
            // The right list and arrayList are rebuilt from the current checks on each press, so
            // pressing again adds no duplicates.
            listBox1.Items.Clear();
            arrayList.Clear();
            foreach (string item in checkedListBox1.CheckedItems)
            {
                listBox1.Items.Add(item);
                arrayList.Add(item); // Store all choosed files in array
            }
            NumbersLanguage = this.listBox1.Items.Count;
            // Zero and one get the singular text, and two or more get the plural.
            if (NumbersLanguage <= 1)
            {
                this.selectedElements.Text = NumbersLanguage + " Sprache zum installieren ausgewählt: ";
            }
            else
            {
                this.selectedElements.Text = NumbersLanguage + " Sprachen zum installieren ausgewählt: ";
            }
            this.installLanguage.Enabled = true;
        }
        /// <summary>
        /// Removes every selected entry from the right list and from arrayList, then updates the
        /// count text.
        /// </summary>
        private void Btn_RemoveLanguage(object sender, EventArgs e)
        {
            //remove selected item from listBox1
            for (int i = 0; i < listBox1.Items.Count; i++)
            {
                object o = listBox1.Items[i];
                if (listBox1.SelectedIndices.Contains(listBox1.Items.IndexOf(o)))
                {
                    // RemoveAt shifts the following items down one index. Decrementing i makes the
                    // loop test the same index again, so an item that moved into it is not
                    // skipped.
                    listBox1.Items.RemoveAt(i);
                    arrayList.Remove(o);

                    // NumbersLanguage is decremented along with each removal so the install
                    // message shows the remaining count.
                    NumbersLanguage = NumbersLanguage - 1;
                    i = i - 1;
                }
            }
            if (listBox1.Items.Count <= 1)
            {
                this.selectedElements.Text = listBox1.Items.Count + " Sprache zum installieren ausgewählt: ";
            }
            else
            {
                this.selectedElements.Text = listBox1.Items.Count + " Sprachen zum installieren ausgewählt: ";
            }
            this.removeLanguage.Enabled = false;
            if (listBox1.Items.Count == 0)
            {
                // Installing is disabled once the right list is empty.
                this.installLanguage.Enabled = false;
            }
        }
        private void TextBox1_TextChanged(object sender, EventArgs e)
        {
            NumbersLanguage = this.checkedListBox1.CheckedItems.Count;
        }

        private void Label2_Click(object sender, EventArgs e)
        {

        }

        //copy all languges file to necessary folder and finish instaltion
        private void Btn_InstallLanguage(object sender, EventArgs e)
        {
            // Only the wording of the notice depends on the count. The copy runs whatever the
            // count is.
            if (NumbersLanguage > 1)
            {


                MessageBox.Show("Die " + NumbersLanguage + " ausgewählten Sprachen werden installiert! ", "Sprachen werden installiert!", MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
            else
            {
                MessageBox.Show("Die " + NumbersLanguage + " ausgewählte Sprache wird installiert! ", "Sprache wird installiert!", MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
            if (tempData.Exists)
            {
                try
                {
                    // This uses the same copy rule as OnClosing: the base file is overwritten and
                    // a companion is copied only when missing.
                    File.Copy(tempData + "\\" + "de-DE.xml", this.destinationLanguagePath + "\\" + "de-DE.xml", true);
                    if (!File.Exists(destinationLanguagePath + "\\" + "de-DE.Diagnose.xml"))
                    {
                        File.Copy(this.tempData + "\\" + "de-DE.Diagnose.xml", this.destinationLanguagePath + "\\" + "de-DE.Diagnose.xml", false);
                    }
                    if (!File.Exists(destinationLanguagePath + "\\" + "de-DE.Messages.xml"))
                    {
                        File.Copy(this.tempData + "\\" + "de-DE.Messages.xml", this.destinationLanguagePath + "\\" + "de-DE.Messages.xml", false);
                    }
                    if (!File.Exists(destinationLanguagePath + "\\" + "de-DE.Softkeys.xml"))
                    {
                        File.Copy(this.tempData + "\\" + "de-DE.Softkeys.xml", this.destinationLanguagePath + "\\" + "de-DE.Softkeys.xml", false);
                    }

                    File.Copy(this.tempData + "\\" + "en-GB.xml", this.destinationLanguagePath + "\\" + "en-GB.xml", true);
                    if (!File.Exists(destinationLanguagePath + "\\" + "en-GB.Diagnose.xml"))
                    {
                        File.Copy(this.tempData + "\\" + "en-GB.Diagnose.xml", this.destinationLanguagePath + "\\" + "en-GB.Diagnose.xml", false);
                    }
                    if (!File.Exists(destinationLanguagePath + "\\" + "en-GB.Messages.xml"))
                    {
                        File.Copy(this.tempData + "\\" + "en-GB.Messages.xml", this.destinationLanguagePath + "\\" + "en-GB.Messages.xml", false);
                    }
                    if (!File.Exists(destinationLanguagePath + "\\" + "en-GB.Softkeys.xml"))
                    {
                        File.Copy(this.tempData + "\\" + "en-GB.Softkeys.xml", this.destinationLanguagePath + "\\" + "en-GB.Softkeys.xml", false);
                    }

                    // Languages already in LanguageFiles are merged into the selection without
                    // duplicates, so their base files are refreshed too.
                    foreach (object item in forceInstall)
                    {
                        if (!arrayList.Contains(item))
                        {
                            arrayList.Add(item);

                        }

                    }
                    // Every language in arrayList needs its base file in Temp, otherwise
                    // FileNotFoundException ends the loop and only the failure message appears.
                    foreach (object item in arrayList)
                    {
                        File.Copy(tempData + "\\" + item + ".xml", this.destinationLanguagePath + "\\" + item + ".xml", true);
                        if (!File.Exists(destinationLanguagePath + "\\" + item + ".Diagnose.xml"))
                        {
                            File.Copy(this.tempData + "\\" + item + ".Diagnose.xml", this.destinationLanguagePath + "\\" + item + ".Diagnose.xml", false);
                        }
                        if (!File.Exists(destinationLanguagePath + "\\" + item + ".Messages.xml"))
                        {
                            File.Copy(this.tempData + "\\" + item + ".Messages.xml", this.destinationLanguagePath + "\\" + item + ".Messages.xml", false);
                        }
                        if (!File.Exists(destinationLanguagePath + "\\" + item + ".Softkeys.xml"))
                        {
                            File.Copy(this.tempData + "\\" + item + ".Softkeys.xml", this.destinationLanguagePath + "\\" + item + ".Softkeys.xml", false);
                        }

                    }

                    MessageBox.Show("Sprach Installation ist abgeschlossen!", "", MessageBoxButtons.OK, MessageBoxIcon.Information);
                }
                catch (Exception)
                {
                    MessageBox.Show("Die Installation ist möglicherweise Fehlgeschlagen!");
                }
                // CloseAfterInstall is set even after a failed copy, so OnClosing no longer asks
                // to cancel or restores files.
                CloseAfterInstall = true;
                this.Dispose(true);
                return;
            }
            // This is reached only when Temp is missing. The form stays open and nothing is
            // copied.
            MessageBox.Show("Die Installation ist möglicherweise Fehlgeschlagen!");
        }

        //Cancel Language installation
        private void Btn_Cancel(object sender, EventArgs e)
        {
            // Close goes through OnClosing, which asks for confirmation and restores files.
            this.Close();
        }

        private void listBox1_SelectedIndexChanged(object sender, EventArgs e)
        {
            listBox1.SelectedItem = false;
            // Any selection in the right list enables the remove button.
            this.removeLanguage.Enabled = true;
        }

        private void checkBox1_CheckedChanged(object sender, EventArgs e)
        {
            // Checking the box checks every left item and enables both buttons. Unchecking it
            // unchecks every item and disables them.
            if (cl_SelectAll.Checked == true)
            {
                this.removeLanguage.Enabled = true;
                this.AddLanguage.Enabled = true;
                for (int iterator = 0; iterator < checkedListBox1.Items.Count; iterator++)
                {
                    checkedListBox1.SetItemChecked(iterator, true);

                }
            }
            else
            {
                this.removeLanguage.Enabled = false;
                this.AddLanguage.Enabled = false;
                for (int iterator = 0; iterator < checkedListBox1.Items.Count; iterator++)
                {
                    checkedListBox1.SetItemChecked(iterator, false);

                }
            }
        }
    }
}
