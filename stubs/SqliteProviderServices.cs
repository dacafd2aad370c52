// EF6 provider glue for SQLite, the stand-in for SQL Server, which cannot be had here.
// System.Data.SQLite.EF6 gives the manifest and writes the SQL; the commands run on Debian's SQLite through Mono.Data.Sqlite.
using System;
using System.Data.Common;
using System.Data.Entity.Core.Common;
using System.Data.Entity.Core.Common.CommandTrees;
using System.Reflection;
using Mono.Data.Sqlite;

namespace Stubs
{
    public class SqliteProviderServices : DbProviderServices
    {
        public static readonly SqliteProviderServices Instance = new SqliteProviderServices();

        private static readonly DbProviderServices generator = (DbProviderServices)Type.GetType("System.Data.SQLite.EF6.SQLiteProviderServices, System.Data.SQLite.EF6", true)
            .GetField("Instance", BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic).GetValue(null);

        static SqliteProviderServices()
        {
            SqliteFunction.RegisterFunction(typeof(CharIndex));
        }

        protected override string GetDbProviderManifestToken(DbConnection connection)
        {
            return generator.GetProviderManifestToken(connection);
        }

        protected override DbProviderManifest GetDbProviderManifest(string manifestToken)
        {
            return generator.GetProviderManifest(manifestToken);
        }

        protected override DbCommandDefinition CreateDbCommandDefinition(DbProviderManifest providerManifest, DbCommandTree commandTree)
        {
            DbCommand source = generator.CreateCommandDefinition(providerManifest, commandTree).CreateCommand();
            SqliteCommand command = new SqliteCommand(source.CommandText.Replace("last_rows_affected()", "changes()"));
            command.CommandType = source.CommandType;
            foreach (DbParameter p in source.Parameters)
            {
                command.Parameters.Add(new SqliteParameter(p.ParameterName, p.DbType) { Direction = p.Direction, Value = p.Value });
            }
            return CreateCommandDefinition(command);
        }

        /// <summary>
        /// SQL Server's CHARINDEX(needle, haystack), which the SQL generator writes for String.Contains
        /// </summary>
        [SqliteFunction(Name = "CHARINDEX", Arguments = 2, FuncType = FunctionType.Scalar)]
        public class CharIndex : SqliteFunction
        {
            public override object Invoke(object[] args)
            {
                if (args[0] == null || args[0] is DBNull || args[1] == null || args[1] is DBNull)
                    return DBNull.Value;

                // Case is ignored here by ordinal rules, whereas SQL Server's CHARINDEX compares
                // by the collation of its input; like it, this gives 0 when the needle is absent
                // and NULL when either argument is NULL.
                return Convert.ToString(args[1]).IndexOf(Convert.ToString(args[0]), StringComparison.OrdinalIgnoreCase) + 1;
            }
        }
    }
}
