/*
 * Coordinates the form with the user settings and the background export: Init fills the view from
 * saved settings, FormClosing writes them back, and Export starts or cancels a WorkItems.Export
 * run on the thread pool.
 */
using System;
using System.Threading;

namespace sqlTunes {
   public class MainFormController {

      private IMainFormView _view;
      private bool _busy;
      private bool _cancelled;

      public MainFormController(IMainFormView view) {
         _view = view;
      }

      public void Init() {
         // An empty setting falls back to the library path under the user's My Music folder.
         if (Properties.Settings.Default.iTunesLibraryFile.Length == 0) {
            Properties.Settings.Default.iTunesLibraryFile =
               Environment.GetFolderPath(Environment.SpecialFolder.MyMusic)
               + "\\iTunes\\iTunes Music Library.xml";
         }

         _view.SQLServer = Properties.Settings.Default.SQLServer;
         _view.Database = Properties.Settings.Default.Database;
         _view.iTunesLibraryFile = Properties.Settings.Default.iTunesLibraryFile;     
      }


      public void FormClosing() {
         Properties.Settings.Default.SQLServer = _view.SQLServer;
         Properties.Settings.Default.Database = _view.Database;
         Properties.Settings.Default.iTunesLibraryFile = _view.iTunesLibraryFile;         
         Properties.Settings.Default.Save();
      }


      public void SelectFile() {
         string path;
         if (_view.OpenFileDialogShow(out path) == System.Windows.Forms.DialogResult.OK) {
            _view.iTunesLibraryFile = path;
         }
      }


      public void Export() {
         // One method serves both states: the first call clears the cancel flag and queues the
         // work with the view as its state, and a call while busy only requests cancellation. The
         // view clears Busy when progress ends.
         if (!_busy) {
            _cancelled = false;
            _busy = true;
            ThreadPool.QueueUserWorkItem(WorkItems.Export, _view);
         } else {
            _cancelled = true;
         }
      }


      public bool Busy {
         get {
            return _busy;
         }
         set {
            _busy = value;
         }
      }


      public bool Cancelled {
         get {
            return _cancelled;
         }
      }
   }
}
