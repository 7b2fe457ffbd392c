/*
 * Edits the shift-light record held in the device configuration, writes each change back, and can
 * push the record to the module. LoadConfiguration reads the record into _module and _shift. It
 * then builds one slot list from the CAN output channels and from every slot the record names, and
 * fills the combos and the four grids from it. Control events call ChangeConfig, which rebuilds
 * the record from the controls, stores it and queues a reload. _saving and _loadingConfig are
 * raised around these paths. btnSend builds a slot mask from the current output channels and sends
 * the serialized record.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Taldavo;

namespace DashConfig
{
    /// <summary>
    /// The shift-light module (channel X00): its settings, vumeter, LED colours and groups, the
    /// device channels it gets through the CAN device output, and the sending of its
    /// configuration to the module.
    /// </summary>
    public class frmModuleShiftLight : ChildForm
    {
        /// <summary>
        /// _module is the whole X00 channel record, and _shift is its config member as loaded;
        /// ChangeConfig starts from _shift and compares against it.
        /// </summary>
        private ptcBConfig.CHModule _module;
        private ptcBConfig.CHModule_ShiftLight _shift;
        // Set while the form writes the module, so the refresh the change raises does not reload
        // the grids being edited.
        private bool _saving;

        public frmModuleShiftLight(ref ptcNG dev)
        {
            InitializeComponent();

            LinkDevice(ref dev);
        }

        #region Carga

        public override void LoadConfiguration()
        {
            if (_saving) return;
            _loadingConfig = true;

            // GetConfigCH replaces cnf through ref; the casts that follow expect a CHModule whose
            // config is a CHModule_ShiftLight.
            object cnf = new object();
            _dev.GetConfigCH(ptcBConfig.ID_CH_MOD_SHIFTLIGHT, ref cnf);
            _module = (ptcBConfig.CHModule)cnf;
            _shift = (ptcBConfig.CHModule_ShiftLight)_module.config;

            // Outputs of the CAN device: the slots the module settings refer to.
            var chList = new List<ptcBConfig.ChannelRefIDName>();
            // output is the CAN device name, or null when none is enabled; null also disables
            // btnAddChannel below.
            string output = _dev.GetShiftLigthsOutputChannel(ref chList);
            lblOutput.Text = output == null ? "No hay un dispositivo CAN de salida habilitado." : "Dispositivo CAN de salida: " + output;
            lvwOutputs.Items.Clear();
            // The disabled entry comes first, then one entry per output slot, labelled with refCh
            // followed by the channel name.
            var slots = new List<Utils.ItemBIdName> { new Utils.ItemBIdName(ptcBConfig.MOD_SHIFTLIGHTS_CH_DISABLED, "Deshabilitado") };
            // Sorting by refCh orders both the output list and the slot combos.
            chList.Sort((a, b) => a.refCh.CompareTo(b.refCh));
            foreach (ptcBConfig.ChannelRefIDName ch in chList)
            {
                var item = new ListViewItem(new[] { ch.refCh.ToString(), ch.id, ch.name });
                // The Tag keeps the channel id, which btnRemoveChannel passes back to the device.
                item.Tag = ch.id;
                lvwOutputs.Items.Add(item);
                slots.Add(new Utils.ItemBIdName(ch.refCh, ch.refCh + " - " + ch.name));
            }
            // Slots set in the module without a channel behind them are still shown.
            foreach (byte ch in new[] { _shift.vumeter.ch_a, _shift.vumeter.ch_b, _shift.vumeter.ch_mode })
                AddSlot(slots, ch);
            // Group slots go through the same AddSlot check, so a slot named several times is
            // listed once.
            foreach (ptcBConfig.CHModule_ShiftLight_Group g in _shift.groups)
                AddSlot(slots, g.ch);

            cmbAddChannel.Items.Clear();
            ptcBConfig.ChannelInfo info = new ptcBConfig.ChannelInfo();
            // One ChannelInfo is refilled for each index from 0 to cant_ch - 1, and only channels
            // with a non-zero status are offered.
            for (int i = 0; i < _dev.cant_ch; i++)
                if (_dev.GetInfoCH(i, ref info) && info.status != 0)
                    cmbAddChannel.Items.Add(new Utils.ItemIdValue(info.id, info.id + " - " + info.name));
            btnAddChannel.Enabled = output != null;

            // Module
            lblRevision.Text = _shift.revision.ToString();
            nupModel.Value = _shift.model;
            // Setting Value outside a NumericUpDown's range throws, so brightness and CAN address
            // are clamped to Maximum; e.g. a stored address of 0x800 shows as 0x7FF.
            nupBrightness.Value = Math.Min(_shift.brightness, (byte)nupBrightness.Maximum);
            nupCanAddress.Value = Math.Min(_shift.can_address, (ushort)nupCanAddress.Maximum);

            // Vumeter
            SetSlotCombo(cmbChA, slots, _shift.vumeter.ch_a);
            SetSlotCombo(cmbChB, slots, _shift.vumeter.ch_b);
            SetSlotCombo(cmbChMode, slots, _shift.vumeter.ch_mode);
            nupMode.Value = _shift.vumeter.mode;
            btnLimitColor.BackColor = ToColor(_shift.vumeter.limit_color);
            nupTimeOn.Value = _shift.vumeter.time_on_b4;
            nupTimeOff.Value = _shift.vumeter.time_off_b4;

            dgvLeds.Rows.Clear();
            for (int i = 0; i < _shift.vumeter.leds_color.Length; i++)
            {
                int r = dgvLeds.Rows.Add("LED " + (i + 1), "", "");
                dgvLeds.Rows[r].Cells[colLedColor.Index].Style.BackColor = ToColor(_shift.vumeter.leds_color[i]);
                // Missing compensation entries show as colour 0, which ToColor turns into opaque
                // black.
                dgvLeds.Rows[r].Cells[colLedComp.Index].Style.BackColor = ToColor(i < _shift.vumeter.comp_leds_color.Length ? _shift.vumeter.comp_leds_color[i] : 0);
            }

            dgvBands.Rows.Clear();
            for (int i = 0; i < _shift.vumeter.band_leds.Length; i++)
                dgvBands.Rows.Add("Banda " + (i + 1), _shift.vumeter.band_leds[i].ToString());

            // Each item fills its value and band[0] to band[3]; ChangeConfig reads them back from
            // the same columns.
            dgvItems.Rows.Clear();
            foreach (ptcBConfig.CHModule_ShiftLight_VU_Item it in _shift.vumeter.items)
                dgvItems.Rows.Add(it.value.ToString(), it.band[0].ToString(), it.band[1].ToString(), it.band[2].ToString(), it.band[3].ToString());

            dgvGroups.Rows.Clear();
            cmbGroupCh.Items.Clear();
            foreach (Utils.ItemBIdName slot in slots)
                cmbGroupCh.Items.Add(slot);
            foreach (ptcBConfig.CHModule_ShiftLight_Group g in _shift.groups)
            {
                // The channel cell shows the slot name while its Tag keeps the byte slot id that
                // ChangeConfig reads. Find always matches, because AddSlot listed every group slot
                // above. LEDs are shown as four hex digits, e.g. 0x00F3.
                int r = dgvGroups.Rows.Add(slots.Find(x => x.id == g.ch).name, g.flash_on.ToString(), g.flash_off.ToString(), "", "", "0x" + g.leds.ToString("X4"));
                dgvGroups.Rows[r].Cells[colGroupCh.Index].Tag = g.ch;
                dgvGroups.Rows[r].Cells[colGroupColorOn.Index].Style.BackColor = ToColor(g.color_on);
                dgvGroups.Rows[r].Cells[colGroupColorOff.Index].Style.BackColor = ToColor(g.color_off);
            }
            // Adding is disabled once MOD_SHIFTLIGHTS_GROUP_MAX groups exist.
            btnAddGroup.Enabled = _shift.groups.Length < ptcBConfig.MOD_SHIFTLIGHTS_GROUP_MAX;
            // Brings cmbGroupCh in line with whatever row is current after the refill; the handler
            // does not use its arguments.
            dgvGroups_SelectionChanged(null, null);

            _loadingConfig = false;
            // Button state is set last, from the device's current readiness.
            enableDeviceComponents(Utils.DeviceIsReady(_dev));
        }

        /// <summary>
        /// A slot not already listed is added under its bare number, e.g. "7".
        /// </summary>
        private static void AddSlot(List<Utils.ItemBIdName> slots, byte ch)
        {
            if (!slots.Exists(s => s.id == ch))
                slots.Add(new Utils.ItemBIdName(ch, ch.ToString()));
        }

        private static void SetSlotCombo(ComboBox cmb, List<Utils.ItemBIdName> slots, byte ch)
        {
            cmb.Items.Clear();
            foreach (Utils.ItemBIdName slot in slots)
                cmb.Items.Add(slot);
            // FindIndex gives -1 for a missing slot, which leaves the combo empty;
            // LoadConfiguration adds every configured slot before this is called.
            cmb.SelectedIndex = slots.FindIndex(s => s.id == ch);
        }

        private static Color ToColor(uint color)
        {
            // Forces the alpha byte to 0xFF so stored colours show opaque; e.g. 0x00FF0000 becomes
            // opaque red.
            return Color.FromArgb((int)(color | 0xFF000000));
        }

        #endregion

        #region Cambios

        /// <summary>
        /// Writes the module settings shown in the form into the configuration (X00).
        /// </summary>
        protected override bool ChangeConfig()
        {
            // Stops before reading any control when the base check fails.
            if (!base.ChangeConfig()) return false;

            // Starting from the loaded record keeps the members the form does not show at their
            // loaded values.
            var shift = _shift;
            shift.model = (byte)nupModel.Value;
            shift.brightness = (byte)nupBrightness.Value;
            shift.can_address = (ushort)nupCanAddress.Value;

            // SlotOf keeps the previous slot when the combo has no selection.
            shift.vumeter.ch_a = SlotOf(cmbChA, shift.vumeter.ch_a);
            shift.vumeter.ch_b = SlotOf(cmbChB, shift.vumeter.ch_b);
            shift.vumeter.ch_mode = SlotOf(cmbChMode, shift.vumeter.ch_mode);
            shift.vumeter.mode = (byte)nupMode.Value;
            shift.vumeter.limit_color = Utils.ColorToUInt32(btnLimitColor.BackColor);
            shift.vumeter.time_on_b4 = (ushort)nupTimeOn.Value;
            shift.vumeter.time_off_b4 = (ushort)nupTimeOff.Value;

            // Both colour arrays are rebuilt to the grid's row count, so they end up the same
            // length even if the loaded compensation array was shorter.
            shift.vumeter.leds_color = new uint[dgvLeds.Rows.Count];
            shift.vumeter.comp_leds_color = new uint[dgvLeds.Rows.Count];
            for (int i = 0; i < dgvLeds.Rows.Count; i++)
            {
                shift.vumeter.leds_color[i] = Utils.ColorToUInt32(dgvLeds.Rows[i].Cells[colLedColor.Index].Style.BackColor);
                shift.vumeter.comp_leds_color[i] = Utils.ColorToUInt32(dgvLeds.Rows[i].Cells[colLedComp.Index].Style.BackColor);
            }

            shift.vumeter.band_leds = new ushort[dgvBands.Rows.Count];
            for (int i = 0; i < dgvBands.Rows.Count; i++)
                shift.vumeter.band_leds[i] = Convert.ToUInt16(dgvBands.Rows[i].Cells[colBandLeds.Index].Value);

            shift.vumeter.items = new ptcBConfig.CHModule_ShiftLight_VU_Item[dgvItems.Rows.Count];
            for (int i = 0; i < dgvItems.Rows.Count; i++)
            {
                DataGridViewRow row = dgvItems.Rows[i];
                shift.vumeter.items[i].value = Convert.ToInt16(row.Cells[colItemValue.Index].Value);
                // band gets MOD_SHIFTLIGHTS_VU_BANDS entries from consecutive columns starting at
                // colItemBand1, so the grid's column order matters.
                shift.vumeter.items[i].band = new short[ptcBConfig.MOD_SHIFTLIGHTS_VU_BANDS];
                for (int b = 0; b < ptcBConfig.MOD_SHIFTLIGHTS_VU_BANDS; b++)
                    shift.vumeter.items[i].band[b] = Convert.ToInt16(row.Cells[colItemBand1.Index + b].Value);
            }

            shift.groups = new ptcBConfig.CHModule_ShiftLight_Group[dgvGroups.Rows.Count];
            for (int i = 0; i < dgvGroups.Rows.Count; i++)
            {
                DataGridViewRow row = dgvGroups.Rows[i];
                // The slot comes from the cell Tag, set at load, by btnAddGroup or through
                // cmbGroupCh, never from the displayed name.
                shift.groups[i].ch = (byte)row.Cells[colGroupCh.Index].Tag;
                shift.groups[i].flash_on = Convert.ToUInt16(row.Cells[colGroupFlashOn.Index].Value);
                shift.groups[i].flash_off = Convert.ToUInt16(row.Cells[colGroupFlashOff.Index].Value);
                shift.groups[i].color_on = Utils.ColorToUInt32(row.Cells[colGroupColorOn.Index].Style.BackColor);
                shift.groups[i].color_off = Utils.ColorToUInt32(row.Cells[colGroupColorOff.Index].Style.BackColor);
                // The 0x prefix is stripped and the rest parsed as base 16; e.g. 0x00F3 gives 243.
                shift.groups[i].leds = Convert.ToUInt16(row.Cells[colGroupLeds.Index].Value.ToString().Replace("0x", ""), 16);
            }

            var module = _module;
            module.config = shift;
            // _saving covers both the write and the UpdateVumeterShiftLight call.
            _saving = true;
            bool ok = ChangeChConfig(ptcBConfig.ID_CH_MOD_SHIFTLIGHT, module);
            // The vumeter gets one item per gear once it has an RPM channel.
            if (ok && shift.vumeter.ch_a != _shift.vumeter.ch_a)
                _dev.UpdateVumeterShiftLight();
            // _saving is lowered before the message box and the queued reload, so that reload runs
            // in full.
            _saving = false;
            if (!ok)
                MessageBox.Show("Verifique los datos ingresados", "Configuración Incorrecta", MessageBoxButtons.OK, MessageBoxIcon.Error);
            // Shows what the configuration holds now, after the grids' events are over.
            BeginInvoke(new Action(LoadConfiguration));
            return ok;
        }

        private static byte SlotOf(ComboBox cmb, byte current)
        {
            // Gives the selected slot's id, or current when nothing, or something other than a
            // slot, is selected.
            return cmb.SelectedItem is Utils.ItemBIdName slot ? slot.id : current;
        }

        private void UpdateConfig(object sender, EventArgs e)
        {
            // Shared by value changes and committed combo choices; ChangeConfig reports its own
            // failures, so the result is ignored.
            ChangeConfig();
        }

        private void btnLimitColor_Click(object sender, EventArgs e)
        {
            colorDialog.Color = btnLimitColor.BackColor;
            // Cancelling the dialog leaves both the colour and the configuration untouched.
            if (colorDialog.ShowDialog(this) == DialogResult.OK)
            {
                btnLimitColor.BackColor = colorDialog.Color;
                ChangeConfig();
            }
        }

        private void dgvColor_CellClick(object sender, DataGridViewCellEventArgs e)
        {
            var grid = (DataGridView)sender;
            // Shared by the LED and group grids: header clicks (row -1) are ignored, and only the
            // four colour columns open the picker.
            if (e.RowIndex < 0) return;
            DataGridViewColumn col = grid.Columns[e.ColumnIndex];
            if (col != colLedColor && col != colLedComp && col != colGroupColorOn && col != colGroupColorOff) return;
            DataGridViewCell cell = grid.Rows[e.RowIndex].Cells[e.ColumnIndex];
            colorDialog.Color = cell.Style.BackColor;
            if (colorDialog.ShowDialog(this) == DialogResult.OK)
            {
                cell.Style.BackColor = colorDialog.Color;
                ChangeConfig();
            }
        }

        private void dgv_CellValidating(object sender, DataGridViewCellValidatingEventArgs e)
        {
            var grid = (DataGridView)sender;
            DataGridViewColumn col = grid.Columns[e.ColumnIndex];
            // Read-only and colour cells are never typed into, so they skip validation.
            if (col.ReadOnly || col == colLedColor || col == colLedComp
                || col == colGroupColorOn || col == colGroupColorOff) return;
            string text = e.FormattedValue.ToString();
            bool valid;
            // Group LED masks take hex with or without 0x; item cells take signed 16-bit numbers,
            // e.g. -5; every other editable cell needs 0 to 65535.
            if (col == colGroupLeds)
                valid = ushort.TryParse(text.Replace("0x", ""), System.Globalization.NumberStyles.HexNumber, null, out _);
            else if (grid == dgvItems)
                valid = short.TryParse(text, out _);
            else
                valid = ushort.TryParse(text, out _);
            // Cancelling keeps the editor open until the text parses, so the Convert calls in
            // ChangeConfig get parseable text.
            e.Cancel = !valid;
        }

        private void dgv_CellValueChanged(object sender, DataGridViewCellEventArgs e)
        {
            // Changes raised for the header row (-1) are skipped.
            if (e.RowIndex >= 0)
                ChangeConfig();
        }

        private void dgvGroups_SelectionChanged(object sender, EventArgs e)
        {
            // The channel shown is the selected group's.
            DataGridViewRow row = dgvGroups.CurrentRow;
            // Clearing the selection first means a row whose Tag is not a byte leaves the combo
            // empty rather than showing the previous row's slot.
            cmbGroupCh.Enabled = row != null;
            cmbGroupCh.SelectedIndex = -1;
            if (row != null && row.Cells[colGroupCh.Index].Tag is byte ch)
                foreach (Utils.ItemBIdName slot in cmbGroupCh.Items)
                    if (slot.id == ch)
                        cmbGroupCh.SelectedItem = slot;
        }

        private void cmbGroupCh_SelectionChangeCommitted(object sender, EventArgs e)
        {
            DataGridViewRow row = dgvGroups.CurrentRow;
            if (row == null || !(cmbGroupCh.SelectedItem is Utils.ItemBIdName slot)) return;
            // Tag is set before Value, because setting Value raises CellValueChanged, and the
            // ChangeConfig it runs reads the slot from Tag.
            row.Cells[colGroupCh.Index].Tag = slot.id;
            row.Cells[colGroupCh.Index].Value = slot.name;
        }

        private void btnAddGroup_Click(object sender, EventArgs e)
        {
            // The row is filled with _loadingConfig raised; then a single ChangeConfig stores the
            // new group with a disabled slot, white on and black off colours, and no LEDs.
            _loadingConfig = true;
            int r = dgvGroups.Rows.Add("Deshabilitado", "0", "0", "", "", "0x0000");
            dgvGroups.Rows[r].Cells[colGroupCh.Index].Tag = ptcBConfig.MOD_SHIFTLIGHTS_CH_DISABLED;
            dgvGroups.Rows[r].Cells[colGroupColorOn.Index].Style.BackColor = Color.White;
            dgvGroups.Rows[r].Cells[colGroupColorOff.Index].Style.BackColor = Color.Black;
            _loadingConfig = false;
            ChangeConfig();
        }

        private void btnRemoveGroup_Click(object sender, EventArgs e)
        {
            if (dgvGroups.CurrentRow == null) return;
            // The removed row is simply missing from the next record ChangeConfig writes.
            dgvGroups.Rows.Remove(dgvGroups.CurrentRow);
            ChangeConfig();
        }

        private void btnAddChannel_Click(object sender, EventArgs e)
        {
            if (!(cmbAddChannel.SelectedItem is Utils.ItemIdValue ch)) return;
            // An empty id in the returned entry means no slot was added; the form reloads either
            // way to show the device's state.
            ptcBConfig.ChannelRefIDName added = _dev.GetAddShiftLigthsOutputChannel(ch.id);
            if (string.IsNullOrEmpty(added.id))
                MessageBox.Show("No se pudo agregar el canal: no hay un dispositivo CAN de salida o no quedan lugares libres.", "Shift-Light", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
            LoadConfiguration();
        }

        private void btnRemoveChannel_Click(object sender, EventArgs e)
        {
            // Needs exactly one selected output; its Tag holds the channel id set during load.
            if (lvwOutputs.SelectedItems.Count != 1) return;
            _dev.RemoveShiftLigthsOutputChannel((string)lvwOutputs.SelectedItems[0].Tag);
            LoadConfiguration();
        }

        #endregion

        #region Envío

        public override void enableDeviceComponents(bool enabled)
        {
            btnSend.Enabled = enabled;
        }

        /// <summary>
        /// Sends the module configuration to the shift-light module through its channel: the
        /// mask marks the CAN output slots that carry a channel.
        /// </summary>
        private void btnSend_Click(object sender, EventArgs e)
        {
            if (!Utils.DeviceCheckConnection(_dev)) return;

            var chList = new List<ptcBConfig.ChannelRefIDName>();
            _dev.GetShiftLigthsOutputChannel(ref chList);
            // Bit refCh is set for each output slot; e.g. slots 0, 2 and 5 give mask 0x25.
            ulong mask = 0;
            foreach (ptcBConfig.ChannelRefIDName ch in chList)
                mask |= 1UL << ch.refCh;

            var value = new ptcBConfig.ChBArrayValue();
            value.id = ptcBConfig.ID_CH_MOD_SHIFTLIGHT;
            value.type = ptcBConfig.BArray_Type.CONFIG;
            value.mask = mask;
            // Sends _module as LoadConfiguration last read it, Base64-encoded as GetModuleRecord
            // serializes it.
            value.data = Convert.ToBase64String(_dev.GetModuleRecord(_module));
            _dev.ProcessCmd(ptcNG.CmdRxCodes.SEND_CONFIG_SHIFT_LIGHTS, value);
        }

        #endregion

        private void btnClose_Click(object sender, EventArgs e)
        {
            Close();
        }

        #region Código generado por el Diseñador de Windows Forms

        /// <summary>
        /// nupCanAddress shows hex and stops at 0x7FF, the largest 11-bit value.
        /// </summary>
        private void InitializeComponent()
        {
            colorDialog = new ColorDialog();
            gboxModule = new GroupBox();
            lblRevisionTitle = new Label();
            lblRevision = new Label();
            lblModel = new Label();
            nupModel = new NumericUpDown();
            lblBrightness = new Label();
            nupBrightness = new NumericUpDown();
            lblCanAddress = new Label();
            nupCanAddress = new NumericUpDown();
            gboxVumeter = new GroupBox();
            lblChA = new Label();
            cmbChA = new ComboBox();
            lblChB = new Label();
            cmbChB = new ComboBox();
            lblChMode = new Label();
            cmbChMode = new ComboBox();
            lblMode = new Label();
            nupMode = new NumericUpDown();
            lblLimitColor = new Label();
            btnLimitColor = new Button();
            lblTimeOn = new Label();
            nupTimeOn = new NumericUpDown();
            lblTimeOff = new Label();
            nupTimeOff = new NumericUpDown();
            gboxOutputs = new GroupBox();
            lblOutput = new Label();
            lvwOutputs = new ListView();
            colOutSlot = new ColumnHeader();
            colOutId = new ColumnHeader();
            colOutName = new ColumnHeader();
            cmbAddChannel = new ComboBox();
            btnAddChannel = new Button();
            btnRemoveChannel = new Button();
            tabVumeter = new TabControl();
            tabLeds = new TabPage();
            dgvLeds = new DataGridView();
            colLedName = new DataGridViewTextBoxColumn();
            colLedColor = new DataGridViewTextBoxColumn();
            colLedComp = new DataGridViewTextBoxColumn();
            tabBands = new TabPage();
            dgvBands = new DataGridView();
            colBandName = new DataGridViewTextBoxColumn();
            colBandLeds = new DataGridViewTextBoxColumn();
            tabItems = new TabPage();
            dgvItems = new DataGridView();
            colItemValue = new DataGridViewTextBoxColumn();
            colItemBand1 = new DataGridViewTextBoxColumn();
            colItemBand2 = new DataGridViewTextBoxColumn();
            colItemBand3 = new DataGridViewTextBoxColumn();
            colItemBand4 = new DataGridViewTextBoxColumn();
            tabGroups = new TabPage();
            dgvGroups = new DataGridView();
            colGroupCh = new DataGridViewTextBoxColumn();
            colGroupFlashOn = new DataGridViewTextBoxColumn();
            colGroupFlashOff = new DataGridViewTextBoxColumn();
            colGroupColorOn = new DataGridViewTextBoxColumn();
            colGroupColorOff = new DataGridViewTextBoxColumn();
            colGroupLeds = new DataGridViewTextBoxColumn();
            lblGroupCh = new Label();
            cmbGroupCh = new ComboBox();
            btnAddGroup = new Button();
            btnRemoveGroup = new Button();
            btnSend = new Button();
            btnClose = new Button();
            gboxModule.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)nupModel).BeginInit();
            ((System.ComponentModel.ISupportInitialize)nupBrightness).BeginInit();
            ((System.ComponentModel.ISupportInitialize)nupCanAddress).BeginInit();
            gboxVumeter.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)nupMode).BeginInit();
            ((System.ComponentModel.ISupportInitialize)nupTimeOn).BeginInit();
            ((System.ComponentModel.ISupportInitialize)nupTimeOff).BeginInit();
            gboxOutputs.SuspendLayout();
            tabVumeter.SuspendLayout();
            tabLeds.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)dgvLeds).BeginInit();
            tabBands.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)dgvBands).BeginInit();
            tabItems.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)dgvItems).BeginInit();
            tabGroups.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)dgvGroups).BeginInit();
            SuspendLayout();
            // 
            // gboxModule
            // 
            gboxModule.Controls.Add(lblRevisionTitle);
            gboxModule.Controls.Add(lblRevision);
            gboxModule.Controls.Add(lblModel);
            gboxModule.Controls.Add(nupModel);
            gboxModule.Controls.Add(lblBrightness);
            gboxModule.Controls.Add(nupBrightness);
            gboxModule.Controls.Add(lblCanAddress);
            gboxModule.Controls.Add(nupCanAddress);
            gboxModule.Location = new Point(12, 12);
            gboxModule.Name = "gboxModule";
            gboxModule.Size = new Size(330, 100);
            gboxModule.Text = "Módulo";
            // 
            // lblRevisionTitle
            // 
            lblRevisionTitle.AutoSize = true;
            lblRevisionTitle.Location = new Point(180, 23);
            lblRevisionTitle.Name = "lblRevisionTitle";
            lblRevisionTitle.Text = "Revisión:";
            // 
            // lblRevision
            // 
            lblRevision.AutoSize = true;
            lblRevision.Location = new Point(240, 23);
            lblRevision.Name = "lblRevision";
            // 
            // lblModel
            // 
            lblModel.AutoSize = true;
            lblModel.Location = new Point(10, 23);
            lblModel.Name = "lblModel";
            lblModel.Text = "Modelo:";
            // 
            // nupModel
            // 
            nupModel.Location = new Point(100, 20);
            nupModel.Maximum = 255;
            nupModel.Name = "nupModel";
            nupModel.Size = new Size(60, 20);
            nupModel.ValueChanged += UpdateConfig;
            // 
            // lblBrightness
            // 
            lblBrightness.AutoSize = true;
            lblBrightness.Location = new Point(10, 49);
            lblBrightness.Name = "lblBrightness";
            lblBrightness.Text = "Brillo (%):";
            // 
            // nupBrightness
            // 
            nupBrightness.Location = new Point(100, 46);
            nupBrightness.Maximum = ptcBConfig.MDRV_LIMIT_PWM_HIGH;
            nupBrightness.Name = "nupBrightness";
            nupBrightness.Size = new Size(60, 20);
            nupBrightness.ValueChanged += UpdateConfig;
            // 
            // lblCanAddress
            // 
            lblCanAddress.AutoSize = true;
            lblCanAddress.Location = new Point(10, 75);
            lblCanAddress.Name = "lblCanAddress";
            lblCanAddress.Text = "Dirección CAN:";
            // 
            // nupCanAddress
            // 
            nupCanAddress.Hexadecimal = true;
            nupCanAddress.Location = new Point(100, 72);
            nupCanAddress.Maximum = 0x7FF;
            nupCanAddress.Name = "nupCanAddress";
            nupCanAddress.Size = new Size(60, 20);
            nupCanAddress.ValueChanged += UpdateConfig;
            // 
            // gboxVumeter
            // 
            gboxVumeter.Controls.Add(lblChA);
            gboxVumeter.Controls.Add(cmbChA);
            gboxVumeter.Controls.Add(lblChB);
            gboxVumeter.Controls.Add(cmbChB);
            gboxVumeter.Controls.Add(lblChMode);
            gboxVumeter.Controls.Add(cmbChMode);
            gboxVumeter.Controls.Add(lblMode);
            gboxVumeter.Controls.Add(nupMode);
            gboxVumeter.Controls.Add(lblLimitColor);
            gboxVumeter.Controls.Add(btnLimitColor);
            gboxVumeter.Controls.Add(lblTimeOn);
            gboxVumeter.Controls.Add(nupTimeOn);
            gboxVumeter.Controls.Add(lblTimeOff);
            gboxVumeter.Controls.Add(nupTimeOff);
            gboxVumeter.Location = new Point(12, 118);
            gboxVumeter.Name = "gboxVumeter";
            gboxVumeter.Size = new Size(330, 186);
            gboxVumeter.Text = "Vúmetro";
            // 
            // lblChA
            // 
            lblChA.AutoSize = true;
            lblChA.Location = new Point(10, 23);
            lblChA.Name = "lblChA";
            lblChA.Text = "Canal A:";
            // 
            // cmbChA
            // 
            cmbChA.DropDownStyle = ComboBoxStyle.DropDownList;
            cmbChA.Location = new Point(130, 20);
            cmbChA.Name = "cmbChA";
            cmbChA.Size = new Size(190, 21);
            cmbChA.SelectionChangeCommitted += UpdateConfig;
            // 
            // lblChB
            // 
            lblChB.AutoSize = true;
            lblChB.Location = new Point(10, 50);
            lblChB.Name = "lblChB";
            lblChB.Text = "Canal B:";
            // 
            // cmbChB
            // 
            cmbChB.DropDownStyle = ComboBoxStyle.DropDownList;
            cmbChB.Location = new Point(130, 47);
            cmbChB.Name = "cmbChB";
            cmbChB.Size = new Size(190, 21);
            cmbChB.SelectionChangeCommitted += UpdateConfig;
            // 
            // lblChMode
            // 
            lblChMode.AutoSize = true;
            lblChMode.Location = new Point(10, 77);
            lblChMode.Name = "lblChMode";
            lblChMode.Text = "Canal de modo:";
            // 
            // cmbChMode
            // 
            cmbChMode.DropDownStyle = ComboBoxStyle.DropDownList;
            cmbChMode.Location = new Point(130, 74);
            cmbChMode.Name = "cmbChMode";
            cmbChMode.Size = new Size(190, 21);
            cmbChMode.SelectionChangeCommitted += UpdateConfig;
            // 
            // lblMode
            // 
            lblMode.AutoSize = true;
            lblMode.Location = new Point(10, 104);
            lblMode.Name = "lblMode";
            lblMode.Text = "Modo:";
            // 
            // nupMode
            // 
            nupMode.Location = new Point(130, 101);
            nupMode.Maximum = 255;
            nupMode.Name = "nupMode";
            nupMode.Size = new Size(60, 20);
            nupMode.ValueChanged += UpdateConfig;
            // 
            // lblLimitColor
            // 
            lblLimitColor.AutoSize = true;
            lblLimitColor.Location = new Point(200, 104);
            lblLimitColor.Name = "lblLimitColor";
            lblLimitColor.Text = "Color límite:";
            // 
            // btnLimitColor
            // 
            btnLimitColor.FlatStyle = FlatStyle.Flat;
            btnLimitColor.Location = new Point(280, 100);
            btnLimitColor.Name = "btnLimitColor";
            btnLimitColor.Size = new Size(40, 22);
            btnLimitColor.UseVisualStyleBackColor = false;
            btnLimitColor.Click += btnLimitColor_Click;
            // 
            // lblTimeOn
            // 
            lblTimeOn.AutoSize = true;
            lblTimeOn.Location = new Point(10, 131);
            lblTimeOn.Name = "lblTimeOn";
            lblTimeOn.Text = "Banda 4 encendido (ms):";
            // 
            // nupTimeOn
            // 
            nupTimeOn.Location = new Point(160, 128);
            nupTimeOn.Maximum = 65535;
            nupTimeOn.Name = "nupTimeOn";
            nupTimeOn.Size = new Size(70, 20);
            nupTimeOn.ValueChanged += UpdateConfig;
            // 
            // lblTimeOff
            // 
            lblTimeOff.AutoSize = true;
            lblTimeOff.Location = new Point(10, 157);
            lblTimeOff.Name = "lblTimeOff";
            lblTimeOff.Text = "Banda 4 apagado (ms):";
            // 
            // nupTimeOff
            // 
            nupTimeOff.Location = new Point(160, 154);
            nupTimeOff.Maximum = 65535;
            nupTimeOff.Name = "nupTimeOff";
            nupTimeOff.Size = new Size(70, 20);
            nupTimeOff.ValueChanged += UpdateConfig;
            // 
            // gboxOutputs
            // 
            gboxOutputs.Controls.Add(lblOutput);
            gboxOutputs.Controls.Add(lvwOutputs);
            gboxOutputs.Controls.Add(cmbAddChannel);
            gboxOutputs.Controls.Add(btnAddChannel);
            gboxOutputs.Controls.Add(btnRemoveChannel);
            gboxOutputs.Location = new Point(12, 310);
            gboxOutputs.Name = "gboxOutputs";
            gboxOutputs.Size = new Size(330, 220);
            gboxOutputs.Text = "Canales enviados al módulo";
            // 
            // lblOutput
            // 
            lblOutput.AutoSize = true;
            lblOutput.Location = new Point(10, 20);
            lblOutput.Name = "lblOutput";
            // 
            // lvwOutputs
            // 
            lvwOutputs.Columns.AddRange(new ColumnHeader[] { colOutSlot, colOutId, colOutName });
            lvwOutputs.FullRowSelect = true;
            lvwOutputs.GridLines = true;
            lvwOutputs.HideSelection = false;
            lvwOutputs.Location = new Point(10, 40);
            lvwOutputs.MultiSelect = false;
            lvwOutputs.Name = "lvwOutputs";
            lvwOutputs.Size = new Size(310, 135);
            lvwOutputs.UseCompatibleStateImageBehavior = false;
            lvwOutputs.View = View.Details;
            // 
            // colOutSlot
            // 
            colOutSlot.Text = "Lugar";
            colOutSlot.Width = 45;
            // 
            // colOutId
            // 
            colOutId.Text = "Id";
            colOutId.Width = 45;
            // 
            // colOutName
            // 
            colOutName.Text = "Canal";
            colOutName.Width = 195;
            // 
            // cmbAddChannel
            // 
            cmbAddChannel.DropDownStyle = ComboBoxStyle.DropDownList;
            cmbAddChannel.Location = new Point(10, 185);
            cmbAddChannel.Name = "cmbAddChannel";
            cmbAddChannel.Size = new Size(150, 21);
            // 
            // btnAddChannel
            // 
            btnAddChannel.Location = new Point(166, 183);
            btnAddChannel.Name = "btnAddChannel";
            btnAddChannel.Size = new Size(75, 25);
            btnAddChannel.Text = "Agregar";
            btnAddChannel.UseVisualStyleBackColor = true;
            btnAddChannel.Click += btnAddChannel_Click;
            // 
            // btnRemoveChannel
            // 
            btnRemoveChannel.Location = new Point(245, 183);
            btnRemoveChannel.Name = "btnRemoveChannel";
            btnRemoveChannel.Size = new Size(75, 25);
            btnRemoveChannel.Text = "Quitar";
            btnRemoveChannel.UseVisualStyleBackColor = true;
            btnRemoveChannel.Click += btnRemoveChannel_Click;
            // 
            // tabVumeter
            // 
            tabVumeter.Controls.Add(tabLeds);
            tabVumeter.Controls.Add(tabBands);
            tabVumeter.Controls.Add(tabItems);
            tabVumeter.Controls.Add(tabGroups);
            tabVumeter.Location = new Point(354, 18);
            tabVumeter.Name = "tabVumeter";
            tabVumeter.SelectedIndex = 0;
            tabVumeter.Size = new Size(420, 512);
            // 
            // tabLeds
            // 
            tabLeds.Controls.Add(dgvLeds);
            tabLeds.Name = "tabLeds";
            tabLeds.Padding = new Padding(3);
            tabLeds.Text = "LEDs";
            tabLeds.UseVisualStyleBackColor = true;
            // 
            // dgvLeds
            // 
            dgvLeds.AllowUserToAddRows = false;
            dgvLeds.AllowUserToDeleteRows = false;
            dgvLeds.AllowUserToResizeRows = false;
            dgvLeds.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            dgvLeds.Columns.AddRange(new DataGridViewColumn[] { colLedName, colLedColor, colLedComp });
            dgvLeds.Dock = DockStyle.Fill;
            dgvLeds.Name = "dgvLeds";
            dgvLeds.ReadOnly = true;
            dgvLeds.RowHeadersVisible = false;
            dgvLeds.CellClick += dgvColor_CellClick;
            // 
            // colLedName
            // 
            colLedName.HeaderText = "LED";
            colLedName.Name = "colLedName";
            colLedName.ReadOnly = true;
            colLedName.Width = 80;
            // 
            // colLedColor
            // 
            colLedColor.HeaderText = "Color";
            colLedColor.Name = "colLedColor";
            colLedColor.ReadOnly = true;
            colLedColor.Width = 130;
            // 
            // colLedComp
            // 
            colLedComp.HeaderText = "Color compensación";
            colLedComp.Name = "colLedComp";
            colLedComp.ReadOnly = true;
            colLedComp.Width = 130;
            // 
            // tabBands
            // 
            tabBands.Controls.Add(dgvBands);
            tabBands.Name = "tabBands";
            tabBands.Padding = new Padding(3);
            tabBands.Text = "Bandas";
            tabBands.UseVisualStyleBackColor = true;
            // 
            // dgvBands
            // 
            dgvBands.AllowUserToAddRows = false;
            dgvBands.AllowUserToDeleteRows = false;
            dgvBands.AllowUserToResizeRows = false;
            dgvBands.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            dgvBands.Columns.AddRange(new DataGridViewColumn[] { colBandName, colBandLeds });
            dgvBands.Dock = DockStyle.Fill;
            dgvBands.Name = "dgvBands";
            dgvBands.RowHeadersVisible = false;
            dgvBands.CellValidating += dgv_CellValidating;
            dgvBands.CellValueChanged += dgv_CellValueChanged;
            // 
            // colBandName
            // 
            colBandName.HeaderText = "Banda";
            colBandName.Name = "colBandName";
            colBandName.ReadOnly = true;
            colBandName.Width = 80;
            // 
            // colBandLeds
            // 
            colBandLeds.HeaderText = "LEDs";
            colBandLeds.Name = "colBandLeds";
            colBandLeds.Width = 100;
            // 
            // tabItems
            // 
            tabItems.Controls.Add(dgvItems);
            tabItems.Name = "tabItems";
            tabItems.Padding = new Padding(3);
            tabItems.Text = "Marchas";
            tabItems.UseVisualStyleBackColor = true;
            // 
            // dgvItems
            // 
            dgvItems.AllowUserToAddRows = false;
            dgvItems.AllowUserToDeleteRows = false;
            dgvItems.AllowUserToResizeRows = false;
            dgvItems.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            dgvItems.Columns.AddRange(new DataGridViewColumn[] { colItemValue, colItemBand1, colItemBand2, colItemBand3, colItemBand4 });
            dgvItems.Dock = DockStyle.Fill;
            dgvItems.Name = "dgvItems";
            dgvItems.RowHeadersVisible = false;
            dgvItems.CellValidating += dgv_CellValidating;
            dgvItems.CellValueChanged += dgv_CellValueChanged;
            // 
            // colItemValue
            // 
            colItemValue.HeaderText = "Valor";
            colItemValue.Name = "colItemValue";
            colItemValue.Width = 70;
            // 
            // colItemBand1
            // 
            colItemBand1.HeaderText = "Banda 1";
            colItemBand1.Name = "colItemBand1";
            colItemBand1.Width = 70;
            // 
            // colItemBand2
            // 
            colItemBand2.HeaderText = "Banda 2";
            colItemBand2.Name = "colItemBand2";
            colItemBand2.Width = 70;
            // 
            // colItemBand3
            // 
            colItemBand3.HeaderText = "Banda 3";
            colItemBand3.Name = "colItemBand3";
            colItemBand3.Width = 70;
            // 
            // colItemBand4
            // 
            colItemBand4.HeaderText = "Banda 4";
            colItemBand4.Name = "colItemBand4";
            colItemBand4.Width = 70;
            // 
            // tabGroups
            // 
            tabGroups.Controls.Add(dgvGroups);
            tabGroups.Controls.Add(lblGroupCh);
            tabGroups.Controls.Add(cmbGroupCh);
            tabGroups.Controls.Add(btnAddGroup);
            tabGroups.Controls.Add(btnRemoveGroup);
            tabGroups.Name = "tabGroups";
            tabGroups.Padding = new Padding(3);
            tabGroups.Text = "Grupos";
            tabGroups.UseVisualStyleBackColor = true;
            // 
            // dgvGroups
            // 
            dgvGroups.AllowUserToAddRows = false;
            dgvGroups.AllowUserToDeleteRows = false;
            dgvGroups.AllowUserToResizeRows = false;
            dgvGroups.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            dgvGroups.Columns.AddRange(new DataGridViewColumn[] { colGroupCh, colGroupFlashOn, colGroupFlashOff, colGroupColorOn, colGroupColorOff, colGroupLeds });
            dgvGroups.Location = new Point(3, 3);
            dgvGroups.Name = "dgvGroups";
            dgvGroups.RowHeadersVisible = false;
            dgvGroups.Size = new Size(406, 440);
            dgvGroups.CellClick += dgvColor_CellClick;
            dgvGroups.CellValidating += dgv_CellValidating;
            dgvGroups.CellValueChanged += dgv_CellValueChanged;
            dgvGroups.SelectionChanged += dgvGroups_SelectionChanged;
            // 
            // colGroupCh
            // 
            colGroupCh.HeaderText = "Canal";
            colGroupCh.Name = "colGroupCh";
            colGroupCh.ReadOnly = true;
            colGroupCh.Width = 100;
            // 
            // colGroupFlashOn
            // 
            colGroupFlashOn.HeaderText = "ON (ms)";
            colGroupFlashOn.Name = "colGroupFlashOn";
            colGroupFlashOn.Width = 60;
            // 
            // colGroupFlashOff
            // 
            colGroupFlashOff.HeaderText = "OFF (ms)";
            colGroupFlashOff.Name = "colGroupFlashOff";
            colGroupFlashOff.Width = 60;
            // 
            // colGroupColorOn
            // 
            colGroupColorOn.HeaderText = "Color ON";
            colGroupColorOn.Name = "colGroupColorOn";
            colGroupColorOn.ReadOnly = true;
            colGroupColorOn.Width = 60;
            // 
            // colGroupColorOff
            // 
            colGroupColorOff.HeaderText = "Color OFF";
            colGroupColorOff.Name = "colGroupColorOff";
            colGroupColorOff.ReadOnly = true;
            colGroupColorOff.Width = 60;
            // 
            // colGroupLeds
            // 
            colGroupLeds.HeaderText = "LEDs";
            colGroupLeds.Name = "colGroupLeds";
            colGroupLeds.Width = 60;
            // 
            // lblGroupCh
            // 
            lblGroupCh.AutoSize = true;
            lblGroupCh.Location = new Point(6, 458);
            lblGroupCh.Name = "lblGroupCh";
            lblGroupCh.Text = "Canal:";
            // 
            // cmbGroupCh
            // 
            cmbGroupCh.DropDownStyle = ComboBoxStyle.DropDownList;
            cmbGroupCh.Location = new Point(50, 454);
            cmbGroupCh.Name = "cmbGroupCh";
            cmbGroupCh.Size = new Size(190, 21);
            cmbGroupCh.SelectionChangeCommitted += cmbGroupCh_SelectionChangeCommitted;
            // 
            // btnAddGroup
            // 
            btnAddGroup.Location = new Point(253, 452);
            btnAddGroup.Name = "btnAddGroup";
            btnAddGroup.Size = new Size(75, 25);
            btnAddGroup.Text = "Agregar";
            btnAddGroup.UseVisualStyleBackColor = true;
            btnAddGroup.Click += btnAddGroup_Click;
            // 
            // btnRemoveGroup
            // 
            btnRemoveGroup.Location = new Point(334, 452);
            btnRemoveGroup.Name = "btnRemoveGroup";
            btnRemoveGroup.Size = new Size(75, 25);
            btnRemoveGroup.Text = "Quitar";
            btnRemoveGroup.UseVisualStyleBackColor = true;
            btnRemoveGroup.Click += btnRemoveGroup_Click;
            // 
            // btnSend
            // 
            btnSend.Location = new Point(568, 540);
            btnSend.Name = "btnSend";
            btnSend.Size = new Size(125, 25);
            btnSend.Text = "Enviar al Shift-Light";
            btnSend.UseVisualStyleBackColor = true;
            btnSend.Click += btnSend_Click;
            // 
            // btnClose
            // 
            btnClose.Location = new Point(699, 540);
            btnClose.Name = "btnClose";
            btnClose.Size = new Size(75, 25);
            btnClose.Text = "Cerrar";
            btnClose.UseVisualStyleBackColor = true;
            btnClose.Click += btnClose_Click;
            // 
            // frmModuleShiftLight
            // 
            AutoScaleDimensions = new SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            ClientSize = new Size(786, 575);
            Controls.Add(gboxModule);
            Controls.Add(gboxVumeter);
            Controls.Add(gboxOutputs);
            Controls.Add(tabVumeter);
            Controls.Add(btnSend);
            Controls.Add(btnClose);
            FormBorderStyle = FormBorderStyle.FixedSingle;
            KeyPreview = true;
            MaximizeBox = false;
            Name = "frmModuleShiftLight";
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            Text = "Shift-Light";
            gboxModule.ResumeLayout(false);
            gboxModule.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)nupModel).EndInit();
            ((System.ComponentModel.ISupportInitialize)nupBrightness).EndInit();
            ((System.ComponentModel.ISupportInitialize)nupCanAddress).EndInit();
            gboxVumeter.ResumeLayout(false);
            gboxVumeter.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)nupMode).EndInit();
            ((System.ComponentModel.ISupportInitialize)nupTimeOn).EndInit();
            ((System.ComponentModel.ISupportInitialize)nupTimeOff).EndInit();
            gboxOutputs.ResumeLayout(false);
            gboxOutputs.PerformLayout();
            tabLeds.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)dgvLeds).EndInit();
            tabBands.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)dgvBands).EndInit();
            tabItems.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)dgvItems).EndInit();
            tabGroups.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)dgvGroups).EndInit();
            tabVumeter.ResumeLayout(false);
            ResumeLayout(false);
        }

        #endregion

        /// <summary>
        /// One ColorDialog serves the limit-colour button and both colour grids, each of which
        /// first sets it to the current colour.
        /// </summary>
        private ColorDialog colorDialog;
        private GroupBox gboxModule;
        private Label lblRevisionTitle;
        private Label lblRevision;
        private Label lblModel;
        private NumericUpDown nupModel;
        private Label lblBrightness;
        private NumericUpDown nupBrightness;
        private Label lblCanAddress;
        private NumericUpDown nupCanAddress;
        private GroupBox gboxVumeter;
        private Label lblChA;
        private ComboBox cmbChA;
        private Label lblChB;
        private ComboBox cmbChB;
        private Label lblChMode;
        private ComboBox cmbChMode;
        private Label lblMode;
        private NumericUpDown nupMode;
        private Label lblLimitColor;
        private Button btnLimitColor;
        private Label lblTimeOn;
        private NumericUpDown nupTimeOn;
        private Label lblTimeOff;
        private NumericUpDown nupTimeOff;
        private GroupBox gboxOutputs;
        private Label lblOutput;
        private ListView lvwOutputs;
        private ColumnHeader colOutSlot;
        private ColumnHeader colOutId;
        private ColumnHeader colOutName;
        private ComboBox cmbAddChannel;
        private Button btnAddChannel;
        private Button btnRemoveChannel;
        private TabControl tabVumeter;
        private TabPage tabLeds;
        /// <summary>
        /// The whole grid is read-only, so its colours change only through the picker and its row
        /// count comes from the loaded leds_color.
        /// </summary>
        private DataGridView dgvLeds;
        private DataGridViewTextBoxColumn colLedName;
        private DataGridViewTextBoxColumn colLedColor;
        private DataGridViewTextBoxColumn colLedComp;
        private TabPage tabBands;
        private DataGridView dgvBands;
        private DataGridViewTextBoxColumn colBandName;
        private DataGridViewTextBoxColumn colBandLeds;
        private TabPage tabItems;
        private DataGridView dgvItems;
        private DataGridViewTextBoxColumn colItemValue;
        private DataGridViewTextBoxColumn colItemBand1;
        private DataGridViewTextBoxColumn colItemBand2;
        private DataGridViewTextBoxColumn colItemBand3;
        private DataGridViewTextBoxColumn colItemBand4;
        private TabPage tabGroups;
        private DataGridView dgvGroups;
        private DataGridViewTextBoxColumn colGroupCh;
        private DataGridViewTextBoxColumn colGroupFlashOn;
        private DataGridViewTextBoxColumn colGroupFlashOff;
        private DataGridViewTextBoxColumn colGroupColorOn;
        private DataGridViewTextBoxColumn colGroupColorOff;
        private DataGridViewTextBoxColumn colGroupLeds;
        private Label lblGroupCh;
        /// <summary>
        /// Edits the slot of the current group row, since the channel column itself is read-only.
        /// </summary>
        private ComboBox cmbGroupCh;
        private Button btnAddGroup;
        private Button btnRemoveGroup;
        private Button btnSend;
        private Button btnClose;
    }
}
