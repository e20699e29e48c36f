/* Shared by the stand-ins of the card's key storage provider (ncrypt.c) and of crypt32's key
 * provider property (crypt32.c): their state files under $SECURITY_STUBS_DIR (default
 * ~/.security-stubs), read one non-blank line at a time, and the UTF-16 strings the callers
 * marshal (wchar_t is 32 bits on Linux, so 16-bit units are used). */
#include <stdint.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>

#define KSP_NAME "RalnoRia Key Storage Provider"

typedef uint16_t WCHAR;

static FILE *open_state(const char *file)
{
    char path[4096];
    const char *dir = getenv("SECURITY_STUBS_DIR");
    if (dir && *dir) snprintf(path, sizeof path, "%s/%s", dir, file);
    else snprintf(path, sizeof path, "%s/.security-stubs/%s", getenv("HOME"), file);
    return fopen(path, "r");
}

/* Next non-blank line without its line end; 0 at the end of the file. */
static int next_line(FILE *f, char *line, int size)
{
    while (fgets(line, size, f)) {
        line[strcspn(line, "\r\n")] = 0;
        if (line[strspn(line, " \t")]) return 1;
    }
    return 0;
}

/* UTF-8 to UTF-16 (the basic plane), into out, which holds strlen(s) + 1 units; returns the units
 * written with the terminating zero. */
static size_t to_utf16(const char *s, WCHAR *out)
{
    const unsigned char *p = (const unsigned char *)s;
    size_t n = 0;
    while (*p) {
        if (*p < 0x80) out[n++] = *p++;
        else if ((*p & 0xE0) == 0xC0 && p[1]) { out[n++] = ((p[0] & 0x1F) << 6) | (p[1] & 0x3F); p += 2; }
        else if ((*p & 0xF0) == 0xE0 && p[1] && p[2]) { out[n++] = ((p[0] & 0x0F) << 12) | ((p[1] & 0x3F) << 6) | (p[2] & 0x3F); p += 3; }
        else { out[n++] = '?'; p++; }
    }
    out[n++] = 0;
    return n;
}
