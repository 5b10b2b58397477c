/*
 * Database engines, each with a display name in its System.ComponentModel Description attribute,
 * spelled with spaces where the member names use underscores.
 */
using System.ComponentModel;

namespace Velrinex.Types
{
    public enum eDatabaseType
    {
        [Description("Microsoft SQL Server")] Microsoft_SQL_Server = 0,
        [Description("IBM DB2")] IBM_DB2 = 1,
        [Description("MySQL")] MySQL = 2,
        [Description("Oracle")] Oracle = 3,
        [Description("Firebird")] Firebird = 4
    }
}
