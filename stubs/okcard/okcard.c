/*
 * okcard: stand-in for the smart card, its reader and the vendor PKCS#11 middleware (OKpkcs11),
 * which cannot be had here. Built as libokpkcs11.so, it is a software card behind the PKCS#11
 * v2.20 entry points that the pkcs11 layer (002) calls, plus the OK vendor entry points it binds
 * by name. Built with -DOKCARD_CMD it is the `okcard` command that makes a blank card and
 * inserts or removes it: okcard init LABEL PIN PUK [ATR-hex [ISSUER [HOLDER]]] | insert | remove.
 *
 * ABI: CK_ULONG (and every handle, flag, type and length) is 32 bits, as 002 marshals `uint`;
 * structures have the platform's natural C layout (CK_ATTRIBUTE {u32 type; void *pValue;
 * u32 ulValueLen} is 24 bytes on 64-bit Linux); the function list is CK_VERSION then 68 pointers.
 * One reader, slot 0. The card lives in $SECURITY_STUBS_DIR/okcard/card (default
 * ~/.security-stubs/okcard/card), a text file of hex values, re-read on every call under a file
 * lock so that several programs share it. Logins, sessions and session objects are per process.
 */
#define OPENSSL_SUPPRESS_DEPRECATED
#include <errno.h>
#include <fcntl.h>
#include <pthread.h>
#include <stdint.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <sys/file.h>
#include <sys/stat.h>
#include <unistd.h>
#include <openssl/bn.h>
#include <openssl/rsa.h>

typedef uint32_t CK_ULONG, CK_RV;
typedef uint8_t CK_BYTE;
typedef struct { CK_BYTE major, minor; } CK_VERSION;
typedef struct { CK_ULONG type; void *pValue; CK_ULONG ulValueLen; } CK_ATTRIBUTE;
typedef struct { CK_ULONG mechanism; void *pParameter; CK_ULONG ulParameterLen; } CK_MECHANISM;
typedef struct {
	CK_BYTE slotDescription[64], manufacturerID[32];
	CK_ULONG flags;
	CK_VERSION hardwareVersion, firmwareVersion;
} CK_SLOT_INFO;
typedef struct {
	CK_BYTE label[32], manufacturerID[32], model[16], serialNumber[16];
	CK_ULONG flags, ulMaxSessionCount, ulSessionCount, ulMaxRwSessionCount, ulRwSessionCount,
		ulMaxPinLen, ulMinPinLen, ulTotalPublicMemory, ulFreePublicMemory,
		ulTotalPrivateMemory, ulFreePrivateMemory;
	CK_VERSION hardwareVersion, firmwareVersion;
	CK_BYTE utcTime[16];
} CK_TOKEN_INFO;
typedef struct { CK_BYTE issuerID[32], holderID[32]; } CK_P15_TOKEN_INFO;

#define UNAVAILABLE 0xFFFFFFFFu
enum {
	CKR_OK = 0, CKR_HOST_MEMORY = 2, CKR_SLOT_ID_INVALID = 3, CKR_GENERAL_ERROR = 5,
	CKR_ARGUMENTS_BAD = 7, CKR_NO_EVENT = 8, CKR_ATTRIBUTE_READ_ONLY = 0x10,
	CKR_ATTRIBUTE_SENSITIVE = 0x11, CKR_ATTRIBUTE_TYPE_INVALID = 0x12,
	CKR_ATTRIBUTE_VALUE_INVALID = 0x13, CKR_DEVICE_MEMORY = 0x31, CKR_DEVICE_REMOVED = 0x32,
	CKR_ENCRYPTED_DATA_INVALID = 0x40, CKR_ENCRYPTED_DATA_LEN_RANGE = 0x41,
	CKR_FUNCTION_NOT_SUPPORTED = 0x54, CKR_KEY_HANDLE_INVALID = 0x60,
	CKR_KEY_FUNCTION_NOT_PERMITTED = 0x68, CKR_MECHANISM_INVALID = 0x70,
	CKR_OBJECT_HANDLE_INVALID = 0x82, CKR_OPERATION_ACTIVE = 0x90,
	CKR_OPERATION_NOT_INITIALIZED = 0x91, CKR_PIN_INCORRECT = 0xA0, CKR_PIN_LEN_RANGE = 0xA2,
	CKR_PIN_LOCKED = 0xA4, CKR_SESSION_COUNT = 0xB1, CKR_SESSION_HANDLE_INVALID = 0xB3,
	CKR_SESSION_PARALLEL_NOT_SUPPORTED = 0xB4, CKR_SESSION_READ_ONLY = 0xB5,
	CKR_TEMPLATE_INCOMPLETE = 0xD0, CKR_TOKEN_NOT_PRESENT = 0xE0,
	CKR_USER_ALREADY_LOGGED_IN = 0x100, CKR_USER_NOT_LOGGED_IN = 0x101,
	CKR_USER_TYPE_INVALID = 0x103, CKR_USER_ANOTHER_ALREADY_LOGGED_IN = 0x104,
	CKR_BUFFER_TOO_SMALL = 0x150, CKR_CRYPTOKI_NOT_INITIALIZED = 0x190,
	CKR_CRYPTOKI_ALREADY_INITIALIZED = 0x191
};
enum {
	CKA_CLASS = 0, CKA_TOKEN = 1, CKA_PRIVATE = 2, CKA_LABEL = 3, CKA_VALUE = 0x11,
	CKA_KEY_TYPE = 0x100, CKA_ID = 0x102, CKA_SENSITIVE = 0x103, CKA_ENCRYPT = 0x104,
	CKA_DECRYPT = 0x105, CKA_WRAP = 0x106, CKA_UNWRAP = 0x107, CKA_SIGN = 0x108, CKA_VERIFY = 0x10A,
	CKA_MODULUS = 0x120, CKA_MODULUS_BITS = 0x121, CKA_PUBLIC_EXPONENT = 0x122,
	CKA_PRIVATE_EXPONENT = 0x123, CKA_PRIME_1 = 0x124, CKA_PRIME_2 = 0x125,
	CKA_EXPONENT_1 = 0x126, CKA_EXPONENT_2 = 0x127, CKA_COEFFICIENT = 0x128,
	CKA_EXTRACTABLE = 0x162,
	CKA_OK_RESERVED_SIZE = 0x80000000u, CKA_OK_CERT_ORDER = 0x80000001u
};
enum { CKO_DATA = 0, CKO_CERTIFICATE = 1, CKO_PUBLIC_KEY = 2, CKO_PRIVATE_KEY = 3 };
enum { CKU_SO = 0, CKU_USER = 1, CKM_RSA_PKCS = 1, CKK_RSA = 0 };
enum { CKF_TOKEN_PRESENT = 1, CKF_REMOVABLE_DEVICE = 2, CKF_HW_SLOT = 4, CKF_RW_SESSION = 2,
	CKF_SERIAL_SESSION = 4, CKF_DONT_BLOCK = 1 };

#define PIN_TRIES 3
#define PUK_TRIES 10
#define MIN_PIN 4
#define MAX_PIN 16
#define KEY_SLOTS 8
#define CARD_MEMORY 65536
#define OBJ_HEADER 32      /* bytes an object costs on the card besides its attributes */
#define ATTR_HEADER 8
#define MAX_DATA_OBJECT 32764
#define MAX_SESSIONS 32
#define SESSION_OBJECT 0x40000000u

typedef struct { CK_ULONG type, len; CK_BYTE *val; } attr_t;
typedef struct { CK_ULONG handle, session; int nattr; attr_t *a; } obj_t;
typedef struct { CK_BYTE b[64]; CK_ULONG len; } code_t;
typedef struct {
	int exists, present;
	CK_ULONG gen, next;
	code_t label, serial, atr, issuer, holder, pin, puk;
	int pin_left, puk_left, pin_changed, puk_changed, applet[3];
	int nobj;
	obj_t *obj;
} card_t;

static card_t card;
static obj_t *sobj; static int nsobj;   /* this process's session objects */
static pthread_mutex_t mtx = PTHREAD_MUTEX_INITIALIZER;
static int lockfd = -1;   /* opened per call: $SECURITY_STUBS_DIR may change between calls */

/* ---- the state file ---- */

static const char *state_path(const char *name)
{
	static char p[4096];
	const char *d = getenv("SECURITY_STUBS_DIR");
	char dir[4000];
	if (d && *d) snprintf(dir, sizeof dir, "%s/okcard", d);
	else snprintf(dir, sizeof dir, "%s/.security-stubs/okcard", getenv("HOME") ? getenv("HOME") : ".");
	for (char *s = dir + 1; *s; s++)
		if (*s == '/') { *s = 0; mkdir(dir, 0700); *s = '/'; }
	mkdir(dir, 0700);
	snprintf(p, sizeof p, "%s/%s", dir, name);
	return p;
}

static void free_obj(obj_t *o)
{
	for (int i = 0; i < o->nattr; i++) free(o->a[i].val);
	free(o->a);
	o->a = NULL; o->nattr = 0;
}

static void clear_card(void)
{
	for (int i = 0; i < card.nobj; i++) free_obj(&card.obj[i]);
	free(card.obj);
	memset(&card, 0, sizeof card);
}

static int unhex(const char *h, CK_BYTE *out, size_t max)
{
	size_t n = 0;
	if (*h == '-') return 0;
	while (h[0] && h[1] && n < max) {
		unsigned v;
		if (sscanf(h, "%2x", &v) != 1) break;
		out[n++] = (CK_BYTE)v; h += 2;
	}
	return (int)n;
}

static void puthex(FILE *f, const CK_BYTE *b, size_t n)
{
	if (!n) fputc('-', f);
	for (size_t i = 0; i < n; i++) fprintf(f, "%02x", b[i]);
}

static attr_t *find_attr(obj_t *o, CK_ULONG type)
{
	for (int i = 0; i < o->nattr; i++)
		if (o->a[i].type == type) return &o->a[i];
	return NULL;
}

static void set_attr(obj_t *o, CK_ULONG type, const void *val, CK_ULONG len)
{
	attr_t *a = find_attr(o, type);
	if (!a) {
		o->a = realloc(o->a, (o->nattr + 1) * sizeof(attr_t));
		a = &o->a[o->nattr++];
		a->type = type; a->val = NULL;
	}
	free(a->val);
	a->val = malloc(len ? len : 1);
	if (len) memcpy(a->val, val, len);
	a->len = len;
}

static void set_ulong(obj_t *o, CK_ULONG type, CK_ULONG v) { set_attr(o, type, &v, sizeof v); }

/* Reads the card (lock must be held). No file means a reader without a card. */
static void load(void)
{
	FILE *f = fopen(state_path("card"), "r");
	char *line = NULL, key[32];
	size_t cap = 0;
	obj_t *o = NULL;
	clear_card();
	if (!f) return;
	card.exists = 1;
	while (getline(&line, &cap, f) > 0) {
		char *v = line;
		unsigned long t;
		if (sscanf(line, "%31s", key) != 1) continue;
		v += strlen(key); while (*v == ' ') v++;
		v[strcspn(v, "\n")] = 0;
		code_t *c = !strcmp(key, "label") ? &card.label : !strcmp(key, "serial") ? &card.serial
			: !strcmp(key, "atr") ? &card.atr : !strcmp(key, "issuer") ? &card.issuer
			: !strcmp(key, "holder") ? &card.holder : !strcmp(key, "pin") ? &card.pin
			: !strcmp(key, "puk") ? &card.puk : NULL;
		if (c) c->len = unhex(v, c->b, sizeof c->b);
		else if (!strcmp(key, "present")) card.present = atoi(v);
		else if (!strcmp(key, "gen")) card.gen = strtoul(v, NULL, 10);
		else if (!strcmp(key, "next")) card.next = strtoul(v, NULL, 10);
		else if (!strcmp(key, "tries")) sscanf(v, "%d %d", &card.pin_left, &card.puk_left);
		else if (!strcmp(key, "changed")) sscanf(v, "%d %d", &card.pin_changed, &card.puk_changed);
		else if (!strcmp(key, "applet")) sscanf(v, "%d %d %d", &card.applet[0], &card.applet[1], &card.applet[2]);
		else if (!strcmp(key, "object")) {
			card.obj = realloc(card.obj, (card.nobj + 1) * sizeof(obj_t));
			o = &card.obj[card.nobj++];
			memset(o, 0, sizeof *o);
			o->handle = strtoul(v, NULL, 10);
		} else if (!strcmp(key, "attr") && o) {
			char *hex;
			t = strtoul(v, &hex, 16);
			while (*hex == ' ') hex++;
			size_t n = strlen(hex) / 2;
			CK_BYTE *b = malloc(n + 1);
			n = unhex(hex, b, n);
			set_attr(o, (CK_ULONG)t, b, (CK_ULONG)n);
			free(b);
		}
	}
	free(line);
	fclose(f);
}

static int save(void)
{
	char tmp[4200];
	snprintf(tmp, sizeof tmp, "%s.tmp", state_path("card"));
	FILE *f = fopen(tmp, "w");
	if (!f) return -1;
	fprintf(f, "okcard 1\npresent %d\ngen %u\nnext %u\n", card.present, card.gen, card.next);
	const char *names[] = { "label", "serial", "atr", "issuer", "holder", "pin", "puk" };
	code_t *codes[] = { &card.label, &card.serial, &card.atr, &card.issuer, &card.holder, &card.pin, &card.puk };
	for (int i = 0; i < 7; i++) {
		fprintf(f, "%s ", names[i]); puthex(f, codes[i]->b, codes[i]->len); fputc('\n', f);
	}
	fprintf(f, "tries %d %d\nchanged %d %d\napplet %d %d %d\n", card.pin_left, card.puk_left,
		card.pin_changed, card.puk_changed, card.applet[0], card.applet[1], card.applet[2]);
	for (int i = 0; i < card.nobj; i++) {
		fprintf(f, "object %u\n", card.obj[i].handle);
		for (int j = 0; j < card.obj[i].nattr; j++) {
			fprintf(f, "attr %x ", card.obj[i].a[j].type);
			puthex(f, card.obj[i].a[j].val, card.obj[i].a[j].len);
			fputc('\n', f);
		}
	}
	if (fclose(f) != 0) return -1;
	return rename(tmp, state_path("card"));
}

/* Takes the process mutex and the file lock, and reads the card. */
static void begin(void)
{
	pthread_mutex_lock(&mtx);
	lockfd = open(state_path("card.lock"), O_RDWR | O_CREAT | O_CLOEXEC, 0600);
	if (lockfd >= 0) flock(lockfd, LOCK_EX);
	load();
}

static CK_RV end(CK_RV rv, int dirty)
{
	if (dirty && save() != 0 && rv == CKR_OK) rv = CKR_GENERAL_ERROR;
	if (lockfd >= 0) close(lockfd);
	lockfd = -1;
	pthread_mutex_unlock(&mtx);
	return rv;
}

/* ---- per-process state ---- */

typedef struct {
	int open;
	CK_ULONG flags, gen;
	CK_ULONG *found; int nfound, pos, finding;
	CK_ULONG key; int decrypting;
} session_t;

static int initialized;
static session_t sessions[MAX_SESSIONS + 1];    /* handle = index, 0 unused */
static int login = -1;                          /* -1 none, else CKU_SO / CKU_USER */
static CK_ULONG login_gen, event_gen, next_sobj = 1;

static void close_session(CK_ULONG h)
{
	free(sessions[h].found);
	memset(&sessions[h], 0, sizeof sessions[h]);
	for (int i = 0; i < nsobj; )
		if (sobj[i].session == h) { free_obj(&sobj[i]); sobj[i] = sobj[--nsobj]; } else i++;
	int any = 0;
	for (int i = 1; i <= MAX_SESSIONS; i++) any |= sessions[i].open;
	if (!any) login = -1;
}

/* A card taken out (or swapped) ends the sessions and the login made with it. */
static void drop_stale(void)
{
	for (int i = 1; i <= MAX_SESSIONS; i++)
		if (sessions[i].open && (!card.present || sessions[i].gen != card.gen)) close_session(i);
	if (!card.present || login_gen != card.gen) login = -1;
}

static CK_RV get_session(CK_ULONG h, session_t **s)
{
	if (!initialized) return CKR_CRYPTOKI_NOT_INITIALIZED;
	if (h < 1 || h > MAX_SESSIONS || !sessions[h].open) return CKR_SESSION_HANDLE_INVALID;
	if (!card.present) { close_session(h); return CKR_DEVICE_REMOVED; }
	drop_stale();
	if (!sessions[h].open) return CKR_SESSION_HANDLE_INVALID;
	*s = &sessions[h];
	return CKR_OK;
}

static CK_RV check_slot(CK_ULONG slot)
{
	if (!initialized) return CKR_CRYPTOKI_NOT_INITIALIZED;
	if (slot != 0) return CKR_SLOT_ID_INVALID;
	drop_stale();
	return card.present ? CKR_OK : CKR_TOKEN_NOT_PRESENT;
}

/* ---- objects ---- */

static int is_true(obj_t *o, CK_ULONG type, int dflt)
{
	attr_t *a = find_attr(o, type);
	return a ? (a->len > 0 && a->val[0] != 0) : dflt;
}

static CK_ULONG get_ulong(obj_t *o, CK_ULONG type, CK_ULONG dflt)
{
	attr_t *a = find_attr(o, type);
	CK_ULONG v = dflt;
	if (a && a->len == sizeof v) memcpy(&v, a->val, sizeof v);
	return v;
}

static obj_t *find_object(CK_ULONG h)
{
	for (int i = 0; i < card.nobj; i++) if (card.obj[i].handle == h) return &card.obj[i];
	for (int i = 0; i < nsobj; i++) if (sobj[i].handle == h) return &sobj[i];
	return NULL;
}

/* An object as a session sees it: private ones only after the user's login. */
static obj_t *visible_object(CK_ULONG h)
{
	obj_t *o = find_object(h);
	if (o && is_true(o, CKA_PRIVATE, 0) && login != CKU_USER) return NULL;
	return o;
}

/* A data object's reserved size (vendor attribute 0x80000000) is the room it takes, if larger. */
static long object_size(obj_t *o)
{
	long n = OBJ_HEADER;
	for (int i = 0; i < o->nattr; i++) n += ATTR_HEADER + o->a[i].len;
	if (get_ulong(o, CKA_CLASS, 0) == CKO_DATA && (long)get_ulong(o, CKA_OK_RESERVED_SIZE, 0) > n)
		n = (long)get_ulong(o, CKA_OK_RESERVED_SIZE, 0);
	return n;
}

static long used_memory(void)
{
	long used = 0;
	for (int i = 0; i < card.nobj; i++) used += object_size(&card.obj[i]);
	return used;
}

static long free_memory(void) { return used_memory() > CARD_MEMORY ? 0 : CARD_MEMORY - used_memory(); }

static int count_class(CK_ULONG cls)
{
	int n = 0;
	for (int i = 0; i < card.nobj; i++) n += get_ulong(&card.obj[i], CKA_CLASS, UNAVAILABLE) == cls;
	return n;
}

static int sensitive(obj_t *o, CK_ULONG type)
{
	return get_ulong(o, CKA_CLASS, 0) == CKO_PRIVATE_KEY && type >= CKA_PRIVATE_EXPONENT
		&& type <= CKA_COEFFICIENT && is_true(o, CKA_SENSITIVE, 1);
}

static int modulus_bits(attr_t *m)
{
	int i = 0;
	if (!m) return 0;
	while (i < (int)m->len && !m->val[i]) i++;
	if (i == (int)m->len) return 0;
	int bits = ((int)m->len - i) * 8;
	for (CK_BYTE b = m->val[i]; !(b & 0x80); b <<= 1) bits--;
	return bits;
}

static CK_ULONG max_cert_order(void)
{
	CK_ULONG m = 0;
	for (int i = 0; i < card.nobj; i++)
		if (get_ulong(&card.obj[i], CKA_CLASS, UNAVAILABLE) == CKO_CERTIFICATE) {
			CK_ULONG v = get_ulong(&card.obj[i], CKA_OK_CERT_ORDER, 0);
			if (v > m) m = v;
		}
	return m;
}

/* Starts a call on a session, and on one of the objects it sees when o is given. */
static CK_RV start(CK_ULONG hSession, session_t **s, CK_ULONG hObject, obj_t **o)
{
	begin();
	CK_RV rv = get_session(hSession, s);
	if (!rv && o && !(*o = visible_object(hObject))) rv = CKR_OBJECT_HANDLE_INVALID;
	return rv;
}

static int bad_template(CK_ATTRIBUTE *t, CK_ULONG n)
{
	if (!t && n) return 1;
	for (CK_ULONG i = 0; i < n; i++) if (!t[i].pValue && t[i].ulValueLen) return 1;
	return 0;
}

/* ---- general, slot and token functions ---- */

CK_RV C_Initialize(void *pInitArgs)
{
	(void)pInitArgs;
	pthread_mutex_lock(&mtx);
	CK_RV rv = initialized ? CKR_CRYPTOKI_ALREADY_INITIALIZED : CKR_OK;
	pthread_mutex_unlock(&mtx);
	if (rv) return rv;
	begin();
	initialized = 1;
	event_gen = card.gen;
	return end(CKR_OK, 0);
}

CK_RV C_Finalize(void *pReserved)
{
	(void)pReserved;
	pthread_mutex_lock(&mtx);
	CK_RV rv = initialized ? CKR_OK : CKR_CRYPTOKI_NOT_INITIALIZED;
	for (int i = 1; i <= MAX_SESSIONS; i++) if (sessions[i].open) close_session(i);
	initialized = 0;
	login = -1;
	pthread_mutex_unlock(&mtx);
	return rv;
}

CK_RV C_GetSlotList(CK_BYTE tokenPresent, CK_ULONG *pSlotList, CK_ULONG *pulCount)
{
	if (!pulCount) return CKR_ARGUMENTS_BAD;
	begin();
	if (!initialized) return end(CKR_CRYPTOKI_NOT_INITIALIZED, 0);
	CK_ULONG n = (tokenPresent && !card.present) ? 0 : 1;
	CK_RV rv = CKR_OK;
	if (pSlotList && *pulCount < n) rv = CKR_BUFFER_TOO_SMALL;
	else if (pSlotList && n) pSlotList[0] = 0;
	*pulCount = n;
	return end(rv, 0);
}

static void pad(CK_BYTE *dst, size_t size, const void *src, size_t len)
{
	memset(dst, ' ', size);
	memcpy(dst, src, len < size ? len : size);
}

CK_RV C_GetSlotInfo(CK_ULONG slotID, CK_SLOT_INFO *pInfo)
{
	if (!pInfo) return CKR_ARGUMENTS_BAD;
	begin();
	if (!initialized) return end(CKR_CRYPTOKI_NOT_INITIALIZED, 0);
	if (slotID != 0) return end(CKR_SLOT_ID_INVALID, 0);
	pad(pInfo->slotDescription, 64, "okcard reader", 13);
	pad(pInfo->manufacturerID, 32, "okcard stand-in", 15);
	pInfo->flags = CKF_REMOVABLE_DEVICE | CKF_HW_SLOT | (card.present ? CKF_TOKEN_PRESENT : 0);
	pInfo->hardwareVersion.major = pInfo->firmwareVersion.major = 1;
	pInfo->hardwareVersion.minor = pInfo->firmwareVersion.minor = 0;
	return end(CKR_OK, 0);
}

static CK_ULONG code_flags(int left, int max, int shift)
{
	/* CKF_USER_PIN_COUNT_LOW/FINAL_TRY/LOCKED at bits 16-18, the SO ones at 20-22 */
	return ((left < max && left > 0) << shift) | ((left == 1) << (shift + 1)) | ((left == 0) << (shift + 2));
}

CK_RV C_GetTokenInfo(CK_ULONG slotID, CK_TOKEN_INFO *pInfo)
{
	if (!pInfo) return CKR_ARGUMENTS_BAD;
	begin();
	CK_RV rv = check_slot(slotID);
	if (rv) return end(rv, 0);
	memset(pInfo, 0, sizeof *pInfo);
	pad(pInfo->label, 32, card.label.b, card.label.len);
	pad(pInfo->manufacturerID, 32, "okcard stand-in", 15);
	pad(pInfo->model, 16, "okcard", 6);
	pad(pInfo->serialNumber, 16, card.serial.b, card.serial.len);
	pad(pInfo->utcTime, 16, "", 0);
	/* login required, user PIN initialised, token initialised, plus the retry counters' flags */
	pInfo->flags = 0x4 | 0x8 | 0x400 | code_flags(card.pin_left, PIN_TRIES, 16) | code_flags(card.puk_left, PUK_TRIES, 20);
	for (int i = 1; i <= MAX_SESSIONS; i++)
		if (sessions[i].open) {
			pInfo->ulSessionCount++;
			if (sessions[i].flags & CKF_RW_SESSION) pInfo->ulRwSessionCount++;
		}
	pInfo->ulMaxSessionCount = pInfo->ulMaxRwSessionCount = MAX_SESSIONS;
	pInfo->ulMaxPinLen = MAX_PIN;
	pInfo->ulMinPinLen = MIN_PIN;
	pInfo->ulTotalPublicMemory = pInfo->ulTotalPrivateMemory = CARD_MEMORY;
	pInfo->ulFreePublicMemory = pInfo->ulFreePrivateMemory = (CK_ULONG)free_memory();
	pInfo->hardwareVersion.major = 1;
	pInfo->firmwareVersion.major = (CK_BYTE)card.applet[0];
	pInfo->firmwareVersion.minor = (CK_BYTE)card.applet[1];
	return end(CKR_OK, 0);
}

/* Reports that the card was inserted, removed or replaced since the last report (okcard counts
   these changes in the card's `gen`); changes between two calls make one event. */
CK_RV C_WaitForSlotEvent(CK_ULONG flags, CK_ULONG *pSlot, void *pReserved)
{
	(void)pReserved;
	if (!pSlot) return CKR_ARGUMENTS_BAD;
	for (;;) {
		begin();
		if (!initialized) return end(CKR_CRYPTOKI_NOT_INITIALIZED, 0);
		if (card.gen != event_gen) {
			event_gen = card.gen;
			*pSlot = 0;
			return end(CKR_OK, 0);
		}
		end(CKR_OK, 0);
		if (flags & CKF_DONT_BLOCK) return CKR_NO_EVENT;
		usleep(100000);
	}
}

/* ---- sessions and login ---- */

CK_RV C_OpenSession(CK_ULONG slotID, CK_ULONG flags, void *pApplication, void *Notify, CK_ULONG *phSession)
{
	(void)pApplication; (void)Notify;
	if (!phSession) return CKR_ARGUMENTS_BAD;
	begin();
	CK_RV rv = check_slot(slotID);
	if (rv) return end(rv, 0);
	if (!(flags & CKF_SERIAL_SESSION)) return end(CKR_SESSION_PARALLEL_NOT_SUPPORTED, 0);
	for (CK_ULONG h = 1; h <= MAX_SESSIONS; h++)
		if (!sessions[h].open) {
			sessions[h].open = 1;
			sessions[h].flags = flags;
			sessions[h].gen = card.gen;
			*phSession = h;
			return end(CKR_OK, 0);
		}
	return end(CKR_SESSION_COUNT, 0);
}

CK_RV C_CloseSession(CK_ULONG hSession)
{
	pthread_mutex_lock(&mtx);
	CK_RV rv = !initialized ? CKR_CRYPTOKI_NOT_INITIALIZED
		: (hSession < 1 || hSession > MAX_SESSIONS || !sessions[hSession].open) ? CKR_SESSION_HANDLE_INVALID : CKR_OK;
	if (!rv) close_session(hSession);
	pthread_mutex_unlock(&mtx);
	return rv;
}

CK_RV C_CloseAllSessions(CK_ULONG slotID)
{
	pthread_mutex_lock(&mtx);
	CK_RV rv = !initialized ? CKR_CRYPTOKI_NOT_INITIALIZED : slotID ? CKR_SLOT_ID_INVALID : CKR_OK;
	if (!rv) for (int i = 1; i <= MAX_SESSIONS; i++) if (sessions[i].open) close_session(i);
	pthread_mutex_unlock(&mtx);
	return rv;
}

/* Checks a PIN or PUK against the card, counting wrong tries; *dirty tells that the card changed. */
static CK_RV verify(int user, const CK_BYTE *p, CK_ULONG len, int *dirty)
{
	code_t *c = user ? &card.pin : &card.puk;
	int *left = user ? &card.pin_left : &card.puk_left, max = user ? PIN_TRIES : PUK_TRIES;
	if (!p) return CKR_ARGUMENTS_BAD;   /* the card has no PIN pad */
	if (*left <= 0) return CKR_PIN_LOCKED;
	if (len != c->len || memcmp(p, c->b, len) != 0) {
		--*left; *dirty = 1;
		return *left ? CKR_PIN_INCORRECT : CKR_PIN_LOCKED;
	}
	if (*left != max) { *left = max; *dirty = 1; }
	return CKR_OK;
}

static CK_RV store_code(int user, const CK_BYTE *p, CK_ULONG len)
{
	code_t *c = user ? &card.pin : &card.puk;
	if (!p || len < MIN_PIN || len > MAX_PIN) return CKR_PIN_LEN_RANGE;
	memcpy(c->b, p, len); c->len = len;
	if (user) { card.pin_left = PIN_TRIES; card.pin_changed = 1; }
	else { card.puk_left = PUK_TRIES; card.puk_changed = 1; }
	return CKR_OK;
}

CK_RV C_Login(CK_ULONG hSession, CK_ULONG userType, CK_BYTE *pPin, CK_ULONG ulPinLen)
{
	session_t *s; int dirty = 0;
	CK_RV rv = start(hSession, &s, 0, NULL);
	if (rv) return end(rv, 0);
	if (userType != CKU_USER && userType != CKU_SO) return end(CKR_USER_TYPE_INVALID, 0);
	if (login == (int)userType) return end(CKR_USER_ALREADY_LOGGED_IN, 0);
	if (login >= 0) return end(CKR_USER_ANOTHER_ALREADY_LOGGED_IN, 0);
	rv = verify(userType == CKU_USER, pPin, ulPinLen, &dirty);
	if (!rv) { login = (int)userType; login_gen = card.gen; }
	return end(rv, dirty);
}

CK_RV C_Logout(CK_ULONG hSession)
{
	session_t *s;
	CK_RV rv = start(hSession, &s, 0, NULL);
	if (!rv && login < 0) rv = CKR_USER_NOT_LOGGED_IN;
	if (!rv) login = -1;
	return end(rv, 0);
}

CK_RV C_InitPIN(CK_ULONG hSession, CK_BYTE *pPin, CK_ULONG ulPinLen)
{
	session_t *s;
	CK_RV rv = start(hSession, &s, 0, NULL);
	if (rv) return end(rv, 0);
	if (!(s->flags & CKF_RW_SESSION)) return end(CKR_SESSION_READ_ONLY, 0);
	if (login != CKU_SO) return end(CKR_USER_NOT_LOGGED_IN, 0);
	rv = store_code(1, pPin, ulPinLen);
	if (!rv) card.pin_changed = 0;   /* a PIN set by the PUK holder is the user's to change */
	return end(rv, rv == CKR_OK);
}

/* Changes the PIN of whoever is logged in (the SO's is the PUK), else the user PIN. */
CK_RV C_SetPIN(CK_ULONG hSession, CK_BYTE *pOldPin, CK_ULONG ulOldLen, CK_BYTE *pNewPin, CK_ULONG ulNewLen)
{
	session_t *s; int dirty = 0;
	CK_RV rv = start(hSession, &s, 0, NULL);
	if (rv) return end(rv, 0);
	if (!(s->flags & CKF_RW_SESSION)) return end(CKR_SESSION_READ_ONLY, 0);
	int user = login != CKU_SO;
	if (!pNewPin || ulNewLen < MIN_PIN || ulNewLen > MAX_PIN) return end(CKR_PIN_LEN_RANGE, 0);
	rv = verify(user, pOldPin, ulOldLen, &dirty);
	if (!rv) { rv = store_code(user, pNewPin, ulNewLen); dirty = 1; }
	return end(rv, dirty);
}

/* ---- objects ---- */

CK_RV C_CreateObject(CK_ULONG hSession, CK_ATTRIBUTE *pTemplate, CK_ULONG ulCount, CK_ULONG *phObject)
{
	session_t *s;
	obj_t o = { 0 };
	if (!phObject || bad_template(pTemplate, ulCount)) return CKR_ARGUMENTS_BAD;
	CK_RV rv = start(hSession, &s, 0, NULL);
	if (rv) return end(rv, 0);
	for (CK_ULONG i = 0; i < ulCount; i++) set_attr(&o, pTemplate[i].type, pTemplate[i].pValue, pTemplate[i].ulValueLen);
	CK_ULONG cls = get_ulong(&o, CKA_CLASS, UNAVAILABLE);
	int token = is_true(&o, CKA_TOKEN, 0), key = cls == CKO_PUBLIC_KEY || cls == CKO_PRIVATE_KEY;
	int priv = is_true(&o, CKA_PRIVATE, cls == CKO_PRIVATE_KEY);
	if (cls > CKO_PRIVATE_KEY) rv = find_attr(&o, CKA_CLASS) ? CKR_ATTRIBUTE_VALUE_INVALID : CKR_TEMPLATE_INCOMPLETE;
	else if (key && get_ulong(&o, CKA_KEY_TYPE, UNAVAILABLE) != CKK_RSA)
		rv = find_attr(&o, CKA_KEY_TYPE) ? CKR_ATTRIBUTE_VALUE_INVALID : CKR_TEMPLATE_INCOMPLETE;
	else if (key && (!find_attr(&o, CKA_MODULUS) || !find_attr(&o, CKA_PUBLIC_EXPONENT)
			|| (cls == CKO_PRIVATE_KEY && !find_attr(&o, CKA_PRIVATE_EXPONENT))))
		rv = CKR_TEMPLATE_INCOMPLETE;
	else if (token && !(s->flags & CKF_RW_SESSION)) rv = CKR_SESSION_READ_ONLY;
	else if (priv && login != CKU_USER) rv = CKR_USER_NOT_LOGGED_IN;
	else if (token && cls == CKO_PRIVATE_KEY && count_class(CKO_PRIVATE_KEY) >= KEY_SLOTS) rv = CKR_DEVICE_MEMORY;
	if (rv) { free_obj(&o); return end(rv, 0); }

	CK_BYTE f = 0, t = 1;
	set_attr(&o, CKA_TOKEN, token ? &t : &f, 1);
	set_attr(&o, CKA_PRIVATE, priv ? &t : &f, 1);
	if (!find_attr(&o, CKA_LABEL)) set_attr(&o, CKA_LABEL, "", 0);
	if (cls != CKO_DATA && !find_attr(&o, CKA_ID)) set_attr(&o, CKA_ID, "", 0);
	if (key) set_ulong(&o, CKA_MODULUS_BITS, (CK_ULONG)modulus_bits(find_attr(&o, CKA_MODULUS)));
	if (cls == CKO_PRIVATE_KEY && !find_attr(&o, CKA_SENSITIVE)) set_attr(&o, CKA_SENSITIVE, &t, 1);
	if (cls == CKO_PRIVATE_KEY && !find_attr(&o, CKA_EXTRACTABLE)) set_attr(&o, CKA_EXTRACTABLE, &f, 1);
	if (token && cls == CKO_CERTIFICATE && !find_attr(&o, CKA_OK_CERT_ORDER))
		set_ulong(&o, CKA_OK_CERT_ORDER, max_cert_order() + 1);
	if (!token) {
		o.handle = SESSION_OBJECT | next_sobj++;
		o.session = hSession;
		sobj = realloc(sobj, (nsobj + 1) * sizeof(obj_t));
		sobj[nsobj++] = o;
		*phObject = o.handle;
		return end(CKR_OK, 0);
	}
	if (object_size(&o) > free_memory()) { free_obj(&o); return end(CKR_DEVICE_MEMORY, 0); }
	o.handle = ++card.next;
	card.obj = realloc(card.obj, (card.nobj + 2) * sizeof(obj_t));
	card.obj[card.nobj++] = o;
	*phObject = o.handle;
	/* A key slot holds a key pair: the card shows the public half of a stored private key too. */
	attr_t *id = find_attr(&o, CKA_ID);
	int has_pub = cls != CKO_PRIVATE_KEY;
	for (int i = 0; i < card.nobj && !has_pub; i++) {
		attr_t *oid = find_attr(&card.obj[i], CKA_ID);
		has_pub |= get_ulong(&card.obj[i], CKA_CLASS, UNAVAILABLE) == CKO_PUBLIC_KEY && oid
			&& oid->len == id->len && !memcmp(oid->val, id->val, id->len);
	}
	if (!has_pub) {
		obj_t p = { 0 };
		CK_ULONG pc = CKO_PUBLIC_KEY;
		CK_ULONG copy[] = { CKA_KEY_TYPE, CKA_ID, CKA_LABEL, CKA_MODULUS, CKA_MODULUS_BITS, CKA_PUBLIC_EXPONENT };
		set_ulong(&p, CKA_CLASS, pc);
		set_attr(&p, CKA_TOKEN, &t, 1);
		set_attr(&p, CKA_PRIVATE, &f, 1);
		for (int i = 0; i < 6; i++) {
			attr_t *a = find_attr(&card.obj[card.nobj - 1], copy[i]);
			set_attr(&p, copy[i], a->val, a->len);
		}
		obj_t *k = &card.obj[card.nobj - 1];
		CK_BYTE enc = is_true(k, CKA_DECRYPT, 1), wrap = is_true(k, CKA_UNWRAP, 0), ver = is_true(k, CKA_SIGN, 0);
		set_attr(&p, CKA_ENCRYPT, &enc, 1);
		set_attr(&p, CKA_WRAP, &wrap, 1);
		set_attr(&p, CKA_VERIFY, &ver, 1);
		if (object_size(&p) <= free_memory()) {
			p.handle = ++card.next;
			card.obj[card.nobj++] = p;
		} else free_obj(&p);
	}
	return end(CKR_OK, 1);
}

CK_RV C_DestroyObject(CK_ULONG hSession, CK_ULONG hObject)
{
	session_t *s;
	obj_t *o;
	CK_RV rv = start(hSession, &s, hObject, &o);
	if (rv) return end(rv, 0);
	int token = o >= card.obj && o < card.obj + card.nobj;
	if (token && !(s->flags & CKF_RW_SESSION)) return end(CKR_SESSION_READ_ONLY, 0);
	free_obj(o);
	if (token) *o = card.obj[--card.nobj];
	else *o = sobj[--nsobj];
	return end(CKR_OK, token);
}

CK_RV C_GetAttributeValue(CK_ULONG hSession, CK_ULONG hObject, CK_ATTRIBUTE *pTemplate, CK_ULONG ulCount)
{
	session_t *s;
	if (!pTemplate && ulCount) return CKR_ARGUMENTS_BAD;
	obj_t *o;
	CK_RV rv = start(hSession, &s, hObject, &o);
	if (rv) return end(rv, 0);
	for (CK_ULONG i = 0; i < ulCount; i++) {
		CK_ATTRIBUTE *t = &pTemplate[i];
		attr_t *a = find_attr(o, t->type);
		if (sensitive(o, t->type) && a) { t->ulValueLen = UNAVAILABLE; rv = CKR_ATTRIBUTE_SENSITIVE; }
		else if (!a) { t->ulValueLen = UNAVAILABLE; rv = CKR_ATTRIBUTE_TYPE_INVALID; }
		else if (!t->pValue) t->ulValueLen = a->len;
		else if (t->ulValueLen >= a->len) { memcpy(t->pValue, a->val, a->len); t->ulValueLen = a->len; }
		else { t->ulValueLen = UNAVAILABLE; rv = CKR_BUFFER_TOO_SMALL; }
	}
	return end(rv, 0);
}

CK_RV C_SetAttributeValue(CK_ULONG hSession, CK_ULONG hObject, CK_ATTRIBUTE *pTemplate, CK_ULONG ulCount)
{
	session_t *s;
	if (bad_template(pTemplate, ulCount)) return CKR_ARGUMENTS_BAD;
	obj_t *o;
	CK_RV rv = start(hSession, &s, hObject, &o);
	if (rv) return end(rv, 0);
	int token = is_true(o, CKA_TOKEN, 0);
	if (token && !(s->flags & CKF_RW_SESSION)) return end(CKR_SESSION_READ_ONLY, 0);
	for (CK_ULONG i = 0; i < ulCount; i++)
		if (pTemplate[i].type == CKA_CLASS || pTemplate[i].type == CKA_TOKEN) return end(CKR_ATTRIBUTE_READ_ONLY, 0);
	long before = used_memory();
	for (CK_ULONG i = 0; i < ulCount; i++) set_attr(o, pTemplate[i].type, pTemplate[i].pValue, pTemplate[i].ulValueLen);
	/* a change that does not fit is not written: the next call reads the card again */
	if (token && used_memory() > CARD_MEMORY && used_memory() > before) return end(CKR_DEVICE_MEMORY, 0);
	return end(CKR_OK, token);
}

static int matches(obj_t *o, CK_ATTRIBUTE *t, CK_ULONG n)
{
	for (CK_ULONG i = 0; i < n; i++) {
		attr_t *a = find_attr(o, t[i].type);
		if (!a || sensitive(o, t[i].type) || a->len != t[i].ulValueLen || (a->len && memcmp(a->val, t[i].pValue, a->len)))
			return 0;
	}
	return 1;
}

CK_RV C_FindObjectsInit(CK_ULONG hSession, CK_ATTRIBUTE *pTemplate, CK_ULONG ulCount)
{
	session_t *s;
	if (bad_template(pTemplate, ulCount)) return CKR_ARGUMENTS_BAD;
	CK_RV rv = start(hSession, &s, 0, NULL);
	if (rv) return end(rv, 0);
	if (s->finding) return end(CKR_OPERATION_ACTIVE, 0);
	s->found = malloc((card.nobj + nsobj + 1) * sizeof(CK_ULONG));
	s->nfound = s->pos = 0;
	s->finding = 1;
	for (int i = 0; i < card.nobj + nsobj; i++) {
		obj_t *o = i < card.nobj ? &card.obj[i] : &sobj[i - card.nobj];
		if (visible_object(o->handle) && matches(o, pTemplate, ulCount)) s->found[s->nfound++] = o->handle;
	}
	return end(CKR_OK, 0);
}

CK_RV C_FindObjects(CK_ULONG hSession, CK_ULONG *phObject, CK_ULONG ulMaxCount, CK_ULONG *pulCount)
{
	session_t *s;
	if (!phObject || !pulCount) return CKR_ARGUMENTS_BAD;
	CK_RV rv = start(hSession, &s, 0, NULL);
	if (rv) return end(rv, 0);
	if (!s->finding) return end(CKR_OPERATION_NOT_INITIALIZED, 0);
	*pulCount = 0;
	while (*pulCount < ulMaxCount && s->pos < s->nfound) phObject[(*pulCount)++] = s->found[s->pos++];
	return end(CKR_OK, 0);
}

CK_RV C_FindObjectsFinal(CK_ULONG hSession)
{
	session_t *s;
	CK_RV rv = start(hSession, &s, 0, NULL);
	if (rv) return end(rv, 0);
	if (!s->finding) return end(CKR_OPERATION_NOT_INITIALIZED, 0);
	free(s->found);
	s->found = NULL;
	s->finding = 0;
	return end(CKR_OK, 0);
}

/* ---- RSA decryption ---- */

CK_RV C_DecryptInit(CK_ULONG hSession, CK_MECHANISM *pMechanism, CK_ULONG hKey)
{
	session_t *s;
	if (!pMechanism) return CKR_ARGUMENTS_BAD;
	CK_RV rv = start(hSession, &s, 0, NULL);
	if (rv) return end(rv, 0);
	if (s->decrypting) return end(CKR_OPERATION_ACTIVE, 0);
	if (pMechanism->mechanism != CKM_RSA_PKCS) return end(CKR_MECHANISM_INVALID, 0);
	obj_t *k = visible_object(hKey);
	if (!k || get_ulong(k, CKA_CLASS, UNAVAILABLE) != CKO_PRIVATE_KEY) return end(CKR_KEY_HANDLE_INVALID, 0);
	if (!is_true(k, CKA_DECRYPT, 1)) return end(CKR_KEY_FUNCTION_NOT_PERMITTED, 0);
	s->key = hKey;
	s->decrypting = 1;
	return end(CKR_OK, 0);
}

static BIGNUM *bn(obj_t *k, CK_ULONG type)
{
	attr_t *a = find_attr(k, type);
	return a ? BN_bin2bn(a->val, (int)a->len, NULL) : NULL;
}

CK_RV C_Decrypt(CK_ULONG hSession, CK_BYTE *pEnc, CK_ULONG ulEncLen, CK_BYTE *pData, CK_ULONG *pulDataLen)
{
	session_t *s;
	if (!pEnc || !pulDataLen) return CKR_ARGUMENTS_BAD;
	CK_RV rv = start(hSession, &s, 0, NULL);
	if (rv) return end(rv, 0);
	if (!s->decrypting) return end(CKR_OPERATION_NOT_INITIALIZED, 0);
	obj_t *k = visible_object(s->key);
	if (!k) { s->decrypting = 0; return end(CKR_KEY_HANDLE_INVALID, 0); }
	RSA *rsa = RSA_new();
	RSA_set0_key(rsa, bn(k, CKA_MODULUS), bn(k, CKA_PUBLIC_EXPONENT), bn(k, CKA_PRIVATE_EXPONENT));
	BIGNUM *p = bn(k, CKA_PRIME_1), *q = bn(k, CKA_PRIME_2);
	BIGNUM *dp = bn(k, CKA_EXPONENT_1), *dq = bn(k, CKA_EXPONENT_2), *qi = bn(k, CKA_COEFFICIENT);
	if (p && q) RSA_set0_factors(rsa, p, q); else { BN_free(p); BN_free(q); }
	if (p && q && dp && dq && qi) RSA_set0_crt_params(rsa, dp, dq, qi); else { BN_free(dp); BN_free(dq); BN_free(qi); }
	int size = RSA_size(rsa);
	if (!pData) { *pulDataLen = (CK_ULONG)size; RSA_free(rsa); return end(CKR_OK, 0); }
	CK_BYTE *out = malloc(size);
	int n = (int)ulEncLen != size ? -2 : RSA_private_decrypt(size, pEnc, out, rsa, RSA_PKCS1_PADDING);
	RSA_free(rsa);
	if (n == -2) rv = CKR_ENCRYPTED_DATA_LEN_RANGE;
	else if (n < 0) rv = CKR_ENCRYPTED_DATA_INVALID;
	else if (*pulDataLen < (CK_ULONG)n) rv = CKR_BUFFER_TOO_SMALL;
	else memcpy(pData, out, n);
	if (n >= 0) *pulDataLen = (CK_ULONG)n;
	if (rv != CKR_BUFFER_TOO_SMALL) s->decrypting = 0;
	free(out);
	return end(rv, 0);
}

/* ---- the OK vendor entry points ---- */

CK_RV C_GetATR(CK_ULONG slotID, CK_BYTE *pATR, CK_ULONG *pulLen)
{
	if (!pulLen) return CKR_ARGUMENTS_BAD;
	begin();
	CK_RV rv = check_slot(slotID);
	if (!rv && pATR && *pulLen < card.atr.len) rv = CKR_BUFFER_TOO_SMALL;
	else if (!rv && pATR) memcpy(pATR, card.atr.b, card.atr.len);
	if (!rv || rv == CKR_BUFFER_TOO_SMALL) *pulLen = card.atr.len;
	return end(rv, 0);
}

CK_RV C_GetAppletVersion(CK_ULONG slotID, int *major, int *minor, int *build)
{
	if (!major || !minor || !build) return CKR_ARGUMENTS_BAD;
	begin();
	CK_RV rv = check_slot(slotID);
	if (!rv) { *major = card.applet[0]; *minor = card.applet[1]; *build = card.applet[2]; }
	return end(rv, 0);
}

/* Card memory: total, free, number of data objects, largest data value a new object can hold. */
CK_RV C_GetDataInfo(CK_ULONG slotID, int *avail, int *freeMem, int *files, int *longest)
{
	if (!avail || !freeMem || !files || !longest) return CKR_ARGUMENTS_BAD;
	begin();
	CK_RV rv = check_slot(slotID);
	if (!rv) {
		long room = free_memory() - OBJ_HEADER - 6 * ATTR_HEADER - 32;
		*avail = CARD_MEMORY;
		*freeMem = (int)free_memory();
		*files = count_class(CKO_DATA);
		*longest = room < 0 ? 0 : room > MAX_DATA_OBJECT ? MAX_DATA_OBJECT : (int)room;
	}
	return end(rv, 0);
}

/* Key slots: bits 0-15 the modulus bits of the key held (2048 for an empty slot), bit 16 occupied. */
CK_RV C_GetOKeiInfo(CK_ULONG slotID, CK_ULONG *pSlots, CK_ULONG *pulCount)
{
	if (!pulCount) return CKR_ARGUMENTS_BAD;
	begin();
	CK_RV rv = check_slot(slotID);
	if (!rv && pSlots && *pulCount < KEY_SLOTS) rv = CKR_BUFFER_TOO_SMALL;
	else if (!rv && pSlots) {
		int n = 0;
		for (int i = 0; i < card.nobj && n < KEY_SLOTS; i++)
			if (get_ulong(&card.obj[i], CKA_CLASS, UNAVAILABLE) == CKO_PRIVATE_KEY)
				pSlots[n++] = (CK_ULONG)get_ulong(&card.obj[i], CKA_MODULUS_BITS, 2048) | 0x10000;
		while (n < KEY_SLOTS) pSlots[n++] = 2048;
	}
	if (!rv || rv == CKR_BUFFER_TOO_SMALL) *pulCount = KEY_SLOTS;
	return end(rv, 0);
}

CK_RV C_GetP15TokenInfo(CK_ULONG slotID, CK_P15_TOKEN_INFO *pInfo)
{
	if (!pInfo) return CKR_ARGUMENTS_BAD;
	begin();
	CK_RV rv = check_slot(slotID);
	if (!rv) {
		pad(pInfo->issuerID, 32, card.issuer.b, card.issuer.len);
		pad(pInfo->holderID, 32, card.holder.b, card.holder.len);
	}
	return end(rv, 0);
}

/* For the PIN, then the PUK: wrong tries since the last right one, tries left, the try limit,
   whether the holder can change it now, status (0 usable, 1 still the value set at init, 2 blocked). */
CK_RV C_GetPinPuk(CK_ULONG slotID, int *pinRetries, int *pinTriesLeft, int *pinMaxRetries, CK_BYTE *pinCanChange,
	int *pinStatus, int *pukRetries, int *pukTriesLeft, int *pukMaxRetries, CK_BYTE *pukCanChange, int *pukStatus)
{
	if (!pinRetries || !pinTriesLeft || !pinMaxRetries || !pinCanChange || !pinStatus || !pukRetries
		|| !pukTriesLeft || !pukMaxRetries || !pukCanChange || !pukStatus) return CKR_ARGUMENTS_BAD;
	begin();
	CK_RV rv = check_slot(slotID);
	if (!rv) {
		*pinRetries = PIN_TRIES - card.pin_left; *pinTriesLeft = card.pin_left; *pinMaxRetries = PIN_TRIES;
		*pinCanChange = card.pin_left > 0;
		*pinStatus = card.pin_left == 0 ? 2 : !card.pin_changed;
		*pukRetries = PUK_TRIES - card.puk_left; *pukTriesLeft = card.puk_left; *pukMaxRetries = PUK_TRIES;
		*pukCanChange = card.puk_left > 0;
		*pukStatus = card.puk_left == 0 ? 2 : !card.puk_changed;
	}
	return end(rv, 0);
}

/* The card in the reader carries the OK applet on a Java card: true for its ATR. */
CK_RV C_IsJavaCardFamily(CK_ULONG slotID, CK_BYTE *pATR, CK_ULONG ulATRLen, CK_BYTE *pResult)
{
	if (!pResult || (!pATR && ulATRLen)) return CKR_ARGUMENTS_BAD;
	begin();
	CK_RV rv = check_slot(slotID);
	if (!rv) *pResult = ulATRLen && ulATRLen == card.atr.len && !memcmp(pATR, card.atr.b, ulATRLen);
	return end(rv, 0);
}

/* The PUK can be changed while it is not blocked. */
CK_RV C_CanSetPUK(CK_ULONG slotID, CK_BYTE *pCanSet)
{
	if (!pCanSet) return CKR_ARGUMENTS_BAD;
	begin();
	CK_RV rv = check_slot(slotID);
	if (!rv) *pCanSet = card.puk_left > 0;
	return end(rv, 0);
}

/* Sets a new user PIN with the PUK, without a login. */
CK_RV C_UnblockPIN(CK_ULONG hSession, CK_BYTE *pPuk, CK_ULONG ulPukLen, CK_BYTE *pNewPin, CK_ULONG ulNewPinLen)
{
	session_t *s; int dirty = 0;
	CK_RV rv = start(hSession, &s, 0, NULL);
	if (rv) return end(rv, 0);
	if (!pNewPin || ulNewPinLen < MIN_PIN || ulNewPinLen > MAX_PIN) return end(CKR_PIN_LEN_RANGE, 0);
	rv = verify(0, pPuk, ulPukLen, &dirty);
	if (!rv) { store_code(1, pNewPin, ulNewPinLen); card.pin_changed = 0; dirty = 1; }
	return end(rv, dirty);
}

/* Makes a certificate the last one in the card's order (attribute 0x80000001), i.e. the default. */
CK_RV C_MoveCertLast(CK_ULONG hSession, CK_ULONG hCert)
{
	session_t *s;
	obj_t *c;
	CK_RV rv = start(hSession, &s, hCert, &c);
	if (rv == CKR_OK && (get_ulong(c, CKA_CLASS, UNAVAILABLE) != CKO_CERTIFICATE || !is_true(c, CKA_TOKEN, 0)))
		rv = CKR_OBJECT_HANDLE_INVALID;
	if (rv) return end(rv, 0);
	if (!(s->flags & CKF_RW_SESSION)) return end(CKR_SESSION_READ_ONLY, 0);
	CK_ULONG order = get_ulong(c, CKA_OK_CERT_ORDER, 0), max = max_cert_order();
	if (order == max && max) return end(CKR_OK, 0);
	set_ulong(c, CKA_OK_CERT_ORDER, max + 1);
	return end(CKR_OK, 1);
}

/* ---- the function list ---- */

static CK_RV not_supported(void) { return CKR_FUNCTION_NOT_SUPPORTED; }
CK_RV C_GetFunctionList(void **ppList);

#define NS (void *)not_supported
static struct { CK_VERSION version; void *f[68]; } function_list = { { 2, 20 }, {
	(void *)C_Initialize, (void *)C_Finalize, NS /* GetInfo */, (void *)C_GetFunctionList,
	(void *)C_GetSlotList, (void *)C_GetSlotInfo, (void *)C_GetTokenInfo, NS /* GetMechanismList */,
	NS /* GetMechanismInfo */, NS /* InitToken */, (void *)C_InitPIN, (void *)C_SetPIN,
	(void *)C_OpenSession, (void *)C_CloseSession, (void *)C_CloseAllSessions, NS /* GetSessionInfo */,
	NS /* GetOperationState */, NS /* SetOperationState */, (void *)C_Login, (void *)C_Logout,
	(void *)C_CreateObject, NS /* CopyObject */, (void *)C_DestroyObject, NS /* GetObjectSize */,
	(void *)C_GetAttributeValue, (void *)C_SetAttributeValue, (void *)C_FindObjectsInit,
	(void *)C_FindObjects, (void *)C_FindObjectsFinal, NS, NS, NS, NS /* Encrypt* */,
	(void *)C_DecryptInit, (void *)C_Decrypt, NS, NS /* DecryptUpdate, DecryptFinal */,
	NS, NS, NS, NS, NS /* Digest* */, NS, NS, NS, NS, NS, NS /* Sign* */, NS, NS, NS, NS, NS, NS /* Verify* */,
	NS, NS, NS, NS /* dual functions */, NS, NS, NS, NS, NS /* key management */,
	NS, NS /* random */, NS, NS /* GetFunctionStatus, CancelFunction */, (void *)C_WaitForSlotEvent } };

CK_RV C_GetFunctionList(void **ppList)
{
	if (!ppList) return CKR_ARGUMENTS_BAD;
	*ppList = &function_list;
	return CKR_OK;
}

#ifdef OKCARD_CMD
/* ---- the okcard command ---- */

static void code_from(code_t *c, const char *s)
{
	c->len = strlen(s) < sizeof c->b ? strlen(s) : sizeof c->b;
	memcpy(c->b, s, c->len);
}

int main(int argc, char **argv)
{
	const char *cmd = argc > 1 ? argv[1] : "";
	int init = !strcmp(cmd, "init");
	if ((init && (argc < 5 || argc > 8)) || (!init && (argc != 2 || (strcmp(cmd, "insert") && strcmp(cmd, "remove"))))) {
		fprintf(stderr, "usage: okcard init LABEL PIN PUK [ATR-hex [ISSUER [HOLDER]]]\n"
			"       okcard insert | remove\n(card in $SECURITY_STUBS_DIR/okcard, default ~/.security-stubs/okcard)\n");
		return 2;
	}
	begin();
	if (init) {
		CK_ULONG gen = card.gen, len = strlen(argv[3]), plen = strlen(argv[4]);
		if (len < MIN_PIN || len > MAX_PIN || plen < MIN_PIN || plen > MAX_PIN) {
			fprintf(stderr, "okcard: PIN and PUK take %d to %d characters\n", MIN_PIN, MAX_PIN);
			end(0, 0);
			return 1;
		}
		clear_card();
		card.exists = card.present = 1;
		card.gen = gen + 1;
		code_from(&card.label, argv[2]);
		store_code(1, (CK_BYTE *)argv[3], len);
		store_code(0, (CK_BYTE *)argv[4], plen);
		card.pin_changed = card.puk_changed = 0;
		card.applet[0] = 2; card.applet[1] = 1;
		/* default ATR: T=0/T=1 with the historical bytes "okcard" */
		card.atr.len = unhex(argc > 5 && *argv[5] ? argv[5] : "3b868001" "6f6b63617264" "17", card.atr.b, sizeof card.atr.b);
		if (argc > 6) code_from(&card.issuer, argv[6]);
		if (argc > 7) code_from(&card.holder, argv[7]);
		FILE *r = fopen("/dev/urandom", "r");
		CK_BYTE sn[8] = { 0 };
		if (r) { if (fread(sn, 1, 8, r) != 8) memset(sn, 0, 8); fclose(r); }
		for (int i = 0; i < 8; i++) sprintf((char *)card.serial.b + 2 * i, "%02X", sn[i]);
		card.serial.len = 16;
	} else if (!card.exists) {
		fprintf(stderr, "okcard: no card yet; make one with okcard init\n");
		end(0, 0);
		return 1;
	} else if (card.present != !strcmp(cmd, "insert")) {
		card.present = !card.present;
		card.gen++;
	}
	if (end(CKR_OK, 1) != CKR_OK) {
		fprintf(stderr, "okcard: cannot write %s: %s\n", state_path("card"), strerror(errno));
		return 1;
	}
	printf("okcard: card %s%s\n", init ? "made and " : "", card.present ? "inserted" : "removed");
	return 0;
}
#endif
