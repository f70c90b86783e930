/*
 * Stand-in for BthUtil.dll, the Windows Mobile Bluetooth radio utility library, built for Mono on
 * Linux. BthGetMode / BthSetMode keep the radio mode (btRadioMode: 0 off, 1 connectable,
 * 2 discoverable) for the life of the process. The radio starts on and connectable.
 */
#define ERROR_SUCCESS           0
#define ERROR_INVALID_PARAMETER 87

#define BTH_POWER_OFF    0
#define BTH_DISCOVERABLE 2

static volatile int mode = 1;   /* connectable */

int BthGetMode(int *pdwMode)
{
    if (pdwMode == 0)
        return ERROR_INVALID_PARAMETER;
    *pdwMode = mode;
    return ERROR_SUCCESS;
}

int BthSetMode(int dwMode)
{
    if (dwMode < BTH_POWER_OFF || dwMode > BTH_DISCOVERABLE)
        return ERROR_INVALID_PARAMETER;
    mode = dwMode;
    return ERROR_SUCCESS;
}
