/* Stand-in for the maker's native registry helper RegTools.dll, which 003's Quadladug calls
 * (GetOrSetStringValueC2, cdecl). Values are kept in a plain UTF-8 file instead of the registry:
 * one value a line, "<hive>\t<key path>\t<value name>\t<value>" (tab, line break and backslash
 * escaped as in table.h). The file is $REGTOOLS_FILE, else ~/.RegTools.txt.
 * getOrSet false reads the value (or the given default when it is not stored), true stores it;
 * the answer goes into RetArray (4096 bytes, zero-terminated) and is also returned, malloc'ed. */
#include "table.h"

static char *store_path(void)
{
    const char *f = getenv("REGTOOLS_FILE");
    if (f && *f)
        return table_strdup(f);
    const char *home = getenv("HOME");
    char *p = (char *)malloc(strlen(home ? home : ".") + 16);
    sprintf(p, "%s/.RegTools.txt", home ? home : ".");
    return p;
}

char *GetOrSetStringValueC2(int HKEY_MODE_E, const char *hklm, const char *key, const char *value, int getOrSet, char *RetArray)
{
    table t = { 0, NULL };
    char hive[16];
    char *path = store_path();
    const char *answer = value ? value : "";
    int row;

    sprintf(hive, "%d", HKEY_MODE_E);
    table_read(&t, path);
    for (row = 0; row < t.count; row++)
    {
        const char *h = table_get(&t, 0, row), *k = table_get(&t, 1, row), *n = table_get(&t, 2, row);
        if (h && k && n && strcmp(h, hive) == 0 && strcmp(k, hklm ? hklm : "") == 0 && strcmp(n, key ? key : "") == 0)
            break;
    }
    if (getOrSet)
    {
        table_set(&t, 0, row, hive);
        table_set(&t, 1, row, hklm ? hklm : "");
        table_set(&t, 2, row, key ? key : "");
        table_set(&t, 3, row, answer);
        table_write(&t, path, 0);
    }
    else if (row < t.count && table_get(&t, 3, row))
        answer = table_get(&t, 3, row);

    char *ret = table_strdup(answer);
    if (RetArray)
    {
        strncpy(RetArray, ret, 4095);
        RetArray[4095] = 0;
    }
    table_clear(&t);
    free(path);
    return ret;
}
