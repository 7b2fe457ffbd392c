/*
 * Tests the alarm and CAN bus screens of a channel. Each test writes a channel configuration
 * straight into the session's ptcNG and then loads the form on the UI thread. It reads and edits
 * the form's controls, or calls its handlers through Call. Last, it reads the configuration back
 * from ng, in some tests after SaveNewLoad, to see where each edit ended up.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using DashConfig;
using Taldavo;
using Tests.Device;
using Xunit;
using Utils = global::DashConfig.Utils;
using static Taldavo.ptcBConfig;

namespace Tests.DashConfig
{
    /// <summary>The per-channel screens of the channel lists: alarms and CAN bus.</summary>
    public class ChannelScreensTests : Screen
    {
        public ChannelScreensTests(UiThread ui) : base(ui) { }

        [Fact]
        public void AlarmShowsK00AndSavesItsItemsSortedByReference()
        {
            using (var s = Session())
            {
                ptcNG ng = s.Ng;
                // The items are given out of order by reference (3000, then 1000), so the later
                // check can show that saving sorts them.
                SetConfig(ng, "K00", new CHAlarm
                {
                    ch_id = "K00", ch_input = "M00", ch_ref = "S00", type = ALARM_TYPE_GRAVE_MASK, nitems = 2,
                    items = new[] {
                        new CHAlarmItem { vref = 3000, vcomp_act = 14, mode = (byte)eAlarmItemMode.compare_active_enable },
                        new CHAlarmItem { vref = 1000, vcomp_act = 12, mode = (byte)eAlarmItemMode.compare_active_enable } }
                });
                frmConfigAlarm f = null;
                Ui(() =>
                {
                    f = new frmConfigAlarm(ref ng, "K00");
                    f.Show();
                    f.LoadConfiguration();
                    DataGridView grid = F<DataGridView>(f, "gridCalib");
                    Assert.Equal(ALARM_TYPE_GRAVE_MASK, ((Utils.ItemBIdName)F<ComboBox>(f, "cmbType").SelectedItem).id);
                    // Each item takes a pair of grid rows in the order stored at load time. Rows
                    // 0–1 belong to vref 3000 and rows 2–3 to vref 1000, so row 2's input is 12.
                    Assert.Equal(3000f, grid.Rows[0].Cells["colRefValue"].Value);
                    Assert.Equal(12f, grid.Rows[2].Cells["colInput"].Value);
                    Assert.Equal("<", grid.Rows[4].Cells["colActionCompare"].Value);  // an unused pair takes the items' sign

                    // The edited item is the one with reference 3000. After sorting it moves to
                    // rows 2–3, which is where the next check finds 15.
                    grid.CurrentCell = grid.Rows[0].Cells["colInput"];
                    grid.CurrentCell.Value = 15f;                             // CellValueChanged saves
                });
                // The rows are rebuilt, sorted by reference, once the edit has been committed.
                Assert.Equal(15f, Ui(() => F<DataGridView>(f, "gridCalib").Rows[2].Cells["colInput"].Value));
                Ui(f.Close);
                // After the save and reload the items are sorted by reference, 1000 then 3000, and
                // the edited value sits in the second item.
                SaveNewLoad(ng);
                CHAlarm a = Config<CHAlarm>(ng, "K00");
                Assert.Equal(new[] { 1000f, 3000f }, a.items.Select(i => i.vref));
                Assert.Equal(15f, a.items[1].vcomp_act);

                // Desvincular the reference while a cell of the third pair is current: one pair is left.
                Ui(() =>
                {
                    f = new frmConfigAlarm(ref ng, "K00");
                    f.Show();
                    f.LoadConfiguration();
                    DataGridView grid = F<DataGridView>(f, "gridCalib");
                    grid.CurrentCell = grid.Rows[4].Cells["colRefValue"];
                    grid.EndEdit();                                           // the focus leaves for the link's button
                    // The reference link's channel is cleared before the handler runs with Abort,
                    // which the form takes as unlinking.
                    F<ctlInputChLink>(f, "ctlChRef").RefreshChData("");
                    Call(f, "CtlChRef_ChannelSelected", DialogResult.Abort);
                    // After unlinking, the grid keeps one pair of rows, and the stored reference
                    // becomes empty.
                    Assert.Equal(2, grid.RowCount);
                    f.Close();
                });
                Assert.Equal("", Config<CHAlarm>(ng, "K00").ch_ref);
            }
        }

        /// <summary>C01 receiving from extended address 0x18FF, one group with one SID into C17.</summary>
        private static void SetCanDevice(ptcNG ng)
        {
            // The existing C01 configuration is read, its sub-configuration is replaced, and the
            // whole configuration is written back.
            CHCANBus c = Config<CHCANBus>(ng, "C01");
            c.config = new CHCANBus_SubCH
            {
                type_dir = CAN_DIR_ENTRADA, modo = CAN_MODE_EXTENDED, device = 0x18FF, mask = 0xFFFFFFFF, type = CAN_TDATA_COMPUESTO,
                align = CAN_ALIGN_INTEL, timeout = 1000, tx_rate = 10, cant_list = 1,
                ch_list = new[] { new CHCANBus_SubCHList { offset = 1, sub_id = 5, mask = 0xFF, n_ch = 1,
                    lst_ch = new[] { new CHCANBus_SID { ch_in = "C17", length = 2, offset = 3, mask = 0xFFFF, multiplier = 1, divisor = 10 } } } }
            };
            SetConfig(ng, "C01", c);
        }

        [Fact]
        public void CanBusShowsItsDeviceGroupsAndChannelsAndSavesAnEdit()
        {
            using (var s = Session())
            {
                ptcNG ng = s.Ng;
                SetCanDevice(ng);
                Ui(() =>
                {
                    var f = new frmConfigCANBus(ref ng, "C01");
                    f.LoadConfiguration();
                    // The address 0x18FF is shown as hex without a prefix.
                    Assert.Equal("18FF", F<TextBox>(f, "txtAddress").Text);
                    Assert.Equal(CAN_TDATA_COMPUESTO, ((Utils.ItemBIdName)F<ComboBox>(f, "cmbType").SelectedItem).id);
                    Assert.Equal(CAN_MODE_EXTENDED, ((Utils.ItemBIdName)F<ComboBox>(f, "cmbAddressType").SelectedItem).id);
                    Assert.Equal((byte)10, F<ComboBox>(f, "cmbTxFreq").SelectedItem);
                    Assert.Equal(1000, F<NumericUpDown>(f, "nupRxTimeout").Value);
                    DataGridView groups = F<DataGridView>(f, "gridGroup");
                    Assert.Equal(1, groups.RowCount);
                    // The group mask 0xFF is shown as "FF".
                    Assert.Equal("FF", groups.Rows[0].Cells["colGroupMask"].Value);

                    // Clicking column 1 of row 0 selects the group and fills gridChannels with its
                    // SIDs.
                    Call(f, "gridGroup_CellClick", groups, new DataGridViewCellEventArgs(1, 0));
                    DataGridView channels = F<DataGridView>(f, "gridChannels");
                    Assert.Equal("C17", channels.Rows[0].Cells["colChId"].Value);
                    // Selecting the channel fills the channel fields, here offset 3 and divisor 10
                    // from the C17 SID.
                    Call(f, "gridChannels_CellClick", channels, new DataGridViewCellEventArgs(0, 0));
                    Assert.Equal(3, F<NumericUpDown>(f, "nupChOffset").Value);
                    Assert.Equal(10, F<NumericUpDown>(f, "nupChDivider").Value);

                    // The text is read as hex, so "1A2" is stored as 0x1A2. The timeout and
                    // divisor, which were not edited, must survive the reload.
                    F<TextBox>(f, "txtAddress").Text = "1A2";
                });
                SaveNewLoad(ng);
                var sub = (CHCANBus_SubCH)Config<CHCANBus>(ng, "C01").config;
                Assert.Equal(0x1A2u, sub.device);
                Assert.Equal(1000, sub.timeout);
                Assert.Equal(10, sub.ch_list[0].lst_ch[0].divisor);
            }
        }

        [Fact]
        public void CanChannelMaskOffsetAndScaleAndGroupMaskAreWrittenIntoTheConfiguration()
        {
            using (var s = Session())
            {
                ptcNG ng = s.Ng;
                SetCanDevice(ng);
                Ui(() =>
                {
                    var f = new frmConfigCANBus(ref ng, "C01");
                    f.LoadConfiguration();
                    DataGridView groups = F<DataGridView>(f, "gridGroup");
                    Call(f, "gridGroup_CellClick", groups, new DataGridViewCellEventArgs(1, 0));
                    Call(f, "gridChannels_CellClick", F<DataGridView>(f, "gridChannels"), new DataGridViewCellEventArgs(0, 0));

                    // There is no save here, so each field must reach the configuration as soon as
                    // it changes. "FF0" becomes mask 0x0FF0, and the negative multiplier is kept
                    // as is.
                    F<TextBox>(f, "txtChMask").Text = "FF0";
                    F<NumericUpDown>(f, "nupChOffset").Value = 6;
                    F<NumericUpDown>(f, "nupChMultiplier").Value = -4;
                    // The group cells are parsed the same way: mask "F0F" becomes 0x0F0F and
                    // offset "2" becomes 2.
                    groups.Rows[0].Cells["colGroupMask"].Value = "F0F";
                    groups.Rows[0].Cells["colGroupOffset"].Value = "2";
                });
                var list = ((CHCANBus_SubCH)Config<CHCANBus>(ng, "C01").config).ch_list[0];
                Assert.Equal(0x0FF0, list.lst_ch[0].mask);
                Assert.Equal(6, list.lst_ch[0].offset);
                Assert.Equal(-4, list.lst_ch[0].multiplier);
                Assert.Equal(0x0F0F, list.mask);
                Assert.Equal(2, list.offset);
            }
        }

        [Fact]
        public void EachReceiveChannelAddedTakesAnotherFreeCanSlotAndIsReportedAsAChange()
        {
            using (var s = Session())
            {
                ptcNG ng = s.Ng;
                SetCanDevice(ng);
                int mark = s.Mark;
                Ui(() =>
                {
                    var f = new frmConfigCANBus(ref ng, "C01");
                    f.LoadConfiguration();
                    Call(f, "gridGroup_CellClick", F<DataGridView>(f, "gridGroup"), new DataGridViewCellEventArgs(1, 0));
                    // Each add takes the next free CAN slot after those in use, so the two adds
                    // give C18 and C19.
                    Call(f, "btnChAdd_Click", null, EventArgs.Empty);
                    Call(f, "btnChAdd_Click", null, EventArgs.Empty);

                    Call(f, "btnGroupAdd_Click", null, EventArgs.Empty);       // "Agregar" under Canales Compuestos
                    // The new group's channel takes the next free slot, C20, and is then given
                    // offset 4.
                    Call(f, "gridChannels_CellClick", F<DataGridView>(f, "gridChannels"), new DataGridViewCellEventArgs(0, 0));
                    F<NumericUpDown>(f, "nupChOffset").Value = 4;
                });
                SaveNewLoad(ng);
                var groups = ((CHCANBus_SubCH)Config<CHCANBus>(ng, "C01").config).ch_list;
                Assert.Equal(new[] { "C17", "C18", "C19" }, groups[0].lst_ch.Select(c => c.ch_in));
                Assert.Equal("C20", groups[1].lst_ch.Single().ch_in);
                Assert.Equal(4, groups[1].lst_ch[0].offset);
                // The form reports the change with a PTC_SET_CONFIG for "C01" after the mark.
                s.WaitFor(e => e.cmd == ptcNG.CmdCodes.PTC_SET_CONFIG && (string)e.d_object == "C01", mark);
            }
        }
    }
}
