/* Stand-in for the maker's native spreadsheet reader/writer DHTableImport.DLL behind 009's
 * LORDELIX.TableImport_Wrapper.DHTableImport (cdecl, ANSI strings, which Mono hands over as UTF-8).
 * The sheet is kept as a grid of strings. .xls and .xlsx files are read and written through NPOI by
 * DHTableImportXls.exe (stubs/DHTableImportXls), started with mono from this library's folder; other
 * files are stored in the plain table format of table.h (UTF-8 text, one row a line, tab-separated cells).
 * Returned strings are allocated with malloc: Mono frees them with g_free, that is free(). */
#define _GNU_SOURCE
#include <dlfcn.h>
#include <libgen.h>
#include <spawn.h>
#include <strings.h>
#include <unistd.h>
#include <sys/wait.h>
#include "table.h"

extern char **environ;

typedef struct
{
    table t;
    int cols;           /* used columns: the widest row */
    int oldXls;         /* format chosen by _CreateData: .xls (97-2003) or .xlsx */
} sheet;

/* The file name as the Windows DLL receives it. 009 turns the name's UTF-8 bytes into ISO-8859-15
 * characters for ANSI marshalling; Mono marshals those as UTF-8 again: decode that UTF-8 and take
 * each character back to its ISO-8859-15 byte. '\\' separates folders as '/' does. */
static char *windows_name(const char *s)
{
    static const unsigned iso15[8][2] = { { 0x20AC, 0xA4 }, { 0x160, 0xA6 }, { 0x161, 0xA8 }, { 0x17D, 0xB4 },
                                          { 0x17E, 0xB8 }, { 0x152, 0xBC }, { 0x153, 0xBD }, { 0x178, 0xBE } };
    char *name = table_strdup(s), *o = name;
    while (*s)
    {
        unsigned char b = (unsigned char)*s++;
        unsigned cp = b >= 0xF0 ? b & 0x07 : b >= 0xE0 ? b & 0x0F : b >= 0xC0 ? b & 0x1F : b;
        while (b >= 0xC0 && ((unsigned char)*s & 0xC0) == 0x80)
            cp = cp << 6 | ((unsigned char)*s++ & 0x3F);
        for (int i = 0; i < 8; i++)
            if (cp == iso15[i][0])
                cp = iso15[i][1];
        *o++ = cp == '\\' ? '/' : cp < 0x100 ? (char)cp : '?';
    }
    *o = 0;
    return name;
}

static int is_workbook(const char *name)
{
    const char *ext = strrchr(name, '.');
    return ext && (strcasecmp(ext, ".xls") == 0 || strcasecmp(ext, ".xlsx") == 0);
}

/* Runs "mono DHTableImportXls.exe <command> <a> <b> [format]" from this library's folder; 1 on success. */
static int run_converter(const char *command, const char *a, const char *b, const char *format)
{
    Dl_info info;
    if (!dladdr((void *)run_converter, &info))
        return 0;
    char *lib = table_strdup(info.dli_fname);
    char *exe = (char *)malloc(strlen(lib) + 32);
    sprintf(exe, "%s/DHTableImportXls.exe", dirname(lib));
    char *argv[] = { "mono", exe, (char *)command, (char *)a, (char *)b, (char *)format, NULL };
    pid_t pid;
    int status = 0;
    int ok = posix_spawnp(&pid, "mono", NULL, NULL, argv, environ) == 0
             && waitpid(pid, &status, 0) == pid && WIFEXITED(status) && WEXITSTATUS(status) == 0;
    free(exe);
    free(lib);
    return ok;
}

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
    if (!s || !filename_)
        return;
    char *name = windows_name(filename_);
    if (!is_workbook(name))
    {
        if (table_read(&s->t, name))
            count_cols(s);
    }
    else
    {
        char tmp[] = "/tmp/DHTableImportXXXXXX";
        int fd = mkstemp(tmp);
        if (fd >= 0)
        {
            close(fd);
            if (run_converter("read", name, tmp, NULL) && table_read(&s->t, tmp))
                count_cols(s);
            unlink(tmp);
        }
    }
    free(name);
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
    if (!s || !filename_)
        return;
    char *name = windows_name(filename_);
    if (!is_workbook(name))
        table_write(&s->t, name, s->cols);
    else
    {
        char tmp[] = "/tmp/DHTableImportXXXXXX";
        int fd = mkstemp(tmp);
        if (fd >= 0)
        {
            close(fd);
            if (table_write(&s->t, tmp, s->cols))
                run_converter("write", tmp, name, s->oldXls ? "xls" : "xlsx");
            unlink(tmp);
        }
    }
    free(name);
}

void _Reset(void *pTable_)
{
    sheet *s = (sheet *)pTable_;
    if (!s)
        return;
    table_clear(&s->t);
    free(s);
}
