/*
 * Polls the device power status in an endless loop and hands each complete reading to an
 * IBatteryStatusEv listener. ThreadRun never returns, so it needs a thread of its own.
 * SetUpdateFrequency sets the pause between polls and can be changed while the loop runs; the new
 * value takes effect after the current sleep.
 */
using System;
using System.Runtime.InteropServices;
using System.Threading;

namespace PowerGuard
{
    interface IBatteryStatusEv
    {
        void evUpdateBatteryStatus(SYSTEM_POWER_STATUS_EX2 status);
    }

    class Monitor
    {
        [DllImport("coredll")]
        private static extern UInt32 GetSystemPowerStatusEx2(SYSTEM_POWER_STATUS_EX2 lpSystemPowerStatus, UInt32 dwLen, bool fUpdate);
        
        SYSTEM_POWER_STATUS_EX2 status2;
        private IBatteryStatusEv m_intBatteryStatusEv;
        private UInt32 m_updateSeconds;

        public Monitor(IBatteryStatusEv intfBatteryStatusEv)
        {
            m_intBatteryStatusEv = intfBatteryStatusEv;
        }
        public void ThreadRun()
        {
            bool fUpdate = true;
            UInt32 length;

            status2 = new SYSTEM_POWER_STATUS_EX2();
            while(true)
            {
                length = GetSystemPowerStatusEx2(status2, (UInt32)Marshal.SizeOf(status2), fUpdate);
                // A reading is passed on only when the returned length equals the structure size;
                // otherwise it is skipped without notice.
                if ((int)length == Marshal.SizeOf(status2))
                {
                    m_intBatteryStatusEv.evUpdateBatteryStatus(status2);
                }

                // If SetUpdateFrequency was never called, the interval is 0 and the loop polls
                // without pausing.
                Thread.Sleep((int)m_updateSeconds * 1000);
            }
        }
            
        public void SetUpdateFrequency(UInt32 seconds)
        {
            m_updateSeconds = seconds;
        }

        public int GetUpdateFrequency()
        {
            return ((int)m_updateSeconds);
        }
    }
}
