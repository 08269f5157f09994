/* Stand-in for the maker's native DHT table library DHTableXII.dll, which 001's
 * DHTable.CSimpleTableEditor calls (cdecl, ANSI strings, which Mono hands over as UTF-8).
 * Each table is named by the caller's GUID; tables are stored as UTF-8 text (table.h).
 * Returned strings are allocated with malloc: Mono frees them with g_free, that is free(). */
#include "table.h"

typedef struct named_table
{
    char *guid;
    table t;
    struct named_table *next;
} named_table;

static named_table *tables = NULL;
static char *access_key = NULL;

static table *find(const char *guid, int create)
{
    named_table *n;
    if (!guid)
        return NULL;
    for (n = tables; n; n = n->next)
        if (strcmp(n->guid, guid) == 0)
            return &n->t;
    if (!create)
        return NULL;
    n = (named_table *)calloc(1, sizeof(named_table));
    n->guid = table_strdup(guid);
    n->next = tables;
    tables = n;
    return &n->t;
}

/* Access setting of the library: the key is kept, nothing is checked against it. */
void DHSetAccessMode(const char *sKey)
{
    free(access_key);
    access_key = table_strdup(sKey ? sKey : "");
}

void ReadFileG(const char *sGUID, const char *sFileName)
{
    table *t = find(sGUID, 1);
    if (t && sFileName)
        table_read(t, sFileName);
}

void SaveFileG(const char *sGUID, const char *sFileName)
{
    table empty = { 0, NULL };
    table *t = find(sGUID, 0);
    if (sFileName)
        table_write(t ? t : &empty, sFileName, 0);
}

/* Frees the table; the name stays usable and starts empty again. */
void Reset(const char *sGUID)
{
    named_table **p;
    for (p = &tables; *p; p = &(*p)->next)
    {
        if (sGUID && strcmp((*p)->guid, sGUID) == 0)
        {
            named_table *n = *p;
            *p = n->next;
            table_clear(&n->t);
            free(n->guid);
            free(n);
            return;
        }
    }
}

void SetValueStringG(const char *sGUID, int iCol, int iRow, const char *sValue)
{
    table *t = find(sGUID, 1);
    if (t)
        table_set(t, iCol, iRow, sValue);
}

char *GetValueStringSaveTaskMemAlloc(const char *sGUID, int iCol, int iRow)
{
    table *t = find(sGUID, 0);
    const char *s = t ? table_get(t, iCol, iRow) : NULL;
    return table_strdup(s ? s : "");
}

int GetRowCountG(const char *sGUID)
{
    table *t = find(sGUID, 0);
    return t ? t->count : 0;
}

int GetColCountG(const char *sGUID, int iRow)
{
    table *t = find(sGUID, 0);
    if (!t || iRow < 0 || iRow >= t->count)
        return 0;
    return t->rows[iRow].count;
}

void DelRowG(const char *sGUID, int iRow)
{
    table *t = find(sGUID, 0);
    if (t)
        table_del_row(t, iRow);
}
