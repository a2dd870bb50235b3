/*
 * Pins down how Battery turns raw SYSTEM_POWER_STATUS_EX2 fields into display text (flag and code
 * tables, unknown markers and unit conversions), each test starting from an all-default struct.
 */
using Xunit;

namespace PowerGuard.Tests
{
    public class BatteryTests
    {
        private static SYSTEM_POWER_STATUS_EX2 Status()
        {
            return new SYSTEM_POWER_STATUS_EX2();
        }

        [Fact]
        public void FlagsAreMatchedWholeAndBothBatteriesShareThem()
        {
            SYSTEM_POWER_STATUS_EX2 status = Status();
            status.BatteryFlag = 0x08;
            status.BackupBatteryFlag = 0x80;
            Assert.Equal("Charging", Battery.BatteryFlagToString(status));
            Assert.Equal("No Battery", Battery.BackupBatteryFlagToString(status));

            // 0x09 is Charging (0x08) combined with High (0x01), yet it is not decoded bit by bit:
            // any value missing from the table gives the error text, while the backup flag's 0xFF,
            // read through the same table, is Unknown.
            status.BatteryFlag = 0x09;
            status.BackupBatteryFlag = 0xFF;
            Assert.Equal("ERROR determining battery flag", Battery.BatteryFlagToString(status));
            Assert.Equal("Unknown", Battery.BackupBatteryFlagToString(status));
        }

        [Fact]
        public void UnknownMarkersAreShownAsUnknownAndOtherValuesAsTheyAre()
        {
            SYSTEM_POWER_STATUS_EX2 status = Status();
            // 0xFF percent and -1 lifetime are the unknown markers; 0 and 3600 are printed
            // unchanged, so 0 is never taken as unknown.
            status.BatteryLifePercent = 0xFF;
            status.BackupBatteryLifePercent = 0;
            status.BatteryLifeTime = -1;
            status.BatteryFullLifeTime = 0;
            status.BackupBatteryLifeTime = 3600;
            Assert.Equal("Unknown", Battery.BatteryLifePercentToString(status));
            Assert.Equal("0", Battery.BackupBatteryLifePercentToString(status));
            Assert.Equal("Unknown", Battery.BatteryLifeTimeToString(status));
            Assert.Equal("0", Battery.BatteryFullLifeTimeToString(status));
            Assert.Equal("3600", Battery.BackupBatteryLifeTimeToString(status));
        }

        [Fact]
        public void UnlistedCodesGiveTheErrorText()
        {
            SYSTEM_POWER_STATUS_EX2 status = Status();
            status.ACLineStatus = 0x02;
            status.BatteryChemistry = 0x05;
            Assert.Equal("Backup Power", Battery.ACLineStatusToString(status));
            Assert.Equal("Lithium Polymer", Battery.BatteryChemistryToString(status));

            status.ACLineStatus = 0x03;
            status.BatteryChemistry = 0x07;
            Assert.Equal("ERROR determining AC Line status", Battery.ACLineStatusToString(status));
            Assert.Equal("ERROR determining battery chemistry", Battery.BatteryChemistryToString(status));
        }

        [Fact]
        public void IntervalIsShownInMinutesAndSecondsAndTemperatureInDegrees()
        {
            SYSTEM_POWER_STATUS_EX2 status = Status();
            // 95500 is read as milliseconds: 95 whole seconds, with the half second dropped, shows
            // as 1 m:35s; temperature -45 is in tenths of a degree, giving -4.5.
            status.BatteryAverageInterval = 95500;
            status.BatteryTemperature = -45;
            Assert.Equal("1 m:35s", Battery.BatteryAverageIntervalToString(status));
            Assert.Equal("-4.5", Battery.BatteryTemperatureToString(status));
        }
    }
}
