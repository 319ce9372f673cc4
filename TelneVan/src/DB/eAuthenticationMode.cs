/*
 * Authentication modes: SqlServerAuthentication as 0, WinAuthenticacion as 1.
 */
namespace TelneVan.DB {
    public enum eAuthenticationMode {
        SqlServerAuthentication,
        WinAuthenticacion
    }
}
