using System;
using TelneVan.DB;
using TelneVan.DbAdo;

namespace TelneVan.Tests
{
    // Connects 001's database layer (LibDb.Db / LibDb.Sql) to the SQL Server stand-in that test.sh starts,
    // on a catalog of its own, the way LibProgramMain does after LibDbConnect.
    public static class DbFixture
    {
        public const string Login = "sa";
        public const string Password = "StandIn.2024";

        public static string Server
        {
            get { return Environment.GetEnvironmentVariable("TELNEVAN_TEST_SERVER") ?? "127.0.0.1,14330"; }
        }

        public static QAdvDb Connect(string catalog)
        {
            LibDb.mInsDBOnlyForInitialize = new QAdvDb(LibConnection.ConnectionString(Server, catalog, "", false, Login, Password));
            LibDb.mInsDBOnlyForInitialize.DateFormatInSqlServer = "dd/MM/yyyy";
            LibDb.InitializeDb();
            LibDb.InitializeSql();
            return LibDb.Db;
        }
    }
}
