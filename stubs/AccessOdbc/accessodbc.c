/*
 * Stand-in for the Microsoft Access ODBC driver ("Microsoft Access Driver (*.mdb)").
 * Registered under that name through the odbcinst.ini beside the built program (ODBCSYSINI),
 * it hands every call on to Debian's SQLite ODBC driver (libsqlite3odbc), which it depends on:
 * only SQLDriverConnect is its own, turning Dbq=<folder>\hardinfo.mdb into Database=<path>
 * with slashes, so that hardinfo.mdb is an SQLite file.
 */
#define _GNU_SOURCE
#include <dlfcn.h>
#include <stdlib.h>
#include <string.h>
#include <strings.h>
#include <sql.h>
#include <sqlext.h>

typedef SQLRETURN (*driver_connect)(SQLHDBC, SQLHWND, SQLCHAR *, SQLSMALLINT, SQLCHAR *,
                                    SQLSMALLINT, SQLSMALLINT *, SQLUSMALLINT);

SQLRETURN SQL_API SQLDriverConnect(SQLHDBC dbc, SQLHWND hwnd, SQLCHAR *in, SQLSMALLINT inLength,
                                   SQLCHAR *out, SQLSMALLINT outMax, SQLSMALLINT *outLength,
                                   SQLUSMALLINT completion)
{
    driver_connect sqlite_connect = (driver_connect)dlsym(RTLD_NEXT, "SQLDriverConnect");
    size_t length = inLength == SQL_NTS ? strlen((char *)in) : (size_t)inLength;
    /* "Database=" is one character longer than "Dbq=" per keyword. */
    char *text = malloc(length * 2 + 16), *to = text;
    const char *from = (const char *)in, *end = from + length;
    while (from < end) {
        if ((from == (const char *)in || from[-1] == ';') && strncasecmp(from, "Dbq=", 4) == 0) {
            memcpy(to, "Database=", 9);
            to += 9;
            from += 4;
        } else {
            *to++ = *from == '\\' ? '/' : *from;
            from++;
        }
    }
    *to = '\0';
    SQLRETURN result = sqlite_connect(dbc, hwnd, (SQLCHAR *)text, SQL_NTS, out, outMax, outLength, completion);
    free(text);
    return result;
}
