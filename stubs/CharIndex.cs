// Stand-in for SQL Server's CHARINDEX under its default case-insensitive collation, for SQLite, which stands in for
// the database server. The EF6 provider writes string.Contains on a variable as CHARINDEX(needle, haystack) > 0;
// System.Data.SQLite registers this class on every connection because of its attribute.
using System;
using System.Data.SQLite;

namespace Stubs
{
    [SQLiteFunction(Name = "CHARINDEX", Arguments = 2, FuncType = FunctionType.Scalar)]
    public class CharIndex : SQLiteFunction
    {
        public override object Invoke(object[] args)
        {
            var needle = args[0] as string;
            var haystack = args[1] as string;
            if (needle == null || haystack == null)
            {
                return null;
            }
            return haystack.IndexOf(needle, StringComparison.OrdinalIgnoreCase) + 1;
        }
    }
}
