/* Stand-in for ncrypt.dll (Windows CNG) on Linux: the TelvaTor card's key storage provider
 * "RalnoRia Key Storage Provider", as BdeGui enumerates it (open the provider, enumerate its key
 * containers, free). The containers of the inserted card(s) are the lines of
 * $SECURITY_STUBS_DIR/ncrypt/containers (one container name a line): an empty file means no card,
 * no file means the provider is not available (NTE_BAD_KEYSET, which the callers take for that).
 * Built as libncrypt.so into BdeGui's folder; BdeGui.exe.config maps "ncrypt.dll" to it. */
#include "state.h"

#define NTE_BAD_PROVIDER 0x80090013
#define NTE_NO_MORE_ITEMS 0x8009002A
#define NTE_BAD_KEYSET 0x80090016

typedef struct {
    WCHAR *pszName;
    WCHAR *pszAlgid;
    uint32_t dwLegacyKeySpec;
    uint32_t dwFlags;
} NCryptKeyName;

/* The enumeration state: how many containers were handed out. */
typedef struct {
    long next;
} EnumState;

static int provider;

int32_t NCryptOpenStorageProvider(void **phProvider, const WCHAR *pszProviderName, uint32_t dwFlags)
{
    const char *name = KSP_NAME;
    FILE *f;
    while (*name && *pszProviderName == (WCHAR)*name) { name++; pszProviderName++; }
    if (*name || *pszProviderName) return (int32_t)NTE_BAD_PROVIDER;
    f = open_state("ncrypt/containers");
    if (!f) return (int32_t)NTE_BAD_KEYSET;
    fclose(f);
    *phProvider = &provider;
    return 0;
}

int32_t NCryptEnumKeys(void *hProvider, const WCHAR *pszScope, NCryptKeyName **ppKeyName, void **ppEnumState, uint32_t dwFlags)
{
    char line[1024];
    EnumState *state = *ppEnumState;
    long i;
    int found = 0;
    FILE *f = open_state("ncrypt/containers");
    if (!f) return (int32_t)NTE_BAD_KEYSET;
    if (!state) {
        state = calloc(1, sizeof *state);
        *ppEnumState = state;
    }
    for (i = 0; i <= state->next && (found = next_line(f, line, sizeof line)); i++);
    fclose(f);
    if (!found) return (int32_t)NTE_NO_MORE_ITEMS;
    state->next++;
    /* The name lives in the same block as the structure, so one NCryptFreeBuffer frees both. */
    *ppKeyName = calloc(1, sizeof(NCryptKeyName) + (strlen(line) + 1) * sizeof(WCHAR));
    (*ppKeyName)->pszName = (WCHAR *)(*ppKeyName + 1);
    to_utf16(line, (*ppKeyName)->pszName);
    return 0;
}

int32_t NCryptFreeBuffer(void *pvInput)
{
    free(pvInput);
    return 0;
}

int32_t NCryptFreeObject(void *hObject)
{
    return 0;
}
