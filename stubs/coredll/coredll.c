/*
 * Stand-in for the Windows CE system library coredll and the device's battery: only
 * GetSystemPowerStatusEx2, which reads its values from the text file named by the
 * environment variable POWER_STATUS_FILE (one Field=value a line, with the field names of
 * SYSTEM_POWER_STATUS_EX2; fields not named are 0). The file is read anew at each call.
 */
#include <stddef.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>

typedef struct
{
    unsigned char ACLineStatus;
    unsigned char BatteryFlag;
    unsigned char BatteryLifePercent;
    unsigned char Reserved1;
    int BatteryLifeTime;
    int BatteryFullLifeTime;
    unsigned char Reserved2;
    unsigned char BackupBatteryFlag;
    unsigned char BackupBatteryLifePercent;
    unsigned char Reserved3;
    int BackupBatteryLifeTime;
    int BackupBatteryFullLifeTime;
    int BatteryVoltage;
    int BatteryCurrent;
    int BatteryAverageCurrent;
    int BatteryAverageInterval;
    int BatterymAHourConsumed;
    int BatteryTemperature;
    int BackupBatteryVoltage;
    unsigned char BatteryChemistry;
} SYSTEM_POWER_STATUS_EX2;

#define FIELD(name) { #name, offsetof(SYSTEM_POWER_STATUS_EX2, name), sizeof(((SYSTEM_POWER_STATUS_EX2 *)0)->name) }

static const struct
{
    const char *name;
    size_t offset;
    size_t size;
} fields[] =
{
    FIELD(ACLineStatus), FIELD(BatteryFlag), FIELD(BatteryLifePercent), FIELD(Reserved1),
    FIELD(BatteryLifeTime), FIELD(BatteryFullLifeTime), FIELD(Reserved2),
    FIELD(BackupBatteryFlag), FIELD(BackupBatteryLifePercent), FIELD(Reserved3),
    FIELD(BackupBatteryLifeTime), FIELD(BackupBatteryFullLifeTime), FIELD(BatteryVoltage),
    FIELD(BatteryCurrent), FIELD(BatteryAverageCurrent), FIELD(BatteryAverageInterval),
    FIELD(BatterymAHourConsumed), FIELD(BatteryTemperature), FIELD(BackupBatteryVoltage),
    FIELD(BatteryChemistry)
};

static void SetField(SYSTEM_POWER_STATUS_EX2 *status, const char *name, long value)
{
    size_t i;

    for (i = 0; i < sizeof(fields) / sizeof(fields[0]); i++)
    {
        if (strcmp(fields[i].name, name) == 0)
        {
            char *field = (char *)status + fields[i].offset;
            if (fields[i].size == 1)
            {
                *(unsigned char *)field = (unsigned char)value;
            }
            else
            {
                *(int *)field = (int)value;
            }
        }
    }
}

unsigned int GetSystemPowerStatusEx2(SYSTEM_POWER_STATUS_EX2 *status, unsigned int len, int update)
{
    SYSTEM_POWER_STATUS_EX2 reading;
    const char *path = getenv("POWER_STATUS_FILE");
    char line[256];
    FILE *file;

    (void)update;
    if (path == NULL || (file = fopen(path, "r")) == NULL)
    {
        return 0;
    }

    memset(&reading, 0, sizeof(reading));
    while (fgets(line, sizeof(line), file) != NULL)
    {
        char *value = strchr(line, '=');
        char *name;
        if (value != NULL)
        {
            *value++ = '\0';
            name = strtok(line, " \t");
            if (name != NULL)
            {
                SetField(&reading, name, strtol(value, NULL, 0));
            }
        }
    }
    fclose(file);

    if (len > sizeof(reading))
    {
        len = sizeof(reading);
    }
    memcpy(status, &reading, len);
    return len;
}
