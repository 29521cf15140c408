namespace sqlTunes {
   partial class MainForm {
      /// <summary>
      /// Required designer variable.
      /// </summary>
      private System.ComponentModel.IContainer components = null;

      /// <summary>
      /// Clean up any resources being used.
      /// </summary>
      /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
      protected override void Dispose(bool disposing) {
         if (disposing && (components != null)) {
            components.Dispose();
         }
         base.Dispose(disposing);
      }

      #region Windows Form Designer generated code

      /// <summary>
      /// Required method for Designer support - do not modify
      /// the contents of this method with the code editor.
      /// </summary>
      private void InitializeComponent()
      {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MainForm));
            this.label1 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this._textBoxSQLServer = new System.Windows.Forms.TextBox();
            this._textBoxDatabase = new System.Windows.Forms.TextBox();
            this.label3 = new System.Windows.Forms.Label();
            this._textBoxFile = new System.Windows.Forms.TextBox();
            this._openFileDialog = new System.Windows.Forms.OpenFileDialog();
            this._buttonSelectFile = new System.Windows.Forms.Button();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this._buttonExport = new System.Windows.Forms.Button();
            this._buttonClose = new System.Windows.Forms.Button();
            this._progressBar = new System.Windows.Forms.ProgressBar();
            this._labelProgress = new System.Windows.Forms.Label();
            this.groupBox1.SuspendLayout();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(6, 17);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(43, 13);
            this.label1.TabIndex = 0;
            this.label1.Text = "Server:";
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(112, 17);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(57, 13);
            this.label2.TabIndex = 1;
            this.label2.Text = "Database:";
            // 
            // _textBoxSQLServer
            // 
            this._textBoxSQLServer.Location = new System.Drawing.Point(6, 33);
            this._textBoxSQLServer.Name = "_textBoxSQLServer";
            this._textBoxSQLServer.Size = new System.Drawing.Size(100, 21);
            this._textBoxSQLServer.TabIndex = 2;
            // 
            // _textBoxDatabase
            // 
            this._textBoxDatabase.Location = new System.Drawing.Point(112, 33);
            this._textBoxDatabase.Name = "_textBoxDatabase";
            this._textBoxDatabase.Size = new System.Drawing.Size(100, 21);
            this._textBoxDatabase.TabIndex = 3;
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(5, 57);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(97, 13);
            this.label3.TabIndex = 4;
            this.label3.Text = "iTunes Library File:";
            // 
            // _textBoxFile
            // 
            this._textBoxFile.Location = new System.Drawing.Point(6, 73);
            this._textBoxFile.Name = "_textBoxFile";
            this._textBoxFile.Size = new System.Drawing.Size(177, 21);
            this._textBoxFile.TabIndex = 5;
            // 
            // _openFileDialog
            // 
            this._openFileDialog.FileName = "iTunes Music Library.xml";
            this._openFileDialog.Filter = "XML files|*.xml|All files|*.*";
            this._openFileDialog.Title = "Select your iTunes library file...";
            // 
            // _buttonSelectFile
            // 
            this._buttonSelectFile.Location = new System.Drawing.Point(190, 71);
            this._buttonSelectFile.Name = "_buttonSelectFile";
            this._buttonSelectFile.Size = new System.Drawing.Size(23, 23);
            this._buttonSelectFile.TabIndex = 6;
            this._buttonSelectFile.Text = "...";
            this._buttonSelectFile.Click += new System.EventHandler(this._buttonSelectFile_Click);
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this._textBoxFile);
            this.groupBox1.Controls.Add(this._buttonSelectFile);
            this.groupBox1.Controls.Add(this._textBoxSQLServer);
            this.groupBox1.Controls.Add(this._textBoxDatabase);
            this.groupBox1.Controls.Add(this.label1);
            this.groupBox1.Controls.Add(this.label2);
            this.groupBox1.Controls.Add(this.label3);
            this.groupBox1.Location = new System.Drawing.Point(12, 12);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(219, 105);
            this.groupBox1.TabIndex = 7;
            this.groupBox1.TabStop = false;
            // 
            // _buttonExport
            // 
            this._buttonExport.Location = new System.Drawing.Point(76, 158);
            this._buttonExport.Name = "_buttonExport";
            this._buttonExport.Size = new System.Drawing.Size(75, 23);
            this._buttonExport.TabIndex = 8;
            this._buttonExport.Text = "Export";
            this._buttonExport.Click += new System.EventHandler(this._buttonExport_Click);
            // 
            // _buttonClose
            // 
            this._buttonClose.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this._buttonClose.Location = new System.Drawing.Point(157, 158);
            this._buttonClose.Name = "_buttonClose";
            this._buttonClose.Size = new System.Drawing.Size(75, 23);
            this._buttonClose.TabIndex = 9;
            this._buttonClose.Text = "Close";
            this._buttonClose.Click += new System.EventHandler(this._buttonClose_Click);
            // 
            // _progressBar
            // 
            this._progressBar.Enabled = false;
            this._progressBar.Location = new System.Drawing.Point(13, 136);
            this._progressBar.Name = "_progressBar";
            this._progressBar.Size = new System.Drawing.Size(219, 16);
            this._progressBar.TabIndex = 10;
            // 
            // _labelProgress
            // 
            this._labelProgress.Location = new System.Drawing.Point(12, 120);
            this._labelProgress.Name = "_labelProgress";
            this._labelProgress.Size = new System.Drawing.Size(220, 13);
            this._labelProgress.TabIndex = 11;
            this._labelProgress.Text = "Ready...";
            // 
            // MainForm
            // 
            this.AcceptButton = this._buttonExport;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this._buttonClose;
            this.ClientSize = new System.Drawing.Size(241, 193);
            this.Controls.Add(this._progressBar);
            this.Controls.Add(this._buttonClose);
            this.Controls.Add(this._buttonExport);
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this._labelProgress);
            this.Font = new System.Drawing.Font("Tahoma", 8.25F);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.Name = "MainForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "sqlTunes";
            this.Load += new System.EventHandler(this.MainForm_Load);
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.MainForm_FormClosing);
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.ResumeLayout(false);

      }

      #endregion

      private System.Windows.Forms.Label label1;
      private System.Windows.Forms.Label label2;
      private System.Windows.Forms.TextBox _textBoxSQLServer;
      private System.Windows.Forms.TextBox _textBoxDatabase;
      private System.Windows.Forms.Label label3;
      private System.Windows.Forms.TextBox _textBoxFile;
      private System.Windows.Forms.OpenFileDialog _openFileDialog;
      private System.Windows.Forms.Button _buttonSelectFile;
      private System.Windows.Forms.GroupBox groupBox1;
      private System.Windows.Forms.Button _buttonExport;
      private System.Windows.Forms.Button _buttonClose;
      private System.Windows.Forms.ProgressBar _progressBar;
      private System.Windows.Forms.Label _labelProgress;
   }
}
