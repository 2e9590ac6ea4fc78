/* Stand-in for the Windows gdi32 library: the functions AlsaLia imports. Device contexts are plain
   handles that remember the object last selected into them. */
#include <stdint.h>
#include <stdlib.h>

typedef struct { uintptr_t dc; void *selected; } dc_entry;

static dc_entry *dcs;
static size_t dcs_count, dcs_size;
static uintptr_t next_dc = 0x1000;

void *CreateCompatibleDC(void *hdc)
{
    (void)hdc;
    if (dcs_count == dcs_size) {
        dcs_size = dcs_size ? dcs_size * 2 : 16;
        dcs = realloc(dcs, dcs_size * sizeof *dcs);
    }
    dcs[dcs_count] = (dc_entry){ next_dc++, NULL };
    return (void *)dcs[dcs_count++].dc;
}

void *SelectObject(void *hdc, void *object)
{
    for (size_t i = 0; i < dcs_count; i++)
        if (dcs[i].dc == (uintptr_t)hdc) {
            void *previous = dcs[i].selected;
            dcs[i].selected = object;
            return previous;
        }
    return NULL;
}

int DeleteObject(void *object) { (void)object; return 1; }

int DeleteDC(void *hdc)
{
    for (size_t i = 0; i < dcs_count; i++)
        if (dcs[i].dc == (uintptr_t)hdc) {
            dcs[i] = dcs[--dcs_count];
            break;
        }
    return 1;
}
