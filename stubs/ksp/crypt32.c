/* Stand-in for crypt32.dll's CertGetCertificateContextProperty on Linux, for the one property
 * BdeGui reads: CERT_KEY_PROV_INFO_PROP_ID, the key container and provider of a certificate's
 * private key. The certificate context that Mono hands in (X509Certificate2.Handle) is a BTLS
 * certificate, whose SHA-1 thumbprint is read through Mono's own libmono-btls-shared. The property
 * is the line "THUMBPRINT CONTAINER" of $SECURITY_STUBS_DIR/crypt32/keyprovinfo for that thumbprint,
 * in the card's provider "RalnoRia Key Storage Provider"; a certificate not listed there has a
 * software key, as Windows gives it: the container named by its thumbprint in the software
 * provider. Built as libcrypt32.so into BdeGui's folder;
 * BdeGui.exe.config maps "crypt32.dll" to it. */
#include <ctype.h>
#include <dlfcn.h>
#include <errno.h>
#include "state.h"

#define CERT_KEY_PROV_INFO_PROP_ID 2
#define CRYPT_E_NOT_FOUND 0x80092004
#define ERROR_MORE_DATA 234
#define SOFTWARE_KSP_NAME "Microsoft Software Key Storage Provider"

typedef struct {
    WCHAR *pwszContainerName;
    WCHAR *pwszProvName;
    uint32_t dwProvType;
    uint32_t dwFlags;
    uint32_t cProvParam;
    void *rgProvParam;
    uint32_t dwKeySpec;
} CRYPT_KEY_PROV_INFO;

static int fail(int code)
{
    errno = code;
    return 0;
}

/* The container of the certificate's key, found by its thumbprint, and its provider; NULL when the
 * thumbprint cannot be read. */
static const char *find_container(void *cert, char *container, int size)
{
    static int (*get_hash)(void *x509, const unsigned char **data);
    const unsigned char *hash;
    char thumbprint[41], line[1024];
    int i, n, found = 0;
    FILE *f;
    if (!get_hash) {
        void *btls = dlopen("libmono-btls-shared.so", RTLD_NOW);
        if (btls) get_hash = (int (*)(void *, const unsigned char **))dlsym(btls, "mono_btls_x509_get_hash");
        if (!get_hash) return NULL;
    }
    n = get_hash(cert, &hash);
    for (i = 0; i < n && i < 20; i++) sprintf(thumbprint + 2 * i, "%02X", hash[i]);
    snprintf(container, size, "%s", thumbprint);
    f = open_state("crypt32/keyprovinfo");
    if (!f) return SOFTWARE_KSP_NAME;
    while (!found && next_line(f, line, sizeof line)) {
        char *p = line + strspn(line, " \t");
        for (i = 0; i < 40 && toupper((unsigned char)p[i]) == thumbprint[i]; i++);
        if (i == 40 && (p[40] == ' ' || p[40] == '\t')) {
            p += 40 + strspn(p + 40, " \t");
            snprintf(container, size, "%s", p);
            found = 1;
        }
    }
    fclose(f);
    return found ? KSP_NAME : SOFTWARE_KSP_NAME;
}

int CertGetCertificateContextProperty(void *pCertContext, uint32_t dwPropId, void *pvData, uint32_t *pcbData)
{
    char container[1024];
    const char *provider;
    size_t size;
    CRYPT_KEY_PROV_INFO *info = pvData;
    if (dwPropId != CERT_KEY_PROV_INFO_PROP_ID || !(provider = find_container(pCertContext, container, sizeof container)))
        return fail((int)CRYPT_E_NOT_FOUND);
    size = sizeof(CRYPT_KEY_PROV_INFO) + (strlen(container) + 1 + strlen(provider) + 1) * sizeof(WCHAR);
    if (pvData && *pcbData < size) {
        *pcbData = size;
        return fail(ERROR_MORE_DATA);
    }
    *pcbData = size;
    if (!pvData) return 1;
    /* Both strings live in the caller's buffer, after the structure. */
    memset(info, 0, sizeof *info);
    info->pwszContainerName = (WCHAR *)(info + 1);
    info->pwszProvName = info->pwszContainerName + to_utf16(container, info->pwszContainerName);
    to_utf16(provider, info->pwszProvName);
    return 1;
}
