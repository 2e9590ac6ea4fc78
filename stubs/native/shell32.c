/* Stand-in for the Windows shell32 library: reads the file names of a Windows DROPFILES block
   (offset to the names, point, non-client flag, wide flag, then a double-NUL-terminated list). */
#include <stdint.h>
#include <stdlib.h>

typedef struct { uint32_t pFiles; int32_t x, y; int32_t fNC; int32_t fWide; } DROPFILES;

static unsigned name_length(const unsigned char *name, int wide)
{
    unsigned n = 0;
    if (wide) while (((const uint16_t *)name)[n]) n++;
    else while (name[n]) n++;
    return n;
}

uint32_t DragQueryFileW(void *hdrop, uint32_t index, uint16_t *buffer, int cch)
{
    const DROPFILES *drop = hdrop;
    int wide = drop->fWide != 0, unit = wide ? 2 : 1;
    const unsigned char *name = (const unsigned char *)hdrop + drop->pFiles;
    uint32_t count = 0;
    while (name_length(name, wide) > 0) {
        unsigned length = name_length(name, wide);
        if (count == index) {
            if (buffer == NULL) return length;
            if (cch <= 0) return 0;
            unsigned copied = length < (unsigned)cch - 1 ? length : (unsigned)cch - 1;
            for (unsigned i = 0; i < copied; i++)
                buffer[i] = wide ? ((const uint16_t *)name)[i] : name[i];
            buffer[copied] = 0;
            return copied;
        }
        count++;
        name += (length + 1) * unit;
    }
    return index == 0xFFFFFFFFu ? count : 0;
}

void DragFinish(void *hdrop) { free(hdrop); }
