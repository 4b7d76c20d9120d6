/*
 * Stand-in for the native port API ftspsapi.dll and the serial-port driver behind it.
 * It keeps the port configuration in memory, for this process only, and creates no real
 * serial port. The physical ports are the numbers listed in FTSPS_PHYSICAL_PORTS ("1,2,3").
 * A licence key is always refused. FtSpsStubOpen and FtSpsStubClose exist for tests alone:
 * they play another program opening or closing a port.
 * Built with gcc into libftspsapi.so (see ftspsapi.targets).
 */
#include <pthread.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>

typedef int BOOL;
#define TRUE 1
#define FALSE 0

/* Layouts as in src/FTSPSApiTypes.cs: BOOL and enums take 4 bytes, char arrays 1 byte a character. */
typedef struct { unsigned unPortNo, unSignalPort; } FTSPS_JOINEDVIRTUAL;
typedef struct { unsigned unPortNo; BOOL bRead, bWrite; } FTSPS_JOINEDPHYSICAL;
typedef struct { FTSPS_JOINEDVIRTUAL PortConfig; BOOL bEnabled, bOpened; unsigned ulPid; BOOL bOverlapped; } FTSPS_JOINEDVIRTUALINFO;
typedef struct { FTSPS_JOINEDPHYSICAL PortConfig; BOOL bExists, bRead, bWrite, bSignal, bOpened; } FTSPS_JOINEDPHYSICALINFO;
typedef struct {
	unsigned unPortNo; BOOL bReadAllWriteEarliest; unsigned unPrioritySignalPort;
	BOOL bFixedBaudRate; unsigned unBaudRate; BOOL bFixedLineControl;
	unsigned DataBits, Parity, StopBits; BOOL bFixedFlowControl; unsigned FlowControl;
	BOOL bHandleBtDisappear, bUsbToComTroubleShooting;
} FTSPS_SPLITPHYSICAL;
typedef struct { BOOL bExists, bOpened; FTSPS_SPLITPHYSICAL PortConfig; } FTSPS_SPLITPHYSICALINFO;
typedef struct { unsigned unPortNo; BOOL bRead, bWrite; } FTSPS_SPLITVIRTUAL;
typedef struct { FTSPS_SPLITVIRTUAL PortConfig; BOOL bEnabled, bRead, bWrite, bSignal, bOpened; unsigned ulPid; BOOL bOverlapped; } FTSPS_SPLITVIRTUALINFO;
typedef struct { unsigned unPhysicalPortNo, unVirtualPortNo, PortType; } FTSPS_PORTSETTINGS;
typedef struct { BOOL bEnabled, bLicenseExceeding; } FTSPS_PROGRAMSTATE;
typedef struct {
	unsigned unPortNo; BOOL bFixedBaudRate; unsigned unBaudRate; BOOL bFixedLineControl;
	unsigned DataBits, Parity, StopBits; BOOL bFixedFlowControl; unsigned FlowControl;
	BOOL bHandleBtDisappear, bMultipleOpenPerProcess, bUsbToComTroubleShooting;
} FTSPS_SHARED;
typedef struct { BOOL bExists, bOpened, bEnabled; FTSPS_SHARED PortConfig; } FTSPS_SHAREDINFO;
typedef struct { BOOL bSignal; unsigned unPid; char cAppPath[255]; } FTSPS_SHAREDAPP;
typedef struct { unsigned lServiceVersion, lBusVersion, lFuncVersion, lAppVersion; char cAppVersion[32]; } FTSPSVersionInfo;
typedef struct {
	FTSPSVersionInfo Version; unsigned LicenseType, unNumberOfLicenses, unNumberOfPorts;
	char cLicensedUser[255], cLicensedCompany[255], cExpirationDate[64];
} FTSPSInfo;
typedef struct { unsigned lApiVersion; char cApiVersion[32]; } FTSPSApiVersion;

enum {
	ftspsErrorOk = 0, ftspsErrorServiceUnavailable = 1, ftspsErrorServiceInternalError = 2,
	ftspsErrorApiInternalError = 3, ftspsErrorInvalidParameter = 4, ftspsErrorAlreadyInitialized = 5,
	ftspsErrorTrialExpired = 100, ftspsErrorLicenseQuotaExceeded = 101, ftspsErrorPortLimitExceeded = 102,
	ftspsErrorNoMoreItems = 200, ftspsErrorPortAlreadyExists = 201, ftspsErrorNoSuchPort = 202,
	ftspsErrorIncompatibleApiVersion = 203
};
enum { ftspsEventGeneral, ftspsEventAppState, ftspsEventPortState, ftspsEventPortSettings, ftspsEventLicense };
enum { ftspsPortTypePhysical, ftspsPortTypeJoined, ftspsPortTypeSplitter, ftspsPortTypeShared };
enum { ftspsLicenseDemo = 0 };
enum { ftspsLicenseKeyInvalid = 4 };

#define API_VERSION 0x00010000u
#define API_VERSION_TEXT "1.0"
#define EXPORT __attribute__((visibility("default")))

typedef void (*LPFNSPSEVENTS)(unsigned Event, void *ulValue, void *Context);

/* A list of port numbers, as an Enum call's snapshot. */
typedef struct { unsigned *no; unsigned count; } Snapshot;

typedef struct { FTSPS_SPLITVIRTUAL cfg; BOOL opened; unsigned pid; } SplitVirtual;
typedef struct { FTSPS_SPLITPHYSICAL cfg; SplitVirtual *v; unsigned nv; Snapshot snap; } SplitPhysical;
typedef struct { FTSPS_JOINEDVIRTUAL cfg; BOOL opened; unsigned pid; FTSPS_JOINEDPHYSICAL *p; unsigned np; Snapshot snap; } JoinedVirtual;
typedef struct { unsigned pid; char path[255]; } SharedApp;
typedef struct { FTSPS_SHARED cfg; SharedApp *apps; unsigned napps; SharedApp *snap; unsigned nsnap; } Shared;
typedef struct { LPFNSPSEVENTS callback; void *context; } Client;

static pthread_mutex_t lock = PTHREAD_MUTEX_INITIALIZER;
static __thread unsigned last_error;
static BOOL initialized, enabled = TRUE;
static Client *clients; static unsigned nclients;
static SplitPhysical *splits; static unsigned nsplits;
static JoinedVirtual *joins; static unsigned njoins;
static Shared *shares; static unsigned nshares;
static Snapshot physical_snap, split_snap, joined_snap, shared_snap;

#define GROW(arr, n) ((arr) = realloc((arr), ((n) + 1) * sizeof *(arr)))
#define REMOVE_AT(arr, n, i) memmove(&(arr)[i], &(arr)[(i) + 1], (--(n) - (i)) * sizeof *(arr))

/* Every call that takes the lock leaves through one of these two. */
static BOOL ok(void) { pthread_mutex_unlock(&lock); last_error = ftspsErrorOk; return TRUE; }
static BOOL fail(unsigned code) { pthread_mutex_unlock(&lock); last_error = code; return FALSE; }

/* Sends an event to every registered client, on the calling thread and outside the lock. */
static void raise_event(unsigned event, void *value)
{
	pthread_mutex_lock(&lock);
	unsigned n = nclients;
	Client *copy = malloc((n + 1) * sizeof *copy);
	memcpy(copy, clients, n * sizeof *copy);
	pthread_mutex_unlock(&lock);
	for (unsigned i = 0; i < n; i++) copy[i].callback(event, value, copy[i].context);
	free(copy);
}

static void raise_port_settings(unsigned physical, unsigned virtual_no, unsigned type)
{
	FTSPS_PORTSETTINGS ps = { physical, virtual_no, type };
	raise_event(ftspsEventPortSettings, &ps);
}

/* Fills a snapshot from an array of records, each of which starts with its port number. */
static unsigned take_snapshot(Snapshot *s, const void *records, unsigned count, size_t stride)
{
	free(s->no);
	s->no = malloc((count + 1) * sizeof *s->no);
	for (unsigned i = 0; i < count; i++) s->no[i] = *(const unsigned *)((const char *)records + i * stride);
	return s->count = count;
}

/* Reads the stand-in's serial hardware, the port numbers in FTSPS_PHYSICAL_PORTS. */
static unsigned read_physical(Snapshot *s)
{
	const char *list = getenv("FTSPS_PHYSICAL_PORTS");
	s->count = 0;
	while (list && *list) {
		char *end;
		unsigned long no = strtoul(list, &end, 10);
		if (end != list) { GROW(s->no, s->count); s->no[s->count++] = (unsigned)no; }
		list = *end ? end + 1 : end;
	}
	return s->count;
}

static BOOL physical_exists(unsigned port)
{
	Snapshot s = { NULL, 0 };
	BOOL found = FALSE;
	unsigned count = read_physical(&s);
	for (unsigned i = 0; i < count && !found; i++) found = s.no[i] == port;
	free(s.no);
	return found;
}

static SplitPhysical *find_split(unsigned port)
{
	for (unsigned i = 0; i < nsplits; i++) if (splits[i].cfg.unPortNo == port) return &splits[i];
	return NULL;
}

static SplitVirtual *find_split_virtual(unsigned port, SplitPhysical **owner)
{
	for (unsigned i = 0; i < nsplits; i++)
		for (unsigned j = 0; j < splits[i].nv; j++)
			if (splits[i].v[j].cfg.unPortNo == port) { if (owner) *owner = &splits[i]; return &splits[i].v[j]; }
	return NULL;
}

static JoinedVirtual *find_join(unsigned port)
{
	for (unsigned i = 0; i < njoins; i++) if (joins[i].cfg.unPortNo == port) return &joins[i];
	return NULL;
}

static FTSPS_JOINEDPHYSICAL *find_joined_physical(unsigned port, JoinedVirtual **owner)
{
	for (unsigned i = 0; i < njoins; i++)
		for (unsigned j = 0; j < joins[i].np; j++)
			if (joins[i].p[j].unPortNo == port) { if (owner) *owner = &joins[i]; return &joins[i].p[j]; }
	return NULL;
}

static Shared *find_shared(unsigned port)
{
	for (unsigned i = 0; i < nshares; i++) if (shares[i].cfg.unPortNo == port) return &shares[i];
	return NULL;
}

static void free_split(SplitPhysical *s) { free(s->v); free(s->snap.no); }
static void free_join(JoinedVirtual *j) { free(j->p); free(j->snap.no); }
static void free_shared(Shared *s) { free(s->apps); free(s->snap); }

/* ---------------------------------------------------------------- API and errors */

EXPORT unsigned FtSpsApiInit(LPFNSPSEVENTS lpfnOnEvent, void *Context)
{
	pthread_mutex_lock(&lock);
	GROW(clients, nclients);
	clients[nclients].callback = lpfnOnEvent;
	clients[nclients++].context = Context;
	unsigned result = initialized ? ftspsErrorAlreadyInitialized : ftspsErrorOk;
	initialized = TRUE;
	pthread_mutex_unlock(&lock);
	last_error = result;
	return result;
}

EXPORT BOOL FtSpsApiUninit(void *Context)
{
	pthread_mutex_lock(&lock);
	for (unsigned i = 0; i < nclients; i++)
		if (clients[i].context == Context) { REMOVE_AT(clients, nclients, i); return ok(); }
	return fail(ftspsErrorInvalidParameter);
}

EXPORT unsigned FtSpsGetLastError(void) { return last_error; }

EXPORT unsigned FtSpsGetErrorMessageW(unsigned ErrorCode, char *ErrorMessage, unsigned MessageLength)
{
	const char *text;
	switch (ErrorCode) {
	case ftspsErrorOk: text = "OK"; break;
	case ftspsErrorServiceUnavailable: text = "Service is not available."; break;
	case ftspsErrorServiceInternalError: text = "Internal service error."; break;
	case ftspsErrorApiInternalError: text = "Internal API error."; break;
	case ftspsErrorInvalidParameter: text = "Invalid parameter."; break;
	case ftspsErrorAlreadyInitialized: text = "API is already initialized."; break;
	case ftspsErrorTrialExpired: text = "Trial period is expired. Program is disabled now."; break;
	case ftspsErrorLicenseQuotaExceeded: text = "Current license key allows to add specified number of virtual ports only."; break;
	case ftspsErrorPortLimitExceeded: text = "Program has detected excess of allowed number of licenses in the network."; break;
	case ftspsErrorNoMoreItems: text = "There is no object (possible reason: index is too high)."; break;
	case ftspsErrorPortAlreadyExists: text = "This port (or ports pair) already exists."; break;
	case ftspsErrorNoSuchPort: text = "There is no such port (or ports pair)."; break;
	case ftspsErrorIncompatibleApiVersion: text = "Api version incompatible with service."; break;
	default: last_error = ftspsErrorInvalidParameter; return 0;
	}
	if (!ErrorMessage || MessageLength == 0) { last_error = ftspsErrorInvalidParameter; return 0; }
	int written = snprintf(ErrorMessage, MessageLength, "%s", text);
	last_error = ftspsErrorOk;
	return (unsigned)written < MessageLength ? (unsigned)written : MessageLength - 1;
}

/* ---------------------------------------------------------------- program and licence */

EXPORT BOOL FtSpsGetInfo(FTSPSInfo *lpInfo)
{
	if (!lpInfo) { last_error = ftspsErrorInvalidParameter; return FALSE; }
	memset(lpInfo, 0, sizeof *lpInfo);
	lpInfo->Version.lServiceVersion = lpInfo->Version.lBusVersion = API_VERSION;
	lpInfo->Version.lFuncVersion = lpInfo->Version.lAppVersion = API_VERSION;
	strcpy(lpInfo->Version.cAppVersion, API_VERSION_TEXT);
	lpInfo->LicenseType = ftspsLicenseDemo;
	last_error = ftspsErrorOk;
	return TRUE;
}

static BOOL get_api_version(FTSPSApiVersion *ver)
{
	if (!ver) { last_error = ftspsErrorInvalidParameter; return FALSE; }
	memset(ver, 0, sizeof *ver);
	ver->lApiVersion = API_VERSION;
	strcpy(ver->cApiVersion, API_VERSION_TEXT);
	last_error = ftspsErrorOk;
	return TRUE;
}

EXPORT BOOL FtSpsGetApiVersion(FTSPSApiVersion *ver) { return get_api_version(ver); }
EXPORT BOOL FtSpsGetRequiredApiVersion(FTSPSApiVersion *ver) { return get_api_version(ver); }

/* No key is valid for the stand-in. */
EXPORT BOOL FtSpsApplyTextKey(const void *Key, unsigned *KeyStatus)
{
	(void)Key;
	if (KeyStatus) *KeyStatus = ftspsLicenseKeyInvalid;
	last_error = ftspsErrorInvalidParameter;
	return FALSE;
}

EXPORT BOOL FtSpsEnable(BOOL bEnable)
{
	pthread_mutex_lock(&lock);
	enabled = bEnable ? TRUE : FALSE;
	FTSPS_PROGRAMSTATE state = { enabled, FALSE };
	ok();
	raise_event(ftspsEventAppState, &state);
	return TRUE;
}

EXPORT BOOL FtSpsIsEnabled(BOOL *Enabled)
{
	if (!Enabled) { last_error = ftspsErrorInvalidParameter; return FALSE; }
	pthread_mutex_lock(&lock);
	*Enabled = enabled;
	return ok();
}

EXPORT BOOL FtSpsRemoveAll(void)
{
	pthread_mutex_lock(&lock);
	for (unsigned i = 0; i < nsplits; i++) free_split(&splits[i]);
	for (unsigned i = 0; i < njoins; i++) free_join(&joins[i]);
	for (unsigned i = 0; i < nshares; i++) free_shared(&shares[i]);
	nsplits = njoins = nshares = 0;
	return ok();
}

/* ---------------------------------------------------------------- physical ports */

EXPORT BOOL FtSpsEnumPhysical(unsigned *lpunPortsCount)
{
	pthread_mutex_lock(&lock);
	*lpunPortsCount = read_physical(&physical_snap);
	return ok();
}

static BOOL get_from_snapshot(const Snapshot *s, unsigned unIndex, unsigned *lpunPortNo)
{
	if (unIndex >= s->count) return fail(ftspsErrorNoMoreItems);
	*lpunPortNo = s->no[unIndex];
	return ok();
}

EXPORT BOOL FtSpsGetPhysical(unsigned unIndex, unsigned *lpunPortNo)
{
	pthread_mutex_lock(&lock);
	return get_from_snapshot(&physical_snap, unIndex, lpunPortNo);
}

/* ---------------------------------------------------------------- split ports */

static BOOL split(const FTSPS_SPLITPHYSICAL *physical, const FTSPS_SPLITVIRTUAL *virtual_port)
{
	unsigned p = physical->unPortNo, v = virtual_port->unPortNo;
	pthread_mutex_lock(&lock);
	if (p == 0 || v == 0) return fail(ftspsErrorInvalidParameter);
	if (find_split_virtual(v, NULL)) return fail(ftspsErrorPortAlreadyExists);
	SplitPhysical *s = find_split(p);
	if (!s) {
		GROW(splits, nsplits);
		s = &splits[nsplits++];
		memset(s, 0, sizeof *s);
		s->cfg = *physical;
	}
	GROW(s->v, s->nv);
	s->v[s->nv].cfg = *virtual_port;
	s->v[s->nv].opened = FALSE;
	s->v[s->nv++].pid = 0;
	ok();
	raise_port_settings(p, v, ftspsPortTypeSplitter);
	return TRUE;
}

EXPORT BOOL FtSpsSplit(unsigned unPhysicalPortNo, unsigned unVirtualPortNo)
{
	/* FTSPSSplitPhysical's and FTSPSSplitVirtual's defaults. */
	FTSPS_SPLITPHYSICAL physical = { 0 };
	physical.unPortNo = unPhysicalPortNo;
	physical.bReadAllWriteEarliest = TRUE;
	physical.unBaudRate = 9600;
	physical.DataBits = 8;
	FTSPS_SPLITVIRTUAL virtual_port = { unVirtualPortNo, TRUE, TRUE };
	return split(&physical, &virtual_port);
}

EXPORT BOOL FtSpsSplitEx(FTSPS_SPLITPHYSICAL *PhysicalPort, FTSPS_SPLITVIRTUAL *VirtualPort)
{
	return split(PhysicalPort, VirtualPort);
}

EXPORT BOOL FtSpsSetSplitPhysical(FTSPS_SPLITPHYSICAL *PortConfig)
{
	unsigned p = PortConfig->unPortNo;
	pthread_mutex_lock(&lock);
	if (p == 0) return fail(ftspsErrorInvalidParameter);
	SplitPhysical *s = find_split(p);
	if (!s) return fail(ftspsErrorNoSuchPort);
	s->cfg = *PortConfig;
	ok();
	raise_port_settings(p, 0, ftspsPortTypeSplitter);
	return TRUE;
}

EXPORT BOOL FtSpsEnumSplitPhysical(unsigned *lpunPortsCount)
{
	pthread_mutex_lock(&lock);
	*lpunPortsCount = take_snapshot(&split_snap, splits, nsplits, sizeof *splits);
	return ok();
}

EXPORT BOOL FtSpsGetSplitPhysical(unsigned unIndex, unsigned *lpunPortNo)
{
	pthread_mutex_lock(&lock);
	return get_from_snapshot(&split_snap, unIndex, lpunPortNo);
}

EXPORT BOOL FtSpsGetSplitPhysicalInfo(unsigned unPhysicalPortNo, FTSPS_SPLITPHYSICALINFO *lpPortInfo)
{
	pthread_mutex_lock(&lock);
	if (unPhysicalPortNo == 0) return fail(ftspsErrorInvalidParameter);
	SplitPhysical *s = find_split(unPhysicalPortNo);
	if (!s) return fail(ftspsErrorNoSuchPort);
	lpPortInfo->bExists = physical_exists(unPhysicalPortNo);
	lpPortInfo->bOpened = FALSE;
	for (unsigned i = 0; i < s->nv; i++) if (s->v[i].opened) lpPortInfo->bOpened = TRUE;
	lpPortInfo->PortConfig = s->cfg;
	return ok();
}

EXPORT BOOL FtSpsEnumSplitVirtual(unsigned PhysicalPortNo, unsigned *lpunVirtualPortsCount)
{
	pthread_mutex_lock(&lock);
	if (PhysicalPortNo == 0) return fail(ftspsErrorInvalidParameter);
	SplitPhysical *s = find_split(PhysicalPortNo);
	if (!s) return fail(ftspsErrorNoSuchPort);
	*lpunVirtualPortsCount = take_snapshot(&s->snap, s->v, s->nv, sizeof *s->v);
	return ok();
}

EXPORT BOOL FtSpsGetSplitVirtual(unsigned unPhysicalPortNo, unsigned unIndex, unsigned *lpunVirtualPortNo)
{
	pthread_mutex_lock(&lock);
	if (unPhysicalPortNo == 0) return fail(ftspsErrorInvalidParameter);
	SplitPhysical *s = find_split(unPhysicalPortNo);
	if (!s) return fail(ftspsErrorNoSuchPort);
	return get_from_snapshot(&s->snap, unIndex, lpunVirtualPortNo);
}

EXPORT BOOL FtSpsGetSplitVirtualInfo(unsigned unVirtualPortNo, FTSPS_SPLITVIRTUALINFO *lpPortInfo)
{
	SplitPhysical *s;
	pthread_mutex_lock(&lock);
	if (unVirtualPortNo == 0) return fail(ftspsErrorInvalidParameter);
	SplitVirtual *v = find_split_virtual(unVirtualPortNo, &s);
	if (!v) return fail(ftspsErrorNoSuchPort);
	lpPortInfo->PortConfig = v->cfg;
	lpPortInfo->bEnabled = enabled;
	lpPortInfo->bRead = v->cfg.bRead;
	lpPortInfo->bWrite = v->cfg.bWrite;
	lpPortInfo->bSignal = s->cfg.unPrioritySignalPort == unVirtualPortNo;
	lpPortInfo->bOpened = v->opened;
	lpPortInfo->ulPid = v->pid;
	lpPortInfo->bOverlapped = FALSE;
	return ok();
}

EXPORT BOOL FtSpsRemoveSplitVirtual(unsigned unPortNo)
{
	SplitPhysical *s;
	pthread_mutex_lock(&lock);
	if (unPortNo == 0) return fail(ftspsErrorInvalidParameter);
	SplitVirtual *v = find_split_virtual(unPortNo, &s);
	if (!v) return fail(ftspsErrorNoSuchPort);
	REMOVE_AT(s->v, s->nv, v - s->v);
	return ok();
}

EXPORT BOOL FtSpsRemoveSplitPhysical(unsigned unPortNo)
{
	pthread_mutex_lock(&lock);
	if (unPortNo == 0) return fail(ftspsErrorInvalidParameter);
	SplitPhysical *s = find_split(unPortNo);
	if (!s) return fail(ftspsErrorNoSuchPort);
	free_split(s);
	REMOVE_AT(splits, nsplits, s - splits);
	return ok();
}

/* ---------------------------------------------------------------- joined ports */

static BOOL join(const FTSPS_JOINEDVIRTUAL *virtual_port, const FTSPS_JOINEDPHYSICAL *physical)
{
	unsigned v = virtual_port->unPortNo, p = physical->unPortNo;
	pthread_mutex_lock(&lock);
	if (p == 0 || v == 0) return fail(ftspsErrorInvalidParameter);
	if (find_joined_physical(p, NULL)) return fail(ftspsErrorPortAlreadyExists);
	JoinedVirtual *j = find_join(v);
	if (!j) {
		GROW(joins, njoins);
		j = &joins[njoins++];
		memset(j, 0, sizeof *j);
		j->cfg = *virtual_port;
	}
	GROW(j->p, j->np);
	j->p[j->np++] = *physical;
	ok();
	raise_port_settings(p, v, ftspsPortTypeJoined);
	return TRUE;
}

EXPORT BOOL FtSpsJoin(unsigned unVirtualPortNo, unsigned unPhysicalPortNo)
{
	/* FTSPSJoinedVirtual's and FTSPSJoinedPhysical's defaults. */
	FTSPS_JOINEDVIRTUAL virtual_port = { unVirtualPortNo, 0 };
	FTSPS_JOINEDPHYSICAL physical = { unPhysicalPortNo, TRUE, TRUE };
	return join(&virtual_port, &physical);
}

EXPORT BOOL FtSpsJoinEx(FTSPS_JOINEDVIRTUAL *VirtualPort, FTSPS_JOINEDPHYSICAL *PhysicalPort)
{
	return join(VirtualPort, PhysicalPort);
}

EXPORT BOOL FtSpsSetJoinedVirtual(FTSPS_JOINEDVIRTUAL *PortConfig)
{
	unsigned v = PortConfig->unPortNo;
	pthread_mutex_lock(&lock);
	if (v == 0) return fail(ftspsErrorInvalidParameter);
	JoinedVirtual *j = find_join(v);
	if (!j) return fail(ftspsErrorNoSuchPort);
	j->cfg.unSignalPort = PortConfig->unSignalPort;
	ok();
	raise_port_settings(PortConfig->unSignalPort, v, ftspsPortTypeJoined);
	return TRUE;
}

EXPORT BOOL FtSpsEnumJoinedVirtual(unsigned *lpunPortsCount)
{
	pthread_mutex_lock(&lock);
	*lpunPortsCount = take_snapshot(&joined_snap, joins, njoins, sizeof *joins);
	return ok();
}

EXPORT BOOL FtSpsGetJoinedVirtual(unsigned unIndex, unsigned *lpunPortNo)
{
	pthread_mutex_lock(&lock);
	return get_from_snapshot(&joined_snap, unIndex, lpunPortNo);
}

EXPORT BOOL FtSpsGetJoinedVirtualInfo(unsigned unVirtualPortNo, FTSPS_JOINEDVIRTUALINFO *lpPortInfo)
{
	pthread_mutex_lock(&lock);
	if (unVirtualPortNo == 0) return fail(ftspsErrorInvalidParameter);
	JoinedVirtual *j = find_join(unVirtualPortNo);
	if (!j) return fail(ftspsErrorNoSuchPort);
	lpPortInfo->PortConfig = j->cfg;
	lpPortInfo->bEnabled = enabled;
	lpPortInfo->bOpened = j->opened;
	lpPortInfo->ulPid = j->pid;
	lpPortInfo->bOverlapped = FALSE;
	return ok();
}

EXPORT BOOL FtSpsEnumJoinedPhysical(unsigned unVirtualPortNo, unsigned *lpunPhysicalPortsCount)
{
	pthread_mutex_lock(&lock);
	if (unVirtualPortNo == 0) return fail(ftspsErrorInvalidParameter);
	JoinedVirtual *j = find_join(unVirtualPortNo);
	if (!j) return fail(ftspsErrorNoSuchPort);
	*lpunPhysicalPortsCount = take_snapshot(&j->snap, j->p, j->np, sizeof *j->p);
	return ok();
}

EXPORT BOOL FtSpsGetJoinedPhysical(unsigned unVirtualPortNo, unsigned unIndex, unsigned *lpunPhysicalPortNo)
{
	pthread_mutex_lock(&lock);
	if (unVirtualPortNo == 0) return fail(ftspsErrorInvalidParameter);
	JoinedVirtual *j = find_join(unVirtualPortNo);
	if (!j) return fail(ftspsErrorNoSuchPort);
	return get_from_snapshot(&j->snap, unIndex, lpunPhysicalPortNo);
}

EXPORT BOOL FtSpsGetJoinedPhysicalInfo(unsigned unPhysicalPortNo, FTSPS_JOINEDPHYSICALINFO *lpPortInfo)
{
	JoinedVirtual *j;
	pthread_mutex_lock(&lock);
	if (unPhysicalPortNo == 0) return fail(ftspsErrorInvalidParameter);
	FTSPS_JOINEDPHYSICAL *p = find_joined_physical(unPhysicalPortNo, &j);
	if (!p) return fail(ftspsErrorNoSuchPort);
	lpPortInfo->PortConfig = *p;
	lpPortInfo->bExists = physical_exists(unPhysicalPortNo);
	lpPortInfo->bRead = p->bRead;
	lpPortInfo->bWrite = p->bWrite;
	lpPortInfo->bSignal = j->cfg.unSignalPort == unPhysicalPortNo;
	lpPortInfo->bOpened = j->opened;
	return ok();
}

EXPORT BOOL FtSpsRemoveJoinedVirtual(unsigned unPortNo)
{
	pthread_mutex_lock(&lock);
	if (unPortNo == 0) return fail(ftspsErrorInvalidParameter);
	JoinedVirtual *j = find_join(unPortNo);
	if (!j) return fail(ftspsErrorNoSuchPort);
	free_join(j);
	REMOVE_AT(joins, njoins, j - joins);
	return ok();
}

EXPORT BOOL FtSpsRemoveJoinedPhysical(unsigned unPortNo)
{
	JoinedVirtual *j;
	pthread_mutex_lock(&lock);
	if (unPortNo == 0) return fail(ftspsErrorInvalidParameter);
	FTSPS_JOINEDPHYSICAL *p = find_joined_physical(unPortNo, &j);
	if (!p) return fail(ftspsErrorNoSuchPort);
	REMOVE_AT(j->p, j->np, p - j->p);
	return ok();
}

/* ---------------------------------------------------------------- shared ports */

EXPORT BOOL FtSpsShareEx(FTSPS_SHARED *Port)
{
	unsigned p = Port->unPortNo;
	pthread_mutex_lock(&lock);
	if (p == 0) return fail(ftspsErrorInvalidParameter);
	if (find_shared(p)) return fail(ftspsErrorPortAlreadyExists);
	GROW(shares, nshares);
	memset(&shares[nshares], 0, sizeof *shares);
	shares[nshares++].cfg = *Port;
	ok();
	raise_port_settings(p, 0, ftspsPortTypeShared);
	return TRUE;
}

EXPORT BOOL FtSpsShare(unsigned unPortNo)
{
	/* FTSPSShared's defaults. */
	FTSPS_SHARED port = { 0 };
	port.unPortNo = unPortNo;
	port.unBaudRate = 9600;
	port.DataBits = 8;
	return FtSpsShareEx(&port);
}

EXPORT BOOL FtSpsEnumShared(unsigned *lpunPortsCount)
{
	pthread_mutex_lock(&lock);
	*lpunPortsCount = take_snapshot(&shared_snap, shares, nshares, sizeof *shares);
	return ok();
}

EXPORT BOOL FtSpsGetShared(unsigned unIndex, unsigned *lpunPortNo)
{
	pthread_mutex_lock(&lock);
	return get_from_snapshot(&shared_snap, unIndex, lpunPortNo);
}

EXPORT BOOL FtSpsGetSharedInfo(unsigned unPortNo, FTSPS_SHAREDINFO *lpPortInfo)
{
	pthread_mutex_lock(&lock);
	if (unPortNo == 0) return fail(ftspsErrorInvalidParameter);
	Shared *s = find_shared(unPortNo);
	if (!s) return fail(ftspsErrorNoSuchPort);
	lpPortInfo->bExists = physical_exists(unPortNo);
	lpPortInfo->bOpened = s->napps > 0;
	lpPortInfo->bEnabled = enabled;
	lpPortInfo->PortConfig = s->cfg;
	return ok();
}

EXPORT BOOL FtSpsEnumSharedApp(unsigned unPhysicalPortNo, unsigned *lpunAppCount)
{
	pthread_mutex_lock(&lock);
	if (unPhysicalPortNo == 0) return fail(ftspsErrorInvalidParameter);
	Shared *s = find_shared(unPhysicalPortNo);
	if (!s) return fail(ftspsErrorNoSuchPort);
	free(s->snap);
	s->snap = malloc((s->napps + 1) * sizeof *s->snap);
	memcpy(s->snap, s->apps, s->napps * sizeof *s->snap);
	*lpunAppCount = s->nsnap = s->napps;
	return ok();
}

EXPORT BOOL FtSpsGetSharedApp(unsigned unPhysicalPortNo, unsigned unIndex, FTSPS_SHAREDAPP *lpSharedApp)
{
	pthread_mutex_lock(&lock);
	if (unPhysicalPortNo == 0) return fail(ftspsErrorInvalidParameter);
	Shared *s = find_shared(unPhysicalPortNo);
	if (!s) return fail(ftspsErrorNoSuchPort);
	if (unIndex >= s->nsnap) return fail(ftspsErrorNoMoreItems);
	memset(lpSharedApp, 0, sizeof *lpSharedApp);
	/* The process that opened the port first drives its outgoing signals. */
	lpSharedApp->bSignal = unIndex == 0;
	lpSharedApp->unPid = s->snap[unIndex].pid;
	memcpy(lpSharedApp->cAppPath, s->snap[unIndex].path, sizeof lpSharedApp->cAppPath);
	return ok();
}

EXPORT BOOL FtSpsRemoveShared(unsigned PortNo)
{
	pthread_mutex_lock(&lock);
	if (PortNo == 0) return fail(ftspsErrorInvalidParameter);
	Shared *s = find_shared(PortNo);
	if (!s) return fail(ftspsErrorNoSuchPort);
	free_shared(s);
	REMOVE_AT(shares, nshares, s - shares);
	return ok();
}

/* ---------------------------------------------------------------- for tests: another program opens a port */

EXPORT BOOL FtSpsStubOpen(unsigned PortNo, unsigned Pid, const char *AppPath)
{
	pthread_mutex_lock(&lock);
	if (PortNo == 0) return fail(ftspsErrorInvalidParameter);
	SplitVirtual *v = find_split_virtual(PortNo, NULL);
	JoinedVirtual *j = find_join(PortNo);
	Shared *s = find_shared(PortNo);
	if (v) { v->opened = TRUE; v->pid = Pid; }
	else if (j) { j->opened = TRUE; j->pid = Pid; }
	else if (s) {
		GROW(s->apps, s->napps);
		s->apps[s->napps].pid = Pid;
		snprintf(s->apps[s->napps++].path, sizeof s->apps->path, "%s", AppPath ? AppPath : "");
	}
	else return fail(ftspsErrorNoSuchPort);
	ok();
	raise_event(ftspsEventPortState, NULL);
	return TRUE;
}

EXPORT BOOL FtSpsStubClose(unsigned PortNo, unsigned Pid)
{
	pthread_mutex_lock(&lock);
	if (PortNo == 0) return fail(ftspsErrorInvalidParameter);
	SplitVirtual *v = find_split_virtual(PortNo, NULL);
	JoinedVirtual *j = find_join(PortNo);
	Shared *s = find_shared(PortNo);
	if (v && v->opened && v->pid == Pid) { v->opened = FALSE; v->pid = 0; }
	else if (j && j->opened && j->pid == Pid) { j->opened = FALSE; j->pid = 0; }
	else if (s) {
		unsigned i = 0;
		while (i < s->napps && s->apps[i].pid != Pid) i++;
		if (i == s->napps) return fail(ftspsErrorNoSuchPort);
		REMOVE_AT(s->apps, s->napps, i);
	}
	else return fail(ftspsErrorNoSuchPort);
	ok();
	raise_event(ftspsEventPortState, NULL);
	return TRUE;
}
