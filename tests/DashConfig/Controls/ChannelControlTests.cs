/*
 * These tests exercise the channel header ctlChInfo and the diagnostic control ctlDiagCh, each
 * hosted in a shown Form on the UI thread and linked to the session's ptcNG. User input is
 * simulated by setting control values and calling the protected On... methods through Forms.Raise.
 * The effects are read back from ptcNG with Forms.Info or GetConfigCH. The tests also count how
 * often ChListConfigurationChanged fires, because that event makes the channel list reload.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using DashConfig;
using Taldavo;
using Tests.Device;
using Xunit;

namespace Tests.DashConfig
{
    [Collection("Device")]
    public class ChannelControlTests
    {
        private readonly UiThread _ui;
        public ChannelControlTests(UiThread ui) { _ui = ui; }

        /// <summary>A header linked to chId, in a window, as the channel screens hold it.</summary>
        private T WithHeader<T>(ptcNG ng, string chId, Func<ctlChInfo, T> steps)
        {
            // The form is created, used and disposed in one UI-thread call. The host is disposed
            // when steps returns, so steps must return plain values and not keep the controls.
            return _ui.Invoke(() =>
            {
                using (Form host = new Form())
                {
                    ctlChInfo header = new ctlChInfo();
                    host.Controls.Add(header);
                    host.Show();
                    // LinkDeviceAndCh takes ng by ref, so it receives this method's copy of the
                    // reference.
                    header.LinkDeviceAndCh(ref ng, chId);
                    return steps(header);
                }
            });
        }

        private static void TypeName(ctlChInfo header, string name)
        {
            // Named searches the whole control tree, and Single fails unless exactly one control
            // has that name.
            TextBox txt = Forms.Named<TextBox>(header, "txtName");
            txt.Text = name;
            // The name is committed on validation, as when the user leaves the box.
            Forms.Raise(txt, "OnValidated", EventArgs.Empty);
        }

        [Fact]
        public void StatusClickInTheHeaderChangesTheChannelStatusAndTellsTheList()
        {
            using (var s = new DeviceSession(_ui))
            {
                var r = WithHeader(s.Ng, "I00", header =>
                {
                    int listReloads = 0;
                    // The handler counts every notification and reports success.
                    header.ChListConfigurationChanged += () => { listReloads++; return true; };
                    TypeName(header, "Freno");
                    Forms.Raise(Forms.Named<PictureBox>(header, "picStatus"), "OnClick", EventArgs.Empty);
                    return (status: header.chInfo.status, listReloads);
                });
                Assert.Equal("Freno", Forms.Info(s.Ng, "I00").name);
                Assert.Equal(1, Forms.Info(s.Ng, "I00").status);
                Assert.Equal(1, r.status);
                // One reload comes from the name change and one from the status click.
                Assert.Equal(2, r.listReloads);
            }
        }

        // As ChildForm.ChangeChName.
        [Fact]
        public void ARepeatedNameIsRefusedAndSwitchesTheChannelOff()
        {
            using (var s = new DeviceSession(_ui))
            {
                // I00 already holds "Freno", so the same name typed for I01 below is a repeat.
                Assert.True(s.Ng.SetNameCH("I00", "Freno"));
                Assert.True(s.Ng.SetNameCH("I01", "Luces") && s.Ng.SetStatusCH("I01", true));
                WithHeader(s.Ng, "I01", header => { TypeName(header, "Freno"); return 0; });
                Assert.Equal("Luces", Forms.Info(s.Ng, "I01").name);
                // The refused name leaves I01 as "Luces" and switches it from on (1) to off (0).
                Assert.Equal(0, Forms.Info(s.Ng, "I01").status);
            }
        }

        /// <summary>A written configuration tells the list only when it changes the channel's
        /// status, so a form that saves again on ChListConfigurationChanged stops.</summary>
        [Fact]
        public void WrittenConfigurationTellsTheListOnlyWhenTheStatusChanges()
        {
            using (var s = new DeviceSession(_ui))
            {
                var r = WithHeader(s.Ng, "H00", header =>
                {
                    int listReloads = 0;
                    header.ChListConfigurationChanged += () => { listReloads++; return true; };
                    // H00 is a diagnostic channel, so its configuration is a CHErrores that can be
                    // edited and written back.
                    var diag = (ptcBConfig.CHErrores)header.chConfig;
                    diag.ch_input = "M00";
                    diag.limit = 1;
                    bool written = header.ChangeConfiguration(diag);
                    // The second write is identical and leaves the status as it is, so listReloads
                    // stays at 1 and the list is not told again.
                    header.ChangeConfiguration(diag);
                    return (written, listReloads, sts_cfg: header.chInfo.sts_cfg);
                });
                Assert.True(r.written);
                Assert.Equal("M00", ((ptcBConfig.CHErrores)Config(s.Ng, "H00")).ch_input);
                Assert.True(r.sts_cfg);
                Assert.Equal(1, r.listReloads);
            }
        }

        /// <summary>
        /// GetConfigCH fills the object through its ref argument, and the caller casts it to the
        /// channel's configuration type.
        /// </summary>
        private static object Config(ptcNG ng, string id)
        {
            object cfg = null;
            ng.GetConfigCH(id, ref cfg);
            return cfg;
        }

        [Fact]
        public void DiagnosticCheckLinksAFreeDiagnosticChannelToTheAlarmAndUncheckFreesIt()
        {
            using (var s = new DeviceSession(_ui))
            {
                ptcNG ng = s.Ng;
                var r = _ui.Invoke(() =>
                {
                    using (Form host = new Form())
                    {
                        ctlDiagCh diag = new ctlDiagCh();
                        host.Controls.Add(diag);
                        host.Show();
                        diag.LinkDeviceAndCh(ref ng, false);
                        // The control is pointed at alarm K03 before its single checkbox is
                        // toggled.
                        diag.RefreshParentCh("K03");
                        CheckBox chk = Forms.All<CheckBox>(diag).Single();
                        chk.Checked = true;
                        // While checked, the alarm reports a linked diagnostic channel, which the
                        // test expects to be H00, the first free one.
                        string linked = ng.GetChDiagToAlarm("K03", 2, true);
                        var on = Forms.Info(ng, linked);
                        chk.Checked = false;
                        // The lookup is read again after unchecking, and null means no diagnostic
                        // channel is linked.
                        return (linked, on.status, freed: ng.GetChDiagToAlarm("K03", 2, true));
                    }
                });
                Assert.Equal("H00", r.linked);
                Assert.Equal(1, r.status);
                Assert.Null(r.freed);
                // Unchecking clears the diagnostic's input link and switches H00 off.
                Assert.Equal("", ((ptcBConfig.CHErrores)Config(s.Ng, "H00")).ch_input);
                Assert.Equal(0, Forms.Info(s.Ng, "H00").status);
            }
        }
    }
}
