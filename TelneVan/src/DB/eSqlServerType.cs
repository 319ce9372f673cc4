/*
 * Server kinds: SqlServerTyp as 0 and MsdeTyp as 1.
 */
namespace TelneVan.DB {
    public enum eSqlServerType {
        SqlServerTyp,
        MsdeTyp
    }
}
