/*
 * Stand-in for the Windows DLLs that the programs call through P/Invoke (user32, iphlpapi,
 * Blocking_x64, SetupTools_x64). Mono maps each DLL name onto this library through the
 * <dllmap> entries in the calling assembly's .config file. Only the functions that the jobs
 * call are exported; each does the plainest real thing on a machine where no such device,
 * driver or Windows shell is present.
 */
#include <ctype.h>
#include <stdint.h>
#include <stdlib.h>
#include <string.h>

#define ERROR_SUCCESS 0
#define ERROR_INVALID_HANDLE 6
#define ERROR_INVALID_PARAMETER 87
#define ERROR_NOT_FOUND 1168

/* ---- Blocking_x64.dll: device and shell locks of the classroom lock mode ---- */

/* A class GUID as Windows writes it: {xxxxxxxx-xxxx-xxxx-xxxx-xxxxxxxxxxxx}, braces optional. */
static int is_class_guid(const char *s)
{
    const char *shape = "xxxxxxxx-xxxx-xxxx-xxxx-xxxxxxxxxxxx";
    size_t n;
    if (s == NULL)
        return 0;
    n = strlen(s);
    if (n == 38 && s[0] == '{' && s[37] == '}') {
        s++;
        n -= 2;
    }
    if (n != 36)
        return 0;
    for (size_t i = 0; i < 36; i++) {
        if (shape[i] == '-' ? s[i] != '-' : !isxdigit((unsigned char)s[i]))
            return 0;
    }
    return 1;
}

/* No device of any class is attached here, so there is never a device to switch. */
static int switch_driver(const char *categoryGuid, const char *driverPath)
{
    (void)driverPath;
    if (!is_class_guid(categoryGuid))
        return ERROR_INVALID_PARAMETER;
    return ERROR_NOT_FOUND;
}

int EnableDriver(const char *categoryGuid, const char *driverPath)
{
    return switch_driver(categoryGuid, driverPath);
}

int DisableDriver(const char *categoryGuid, const char *driverPath)
{
    return switch_driver(categoryGuid, driverPath);
}

/* There is no touch screen and no Start screen to hook or block. */
int HookTouchEvents(void) { return 0; }
int StartMetroMenuBlocker(void) { return 0; }
int IsMetroVisible(void) { return 0; }
int GotoDesktop(void) { return 0; }

/* ---- user32.dll ---- */

/* No process here is a store (immersive) app. */
int IsImmersiveProcess(void *process) { (void)process; return 0; }

/* ---- SetupTools_x64.dll: headset driver set-up ---- */

/* No device with the hardware id is attached, so there is nothing to update. */
uint32_t UpdatePlayDevice(const char *fullInfPath, const char *hardwareId)
{
    (void)fullInfPath;
    (void)hardwareId;
    return ERROR_NOT_FOUND;
}

/* ---- iphlpapi.dll: the packet filtering API ---- */

/* Interfaces are kept in a table; a handle is the interface's index + 1. */
#define MAX_INTERFACES 64
#define MAX_FILTERS 16
static struct filter_interface {
    int used;
    int bound;
    uint32_t address;
    int filters[MAX_FILTERS];
    int filter_count;
} interfaces[MAX_INTERFACES];

static struct filter_interface *find_interface(uintptr_t handle)
{
    if (handle == 0 || handle > MAX_INTERFACES || !interfaces[handle - 1].used)
        return NULL;
    return &interfaces[handle - 1];
}

uint32_t PfCreateInterface(uint32_t dwName, int inAction, int outAction, int bUseLog,
                           int bMustBeUnique, void **ppInterface)
{
    (void)dwName; (void)inAction; (void)outAction; (void)bUseLog; (void)bMustBeUnique;
    for (uintptr_t i = 0; i < MAX_INTERFACES; i++) {
        if (!interfaces[i].used) {
            memset(&interfaces[i], 0, sizeof interfaces[i]);
            interfaces[i].used = 1;
            *ppInterface = (void *)(i + 1);
            return ERROR_SUCCESS;
        }
    }
    return ERROR_NOT_FOUND;
}

uint32_t PfBindInterfaceToIPAddress(void *pInterface, int addressType, const uint8_t *ipAddress)
{
    struct filter_interface *fi = find_interface((uintptr_t)pInterface);
    if (fi == NULL)
        return ERROR_INVALID_HANDLE;
    if (addressType != 0 || ipAddress == NULL)   /* PF_IPV4 only */
        return ERROR_INVALID_PARAMETER;
    memcpy(&fi->address, ipAddress, 4);
    fi->bound = 1;
    return ERROR_SUCCESS;
}

uint32_t PfAddGlobalFilterToInterface(uint32_t pInterface, int gfFilter)
{
    struct filter_interface *fi = find_interface(pInterface);
    if (fi == NULL)
        return ERROR_INVALID_HANDLE;
    if (gfFilter != 2 && gfFilter != 8 && gfFilter != 9)   /* GF_FRAGMENTS, GF_STRONGHOST, GF_FRAGCACHE */
        return ERROR_INVALID_PARAMETER;
    if (fi->filter_count == MAX_FILTERS)
        return ERROR_NOT_FOUND;
    fi->filters[fi->filter_count++] = gfFilter;
    return ERROR_SUCCESS;
}

uint32_t PfRemoveGlobalFilterFromInterface(uint32_t pInterface, int gfFilter)
{
    struct filter_interface *fi = find_interface(pInterface);
    if (fi == NULL)
        return ERROR_INVALID_HANDLE;
    for (int i = 0; i < fi->filter_count; i++) {
        if (fi->filters[i] == gfFilter) {
            fi->filters[i] = fi->filters[--fi->filter_count];
            return ERROR_SUCCESS;
        }
    }
    return ERROR_NOT_FOUND;
}

uint32_t PfUnBindInterface(uint32_t pInterface)
{
    struct filter_interface *fi = find_interface(pInterface);
    if (fi == NULL)
        return ERROR_INVALID_HANDLE;
    fi->bound = 0;
    return ERROR_SUCCESS;
}

uint32_t PfDeleteInterface(uint32_t pInterface)
{
    struct filter_interface *fi = find_interface(pInterface);
    if (fi == NULL)
        return ERROR_INVALID_HANDLE;
    fi->used = 0;
    return ERROR_SUCCESS;
}
