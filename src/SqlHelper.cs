using System;
using System.Data.SqlClient;
using System.Data;
using System.IO;
using System.Reflection;

namespace sqlTunes {
   public class SqlHelper {

      private SqlHelper() {}


      /// <summary>
      /// Executes an embedded script against the specified database connection.
      /// </summary>
      /// <param name="resource">the resource's name, for example "Scripts.script01.sql"</param>
      /// <param name="cn"></param>
      public static void ExecuteScript(string resource, SqlConnection cn) {

         Assembly assembly = Assembly.GetExecutingAssembly();
         using (Stream stream = assembly.GetManifestResourceStream(resource)) {
            StreamReader sr = new StreamReader(stream);
            string s = sr.ReadToEnd();
            // Line endings become \n so the GO separator matches in both styles.
            s = s.Replace("\r\n", "\n");

            /* add a newline at the end in case a "GO" is missing */
            s += "\n";

            // A GO line is only found when it stands alone; the added newline makes a final GO
            // match too.
            string[] batches = s.Split(new string[] { "\nGO\n" }, StringSplitOptions.RemoveEmptyEntries);

            SqlCommand cmd = new SqlCommand();
            cmd.Connection = cn;
            cmd.CommandType = CommandType.Text;

            foreach (string batch in batches) {
               cmd.CommandText = batch;
               cmd.ExecuteNonQuery();
            }
         }
      }

   }
}
