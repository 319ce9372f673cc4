/*
 * Keeps the shared database access object and the SQL builder in static members. InitializeDb
 * copies mInsDBOnlyForInitialize into Db, and InitializeSql builds Sql from Db's type and date
 * format, so Db must be set first.
 */
using TelneVan.DbAdo;
using TelneVan.DB;
using TelneVan.Base;

public class LibDb
{
    static private QAdvDb mInsDB;
    static private QAdvSql mInsSql;
    public static QAdvDb mInsDBOnlyForInitialize;

    private LibDb()
    { }

    static public QAdvDb Db
    {
        get
        {
            return mInsDB;
        }
        set
        {
            mInsDB = value;
        }
    }
    static public QAdvSql Sql
    {
        get
        {
            return mInsSql;
        }
        set
        {
            mInsSql = value;
        }
    }

    static public void InitializeSql()
    {
        Sql = new QAdvSql(LibDb.Db.CurrentDataBaseType(), LibDb.Db.DateFormatInSqlServer);
    }
    static public void InitializeDb()
    {
        Db = mInsDBOnlyForInitialize;
    }
}
