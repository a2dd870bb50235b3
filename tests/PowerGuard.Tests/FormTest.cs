/*
 * Base for the form tests: each test makes its PowerGuard forms through NewForm, reaches their
 * private fields and handlers by reflection, and either feeds readings in directly or waits for
 * readings that the monitor thread delivers.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Microsoft.Win32;

namespace PowerGuard.Tests
{
    /// <summary>
    /// Starts each test with no stored settings, no session file and no reading file, and stops
    /// the monitors of the forms it made.
    /// </summary>
    public abstract class FormTest : IDisposable
    {
        protected const string KeyName = @"Software\Zenledor\PowerGuard";
        /// <summary>
        /// The session file sits beside the PowerGuard assembly's main module, so it is found
        /// wherever the tests run.
        /// </summary>
        protected static readonly string SessionFile = Path.Combine(
            Path.GetDirectoryName(typeof(PowerGuard).Assembly.GetModules()[0].FullyQualifiedName), "PowerGuard.tmp");
        private readonly List<PowerGuard> m_forms = new List<PowerGuard>();

        protected FormTest()
        {
            // Passing false means a missing key raises no error, so a clean start needs no check
            // first.
            Registry.CurrentUser.DeleteSubKeyTree(KeyName, false);
            File.Delete(SessionFile);
            Environment.SetEnvironmentVariable("POWER_STATUS_FILE", null);
        }

        public virtual void Dispose()
        {
            foreach (PowerGuard form in m_forms)
            {
                // ExitWorkers runs before Dispose so that no monitor thread goes on delivering
                // readings to a disposed form.
                Call(form, "ExitWorkers");
                form.Dispose();
            }
            Registry.CurrentUser.DeleteSubKeyTree(KeyName, false);
            File.Delete(SessionFile);
            Environment.SetEnvironmentVariable("POWER_STATUS_FILE", null);
        }

        protected PowerGuard NewForm()
        {
            PowerGuard form = new PowerGuard();
            m_forms.Add(form);
            return form;
        }

        protected static T Field<T>(object target, string name)
        {
            // Only non-public instance fields are looked up; a wrong name gives a null FieldInfo
            // and so a NullReferenceException.
            return (T)target.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(target);
        }

        protected static object Call(object target, string name, params object[] args)
        {
            try
            {
                return target.GetType().GetMethod(name, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(target, args);
            }
            catch (TargetInvocationException e)
            {
                // Rethrowing the inner exception lets a test see the form's own exception rather
                // than the reflection wrapper.
                throw e.InnerException;
            }
        }

        protected static void Click(PowerGuard form, string handler)
        {
            Call(form, handler, null, EventArgs.Empty);
        }

        /// <summary>
        /// Pumps the form's messages until the condition holds, for readings that the monitor
        /// thread hands to the UI thread.
        /// </summary>
        protected static bool WaitFor(Func<bool> condition)
        {
            // Polls every 20 ms for at most 10 seconds; false means the condition never held in
            // that time.
            for (DateTime end = DateTime.Now.AddSeconds(10); DateTime.Now < end; Thread.Sleep(20))
            {
                Application.DoEvents();
                if (condition())
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// The defaults give a full reading (253 tenths, shown as 25.3 degrees, 3950 and 87
        /// percent), so a test sets only the values it checks.
        /// </summary>
        protected static SYSTEM_POWER_STATUS_EX2 Reading(int iCurrent, int iTemperature = 253, int iVoltage = 3950, byte bPercent = 87)
        {
            SYSTEM_POWER_STATUS_EX2 status = new SYSTEM_POWER_STATUS_EX2();
            status.BatteryCurrent = iCurrent;
            status.BatteryTemperature = iTemperature;
            status.BatteryVoltage = iVoltage;
            status.BatteryLifePercent = bPercent;
            return status;
        }
    }
}
