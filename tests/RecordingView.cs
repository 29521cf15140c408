using System;
using System.Collections.Generic;
using System.Threading;
using System.Windows.Forms;

namespace sqlTunes.Tests {
   /// <summary>
   /// A view that records what the controller and the worker send it; it clears Busy in
   /// ProgressEnd and reads Cancelled from the controller, as MainForm does.
   /// </summary>
   public class RecordingView : IMainFormView {

      public MainFormController Controller;
      public DialogResult DialogResult = DialogResult.OK;
      public string DialogFileName;
      /// <summary>
      /// Makes the first progress value ask for a second Export, as the Cancel click does.
      /// </summary>
      public bool CancelOnFirstValue;

      public readonly List<int> Values = new List<int>();
      public readonly List<string> Messages = new List<string>();
      public readonly List<Exception> Exceptions = new List<Exception>();
      public readonly ManualResetEvent Ended = new ManualResetEvent(false);

      public RecordingView() {
         Controller = new MainFormController(this);
      }

      public string SQLServer { get; set; }
      public string Database { get; set; }
      public string iTunesLibraryFile { get; set; }

      public DialogResult OpenFileDialogShow(out string fileName) {
         fileName = DialogFileName;
         return DialogResult;
      }

      /// <summary>
      /// Clicks Export and waits for the worker to end the run.
      /// </summary>
      public bool ExportAndWait() {
         Ended.Reset();
         Controller.Export();
         return Ended.WaitOne(60000);
      }

      public void ProgressStart() {
      }

      public void ProgressEnd() {
         Controller.Busy = false;
         Ended.Set();
      }

      public void ProgressSetValue(int val) {
         Values.Add(val);
         if (CancelOnFirstValue && Values.Count == 1) {
            Controller.Export();
         }
      }

      public void ProgressSetMessage(string s) {
         Messages.Add(s);
      }

      public bool ProgressCancelled {
         get {
            return Controller.Cancelled;
         }
      }

      public void ReportException(Exception ex) {
         Exceptions.Add(ex);
      }
   }
}
