/* Shared by the native stand-ins DHTableXII and DHTableImport (see their tops): a table of strings
 * kept in memory and stored as UTF-8 text, one row a line, cells separated by tabs; a tab, line
 * break, carriage return or backslash inside a cell is written as \t, \n, \r or \\. */
#ifndef LORDELIX_NATIVE_TABLE_H
#define LORDELIX_NATIVE_TABLE_H

#include <stdio.h>
#include <stdlib.h>
#include <string.h>

typedef struct
{
    int count;          /* cells in this row */
    char **cells;       /* NULL where a cell was never set */
} table_row;

typedef struct
{
    int count;          /* rows */
    table_row *rows;
} table;

static inline char *table_strdup(const char *s)
{
    size_t n = strlen(s) + 1;
    char *d = (char *)malloc(n);
    memcpy(d, s, n);
    return d;
}

static inline void table_clear(table *t)
{
    for (int r = 0; r < t->count; r++)
    {
        for (int c = 0; c < t->rows[r].count; c++)
            free(t->rows[r].cells[c]);
        free(t->rows[r].cells);
    }
    free(t->rows);
    t->rows = NULL;
    t->count = 0;
}

/* Makes row `row` exist with at least `cols` cells. */
static inline void table_grow(table *t, int row, int cols)
{
    if (row >= t->count)
    {
        t->rows = (table_row *)realloc(t->rows, sizeof(table_row) * (row + 1));
        memset(t->rows + t->count, 0, sizeof(table_row) * (row + 1 - t->count));
        t->count = row + 1;
    }
    table_row *r = &t->rows[row];
    if (cols > r->count)
    {
        r->cells = (char **)realloc(r->cells, sizeof(char *) * cols);
        memset(r->cells + r->count, 0, sizeof(char *) * (cols - r->count));
        r->count = cols;
    }
}

static inline void table_set(table *t, int col, int row, const char *value)
{
    if (col < 0 || row < 0)
        return;
    table_grow(t, row, col + 1);
    free(t->rows[row].cells[col]);
    t->rows[row].cells[col] = table_strdup(value ? value : "");
}

/* The cell's text, or NULL when it lies outside the table or was never set. */
static inline const char *table_get(const table *t, int col, int row)
{
    if (row < 0 || row >= t->count || col < 0 || col >= t->rows[row].count)
        return NULL;
    return t->rows[row].cells[col];
}

static inline void table_del_row(table *t, int row)
{
    if (row < 0 || row >= t->count)
        return;
    for (int c = 0; c < t->rows[row].count; c++)
        free(t->rows[row].cells[c]);
    free(t->rows[row].cells);
    memmove(t->rows + row, t->rows + row + 1, sizeof(table_row) * (t->count - row - 1));
    t->count--;
}

/* Adds one cell (unescaping it) to the end of row `row`. */
static inline void table_add_cell(table *t, int row, const char *s, size_t n)
{
    char *cell = (char *)malloc(n + 1);
    size_t o = 0;
    for (size_t i = 0; i < n; i++)
    {
        if (s[i] == '\\' && i + 1 < n)
        {
            char e = s[++i];
            cell[o++] = e == 't' ? '\t' : e == 'n' ? '\n' : e == 'r' ? '\r' : e;
        }
        else
            cell[o++] = s[i];
    }
    cell[o] = 0;
    int col = row < t->count ? t->rows[row].count : 0;
    table_grow(t, row, col + 1);
    t->rows[row].cells[col] = cell;
}

/* Opens a file named as the Windows library accepts it: '\\' separates folders as '/' does. */
static inline FILE *table_fopen(const char *filename, const char *mode)
{
    char *name = table_strdup(filename);
    for (char *c = name; *c; c++)
        if (*c == '\\')
            *c = '/';
    FILE *f = fopen(name, mode);
    free(name);
    return f;
}

/* Replaces the table by the file's rows; returns 0 when the file can't be read. */
static inline int table_read(table *t, const char *filename)
{
    FILE *f = table_fopen(filename, "rb");
    if (!f)
        return 0;
    table_clear(t);
    char *line = NULL;
    size_t cap = 0;
    ssize_t len;
    while ((len = getline(&line, &cap, f)) >= 0)
    {
        while (len > 0 && (line[len - 1] == '\n' || line[len - 1] == '\r'))
            line[--len] = 0;
        int row = t->count;
        table_grow(t, row, 0);
        if (len == 0)
            continue;   /* an empty line is a row without cells */
        size_t start = 0;
        for (size_t i = 0; i <= (size_t)len; i++)
        {
            if (i == (size_t)len || line[i] == '\t')
            {
                table_add_cell(t, row, line + start, i - start);
                start = i + 1;
            }
            else if (line[i] == '\\' && i + 1 < (size_t)len)
                i++;
        }
    }
    free(line);
    fclose(f);
    return 1;
}

/* Writes the table; `cols` > 0 writes every row with that many cells (a rectangular sheet). */
static inline int table_write(const table *t, const char *filename, int cols)
{
    FILE *f = table_fopen(filename, "wb");
    if (!f)
        return 0;
    for (int r = 0; r < t->count; r++)
    {
        int n = cols > 0 ? cols : t->rows[r].count;
        for (int c = 0; c < n; c++)
        {
            if (c > 0)
                fputc('\t', f);
            const char *s = table_get(t, c, r);
            for (; s && *s; s++)
            {
                switch (*s)
                {
                case '\t': fputs("\\t", f); break;
                case '\n': fputs("\\n", f); break;
                case '\r': fputs("\\r", f); break;
                case '\\': fputs("\\\\", f); break;
                default: fputc(*s, f);
                }
            }
        }
        fputc('\n', f);
    }
    return fclose(f) == 0;
}

#endif
