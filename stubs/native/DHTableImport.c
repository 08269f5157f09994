/* Stand-in for the maker's native spreadsheet reader/writer DHTableImport.DLL behind 009's
 * LORDELIX.TableImport_Wrapper.DHTableImport (cdecl, ANSI strings, which Mono hands over as UTF-8).
 * The sheet is kept as a grid of strings and stored in the plain table format of table.h
 * (UTF-8 text, one row a line, tab-separated cells), whatever the file's extension.
 * Returned strings are allocated with malloc: Mono frees them with g_free, that is free(). */
#include "table.h"

typedef struct
{
    table t;
    int cols;           /* used columns: the widest row */
    int oldXls;         /* format chosen by _CreateData; the stored text is the same */
} sheet;

static void count_cols(sheet *s)
{
    s->cols = 0;
    for (int r = 0; r < s->t.count; r++)
        if (s->t.rows[r].count > s->cols)
            s->cols = s->t.rows[r].count;
}

void *_CreateInstance(void)
{
    return calloc(1, sizeof(sheet));
}

int _CreateData(void *pTable_, int bUseOldXLSFormat)
{
    sheet *s = (sheet *)pTable_;
    if (!s)
        return 0;
    table_clear(&s->t);
    s->cols = 0;
    s->oldXls = bUseOldXLSFormat;
    return 1;
}

void _ReadFile(void *pTable_, const char *filename_)
{
    sheet *s = (sheet *)pTable_;
    if (s && filename_ && table_read(&s->t, filename_))
        count_cols(s);
}

int _FindRow(void *pTable_, const char *text_, int col_)
{
    sheet *s = (sheet *)pTable_;
    if (!s || !text_)
        return -1;
    for (int r = 0; r < s->t.count; r++)
    {
        const char *c = table_get(&s->t, col_, r);
        if (c && strcmp(c, text_) == 0)
            return r;
    }
    return -1;
}

int _GetRowCount(void *pTable_)
{
    sheet *s = (sheet *)pTable_;
    return s ? s->t.count : 0;
}

int _GetColCount(void *pTable_)
{
    sheet *s = (sheet *)pTable_;
    return s ? s->cols : 0;
}

/* The cell's text, or default_ for a cell outside the sheet or never set. */
char *_GetString(void *pTable_, const char *default_, int col_, int row_)
{
    sheet *s = (sheet *)pTable_;
    const char *c = s ? table_get(&s->t, col_, row_) : NULL;
    return table_strdup(c ? c : default_ ? default_ : "");
}

void _SetString(void *pTable_, const char *text_, int col_, int row_)
{
    sheet *s = (sheet *)pTable_;
    if (!s)
        return;
    table_set(&s->t, col_, row_, text_);
    if (col_ >= s->cols)
        s->cols = col_ + 1;
}

void _SaveFile(void *pTable_, const char *filename_)
{
    sheet *s = (sheet *)pTable_;
    if (s && filename_)
        table_write(&s->t, filename_, s->cols);
}

void _Reset(void *pTable_)
{
    sheet *s = (sheet *)pTable_;
    if (!s)
        return;
    table_clear(&s->t);
    free(s);
}
