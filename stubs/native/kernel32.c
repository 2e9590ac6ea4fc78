/* Stand-in for the Windows kernel32 library: GetPrivateProfileIntW reads an ini file for real,
   LocalFree frees memory from the C heap. */
#include <ctype.h>
#include <stdint.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <strings.h>

/* UTF-16 to UTF-8, enough for paths and ini names. */
static void to_utf8(const uint16_t *in, char *out, size_t size)
{
    size_t o = 0;
    for (; *in && o + 4 < size; in++) {
        uint32_t c = *in;
        if (c >= 0xD800 && c < 0xDC00 && in[1] >= 0xDC00 && in[1] < 0xE000) {
            c = 0x10000 + ((c - 0xD800) << 10) + (in[1] - 0xDC00);
            in++;
        }
        if (c < 0x80) out[o++] = (char)c;
        else if (c < 0x800) { out[o++] = (char)(0xC0 | c >> 6); out[o++] = (char)(0x80 | (c & 0x3F)); }
        else if (c < 0x10000) { out[o++] = (char)(0xE0 | c >> 12); out[o++] = (char)(0x80 | (c >> 6 & 0x3F)); out[o++] = (char)(0x80 | (c & 0x3F)); }
        else { out[o++] = (char)(0xF0 | c >> 18); out[o++] = (char)(0x80 | (c >> 12 & 0x3F)); out[o++] = (char)(0x80 | (c >> 6 & 0x3F)); out[o++] = (char)(0x80 | (c & 0x3F)); }
    }
    out[o] = 0;
}

static char *trim(char *s)
{
    while (isspace((unsigned char)*s)) s++;
    char *end = s + strlen(s);
    while (end > s && isspace((unsigned char)end[-1])) *--end = 0;
    return s;
}

uint32_t GetPrivateProfileIntW(const uint16_t *section, const uint16_t *key, int32_t fallback, const uint16_t *file)
{
    char want_section[1024], want_key[1024], path[4096], line[4096];
    to_utf8(section, want_section, sizeof want_section);
    to_utf8(key, want_key, sizeof want_key);
    to_utf8(file, path, sizeof path);
    FILE *f = fopen(path, "r");
    if (!f) return (uint32_t)fallback;
    int in_section = 0;
    uint32_t result = (uint32_t)fallback;
    while (fgets(line, sizeof line, f)) {
        char *s = trim(line);
        if (*s == '[') {
            char *end = strchr(s, ']');
            if (end) *end = 0;
            in_section = strcasecmp(trim(s + 1), want_section) == 0;
        } else if (in_section && strchr(s, '=')) {
            char *value = strchr(s, '=');
            *value++ = 0;
            if (strcasecmp(trim(s), want_key) == 0) {
                result = (uint32_t)strtol(trim(value), NULL, 10);
                break;
            }
        }
    }
    fclose(f);
    return result;
}

void *LocalFree(void *memory)
{
    free(memory);
    return NULL;
}
