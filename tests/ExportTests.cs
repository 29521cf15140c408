using System;
using System.IO;
using Mono.Data.Sqlite;
using SqlServerStub;
using Xunit;

namespace sqlTunes.Tests {
   /// <summary>
   /// Starts the SQL Server stand-in on a port of its own, with a fresh data folder.
   /// </summary>
   public class ServerFixture {

      /// <summary>
      /// The host,port form must name the same port that the constructor below opens.
      /// </summary>
      public const string Server = "localhost,14330";
      public readonly TdsServer Stub;

      public ServerFixture() {
         // A new Guid gives each fixture an empty folder, so rows from an earlier run are never
         // counted.
         Stub = new TdsServer(14330, Path.Combine(Path.GetTempPath(), "sqlTunesTests-" + Guid.NewGuid()));
         Stub.Start();
      }
   }

   /// <summary>
   /// Export, Cancel and a failed Export, through the controller and the worker as the window runs
   /// them.
   /// </summary>
   public class ExportTests : IClassFixture<ServerFixture> {

      private ServerFixture _fixture;

      public ExportTests(ServerFixture fixture) {
         _fixture = fixture;
      }

      private RecordingView newView(string database, string file) {
         RecordingView view = new RecordingView();
         view.SQLServer = ServerFixture.Server;
         view.Database = database;
         view.iTunesLibraryFile = file;
         return view;
      }

      private long count(string database, string sql) {
         using (SqliteConnection cn = new SqliteConnection("Data Source=" + _fixture.Stub.DatabaseFile(database))) {
            cn.Open();
            using (SqliteCommand cmd = new SqliteCommand(sql, cn)) {
               // The cast needs each query to return a single integer scalar.
               return (long)cmd.ExecuteScalar();
            }
         }
      }

      [Fact]
      public void ExportWritesOneRowATrackAndReplacesThemTheNextTime() {
         RecordingView view = newView("export", "Library.xml");
         Assert.True(view.ExportAndWait());
         Assert.Empty(view.Exceptions);
         Assert.Equal(new[] { "Parsing iTunes xml...", "Connecting to the SQL Server...",
            "Deleting old data...", "Exporting the data..." }, view.Messages);
         // These are the progress values the test expects while three tracks are written; 0, 33
         // and 66 step by a third of 100.
         Assert.Equal(new[] { 0, 33, 66 }, view.Values);
         Assert.Equal(3, count("export", "SELECT count(*) FROM [Track]"));
         Assert.Equal(200, count("export", "SELECT length([Name]) FROM [Track] WHERE [Track ID] = 101"));
         // A Size of 3000000000 is past the range of int, and the LIKE prefix matches whatever
         // text follows the seconds.
         Assert.Equal(1, count("export", "SELECT count(*) FROM [Track] WHERE [Size] = 3000000000 "
            + "AND [Date Added] LIKE '2008-03-04 05:06:07%' AND [Artist] = 'First Artist'"));

         // A second export into the same database must still leave three rows, so the old rows are
         // replaced rather than added to.
         Assert.True(view.ExportAndWait());
         Assert.Empty(view.Exceptions);
         Assert.Equal(3, count("export", "SELECT count(*) FROM [Track]"));
      }

      [Fact]
      public void ASecondExportWhileOneRunsCancelsIt() {
         RecordingView view = newView("cancel", "Library.xml");
         // The second Export from the first progress value should end the run early, with only
         // value 0 recorded and fewer than three rows.
         view.CancelOnFirstValue = true;
         Assert.True(view.ExportAndWait());
         Assert.Empty(view.Exceptions);
         Assert.Equal(new[] { 0 }, view.Values);
         Assert.True(count("cancel", "SELECT count(*) FROM [Track]") < 3);
      }

      [Fact]
      public void AMissingLibraryIsReportedAndTheRunStillEnds() {
         RecordingView view = newView("missing", "no such library.xml");
         Assert.True(view.ExportAndWait());
         // A missing file must still end the run, and must report exactly one
         // FileNotFoundException.
         Assert.IsType<FileNotFoundException>(Assert.Single(view.Exceptions));
      }
   }
}
