/*
 * Records exceptions for the user: each one is appended with a timestamp and its full text to a
 * log file under the local application data folder, then its message is shown in a dialog.
 */
using System;
using System.Text;
using System.IO;
using System.Windows.Forms;

namespace sqlTunes {
   public static class ErrorHelper {

      const string _logFileName = "error.log";
      static readonly string _logPath;

      static ErrorHelper() {
         string dir = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData);
         dir = Path.Combine(dir, Application.ProductName);
         _logPath = Path.Combine(dir, _logFileName);
      }


      public static void Publish(IWin32Window parent, Exception ex) {
         // Creating the folder first lets the append below succeed on the first error.
         Directory.CreateDirectory(Path.GetDirectoryName(_logPath));
         using (StreamWriter sw = new StreamWriter(_logPath, true, Encoding.UTF8)) {
            sw.WriteLine(DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + " - an exception occured:");
            sw.WriteLine(ex.ToString());
         }

         MessageBox.Show(parent, 
            ex.Message + "\n\n" + "See the error log for more details.",
            Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Hand);
      }
   }
}
