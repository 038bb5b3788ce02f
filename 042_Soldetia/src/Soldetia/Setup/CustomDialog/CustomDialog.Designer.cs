namespace Soldetia.Setup.CustomDialog
{
    partial class CustomDialog
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Vom Windows Form-Designer generierter Code

        private void InitializeComponent()
        {
            this.tb_Path = new System.Windows.Forms.TextBox();
            this.bu_OpenFile = new System.Windows.Forms.Button();
            this.bu_Cancel = new System.Windows.Forms.Button();
            this.bu_Back = new System.Windows.Forms.Button();
            this.bu_Continue = new System.Windows.Forms.Button();
            this.label1 = new System.Windows.Forms.Label();
            this.ofd = new System.Windows.Forms.OpenFileDialog();
            this.tb_Key = new System.Windows.Forms.TextBox();
            this.bu_ofd2 = new System.Windows.Forms.Button();
            this.label2 = new System.Windows.Forms.Label();
            this.ofd2 = new System.Windows.Forms.OpenFileDialog();
            this.SuspendLayout();
            // 
            // tb_Path
            // 
            this.tb_Path.Location = new System.Drawing.Point(12, 160);
            this.tb_Path.Name = "tb_Path";
            this.tb_Path.Size = new System.Drawing.Size(390, 20);
            this.tb_Path.TabIndex = 0;
            // 
            // bu_OpenFile
            // 
            this.bu_OpenFile.Location = new System.Drawing.Point(408, 158);
            this.bu_OpenFile.Name = "bu_OpenFile";
            this.bu_OpenFile.Size = new System.Drawing.Size(84, 23);
            this.bu_OpenFile.TabIndex = 1;
            this.bu_OpenFile.Text = "Durchsuchen";
            this.bu_OpenFile.UseVisualStyleBackColor = true;
            this.bu_OpenFile.Click += new System.EventHandler(this.bu_OpenFile_Click);
            // 
            // bu_Cancel
            // 
            this.bu_Cancel.Location = new System.Drawing.Point(201, 352);
            this.bu_Cancel.Name = "bu_Cancel";
            this.bu_Cancel.Size = new System.Drawing.Size(93, 23);
            this.bu_Cancel.TabIndex = 2;
            this.bu_Cancel.Text = "Abbrechen";
            this.bu_Cancel.UseVisualStyleBackColor = true;
            this.bu_Cancel.Click += new System.EventHandler(this.bu_Cancel_Click);
            // 
            // bu_Back
            // 
            this.bu_Back.Enabled = false;
            this.bu_Back.Location = new System.Drawing.Point(300, 352);
            this.bu_Back.Name = "bu_Back";
            this.bu_Back.Size = new System.Drawing.Size(93, 23);
            this.bu_Back.TabIndex = 3;
            this.bu_Back.Text = "Zurück";
            this.bu_Back.UseVisualStyleBackColor = true;
            // 
            // bu_Continue
            // 
            this.bu_Continue.Location = new System.Drawing.Point(399, 352);
            this.bu_Continue.Name = "bu_Continue";
            this.bu_Continue.Size = new System.Drawing.Size(93, 23);
            this.bu_Continue.TabIndex = 4;
            this.bu_Continue.Text = "Weiter";
            this.bu_Continue.UseVisualStyleBackColor = true;
            this.bu_Continue.Click += new System.EventHandler(this.bu_Continue_Click);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(12, 135);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(331, 13);
            this.label1.TabIndex = 5;
            this.label1.Text = "Geben Sie den Pfad zur Konfigurations Datei an (MachineConfig.xml)";
            // 
            // ofd
            // 
            this.ofd.DefaultExt = "xml";
            this.ofd.Filter = "Maschinenkonfiguration|MachineConfig.xml";
            // 
            // tb_Key
            // 
            this.tb_Key.Location = new System.Drawing.Point(12, 223);
            this.tb_Key.Name = "tb_Key";
            this.tb_Key.Size = new System.Drawing.Size(390, 20);
            this.tb_Key.TabIndex = 6;
            // 
            // bu_ofd2
            // 
            this.bu_ofd2.Location = new System.Drawing.Point(408, 221);
            this.bu_ofd2.Name = "bu_ofd2";
            this.bu_ofd2.Size = new System.Drawing.Size(84, 23);
            this.bu_ofd2.TabIndex = 7;
            this.bu_ofd2.Text = "Durchsuchen";
            this.bu_ofd2.UseVisualStyleBackColor = true;
            this.bu_ofd2.Click += new System.EventHandler(this.bu_ofd2_Click);
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(12, 198);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(260, 13);
            this.label2.TabIndex = 8;
            this.label2.Text = "Geben Sie den Pfad zur Schlüssel Datei an (Num.xml)";
            // 
            // ofd2
            // 
            this.ofd2.DefaultExt = "xml";
            this.ofd2.Filter = "Schlüsseldatei |Num.xml";
            // 
            // CustomDialog
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(504, 387);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.bu_ofd2);
            this.Controls.Add(this.tb_Key);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.bu_Continue);
            this.Controls.Add(this.bu_Back);
            this.Controls.Add(this.bu_Cancel);
            this.Controls.Add(this.bu_OpenFile);
            this.Controls.Add(this.tb_Path);
            this.Name = "CustomDialog";
            this.Text = "Konfigurations Dateien auswählen";
            this.TopMost = true;
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.mainWindow_FormClosing);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private System.Windows.Forms.TextBox tb_Path;
        private System.Windows.Forms.Button bu_OpenFile;
        private System.Windows.Forms.Button bu_Cancel;
        private System.Windows.Forms.Button bu_Back;
        private System.Windows.Forms.Button bu_Continue;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.OpenFileDialog ofd;
        private System.Windows.Forms.TextBox tb_Key;
        private System.Windows.Forms.Button bu_ofd2;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.OpenFileDialog ofd2;
    }
}
