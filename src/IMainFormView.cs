using System;
using System.Windows.Forms;

namespace sqlTunes {
   /// <summary>
   /// The interface of what a view needs to provide to its controller.
   /// </summary>
   public interface IMainFormView {

      string SQLServer { get; set; }
      string Database { get; set; }
      string iTunesLibraryFile { get; set; }

      /// <summary>
      /// Gives back the file name picked even when the dialog is cancelled; callers should check
      /// the result first.
      /// </summary>
      DialogResult OpenFileDialogShow(out string fileName);

      /// <summary>
      /// The progress and report calls are made from a worker thread; implementers must marshal
      /// them onto the UI thread.
      /// </summary>
      void ProgressStart();
      void ProgressEnd();
      void ProgressSetValue(int val);
      void ProgressSetMessage(string s);
      bool ProgressCancelled { get; }

      void ReportException(Exception ex);

   }
}
