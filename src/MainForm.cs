/*
 * Windows form that acts as the view for MainFormController. Its text boxes back the server,
 * database and library-file properties, and its buttons and load and closing events forward to the
 * controller, with exceptions sent to ErrorHelper. The export runs on a thread-pool thread, so
 * each progress method marshals its work onto the UI thread through Invoke before touching
 * controls. State is shared both ways: the form reads the controller's cancel flag and clears its
 * busy flag when progress ends.
 */
using System;
using System.Windows.Forms;

namespace sqlTunes {
   public partial class MainForm : Form, IMainFormView {

      #region fields

      private MainFormController _controller;

      #endregion

      #region IMainFormView properties

      public string SQLServer {
         get {
            return _textBoxSQLServer.Text;
         }
         set {
            _textBoxSQLServer.Text = value;
         }
      }

      public string Database {
         get {
            return _textBoxDatabase.Text;
         }
         set {
            _textBoxDatabase.Text = value;
         }
      }

      public string iTunesLibraryFile {
         get {
            return _textBoxFile.Text;
         }
         set {
            _textBoxFile.Text = value;
         }
      }

      #endregion
      
      #region IMainFormView utility methods

      public DialogResult OpenFileDialogShow(out string fileName) {
         DialogResult result = _openFileDialog.ShowDialog(this);
         fileName = _openFileDialog.FileName;
         return result;
      }

      #endregion

      #region Delegates

      private delegate void voidDelegate();

      public void ProgressStart() {
         // Invoke blocks the worker until the UI thread has run the delegate, so progress updates
         // appear in the order they were called.
         this.Invoke(new voidDelegate(this.doProgressStart));
      }

      private void doProgressStart() {
         _progressBar.Enabled = true;
         _progressBar.Minimum = 0;
         _progressBar.Maximum = 100;
         _progressBar.Value = 0;
         _labelProgress.Text = "";
         // The export button doubles as the cancel button while busy, because the controller
         // treats a click during an export as a cancel request.
         _buttonExport.Text = "Cancel";
      }

      public void ProgressEnd() {         
         this.Invoke(new voidDelegate(this.doProgressEnd));
      }

      private void doProgressEnd() {
         _progressBar.Enabled = false;
         _progressBar.Value = 0;
         _labelProgress.Text = "Ready...";
         _buttonExport.Text = "Export";
         // Clearing Busy here, when the worker's finally block calls ProgressEnd, makes the next
         // click start a new export rather than cancel.
         _controller.Busy = false;

      }

      private delegate void intDelegate(int n);

      public void ProgressSetValue(int val) {
         this.Invoke(new intDelegate(this.doProgressSetValue), val);
      }

      private void doProgressSetValue(int val) {
         _progressBar.Value = val;
      }

      private delegate void stringDelegate(string s);

      public void ProgressSetMessage(string s) {
         this.Invoke(new stringDelegate(this.doProgressSetMessage), s);
      }

      private void doProgressSetMessage(string s) {
         _labelProgress.Text = s;

      }

      public bool ProgressCancelled {
         get {
            // The worker polls this once per track; a click on the button during an export sets
            // the flag.
            return _controller.Cancelled;
         }
      }

      
      private delegate void exceptionDelegate(Exception ex);
      public void ReportException(Exception ex) {
         this.Invoke(new exceptionDelegate(this.doReportException), ex);
      }
      private void doReportException(Exception ex) {
         ErrorHelper.Publish(this, ex);
      }
      #endregion

      #region ctor and Form events

      public MainForm() {
         // The controller's constructor only stores the view; the controls are first read or
         // written in Init, called from the Load event.
         _controller = new MainFormController(this);
         InitializeComponent();
      }

      private void MainForm_Load(object sender, EventArgs e) {
         try {
            _controller.Init();
         } catch (Exception ex) {
            ErrorHelper.Publish(this, ex);
         }
      }

      private void _buttonSelectFile_Click(object sender, EventArgs e) {
         try {
            _controller.SelectFile();
         } catch (Exception ex) {
            ErrorHelper.Publish(this, ex);
         }
      }

      private void _buttonExport_Click(object sender, EventArgs e) {
         try {
            _controller.Export();
         } catch (Exception ex) {
            ErrorHelper.Publish(this, ex);
         }
      }

      private void MainForm_FormClosing(object sender, FormClosingEventArgs e) {
         try {
            _controller.FormClosing();
         } catch (Exception ex) {
            ErrorHelper.Publish(this, ex);
         }
      }


      private void _buttonClose_Click(object sender, EventArgs e) {
         // Closing raises FormClosing, which saves the current field values to the settings.
         this.Close();
      }

      #endregion
      
   }
}
