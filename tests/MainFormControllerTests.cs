/*
 * Tests the controller jobs that need no server, with RecordingView standing in for the window.
 * closeWith saves the fields through FormClosing and returns a new view. Init on that view can
 * only show values that were saved, not values left in the first view.
 */
using System;
using System.Windows.Forms;
using Xunit;

namespace sqlTunes.Tests {
   /// <summary>
   /// The window's jobs that need no server: start, picking the library file and close.
   /// </summary>
   public class MainFormControllerTests {

      private static RecordingView closeWith(string server, string database, string file) {
         RecordingView view = new RecordingView();
         view.SQLServer = server;
         view.Database = database;
         view.iTunesLibraryFile = file;
         view.Controller.FormClosing();
         // A fresh view with empty fields, so any value that Init shows must come from what
         // FormClosing saved.
         return new RecordingView();
      }

      [Fact]
      public void CloseSavesTheFieldsAndTheNextStartShowsThem() {
         RecordingView view = closeWith("otherServer", "otherDatabase", "/tmp/Library.xml");
         view.Controller.Init();
         Assert.Equal("otherServer", view.SQLServer);
         Assert.Equal("otherDatabase", view.Database);
         Assert.Equal("/tmp/Library.xml", view.iTunesLibraryFile);
      }

      [Fact]
      public void StartReplacesAnEmptyLibraryPathWithTheDefault() {
         RecordingView view = closeWith("(local)", "iTunes", "");
         view.Controller.Init();
         Assert.Equal("(local)", view.SQLServer);
         // The expected default joins the path with backslashes on every platform.
         Assert.Equal(Environment.GetFolderPath(Environment.SpecialFolder.MyMusic)
            + "\\iTunes\\iTunes Music Library.xml", view.iTunesLibraryFile);
      }

      [Fact]
      public void SelectFileTakesThePickedFileOnlyOnOk() {
         RecordingView view = new RecordingView();
         view.iTunesLibraryFile = "before.xml";
         view.DialogFileName = "picked.xml";
         // A name is set but Cancel is returned, so the path must not change; only OK takes the
         // picked name.
         view.DialogResult = DialogResult.Cancel;
         view.Controller.SelectFile();
         Assert.Equal("before.xml", view.iTunesLibraryFile);

         view.DialogResult = DialogResult.OK;
         view.Controller.SelectFile();
         Assert.Equal("picked.xml", view.iTunesLibraryFile);
      }
   }
}
