/* Stand-in for the native SQLite.Interop.dll that System.Data.SQLite calls, for machines that its package has none for
 * (it ships linux-x64 only). Built by sqlite-interop.sh against Debian's libsqlite3: it defines the *_interop and interop_*
 * functions that the managed code calls; every other sqlite3_* name resolves through libsqlite3 itself. */
#include <string.h>
#include <sqlite3.h>

/* The number of rows that the last statement changed; the EF6 provider's SQL calls it after an INSERT. */
static void last_rows_affected(sqlite3_context *context, int argc, sqlite3_value **argv)
{
    sqlite3_result_int(context, sqlite3_changes(sqlite3_context_db_handle(context)));
}

int sqlite3_open_interop(const char *filename, const char *vfs, int flags, int extFuncs, sqlite3 **db)
{
    int rc = sqlite3_open_v2(filename, db, flags, vfs);
    if (rc == SQLITE_OK && extFuncs)
        rc = sqlite3_create_function(*db, "last_rows_affected", 0, SQLITE_UTF8, 0, last_rows_affected, 0, 0);
    return rc;
}

int sqlite3_close_interop(sqlite3 *db) { return sqlite3_close_v2(db); }

int sqlite3_prepare_interop(sqlite3 *db, const char *sql, int bytes, sqlite3_stmt **stmt, const char **tail, int *tailBytes)
{
    int rc = sqlite3_prepare_v2(db, sql, bytes, stmt, tail);
    *tailBytes = *tail ? (int)strlen(*tail) : 0;
    return rc;
}

int sqlite3_finalize_interop(sqlite3_stmt *stmt) { return sqlite3_finalize(stmt); }
int sqlite3_reset_interop(sqlite3_stmt *stmt) { return sqlite3_reset(stmt); }
int sqlite3_changes_interop(sqlite3 *db) { return sqlite3_changes(db); }

/* Text results: the pointer, and its length in bytes through the last argument. */
static const char *measured(const char *text, int *bytes)
{
    *bytes = text ? (int)strlen(text) : 0;
    return text;
}

const char *sqlite3_errmsg_interop(sqlite3 *db, int *bytes) { return measured(sqlite3_errmsg(db), bytes); }
const char *sqlite3_bind_parameter_name_interop(sqlite3_stmt *stmt, int i, int *bytes) { return measured(sqlite3_bind_parameter_name(stmt, i), bytes); }
const char *sqlite3_column_name_interop(sqlite3_stmt *stmt, int i, int *bytes) { return measured(sqlite3_column_name(stmt, i), bytes); }
const char *sqlite3_column_decltype_interop(sqlite3_stmt *stmt, int i, int *bytes) { return measured(sqlite3_column_decltype(stmt, i), bytes); }

const unsigned char *sqlite3_column_text_interop(sqlite3_stmt *stmt, int i, int *bytes)
{
    const unsigned char *text = sqlite3_column_text(stmt, i);
    *bytes = sqlite3_column_bytes(stmt, i);
    return text;
}

const unsigned char *sqlite3_value_text_interop(sqlite3_value *value, int *bytes)
{
    const unsigned char *text = sqlite3_value_text(value);
    *bytes = sqlite3_value_bytes(value);
    return text;
}

int sqlite3_create_function_interop(sqlite3 *db, const char *name, int args, int textRep, void *data,
    void (*func)(sqlite3_context *, int, sqlite3_value **), void (*step)(sqlite3_context *, int, sqlite3_value **),
    void (*final)(sqlite3_context *), int needCollSeq)
{
    return sqlite3_create_function(db, name, args, textRep, data, func, step, final);
}

const char *interop_libversion(void) { return sqlite3_libversion(); }
const char *interop_sourceid(void) { return sqlite3_sourceid(); }
int interop_compileoption_used(const char *name) { return sqlite3_compileoption_used(name); }
const char *interop_compileoption_get(int n) { return sqlite3_compileoption_get(n); }
