/*
 * Drives the tachometer, generic dash channel, dash master and dash GUI forms on the UI thread
 * against a ptcNG session. A typical test writes a channel configuration into ng, opens the form,
 * reads its private controls through F, edits one, and sends the configuration through SaveNewLoad
 * before reading it back. That round trip shows the edit reached ng and its file, not just the
 * form. The last test attaches the emulated device and checks that a screen button on the dash GUI
 * sends a screen change event to it.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using DashConfig;
using Taldavo;
using Tests.Device;
using Xunit;
using static Taldavo.ptcBConfig;

namespace Tests.DashConfig
{
    /// <summary>Tachometer, dash generic, dash master and the dash screen.</summary>
    public class DashScreensTests : Screen
    {
        public DashScreensTests(UiThread ui) : base(ui) { }

        [Fact]
        public void TachometerShowsU01AndTheRpmLimitAndSavesAnEdit()
        {
            using (var s = Session())
            {
                ptcNG ng = s.Ng;
                // 7000 is the base the tachometer bands are read against: band 1 holds 1500, so
                // its label is expected to show 7000 - 1500 = 5500.
                ng.UpdateRPMLimit(7000);
                CHDash c = Config<CHDash>(ng, ID_CH_DASH_TACH);
                var t = (CHDash_Tachometer)c.config;
                // Method 1 is expected to show as the center shift light checked; once the bar box
                // is also checked, the saved method reads back as 3.
                t.method = 1;
                t.color_base = (uint)Color.Red.ToArgb();
                // gears[0] holds the band values of the first row, which the txtBand boxes show,
                // the first of them as 1500.
                t.gears[0] = new ushort[] { 1500, 1000, 500, 250 };
                // The edited config goes back into c and then into ng; SetConfig asserts that the
                // channel accepted it.
                c.config = t;
                SetConfig(ng, ID_CH_DASH_TACH, c);

                Ui(() =>
                {
                    var f = new frmConfigTachometer(ref ng);
                    f.LoadConfiguration();
                    Assert.Equal(7000, F<NumericUpDown>(f, "nupRPMLimit").Value);
                    Assert.True(F<CheckBox>(f, "chkSL_Center").Checked);
                    Assert.Equal(Color.Red.ToArgb(), F<Button>(f, "btnColorBar").BackColor.ToArgb());
                    Assert.Equal(1500, F<NumericTextBox>(f, "txtBand1").Value);
                    Assert.Equal("5500", F<Label>(f, "lblBandRpm1").Text);

                    F<CheckBox>(f, "chkSL_Bar").Checked = true;
                });

                // Saving, starting a new configuration and loading the file again shows that the
                // checkbox edit was written to ng, not only to the form.
                SaveNewLoad(ng);
                Assert.Equal(3, ((CHDash_Tachometer)Config<CHDash>(ng, ID_CH_DASH_TACH).config).method);
            }
        }

        [Fact]
        public void TachometerBandsAboveTheLimitAreStoredAtTheLimit()
        {
            using (var s = Session())
            {
                ptcNG ng = s.Ng;
                ng.UpdateRPMLimit(7000);
                Ui(() =>
                {
                    var f = new frmConfigTachometer(ref ng);
                    f.LoadConfiguration();
                    // There is no save here: the stored band is read straight from ng, so the form
                    // writes it as the value changes. 7500 is above the 7000 limit, so it is
                    // stored as 7000, and the label shows 7000 - 7000 = 0.
                    F<NumericTextBox>(f, "txtBand2").Value = 7500;
                    Assert.Equal("0", F<Label>(f, "lblBandRpm2").Text);
                });
                Assert.Equal(7000, ((CHDash_Tachometer)Config<CHDash>(ng, ID_CH_DASH_TACH).config).gears[0][1]);
            }
        }

        [Fact]
        public void DashGenericShowsItsChannelAndAlarmsAndSavesAnEdit()
        {
            using (var s = Session())
            {
                ptcNG ng = s.Ng;
                // cond[1] is the second alarm, which the form shows in ctlConditionalMsgChLink2
                // with its channel, comparison and message.
                CHDash c = Config<CHDash>(ng, "U04");
                var g = (CHDash_Generic)c.config;
                g.ch_in = "M00";
                g.point = 2;
                g.flash_time = 500;
                g.cond[1].ch_in = "S00";
                g.cond[1].cmp = '>';
                g.cond[1].value = 9000;
                g.cond[1].msg = "CAMBIO";
                c.config = g;
                SetConfig(ng, "U04", c);

                Ui(() =>
                {
                    var f = new frmConfigDashGeneric(ref ng, "U04");
                    f.LoadConfiguration();
                    Assert.Equal("M00", F<ctlInputChLink>(f, "ctlInputChLink1").chId);
                    Assert.Equal(2, F<NumericUpDown>(f, "nupDecimals").Value);
                    Assert.Equal(500, F<NumericUpDown>(f, "nupFlash").Value);
                    var alarm2 = F<ctlConditionalMsgChLink>(f, "ctlConditionalMsgChLink2").conditional;
                    Assert.Equal("S00", alarm2.chId);
                    Assert.Equal('>', alarm2.conditional);
                    Assert.Equal("CAMBIO", alarm2.message);

                    // Only the decimals are edited; the checks after the reload also confirm that
                    // the input channel and the alarm message were kept.
                    F<NumericUpDown>(f, "nupDecimals").Value = 1;
                });

                SaveNewLoad(ng);
                g = (CHDash_Generic)Config<CHDash>(ng, "U04").config;
                Assert.Equal(1, g.point);
                Assert.Equal("M00", g.ch_in);
                Assert.Equal("CAMBIO", g.cond[1].msg);
            }
        }

        [Fact]
        public void DashMasterShowsU00AndSavesAnEdit()
        {
            using (var s = Session())
            {
                ptcNG ng = s.Ng;
                Ui(() =>
                {
                    var f = new frmConfigDashMaster(ref ng);
                    f.LoadConfiguration();
                    Assert.Equal(80, F<NumericUpDown>(f, "nupBacklight").Value);
                    Assert.Equal(10, F<NumericUpDown>(f, "nupMsgDelay").Value);
                    F<NumericUpDown>(f, "nupBacklight").Value = 55;
                });
                SaveNewLoad(ng);
                Assert.Equal(55, ((CHDash_Master)Config<CHDash>(ng, ID_CH_DASH_MASTER).config).backlight);
            }
        }

        [Fact]
        public void DashGuiShowsGenericChannelsWithTheirDecimalsAndSendsScreenEvents()
        {
            using (var s = Session(attached: true))
            {
                ptcNG ng = s.Ng;
                CHDash c = Config<CHDash>(ng, "U03");
                var g = (CHDash_Generic)c.config;
                g.ch_in = "M00";
                g.point = 2;
                c.config = g;
                SetConfig(ng, "U03", c);

                // The GUI is built and loaded on the UI thread and then returned, so its labels
                // can be read and its handler called afterwards; the repository is passed by ref
                // as null.
                frmDashGUI f = Ui(() =>
                {
                    global::DashConfig.Repositories.RepositoryManager repo = null;
                    var gui = new frmDashGUI(ref ng, ref repo);
                    gui.LoadConfiguration();
                    return gui;
                });
                // The tag's type is not named here, so its id and numDecimal fields are read by
                // reflection; channel 1 of the screen is expected to carry U03 with its 2
                // decimals.
                object tag = F<Label>(f, "lblCH1_Val").Tag;
                Assert.Equal("U03", tag.GetType().GetField("id").GetValue(tag));
                Assert.Equal((byte)2, tag.GetType().GetField("numDecimal").GetValue(tag));

                // The mark is read before the click and passed to WaitFor, so the wait is tied to
                // the screen event process the click starts; after that the device must hold the
                // change event.
                int mark = s.Mark;
                Ui(() => Call(f, "btnNextScreen_Click", f, EventArgs.Empty));
                s.WaitFor(e => e.cmd == ptcNG.CmdCodes.PTC_PROCESS && e.code == (int)ptcNG.CmdRxCodes.SEND_SCREEN_EVT, mark);
                Assert.Equal(DASH_SCREEN_EVT_CHANGE, DeviceSession.Device.ScreenEvent);
            }
        }
    }
}
