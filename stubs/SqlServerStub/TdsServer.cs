// A stand-in for SQL Server, for running and testing sqlTunes where no SQL Server can be had. It
// listens on loopback and speaks as much TDS as Mono's System.Data.SqlClient needs for what
// sqlTunes calls: PRELOGIN without encryption, LOGIN7 (the integrated login is taken unchecked, as
// it stands in for Windows sign-in), SQL batches and sp_executesql. Every statement is handed on
// to SQLite, one file per database name in the data folder. It returns no result sets.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using Mono.Data.Sqlite;

namespace SqlServerStub {
   public class TdsServer {

      private const byte _tokenError = 0xAA;
      private const byte _tokenLoginAck = 0xAD;
      private const byte _tokenEnvChange = 0xE3;
      private const byte _tokenDone = 0xFD;

      private TcpListener _listener;
      private string _dataFolder;

      /// <summary>
      /// Arguments: the port (1433 when left out) and the data folder ("data" when left out).
      /// </summary>
      public static void Main(string[] args) {
         int port = args.Length > 0 ? int.Parse(args[0]) : 1433;
         TdsServer server = new TdsServer(port, args.Length > 1 ? args[1] : "data");
         server.Start();
         Console.WriteLine("Listening on 127.0.0.1:{0}, data in {1}", port, Path.GetFullPath(server._dataFolder));
         Thread.Sleep(Timeout.Infinite);
      }

      public TdsServer(int port, string dataFolder) {
         _listener = new TcpListener(IPAddress.Loopback, port);
         _dataFolder = dataFolder;
      }

      public void Start() {
         Directory.CreateDirectory(_dataFolder);
         _listener.Start();
         Thread thread = new Thread(acceptLoop);
         thread.IsBackground = true;
         thread.Start();
      }

      /// <summary>
      /// The SQLite file that holds the named database.
      /// </summary>
      public string DatabaseFile(string database) {
         return Path.Combine(_dataFolder, database + ".db");
      }

      private void acceptLoop() {
         while (true) {
            Thread thread = new Thread(serve);
            thread.IsBackground = true;
            thread.Start(_listener.AcceptTcpClient());
         }
      }

      private void serve(object state) {
         SqliteConnection db = null;
         using (TcpClient client = (TcpClient)state) {
            try {
               NetworkStream stream = client.GetStream();
               byte type;
               byte[] msg;
               while ((msg = readMessage(stream, out type)) != null) {
                  MemoryStream reply = new MemoryStream();
                  BinaryWriter w = new BinaryWriter(reply, Encoding.Unicode);
                  if (type == 0x12) {
                     writePreLogin(w);
                  } else if (type == 0x10) {
                     db = login(msg, w);
                  } else {
                     execute(db, type, msg, w);
                  }
                  writeMessage(stream, reply.ToArray());
               }
            } catch (IOException) {
               /* the client went away */
            } finally {
               if (db != null) {
                  db.Dispose();
               }
            }
         }
      }

      /// <summary>
      /// Reads the packets of one message and gives back their payload, or null at the end of the
      /// stream.
      /// </summary>
      private static byte[] readMessage(Stream stream, out byte type) {
         MemoryStream payload = new MemoryStream();
         byte[] header = new byte[8];
         type = 0;
         do {
            if (!readFully(stream, header, 8)) {
               return null;
            }
            type = header[0];
            byte[] data = new byte[(header[2] << 8 | header[3]) - 8];
            if (!readFully(stream, data, data.Length)) {
               return null;
            }
            payload.Write(data, 0, data.Length);
         } while ((header[1] & 0x01) == 0);
         return payload.ToArray();
      }

      private static bool readFully(Stream stream, byte[] buffer, int count) {
         int done = 0;
         while (done < count) {
            int n = stream.Read(buffer, done, count - done);
            if (n == 0) {
               return false;
            }
            done += n;
         }
         return true;
      }

      /// <summary>
      /// Sends a tabular result message, split into packets of at most 4096 bytes.
      /// </summary>
      private static void writeMessage(Stream stream, byte[] payload) {
         int offset = 0;
         do {
            int n = Math.Min(payload.Length - offset, 4096 - 8);
            bool last = offset + n == payload.Length;
            // Header and data go in one write, so that the packet is not held back for an ACK.
            byte[] packet = new byte[n + 8];
            packet[0] = 0x04;
            packet[1] = (byte)(last ? 0x01 : 0x00);
            packet[2] = (byte)((n + 8) >> 8);
            packet[3] = (byte)(n + 8);
            packet[6] = 1;
            Array.Copy(payload, offset, packet, 8, n);
            stream.Write(packet, 0, packet.Length);
            offset += n;
         } while (offset < payload.Length);
      }

      /// <summary>
      /// Answers with the server's version and that encryption is not supported.
      /// </summary>
      private static void writePreLogin(BinaryWriter w) {
         w.Write(new byte[] {
            0x00, 0, 11, 0, 6,      // VERSION at 11, 6 bytes
            0x01, 0, 17, 0, 1,      // ENCRYPTION at 17, 1 byte
            0xFF,
            13, 0, 0x07, 0xD0, 0, 0,
            0x02                    // ENCRYPT_NOT_SUP
         });
      }

      /// <summary>
      /// Opens the database that LOGIN7 names and answers with its name, the collation and the
      /// login acknowledgement.
      /// </summary>
      private SqliteConnection login(byte[] msg, BinaryWriter w) {
         string database = Encoding.Unicode.GetString(msg, BitConverter.ToUInt16(msg, 68), 2 * BitConverter.ToUInt16(msg, 70));
         if (database.Length == 0) {
            database = "master";
         }
         SqliteConnection db = new SqliteConnection("Data Source=" + DatabaseFile(database));
         db.Open();

         w.Write(_tokenEnvChange);
         w.Write((ushort)(3 + 2 * database.Length));
         w.Write((byte)1);
         writeBVarChar(w, database);
         w.Write((byte)0);

         w.Write(_tokenEnvChange);
         w.Write((ushort)8);
         w.Write(new byte[] { 7, 5, 0x09, 0x04, 0xD0, 0x00, 0x34, 0 });   // Latin1, case-insensitive

         string program = "SqlServerStub";
         w.Write(_tokenLoginAck);
         w.Write((ushort)(10 + 2 * program.Length));
         w.Write(new byte[] { 1, 0x74, 0x00, 0x00, 0x04 });   // TDS 7.4
         writeBVarChar(w, program);
         w.Write(new byte[] { 13, 0, 0x07, 0xD0 });
         writeDone(w, 0, 0);
         return db;
      }

      /// <summary>
      /// Runs a SQL batch, or an sp_executesql call with its parameters bound by name.
      /// </summary>
      private static void execute(SqliteConnection db, byte type, byte[] msg, BinaryWriter w) {
         try {
            using (SqliteCommand cmd = db.CreateCommand()) {
               // Both requests begin with ALL_HEADERS, whose first four bytes give its length.
               int pos = BitConverter.ToInt32(msg, 0);
               if (type == 0x01) {
                  cmd.CommandText = Encoding.Unicode.GetString(msg, pos, msg.Length - pos);
               } else if (type == 0x03) {
                  readRpc(cmd, msg, pos);
               } else {
                  throw new NotSupportedException("Unsupported request type " + type + ".");
               }
               // A batch of white space alone, such as the one after a script's last GO, runs
               // nothing, as on SQL Server.
               writeDone(w, 0x10, cmd.CommandText.Trim().Length == 0 ? 0 : cmd.ExecuteNonQuery());
            }
         } catch (Exception ex) {
            string message = ex.Message;
            string server = "SqlServerStub";
            w.Write(_tokenError);
            w.Write((ushort)(15 + 2 * (message.Length + server.Length)));
            w.Write(50000);
            w.Write((byte)1);
            w.Write((byte)16);
            w.Write((ushort)message.Length);
            w.Write(message.ToCharArray());
            writeBVarChar(w, server);
            w.Write((byte)0);
            w.Write(1);
            writeDone(w, 0x02, 0);
         }
      }

      private static void readRpc(SqliteCommand cmd, byte[] msg, int pos) {
         BinaryReader r = new BinaryReader(new MemoryStream(msg, pos, msg.Length - pos), Encoding.Unicode);
         // The client names sp_executesql by its number, 10.
         if (r.ReadUInt16() != 0xFFFF || r.ReadUInt16() != 10) {
            throw new NotSupportedException("Only sp_executesql is supported.");
         }
         r.ReadUInt16();   // option flags
         // The statement comes first, then the declaration of the parameters, then their values.
         int n = 0;
         while (r.BaseStream.Position < r.BaseStream.Length) {
            string name = new string(r.ReadChars(r.ReadByte()));
            r.ReadByte();   // status flags
            object value = readValue(r);
            if (n == 0) {
               cmd.CommandText = (string)value;
            } else if (n > 1) {
               cmd.Parameters.AddWithValue(name, value ?? DBNull.Value);
            }
            n++;
         }
      }

      /// <summary>
      /// Reads a parameter's TYPE_INFO and value: nvarchar, and the program's bigint, float and
      /// datetime as intn, fltn and datetimen.
      /// </summary>
      private static object readValue(BinaryReader r) {
         byte type = r.ReadByte();
         if (type == 0xE7) {
            r.ReadBytes(7);   // the maximum length and the collation
            ushort length = r.ReadUInt16();
            return length == 0xFFFF ? null : Encoding.Unicode.GetString(r.ReadBytes(length));
         }
         r.ReadByte();   // the type's length
         byte valueLength = r.ReadByte();
         if (valueLength == 0) {
            return null;
         }
         switch (type) {
            case 0x26:
               return r.ReadInt64();   // bigint
            case 0x6D:
               return r.ReadDouble();   // float
            case 0x6F:
               // Days since 1900 and three hundredths of a second.
               DateTime day = new DateTime(1900, 1, 1).AddDays(r.ReadInt32());
               return day.AddMilliseconds(Math.Round(r.ReadUInt32() * 10 / 3.0));
            default:
               throw new NotSupportedException("Unsupported parameter type " + type + ".");
         }
      }

      private static void writeBVarChar(BinaryWriter w, string s) {
         w.Write((byte)s.Length);
         w.Write(s.ToCharArray());
      }

      private static void writeDone(BinaryWriter w, ushort status, long rowCount) {
         w.Write(_tokenDone);
         w.Write(status);
         w.Write((ushort)0);
         w.Write(rowCount);
      }
   }
}
