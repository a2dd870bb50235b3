/*
 * Turns the fields of a SYSTEM_POWER_STATUS_EX2 reading into display strings. Each public method
 * reads one field and either passes it to a shared private formatter or formats it directly,
 * scaling where needed. The flag, percentage and lifetime formatters are each shared by the main
 * and backup battery fields. The enums hold the raw codes these formatters compare against. Each
 * formatter checks a sentinel code for Unknown before falling back to the number or to an error
 * text. No state is kept, so the methods can be called in any order.
 */
namespace PowerGuard
{
    /// <summary>
    /// Raw chemistry codes compared by BatteryChemistryToString; 0xFF marks an unknown chemistry.
    /// </summary>
    enum BATTERY_CHEMISTRY
    {
        BATTERY_CHEMISTRY_ALKALINE = 0x01,
        BATTERY_CHEMISTRY_NICD = 0x02,
        BATTERY_CHEMISTRY_NIMH = 0x03,
        BATTERY_CHEMISTRY_LION = 0x04,
        BATTERY_CHEMISTRY_LIPOLY = 0x05,
        BATTERY_CHEMISTRY_ZINCAIR = 0x06,
        BATTERY_CHEMISTRY_UNKNOWN = 0xFF
    }

    /// <summary>
    /// Bit values for the battery flag. BatteryFlagToStringBase compares whole values, so only a
    /// single set bit, 0x80 or 0xFF gets a named result.
    /// </summary>
    enum BATTERY_FLAG
    {
        BATTERY_FLAG_HIGH = 0x01,
        BATTERY_FLAG_LOW = 0x02,
        BATTERY_FLAG_CRITICAL = 0x04,
        BATTERY_FLAG_CHARGING = 0x08,
        BATTERY_FLAG_NO_BATTERY = 0x80,
        BATTERY_FLAG_UNKNOWN = 0xFF
    }
    /// <summary>
    /// Only the sentinel is defined here: 0xFF (255) means the percentage is unknown, and any other
    /// value is printed as a number.
    /// </summary>
    enum BATTERY_PERCENTAGE
    {
        BATTERY_PERCENTAGE_UNKNOWN = 0xFF
    }
    /// <summary>
    /// Lifetime sentinel; -1 marks an unknown remaining or full lifetime.
    /// </summary>
    enum BATTERY_LIFE
    {
        BATTERY_LIFE_UNKNOWN = -1
    }
    enum AC_LINE
    {
        AC_LINE_OFFLINE = 0x00,
        AC_LINE_ONLINE = 0x01,
        AC_LINE_BACKUP_POWER = 0x02,
        AC_LINE_UNKNOWN = 0xFF
    }
    class Battery
    {
        /// <summary>
        /// The switch matches exact values, so a combined flag such as 0x09 (High with Charging)
        /// falls through to the error text instead of naming both states.
        /// </summary>
        private static string BatteryFlagToStringBase(int iFlag)
        {
            switch(iFlag)
            {
                case (int)(BATTERY_FLAG.BATTERY_FLAG_HIGH):
                    return("High");
                case (int)(BATTERY_FLAG.BATTERY_FLAG_LOW):
                    return("Low");
                case (int)(BATTERY_FLAG.BATTERY_FLAG_CRITICAL):
                    return("Critical");
                case (int)(BATTERY_FLAG.BATTERY_FLAG_CHARGING):
                    return("Charging");
                case (int)(BATTERY_FLAG.BATTERY_FLAG_NO_BATTERY):
                    return("No Battery");
                case (int)(BATTERY_FLAG.BATTERY_FLAG_UNKNOWN):
                    return("Unknown");
                default:
                    return("ERROR determining battery flag");
            }
        }
        /// <summary>
        /// A value of 255 becomes Unknown; any other value is printed as it is, so 87 becomes "87"
        /// with no percent sign.
        /// </summary>
        private static string BatteryPercentageToStringBase(int iPercent)
        {
            if(iPercent == (int)(BATTERY_PERCENTAGE.BATTERY_PERCENTAGE_UNKNOWN))
            {
                return("Unknown");
            }
            else
            {
                return(iPercent.ToString());
            }
        }
        /// <summary>
        /// Used for all four lifetime fields. A value of -1 becomes Unknown; any other value,
        /// including 0, is printed unchanged with no unit conversion.
        /// </summary>
        private static string BatteryLifeToStringBase(int iLife)
        {
            if(iLife == (int)(BATTERY_LIFE.BATTERY_LIFE_UNKNOWN))
            {
                return("Unknown");
            }
            else
            {
                return(iLife.ToString());
            }
        }
        /// <summary>
        /// Codes other than 0, 1, 2 and 255 return the error text rather than throwing.
        /// </summary>
        public static string ACLineStatusToString(SYSTEM_POWER_STATUS_EX2 status)
        {
            switch(status.ACLineStatus)
            {
                case (int)AC_LINE.AC_LINE_BACKUP_POWER:
                    return ("Backup Power");
                case (int)AC_LINE.AC_LINE_OFFLINE:
                    return ("Offline");
                case (int)AC_LINE.AC_LINE_ONLINE:
                    return ("Online");
                case (int)AC_LINE.AC_LINE_UNKNOWN:
                    return ("Unknown");
                default:
                    return ("ERROR determining AC Line status");
            }
        }
        public static string BatteryFlagToString(SYSTEM_POWER_STATUS_EX2 status)
        {
            return (BatteryFlagToStringBase(status.BatteryFlag));
        }
        public static string BatteryLifePercentToString (SYSTEM_POWER_STATUS_EX2 status)
        {
            return (BatteryPercentageToStringBase(status.BatteryLifePercent));
        }
        public static string BatteryLifeTimeToString (SYSTEM_POWER_STATUS_EX2 status)
        {
            return (BatteryLifeToStringBase(status.BatteryLifeTime));
        }
        public static string BatteryFullLifeTimeToString (SYSTEM_POWER_STATUS_EX2 status)
        {
            return (BatteryLifeToStringBase(status.BatteryFullLifeTime));
        }
        public static string BackupBatteryFlagToString(SYSTEM_POWER_STATUS_EX2 status)
        {
            return (BatteryFlagToStringBase(status.BackupBatteryFlag));
        }
        public static string BackupBatteryLifePercentToString (SYSTEM_POWER_STATUS_EX2 status)
        {
            return(BatteryPercentageToStringBase(status.BackupBatteryLifePercent));
        }
        public static string BackupBatteryLifeTimeToString (SYSTEM_POWER_STATUS_EX2 status)
        {
            return(BatteryLifeToStringBase(status.BackupBatteryLifeTime));
        }
        public static string BackupBatteryFullLifeTimeToString (SYSTEM_POWER_STATUS_EX2 status)
        {
            return (BatteryLifeToStringBase(status.BackupBatteryFullLifeTime));
        }
        /// <summary>
        /// Voltage, current, average current and consumed charge are printed raw, with no scaling
        /// or unit attached.
        /// </summary>
        public static string BatteryVoltageToString (SYSTEM_POWER_STATUS_EX2 status)
        {
            return (status.BatteryVoltage.ToString());
        }
        public static string BatteryCurrentToString(SYSTEM_POWER_STATUS_EX2 status)
        {
            return (status.BatteryCurrent.ToString());
        }
        public static string BatteryAverageCurrentToString(SYSTEM_POWER_STATUS_EX2 status)
        {
            return (status.BatteryAverageCurrent.ToString());
        }
        /// <summary>
        /// The divisions treat the interval as milliseconds and drop any leftover milliseconds. For
        /// example, 125500 gives 2 whole minutes and 5 seconds, shown as "2 m:5s".
        /// </summary>
        public static string BatteryAverageIntervalToString(SYSTEM_POWER_STATUS_EX2 status)
        {
            int iInterval = status.BatteryAverageInterval;
            int iMinutes = iInterval / 60000;
            int iSeconds = (iInterval % 60000) / 1000;
            return (iMinutes.ToString() + " m:" + iSeconds + "s");
        }
        public static string BatterymAHourConsumedToString(SYSTEM_POWER_STATUS_EX2 status)
        {
            return (status.BatterymAHourConsumed.ToString());
        }
        /// <summary>
        /// The raw reading is scaled by one tenth before printing, so a value of 253 prints as
        /// 25.3.
        /// </summary>
        public static string BatteryTemperatureToString(SYSTEM_POWER_STATUS_EX2 status)
        {
            float fTemperature = status.BatteryTemperature;
            fTemperature *= 0.1f;
            return(fTemperature.ToString());
        }
        public static string BackupBatteryVoltageToString(SYSTEM_POWER_STATUS_EX2 status)
        {
            return(status.BackupBatteryVoltage.ToString());
        }
        /// <summary>
        /// Matches exact codes from BATTERY_CHEMISTRY; any code outside that list returns the error
        /// text.
        /// </summary>
        public static string BatteryChemistryToString(SYSTEM_POWER_STATUS_EX2 status)
        {
            switch(status.BatteryChemistry)
            {
                case (int)BATTERY_CHEMISTRY.BATTERY_CHEMISTRY_ALKALINE:
                    return("Alkaline");
                case (int)BATTERY_CHEMISTRY.BATTERY_CHEMISTRY_LION:
                    return("Li-Ion");
                case (int)BATTERY_CHEMISTRY.BATTERY_CHEMISTRY_NICD:
                    return("NiCd");
                case (int)BATTERY_CHEMISTRY.BATTERY_CHEMISTRY_NIMH:
                    return("NiMH");
                case (int)BATTERY_CHEMISTRY.BATTERY_CHEMISTRY_LIPOLY:
                    return("Lithium Polymer");
                case (int)BATTERY_CHEMISTRY.BATTERY_CHEMISTRY_ZINCAIR:
                    return("ZincAir");
                case (int)BATTERY_CHEMISTRY.BATTERY_CHEMISTRY_UNKNOWN:
                    return("Unknown");
                default:
                    return("ERROR determining battery chemistry");
             }
        }
    }
}
