/*
 * Database kinds that Config.DbType parses from the configured DbType text.
 */
namespace RalleLor.TMS.SIData.Helper
{
    public enum DbConnectionType
    {
        SqlServer,
        MySql,
        Oracle,
        Postgres
    }
}
