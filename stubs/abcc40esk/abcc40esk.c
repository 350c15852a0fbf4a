/*
 * Stand-in for the fieldbus module's native driver "abcc40esk" (no real module or driver here).
 * It exports the functions that Dalvevio.Anybus.CompactCom imports and keeps the state of one
 * simulated module: presence, reset line, driver, Anybus state, addresses and the ADI table.
 * The STUB_ functions at the end let tests act as the network side and control the module.
 * Enum values match Dalvevio.Anybus/AnybusTypes.cs. Built by Dalvevio.Anybus.csproj.
 */
#include <stdint.h>
#include <string.h>

enum { NW_INITIALIZING = 1 };
enum { COM_NOT_READY = 0, COM_READY = 1 };
enum { EC_NO_ERROR = 0, EC_MODULE_NOT_DETECTED = 1 };
enum { ANB_SETUP = 0, ANB_NW_INIT = 1, ANB_WAIT_PROCESS = 2, ANB_IDLE = 3, ANB_PROCESS_ACTIVE = 4, ANB_EXCEPTION = 7 };

typedef struct { uint16_t iInstance; const char *pacName; uint8_t bDataType, bNumOfElements, bDesc, dataTypeStructure; } ADI_Entry;
typedef struct { uint16_t iInstance; int eDir; uint8_t bNumElem, bElemStartIndex; } AD_DefaultMapType;
typedef struct { uint32_t lIpAddr; } ETN_IpConfigType;

#define MAX_ADI 64
typedef struct { uint16_t instance; char name[32]; uint8_t dataType; uint32_t value; } Adi;

static volatile int present = 1, resetHeld = 1, started = 0, netActive = 1, starts = 0;
static volatile uint8_t anbState = ANB_SETUP, exceptionCode = 0, nodeAddress = 0;
static uint16_t networkType = 3;
static uint32_t serialNumber = 0x1000001u;
static uint8_t ipAddr[4], pendingIp[4];
static int ipPending = 0;
static Adi adis[MAX_ADI];
static int adiCount = 0;

static int communicating(void) { return present && started && !resetHeld; }

static Adi *find(int instance)
{
    for (int i = 0; i < adiCount; i++)
        if (adis[i].instance == instance) return &adis[i];
    return 0;
}

void HWSetup_PI(void) { resetHeld = 1; }
void ABCC_SYS_HWReset(void) { resetHeld = 1; anbState = ANB_SETUP; exceptionCode = 0; }
void ABCC_SYS_HWReleaseReset(void) { resetHeld = 0; }
void ABCC_ShutdownDriver(void) { started = 0; }
int ABCC_SYS_ModuleDetect(void) { return present; }

/* Copies the table: the caller's entries and names are only valid during the call. */
void APPL_Create_ADIs(ADI_Entry *psAdiEntry, uint16_t iNumAdi, AD_DefaultMapType *psDefaultMap)
{
    (void)psDefaultMap;
    adiCount = 0;
    for (int i = 0; i < iNumAdi && i < MAX_ADI; i++, adiCount++) {
        adis[i].instance = psAdiEntry[i].iInstance;
        strncpy(adis[i].name, psAdiEntry[i].pacName ? psAdiEntry[i].pacName : "", sizeof adis[i].name - 1);
        adis[i].name[sizeof adis[i].name - 1] = 0;
        adis[i].dataType = psAdiEntry[i].bDataType;
        adis[i].value = 0;
    }
}

void APPL_SetAddress(uint8_t bSwitchValue) { nodeAddress = bSwitchValue; }

/* A default IP address takes effect at the next driver start. */
void APPL_SetDefaultIPAddress(const uint8_t *NewAddress) { memcpy(pendingIp, NewAddress, 4); ipPending = 1; }

int ABCC_StartDriver(uint32_t lMaxStartupTimeMs)
{
    (void)lMaxStartupTimeMs;
    if (!present) return EC_MODULE_NOT_DETECTED;
    if (ipPending) { memcpy(ipAddr, pendingIp, 4); ipPending = 0; }
    started = 1;
    starts++;
    anbState = ANB_SETUP;
    exceptionCode = 0;
    return EC_NO_ERROR;
}

int ABCC_isReadyForCommunication(void) { return communicating() ? COM_READY : COM_NOT_READY; }

/* Process data is exchanged straight through the ADI table, so there is nothing to queue. */
void APPL_TriggerWrPdUpdate(void) { }

/* Each driver run moves the Anybus state one step towards PROCESS_ACTIVE, or to IDLE while the
   network is not active. An exception stays until the module is reset. */
void APPL_RunDriver(void)
{
    if (!communicating() || anbState == ANB_EXCEPTION) return;
    if (!netActive) anbState = ANB_IDLE;
    else anbState = anbState < ANB_WAIT_PROCESS ? anbState + 1 : ANB_PROCESS_ACTIVE;
}

void APPL_RestartAbcc(void)
{
    ABCC_ShutdownDriver();
    ABCC_SYS_HWReset();
    if (ABCC_StartDriver(0) == EC_NO_ERROR) ABCC_SYS_HWReleaseReset();
}

uint32_t APPL_Get_ADI_Data_UInt32(int iInstance) { Adi *a = find(iInstance); return a ? a->value : 0; }
uint16_t APPL_Get_ADI_Data_UInt16(int iInstance) { Adi *a = find(iInstance); return a ? (uint16_t)a->value : 0; }
void APPL_Set_ADI_Data_UInt16(int iInstance, int valueToSet) { Adi *a = find(iInstance); if (a) a->value = (uint16_t)valueToSet; }

float APPL_Get_ADI_DataF(int iInstance)
{
    Adi *a = find(iInstance);
    float f = 0;
    if (a) memcpy(&f, &a->value, sizeof f);
    return f;
}

void APPL_Set_ADI_DataF(int iInstance, float valueToSet) { Adi *a = find(iInstance); if (a) memcpy(&a->value, &valueToSet, sizeof valueToSet); }

uint8_t ABCC_AnbState(void) { return anbState; }
uint16_t APPL_Get_AnbStateType(void) { return anbState; }
uint8_t APPL_Get_AnbStateExceptionCode(void) { return exceptionCode; }

/* The module answers these only once it communicates. */
uint32_t ABCC_GetSerialNumber(void) { return communicating() ? serialNumber : 0; }
uint16_t ABCC_GetNetworkType(void) { return communicating() ? networkType : NW_INITIALIZING; }

ETN_IpConfigType APPL_GetIPConfig(void)
{
    ETN_IpConfigType c;
    memcpy(&c.lIpAddr, ipAddr, 4);
    return c;
}

/* Test control: a fresh module (or none) of the given network type and serial number. */
void STUB_Reset(int modulePresent, uint16_t type, uint32_t serial)
{
    present = modulePresent; networkType = type; serialNumber = serial;
    resetHeld = 1; started = 0; netActive = 1; starts = 0;
    anbState = ANB_SETUP; exceptionCode = 0; nodeAddress = 0;
    memset(ipAddr, 0, 4); ipPending = 0; adiCount = 0;
}

/* Test control: the module raises an exception with the given code. */
void STUB_RaiseException(uint8_t code) { if (communicating()) { anbState = ANB_EXCEPTION; exceptionCode = code; } }

/* Test control: the network master leaves (0) or enters (1) the process active state. */
void STUB_SetNetworkActive(int active) { netActive = active; }

/* Network side: read or write the raw 32-bit value of an ADI (a float as its bits). */
uint32_t STUB_NetRead(int instance) { Adi *a = find(instance); return a ? a->value : 0; }
void STUB_NetWrite(int instance, uint32_t value) { Adi *a = find(instance); if (a) a->value = value; }

uint8_t STUB_NodeAddress(void) { return nodeAddress; }
int STUB_Starts(void) { return starts; }
int STUB_DriverRunning(void) { return communicating(); }
