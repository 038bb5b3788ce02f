namespace Soldetia.Setup.LanguageChooser
{
    partial class LanguageChooser
    {
        /// <summary>
        /// Erforderliche Designervariable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Verwendete Ressourcen bereinigen.
        /// </summary>
        /// <param name="disposing">True, wenn verwaltete Ressourcen gelöscht werden sollen; andernfalls False.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Vom Windows Form-Designer generierter Code

        /// <summary>
        /// Erforderliche Methode für die Designerunterstützung.
        /// Der Inhalt der Methode darf nicht mit dem Code-Editor geändert werden.
        /// </summary>
        private void InitializeComponent()
        {
            this.checkedListBox1 = new System.Windows.Forms.CheckedListBox();
            this.label1 = new System.Windows.Forms.Label();
            this.listBox1 = new System.Windows.Forms.ListBox();
            this.AddLanguage = new System.Windows.Forms.Button();
            this.removeLanguage = new System.Windows.Forms.Button();
            this.installLanguage = new System.Windows.Forms.Button();
            this.selectedElements = new System.Windows.Forms.Label();
            this.button2 = new System.Windows.Forms.Button();
            this.cl_SelectAll = new System.Windows.Forms.CheckBox();
            this.label2 = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // checkedListBox1
            // 
            this.checkedListBox1.CheckOnClick = true;
            this.checkedListBox1.FormattingEnabled = true;
            this.checkedListBox1.Location = new System.Drawing.Point(12, 79);
            this.checkedListBox1.Name = "checkedListBox1";
            this.checkedListBox1.Size = new System.Drawing.Size(208, 214);
            this.checkedListBox1.TabIndex = 2;
            this.checkedListBox1.SelectedIndexChanged += new System.EventHandler(this.CheckedListBox1_SelectedIndexChanged);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(12, 26);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(270, 13);
            this.label1.TabIndex = 3;
            this.label1.Text = "Wählen Sie die Sprache aus, die installieret werden soll:";
            // 
            // listBox1
            // 
            this.listBox1.FormattingEnabled = true;
            this.listBox1.Location = new System.Drawing.Point(386, 79);
            this.listBox1.Name = "listBox1";
            this.listBox1.Size = new System.Drawing.Size(208, 225);
            this.listBox1.TabIndex = 4;
            this.listBox1.SelectedIndexChanged += new System.EventHandler(this.listBox1_SelectedIndexChanged);
            // 
            // AddLanguage
            // 
            this.AddLanguage.Enabled = false;
            this.AddLanguage.Location = new System.Drawing.Point(226, 79);
            this.AddLanguage.Name = "AddLanguage";
            this.AddLanguage.Size = new System.Drawing.Size(154, 26);
            this.AddLanguage.TabIndex = 5;
            this.AddLanguage.Text = "hinzufügen ==>";
            this.AddLanguage.UseVisualStyleBackColor = true;
            this.AddLanguage.Click += new System.EventHandler(this.Btn_AddLanguage);
            // 
            // removeLanguage
            // 
            this.removeLanguage.Enabled = false;
            this.removeLanguage.Location = new System.Drawing.Point(226, 133);
            this.removeLanguage.Name = "removeLanguage";
            this.removeLanguage.Size = new System.Drawing.Size(154, 26);
            this.removeLanguage.TabIndex = 6;
            this.removeLanguage.Text = "<== entfernen";
            this.removeLanguage.UseVisualStyleBackColor = true;
            this.removeLanguage.Click += new System.EventHandler(this.Btn_RemoveLanguage);
            // 
            // installLanguage
            // 
            this.installLanguage.Enabled = false;
            this.installLanguage.Location = new System.Drawing.Point(12, 406);
            this.installLanguage.Name = "installLanguage";
            this.installLanguage.Size = new System.Drawing.Size(75, 23);
            this.installLanguage.TabIndex = 8;
            this.installLanguage.Text = "installieren";
            this.installLanguage.UseVisualStyleBackColor = true;
            this.installLanguage.Click += new System.EventHandler(this.Btn_InstallLanguage);
            // 
            // selectedElements
            // 
            this.selectedElements.AutoSize = true;
            this.selectedElements.Location = new System.Drawing.Point(12, 343);
            this.selectedElements.Name = "selectedElements";
            this.selectedElements.Size = new System.Drawing.Size(54, 13);
            this.selectedElements.TabIndex = 9;
            this.selectedElements.Text = "0 Element";
            this.selectedElements.Click += new System.EventHandler(this.Label2_Click);
            // 
            // button2
            // 
            this.button2.Location = new System.Drawing.Point(145, 406);
            this.button2.Name = "button2";
            this.button2.Size = new System.Drawing.Size(75, 23);
            this.button2.TabIndex = 10;
            this.button2.Text = "Abbruch";
            this.button2.UseVisualStyleBackColor = true;
            this.button2.Click += new System.EventHandler(this.Btn_Cancel);
            // 
            // cl_SelectAll
            // 
            this.cl_SelectAll.AutoSize = true;
            this.cl_SelectAll.Location = new System.Drawing.Point(12, 305);
            this.cl_SelectAll.Margin = new System.Windows.Forms.Padding(1, 1, 1, 1);
            this.cl_SelectAll.Name = "cl_SelectAll";
            this.cl_SelectAll.Size = new System.Drawing.Size(97, 17);
            this.cl_SelectAll.TabIndex = 11;
            this.cl_SelectAll.Text = "Alle auswählen";
            this.cl_SelectAll.UseVisualStyleBackColor = true;
            this.cl_SelectAll.CheckedChanged += new System.EventHandler(this.checkBox1_CheckedChanged);
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(12, 377);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(369, 13);
            this.label2.TabIndex = 12;
            this.label2.Text = "HINWEIS: Die Deutsche und Englische Sprachdatei werden immer installiert!";
            // 
            // LanguageChooser
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(606, 480);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.cl_SelectAll);
            this.Controls.Add(this.button2);
            this.Controls.Add(this.selectedElements);
            this.Controls.Add(this.installLanguage);
            this.Controls.Add(this.removeLanguage);
            this.Controls.Add(this.AddLanguage);
            this.Controls.Add(this.listBox1);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.checkedListBox1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Name = "LanguageChooser";
            this.Text = "Setup-Sprache auswählen";
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        public System.Windows.Forms.CheckedListBox checkedListBox1;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.ListBox listBox1;
        private System.Windows.Forms.Button AddLanguage;
        private System.Windows.Forms.Button removeLanguage;
        private System.Windows.Forms.Button installLanguage;
        private System.Windows.Forms.Label selectedElements;
        private System.Windows.Forms.Button button2;
        private System.Windows.Forms.CheckBox cl_SelectAll;
        private System.Windows.Forms.Label label2;
    }
}
