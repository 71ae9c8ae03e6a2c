// The host's part of the program: creates the local database when it is missing, builds the scenes' roots through
// the engine stand-in, runs the engine's loop until the program quits, and applies the host's input (one command
// a line on standard input, see HostInput) between frames. The engine's log goes to standard output.
using System;
using System.IO;
using System.Threading;
using Mono.Data.Sqlite;
using UnityEngine;

namespace Start
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            // The engine writes warnings, errors and exceptions to the error stream; the host's log is one stream.
            Console.SetError(Console.Out);
            CreateDatabase(Application.streamingAssetsPath);
            Scenes.Boot();
            HostInput input = new HostInput();
            new Thread(input.ReadLines) { IsBackground = true }.Start();
            Engine.Run(() => input.Done);
            // At the input's end the window closes: every object hears OnApplicationQuit (the TCP scanning service stops).
            if (input.Done)
            {
                Application.Quit();
                Engine.Step();
            }
            return 0;
        }

        /// <summary>
        /// Creates StreamingAssets/app.sqlite3 (the local database the design scene reads) from the schema file
        /// app.sql beside it when the database is missing; without the schema file nothing is done.
        /// </summary>
        public static void CreateDatabase(string folder)
        {
            string database = Path.Combine(folder, "app.sqlite3");
            string schema = Path.Combine(folder, "app.sql");
            if (File.Exists(database) || !File.Exists(schema))
            {
                return;
            }
            using (SqliteConnection conn = new SqliteConnection("URI=file:" + database))
            {
                conn.Open();
                using (SqliteCommand cmd = conn.CreateCommand())
                {
                    cmd.CommandText = File.ReadAllText(schema);
                    cmd.ExecuteNonQuery();
                }
            }
        }
    }
}
