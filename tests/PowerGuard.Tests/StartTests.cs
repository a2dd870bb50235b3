/*
 * Checks startup and what the form keeps between runs: the real entry point, the Control tab
 * choices stored under the user's registry key, the Windows startup shortcut, and removal of the
 * session file on exit.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using Xunit;

namespace PowerGuard.Tests
{
    public class StartTests : FormTest
    {
        [Fact]
        public void MainOpensTheTabsNotMonitoring()
        {
            // Main runs on its own thread because it blocks in the message loop; after that, the
            // form is touched only through Invoke, since its controls belong to that thread.
            Thread main = new Thread(() => typeof(PowerGuard).Assembly.EntryPoint.Invoke(null, null));
            main.Start();
            Assert.True(WaitFor(() => Application.OpenForms.OfType<PowerGuard>().Any()));
            PowerGuard form = Application.OpenForms.OfType<PowerGuard>().First();

            string[] tabs = (string[])form.Invoke((Func<string[]>)(() =>
                Field<TabControl>(form, "tabMain").TabPages.Cast<TabPage>().Select(t => t.Text).ToArray()));
            string status = (string)form.Invoke((Func<string>)(() => Field<StatusBar>(form, "statusBar").Text));
            // Closing the main form ends the message loop, so the thread's Join returns within 10
            // seconds.
            form.Invoke((Action)form.Close);

            Assert.True(main.Join(10000));
            Assert.Equal(new[] { "Text", "Graphics", "Control", "About" }, tabs);
            Assert.Equal("Not Monitoring", status);
            Assert.False(File.Exists(SessionFile));
        }

        [Fact]
        public void ControlTabSettingsAreLoadedAtTheNextStart()
        {
            PowerGuard first = NewForm();
            Field<ComboBox>(first, "cmbNumber").SelectedIndex = 2;
            Field<ComboBox>(first, "cmbSecMin").SelectedIndex = 1;
            Field<ComboBox>(first, "cmbPrimaryY").SelectedIndex = 1;
            Field<ComboBox>(first, "cmbSecondaryY").SelectedIndex = 4;
            Field<ComboBox>(first, "cmbCurrentSign").SelectedIndex = 1;
            Field<CheckBox>(first, "chkLogToFile").CheckState = CheckState.Checked;
            Field<TextBox>(first, "txtCurrentThreshold").Text = "300";
            Field<CheckBox>(first, "chkCurrentWarning").CheckState = CheckState.Checked;
            // Exiting through the menu saves the settings; the second form must load them in its
            // constructor, because no other call is made before the checks.
            Click(first, "mnuExit_Click");

            PowerGuard second = NewForm();
            Assert.Equal(2, Field<ComboBox>(second, "cmbNumber").SelectedIndex);
            Assert.Equal(1, Field<ComboBox>(second, "cmbSecMin").SelectedIndex);
            // cmbNumber index 2 with cmbSecMin index 1 gives an update frequency of 300, and the
            // threshold text 300 is parsed into m_iCurrentWarningThreshold.
            Assert.Equal(300, Field<Monitor>(second, "m_monitor").GetUpdateFrequency());
            Assert.Equal(1, Field<ComboBox>(second, "cmbPrimaryY").SelectedIndex);
            Assert.Equal(4, Field<ComboBox>(second, "cmbSecondaryY").SelectedIndex);
            Assert.Equal(1, Field<ComboBox>(second, "cmbCurrentSign").SelectedIndex);
            Assert.True(Field<CheckBox>(second, "chkLogToFile").Checked);
            Assert.True(Field<CheckBox>(second, "chkCurrentWarning").Checked);
            Assert.Equal(300, Field<int>(second, "m_iCurrentWarningThreshold"));
        }

        [Fact]
        public void StartWithWindowsWritesAndDeletesTheShortcut()
        {
            string strShortCut = Environment.GetFolderPath(Environment.SpecialFolder.Startup) + @"\PowerGuard.lnk";
            string strTarget = typeof(PowerGuard).Assembly.GetModules()[0].FullyQualifiedName;
            PowerGuard form = NewForm();
            try
            {
                Field<CheckBox>(form, "chkAutoStart").CheckState = CheckState.Checked;
                // The shortcut is written as soon as the box is checked, and holds the target
                // path's length, a # and then the path.
                Assert.Equal(strTarget.Length + "#" + strTarget, File.ReadAllText(strShortCut).TrimEnd());

                Field<CheckBox>(form, "chkAutoStart").CheckState = CheckState.Unchecked;
                Assert.False(File.Exists(strShortCut));
            }
            finally
            {
                // The shortcut is deleted in finally as well, so a failed assertion does not leave
                // the program starting with Windows.
                File.Delete(strShortCut);
            }
        }

        [Fact]
        public void ExitDeletesTheSessionFile()
        {
            PowerGuard form = NewForm();
            // Even an empty session file is removed on exit.
            File.WriteAllText(SessionFile, "");
            Click(form, "mnuExit_Click");
            Assert.False(File.Exists(SessionFile));
        }
    }
}
