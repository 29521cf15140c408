/*
 * Exports an iTunes library into SQL Server on a background thread. Export reads the library path
 * and connection fields from the view and parses the XML property list into nested dictionaries,
 * lists and scalar values with a small recursive reader. It then runs the embedded definition
 * script and inserts one row per track. Progress, cancellation and errors all pass back through
 * the view, and ProgressEnd is called from the finally block so the form can leave its busy state.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Data.SqlClient;
using System.Threading;
using System.Xml;

namespace sqlTunes {
   public class WorkItems {

      public static void Export(object state) {
         IMainFormView view = (IMainFormView)state;
         try {
            view.ProgressStart();

            string file = view.iTunesLibraryFile;
            if (!File.Exists(file)) {
               throw new FileNotFoundException("Cannot find the iTunes library.", file);
            }

            view.ProgressSetMessage("Parsing iTunes xml...");

            Dictionary<string, object> Library;
            using (StreamReader sr = new StreamReader(file, true)) {
               using (XmlTextReader reader = new XmlTextReader(sr)) {
                  // The two scans move the reader past the plist root onto its first dict element,
                  // the position readDictionary requires.
                  while (reader.Read()) {
                     if (reader.NodeType == XmlNodeType.Element && reader.Name == "plist") {
                        break;
                     }
                  }
                  while (reader.Read()) {
                     if (reader.NodeType == XmlNodeType.Element && reader.Name == "dict") {
                        break;
                     }
                  }
                  Library = readDictionary(reader);
               }
            }

            view.ProgressSetMessage("Connecting to the SQL Server...");

            SqlConnectionStringBuilder csb = new SqlConnectionStringBuilder();
            csb.DataSource = view.SQLServer;
            csb.InitialCatalog = view.Database;
            csb.ApplicationName = "sqlTunes";
            // Integrated security logs in as the current Windows user; no credentials come from
            // the view.
            csb.IntegratedSecurity = true;
            string cs = csb.ConnectionString;

            using (SqlConnection cn = new SqlConnection(cs)) {
               cn.Open();

               view.ProgressSetMessage("Deleting old data...");

               // Runs before any insert; the message shown above labels it as the step that
               // removes old data.
               SqlHelper.ExecuteScript("sqlTunes.Definition.sql", cn);

               Dictionary<string, object> tracks = (Dictionary<string, object>)Library["Tracks"];

               // Only keys in this map become columns. The number is the maximum length a string
               // value may have, and 0 marks a key whose value must not be a string, as
               // toDatabaseValue checks.
               Dictionary<string, int> fieldMapping = new Dictionary<string, int>();
               fieldMapping["Track ID"] = 0;
               fieldMapping["Name"] = 200;
               fieldMapping["Artist"] = 100;
               fieldMapping["Album"] = 100;
               fieldMapping["Grouping"] = 100;
               fieldMapping["Genre"] = 100;
               fieldMapping["Kind"] = 100;
               fieldMapping["Size"] = 0;
               fieldMapping["Total Time"] = 0;
               fieldMapping["Track Number"] = 0;
               fieldMapping["Track Count"] = 0;
               fieldMapping["Year"] = 0;
               fieldMapping["Date Modified"] = 0;
               fieldMapping["Date Added"] = 0;
               fieldMapping["Bit Rate"] = 0;
               fieldMapping["Sample Rate"] = 0;
               fieldMapping["Comments"] = 200;
               fieldMapping["Play Count"] = 0;
               fieldMapping["Play Date"] = 0;
               fieldMapping["Play Date UTC"] = 0;
               fieldMapping["Rating"] = 0;
               fieldMapping["Track Type"] = 100;
               fieldMapping["Location"] = 500;
               fieldMapping["File Folder Count"] = 0;
               fieldMapping["Library Folder Count"] = 0;

               view.ProgressSetMessage("Exporting the data...");

               // The percent is computed before the increment, so with 4 tracks the bar shows 0,
               // 25, 50 and 75. An empty track list skips the loop and never divides by zero.
               long total = tracks.Values.Count;
               long n = 0;
               foreach (object obj in tracks.Values) {
                  view.ProgressSetValue((int)(100L * n++ / total));

                  if (view.ProgressCancelled) {
                     // Cancellation aborts the pool thread; the ThreadAbortException is caught
                     // below and the finally block still ends progress.
                     Thread.CurrentThread.Abort();
                  }

                  Dictionary<string, object> item = (Dictionary<string, object>)obj;
                  List<string> fields = new List<string>();
                  List<string> values = new List<string>();
                  SqlCommand cmd = new SqlCommand();
                  cmd.Connection = cn;
                  // Each track dictionary may hold a different subset of keys, so the column list
                  // and the parameters @p0, @p1, ... are built per row. Closing brackets in a key
                  // are doubled so the bracket-quoted column name stays intact.
                  foreach (string key in item.Keys) {
                     if (fieldMapping.ContainsKey(key)) {
                        string parameterName = "@p" + values.Count;
                        fields.Add("[" + key.Replace("]", "]]") + "]");
                        values.Add(parameterName);
                        cmd.Parameters.AddWithValue(parameterName, toDatabaseValue(item[key], fieldMapping[key]));
                     }
                  }
                  string sql = string.Format(@"
INSERT INTO [Track]
({0})
VALUES 
({1})", string.Join(",", fields.ToArray()), string.Join(",", values.ToArray()));
                  cmd.CommandText = sql;
                  cmd.ExecuteNonQuery();
               }
            }


         } catch (ThreadAbortException) {
            /* expected when the user cancels */
         } catch (ThreadInterruptedException) {
            /* shouldn't happen, but anyway */
         } catch (Exception ex) {
            // Invoke runs the report on the UI thread, so the message box belongs to the form.
            view.ReportException(ex);
         } finally {
            if (view != null) {
               view.ProgressEnd();
            }
         }
      }


      /// <summary>
      /// Reads and parses a plist dictionary.  The reader must be positioned
      /// on the start of a &lt;dict&gt; element when the method is called.
      /// </summary>
      private static Dictionary<string, object> readDictionary(XmlTextReader reader) {
         if (reader.NodeType != XmlNodeType.Element || reader.Name != "dict") {
            throw new ArgumentException("Invalid node type or name");
         }

         Dictionary<string, object> retval = new Dictionary<string, object>();

         // Whitespace and end tags such as </key> are skipped. A nested dict or array is consumed
         // by the recursive readValue call, including its own end tag, so the only </dict> seen
         // here is this one.
         while (reader.Read()) {
            if (reader.NodeType != XmlNodeType.Element && (reader.NodeType != XmlNodeType.EndElement || reader.Name != "dict")) {
               continue;
            }
            if (reader.NodeType == XmlNodeType.EndElement) {
               if (reader.Name != "dict") {
                  throw new FormatException("Expected the </dict> node.");
               }
               return retval;
            }
            if (reader.Name != "key") {
               throw new FormatException("Expected the <key> element.");
            }
            /* read the key name */
            reader.Read();
            // After the single Read the reader sits on the key's text node; the loop below skips
            // </key> and whitespace to reach the value element.
            string key = reader.Value;
            /* skip to the value */
            while (reader.Read() && reader.NodeType != XmlNodeType.Element) {}
            /* parse the value */
            object val = readValue(reader);

            retval[key] = val;
         }

         // This is reached only if the input ends before the closing tag; the entries read so far
         // are returned.
         return retval;
      }


      /// <summary>
      /// Reads and parses a plist value (string, integer, real, date, bool, dict, array).
      /// </summary>
      private static object readValue(XmlTextReader reader) {
         if (reader.NodeType != XmlNodeType.Element) {
            throw new ArgumentException("Expected an element.");
         }

         object retval;
         string name = reader.Name;
         switch (name) {
            case "string":
               retval = readString(reader);
               break;

            case "integer":
               string s = readString(reader);
               int n;
               // Both branches yield a boxed long, so callers see one type for every integer; a
               // value beyond the long range makes long.Parse throw.
               if (int.TryParse(s, out n)) {                  
                  retval = (long)n;
               } else {
                  retval = long.Parse(s);
               }
               break;

            case "real":
               string d = readString(reader);
               retval = double.Parse(d, CultureInfo.InvariantCulture);
               break;

            case "date":
               string dt = readString(reader);
               // Drops the final character, the Z that marks UTC in a plist date, so the rest
               // matches the sortable 's' pattern.
               dt = dt.Substring(0, dt.Length - 1);
               retval = DateTime.ParseExact(dt, "s", null);
               break;

            case "true":
               // true and false are empty elements, so one Read moves past the tag with no text to
               // read.
               reader.Read();
               retval = true;
               break;

            case "false":
               reader.Read();
               retval = false;
               break;

            case "data":
               retval = Convert.FromBase64String(readString(reader));
               break;

            case "dict":
               retval = readDictionary(reader);
               break;

            case "array":
               retval = readArray(reader);
               break;

            default:
               throw new FormatException("Unknown element name: " + name);
         }
         return retval;
      }


      /// <summary>
      /// Reads and returns a text node.  The reader must be positioned
      /// on the start element.
      /// </summary>
      private static string readString(XmlTextReader reader) {
         if (reader.NodeType != XmlNodeType.Element) {
            throw new ArgumentException("Expected an element.");
         }

         // Moves to the element's text child and returns its value, leaving the reader on that
         // text node for the caller's next Read.
         reader.Read();
         return reader.Value;

      }


      private static List<object> readArray(XmlTextReader reader) {
         if (reader.NodeType != XmlNodeType.Element || reader.Name != "array") {
            throw new ArgumentException("Invalid node type or name");
         }

         List<object> retval = new List<object>();

         while (reader.Read()) {
            // Uses the same skip rule as readDictionary, but without keys: each element found is a
            // value appended in document order.
            if (reader.NodeType != XmlNodeType.Element && (reader.NodeType != XmlNodeType.EndElement || reader.Name != "array")) {
               continue;
            }
            if (reader.NodeType == XmlNodeType.EndElement) {
               if (reader.Name != "array") {
                  throw new FormatException("Expected the </array> node.");
               }
               return retval;
            }
            object val = readValue(reader);
            retval.Add(val);
         }

         return retval;
      }


      /// <summary>
      /// Checks a parsed value against its fieldMapping length and returns what is passed to
      /// AddWithValue. A string is cut to the limit, so a 250-character Name with limit 200 keeps
      /// its first 200 characters; numbers and DateTimes pass through unchanged.
      /// </summary>
      private static object toDatabaseValue(object obj, int length) {

         // Throws when a non-string comes with a nonzero limit or when the limit is negative.
         if (!(obj is string) && length != 0 || length < 0) {
            throw new ArgumentException();
         }

         if (obj is string) {
            string s = (string)obj;
            if (s.Length > length) {
               s = s.Substring(0, length);
            }
            return s;

         } else if (obj is Int64 || obj is Int32) {
            return obj;

         } else if (obj is double) {
            return obj;

         } else if (obj is DateTime) {
            return obj;

         } else {
            // Booleans, byte arrays, dictionaries and lists from the parser are rejected here, so
            // a mapped key holding one of them stops the export with a reported error.
            throw new ArgumentException("Invalid argument type.", "obj");
         }

      }
   }
}
