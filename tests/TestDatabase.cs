/*
 * Rebuilds register.db and membership.db beside the test binaries by deleting each file and
 * running its schema script plus the caller's extra SQL, then lets tests read single values back
 * from register.db. Tests run one at a time because they all share these fixed files.
 */
using System;
using System.IO;
using Mono.Data.Sqlite;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace MixForActivity201888.Tests
{
    /// <summary>
    /// New SQLite files from the schema for each test, with the rows the test gives
    /// </summary>
    static class TestDatabase
    {
        public static void Create(string registerSql = "", string membershipSql = "")
        {
            // The caller's SQL is appended straight after the schema text, so it must be complete
            // statements.
            Run("register.db", File.ReadAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Register.sql")) + registerSql);
            Run("membership.db", File.ReadAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Membership.sql")) + membershipSql);
        }

        public static object Scalar(string sql)
        {
            using (var connection = new SqliteConnection("Data Source=" + Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "register.db")))
            using (var command = new SqliteCommand(sql, connection))
            {
                connection.Open();
                // Yields the first column of the first row the query returns.
                return command.ExecuteScalar();
            }
        }

        private static void Run(string file, string sql)
        {
            string path = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, file);
            // Deleting first makes the schema run against an empty file, and File.Delete does not
            // throw when the file is absent.
            File.Delete(path);
            using (var connection = new SqliteConnection("Data Source=" + path))
            using (var command = new SqliteCommand(sql, connection))
            {
                connection.Open();
                // The schema and the extra rows run together as one command.
                command.ExecuteNonQuery();
            }
        }
    }
}
