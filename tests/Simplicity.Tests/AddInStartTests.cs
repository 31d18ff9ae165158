/*
 * Tests of the add-in's start-up and of the first steps of its commands, each run inside a
 * RevitSession that is disposed at the end. They compare the ribbon buttons built at start with
 * the add-in's command classes, and check the licence check that stops a command, the settings the
 * settings dialog saves and the next start reads, and licence activation against a local licence
 * server. Dialog fields and handlers are reached by name through RevitSession's helpers, standing
 * in for a user's typing and clicks.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Xunit;

namespace Simplicity.Tests
{
    public class AddInStartTests
    {
        [Fact]
        public void OnStartup_BuildsAButtonForEveryCommandClass()
        {
            using (var session = new RevitSession())
            {
                // Pulldown groups are opened so that their inner push buttons count too; a class
                // named by several buttons appears several times in this list.
                var classes = session.Controlled.GetRibbonPanels(Cs_PannelloSimplicity.Tab)
                    .SelectMany(p => p.GetItems())
                    .SelectMany(i => i is PulldownButton group ? group.GetItems().Cast<RibbonItem>() : new[] { i })
                    .OfType<PushButton>().Select(b => b.ClassName).ToList();
                var commands = RevitSession.AddIn.GetTypes()
                    .Where(t => typeof(IExternalCommand).IsAssignableFrom(t)).Select(t => t.FullName).OrderBy(n => n);

                // Each button must name a command class of the add-in; the next check then
                // requires every command class to have a button.
                Assert.All(classes, c => Assert.True(typeof(IExternalCommand).IsAssignableFrom(RevitSession.AddIn.GetType(c)), c));
                Assert.Equal(commands, classes.Distinct().OrderBy(n => n));
            }
        }

        [Fact]
        public void Command_WithoutLicence_EndsAtTheLicenceCheck()
        {
            using (var session = new RevitSession())
            {
                Assert.False(CS_Variabili.licence.isLocalRegistered);
                // Starts at Succeeded so that Failed can only come from the command's run.
                Result result = Result.Succeeded;
                string output = RevitSession.Output(() => result = session.Run("CMD_AddAll"));

                Assert.Equal(Result.Failed, result);
                Assert.Contains(Cs_PannelloSimplicity.rm.GetString("MESSAGE_LicenceNotValid"), output);
            }
        }

        [Fact]
        public void Setting_WrittenByTheSettingsDialog_IsReadBackAtTheNextStart()
        {
            // No settings file at the start, so the second session can read only what the dialog
            // wrote.
            File.Delete(CS_FileUtility.GetSettingsFile());
            try
            {
                using (new RevitSession())
                using (var dialog = new FRM_impostazioni())
                {
                    RevitSession.Field<System.Windows.Forms.ComboBox>(dialog, "cmbUnit").SelectedItem = "Millimeters";
                    RevitSession.Field<System.Windows.Forms.TextBox>(dialog, "txtVariableLength").Text = "L=";
                    RevitSession.Field<CheckBox>(dialog, "ckAngoloHook").Checked = true;
                    RevitSession.Invoke(dialog, "button1_Click");
                }
                // Other values are put back into the shared statics, so the checks below pass only
                // if the next start reads them from the file.
                CS_Variabili.RebarLengthUnitTypeId = UnitTypeId.Feet;
                CS_Variabili.PrefissoVariableLength = "";
                CS_Variabili.hookAngleShow = false;

                using (new RevitSession())
                {
                    Assert.Equal(UnitTypeId.Millimeters, CS_Variabili.RebarLengthUnitTypeId);
                    Assert.Equal("L=", CS_Variabili.PrefissoVariableLength);
                    Assert.True(CS_Variabili.hookAngleShow);
                }
            }
            finally
            {
                // Removed again so that other tests start without these settings.
                File.Delete(CS_FileUtility.GetSettingsFile());
            }
        }

        [Fact]
        public void SettingsDialog_ClosedWithoutOk_KeepsTheUnit()
        {
            using (new RevitSession())
            {
                ForgeTypeId unit = CS_Variabili.RebarLengthUnitTypeId;
                using (var dialog = new FRM_impostazioni())
                    RevitSession.Field<System.Windows.Forms.ComboBox>(dialog, "cmbUnit").SelectedItem = "Meters";
                Assert.Equal(unit, CS_Variabili.RebarLengthUnitTypeId);
            }
        }

        [Fact]
        public void Licence_WithoutFile_RefusesAndActivationAnswersTheServersRefusal()
        {
            // Port 0 lets the system pick a free port; the probe is stopped so that the licence
            // server can listen on it.
            var probe = new System.Net.Sockets.TcpListener(System.Net.IPAddress.Loopback, 0);
            probe.Start();
            int port = ((System.Net.IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            using (var server = new LicenceServer.LicenceServer(port))
            using (new RevitSession())
            {
                CS_Variabili.licenceServer = server.Url;
                // With no licence file, the check refuses.
                Assert.False(CS_Variabili.licence.CheckLicenceAndInteragisci("addAll"));

                string output;
                using (var form = new FRM_AttivaLicenza())
                {
                    RevitSession.Field<System.Windows.Forms.TextBox>(form, "txtCode").Text = "ABC-123";
                    output = RevitSession.Output(() => RevitSession.Invoke(form, "ok_btn_Click_1"));
                }

                Assert.Contains(Cs_PannelloSimplicity.rm.GetString("MESSAGE_NotValidCode"), output);
                // A refused code leaves no licence file and the licence unregistered.
                Assert.False(File.Exists(CS_Licenza.GetLicenceFile()));
                Assert.False(CS_Variabili.licence.isLocalRegistered);
            }
        }
    }
}
