/*
 * Edits one CAN bus channel: its device fields (direction, data type, address mode, hex address,
 * alignment, receive timeout, transmit rate) and a list of groups, each holding entries that tie a
 * byte slice of the frame (length, offset, mask, multiplier, divisor, adder) to a channel.
 * LoadConfiguration copies ctlMainChInfo.chConfig into the controls. The edit handlers change
 * chConfig.config, store it with SetConfig, then call ChangeConfig, which adds the device fields,
 * commits, updates the device's CAN sub-status and reloads. While code fills controls,
 * _loadingConfig and updatingChannel stay set so that the change events it fires write nothing
 * back.
 */
using System;
using System.Linq;
using System.Windows.Forms;

namespace DashConfig
{
    public partial class frmConfigCANBus : ChildForm
    {
        /// <summary>
        /// Set while code fills the channel or group controls; ChangeSIDChannel and ChangeGroup do
        /// nothing while it is true.
        /// </summary>
        private bool updatingChannel;
        /// <summary>
        /// Index into config.ch_list and into gridGroup rows; -1 means no group is selected.
        /// </summary>
        private int selectedGroup = -1;
        /// <summary>
        /// Index into the selected group's lst_ch and into gridChannels rows; -1 means no channel
        /// is selected, which disables the channel editor.
        /// </summary>
        private int selectedCh = -1;

        /// <summary>
        /// Controls are created first, then linked to the device; the combo boxes are filled here,
        /// once, and LoadConfiguration only selects among these items.
        /// </summary>
        public frmConfigCANBus(ref Taldavo.ptcNG dev, string chId)
        {
            this.InitializeComponent();

            // Stores the device in the base class field _dev, which later calls use for channel
            // info, free SIDs and sub-status.
            this.LinkDevice(ref dev);

            this.ctlMainChInfo.LinkDeviceAndCh(ref dev, chId);
            this.ctlMainChInfo.ChConfigurationChanged += new uctlMainChannel.ChangeConfigurationEventHandler(this.ChangeConfig);
            // A change to the channel list is routed to the base class ListLoadConfiguracion
            // instead of ChangeConfig.
            this.ctlMainChInfo.ChListConfigurationChanged += new uctlMainChannel.ChangeConfigurationEventHandler(this.ListLoadConfiguracion);

            // The two per-entry controls start unbound ("") and get a channel id only when
            // UpdateCh shows an entry.
            this.ctlInputChLink1.LinkDeviceAndCh(ref dev, "");
            this.ctlInputChLink1.ChannelSelected += new ctlInputChLink.SelectedChEventHandler(this.CtlInputChLink1_ChannelSelected);

            this.ctlChInfoUnitV1.LinkDeviceAndCh(ref dev, "");
            this.ctlChInfoUnitV1.ChConfigurationChanged += new uctlMainChannel.ChangeConfigurationEventHandler(this.ChangeConfig);
            // Both events of the reception control commit the whole configuration.
            this.ctlChInfoUnitV1.ChListConfigurationChanged += new uctlMainChannel.ChangeConfigurationEventHandler(this.ChangeConfig);

            // Tipo de dirección
            this.cmbAddressType.Items.Clear();
            // Each mode id is paired with the text at the same index, so CAN_MODE and CAN_MODE_STR
            // must have matching lengths; SelectItem later finds an entry by its id.
            for (int i = 0; i < Taldavo.ptcBConfig.CAN_MODE.Length; i++)
            {
                this.cmbAddressType.Items.Add(new Utils.ItemBIdName(Taldavo.ptcBConfig.CAN_MODE[i],
                                                                    Taldavo.ptcBConfig.CAN_MODE_STR[i]));
            }

            // Alineación
            this.cmbAlignment.Items.Clear();
            for (int i = 0; i < Taldavo.ptcBConfig.CAN_ALIGN.Length; i++)
            {
                this.cmbAlignment.Items.Add(new Utils.ItemBIdName(Taldavo.ptcBConfig.CAN_ALIGN[i],
                                                                    Taldavo.ptcBConfig.CAN_ALIGN_STR[i]));
            }

            // Frecuencia de transmisión
            this.cmbTxFreq.Items.Clear();
            // Rates are added as plain values: LoadConfiguration selects the item equal to the
            // stored rate as a byte, and ChangeConfig unboxes the selection as a byte.
            for (int i = 0; i < Taldavo.ptcBConfig.CAN_TX_HZ.Length; i++)
            {
                this.cmbTxFreq.Items.Add(Taldavo.ptcBConfig.CAN_TX_HZ[i]);
            }

            // Tipo de datos
            this.cmbType.Items.Clear();
            for (int i = 0; i < Taldavo.ptcBConfig.CAN_TDATA.Length; i++)
            {
                this.cmbType.Items.Add(new Utils.ItemBIdName(Taldavo.ptcBConfig.CAN_TDATA[i],
                                                             Taldavo.ptcBConfig.CAN_TDATA_STR[i]));
            }

            // Direction
            this.cmbDirection.Items.Clear();
            for (int i = 0; i < Taldavo.ptcBConfig.CAN_DIR.Length; i++)
            {
                this.cmbDirection.Items.Add(new Utils.ItemBIdName(Taldavo.ptcBConfig.CAN_DIR[i],
                                                                    Taldavo.ptcBConfig.CAN_DIR_STR[i]));
            }

            // Hidden for now; nothing in this class shows it again.
            lblInformation.Visible = false;
        }

        /// <summary>
        /// Called when the transmission channel picker closes.
        /// </summary>
        private void CtlInputChLink1_ChannelSelected(DialogResult result)
        {
            // Both OK and Abort store the picker's current chId into the selected entry; other
            // results change nothing.
            if (result == DialogResult.OK || result == DialogResult.Abort)
            {
                // Actualizar info del canal en la lista
                ChangeSIDChannel(null, null);
            }
        }

        /// <summary>
        /// Switches the form to another channel of the device.
        /// </summary>
        public override void ChangeChannel(string ch_id)
        {
            // Cambiar instancia de Taldavo
            this.ctlMainChInfo.ChangeChannel(ch_id);

            // Indices from the previous channel's groups would point into the wrong lists, so both
            // selections are cleared before the reload.
            this.selectedGroup = this.selectedCh = -1;

            // Cargar configuración
            LoadConfiguration();
        }

        /// <summary>
        /// Copies the stored configuration into every control.
        /// </summary>
        public override void LoadConfiguration()
        {
            // While a save is in progress the reload is skipped; ChangeConfig clears _savingConfig
            // before it reloads.
            if (this._savingConfig) return;
            // All three flags stay true until the end, so the value events fired by the
            // assignments below are ignored by the handlers that check them.
            this._loadingConfig = this.updatingChannel = this.ctlMainChInfo.loadingConfig = true;

            // Refreshes the main control's copy, so chConfig below is the current stored
            // configuration.
            this.ctlMainChInfo.RefreshChData();
            Taldavo.ptcBConfig.CHCANBus chConfig = (Taldavo.ptcBConfig.CHCANBus)this.ctlMainChInfo.chConfig;
            Taldavo.ptcBConfig.CHCANBus_SubCH config = (Taldavo.ptcBConfig.CHCANBus_SubCH)chConfig.config;

            // A stored id with no matching item leaves the combo box with no selection.
            SelectItem(this.cmbDirection, config.type_dir);
            SelectItem(this.cmbType, config.type);
            SelectItem(this.cmbAddressType, config.modo);
            SelectItem(this.cmbAlignment, config.align);
            // Assigning Value throws if the timeout is above the spin box's 60000 maximum.
            this.cmbTxFreq.SelectedItem = (byte)config.tx_rate;
            this.nupRxTimeout.Value = config.timeout;
            // Left as typed while it reads as the stored address.
            if (this.txtAddress.Text == "" || Convert.ToUInt32(this.txtAddress.Text, 16) != config.device)
            {
                // Written in uppercase hex without a prefix, e.g. 1200 becomes "4B0".
                this.txtAddress.Text = config.device.ToString("X");
            }

            // Grupos. The rows are only rebuilt when their number changes: a group edit reloads
            // from inside the grid's CellValueChanged.
            int groups = config.ch_list == null ? 0 : config.ch_list.Length;
            if (this.gridGroup.Rows.Count != groups)
            {
                // Rows.Add(n) appends n empty rows; the loop below fills every cell.
                this.gridGroup.Rows.Clear();
                if (groups > 0) this.gridGroup.Rows.Add(groups);
            }
            for (int i = 0; i < groups; i++)
            {
                // Labels run G0, G1, ... matching the index stored in selectedGroup.
                this.gridGroup.Rows[i].Cells[colGroupIndex.Name].Value = "G" + i.ToString();
                this.gridGroup.Rows[i].Cells[colGroupOffset.Name].Value = config.ch_list[i].offset;
                this.gridGroup.Rows[i].Cells[colGroupId.Name].Value = config.ch_list[i].sub_id;
                this.gridGroup.Rows[i].Cells[colGroupMask.Name].Value = config.ch_list[i].mask.ToString("X");
            }

            // Rebuilds the channel list for the group that was selected before the reload, or none
            // if that group no longer exists.
            UpdateChannelList(this.selectedGroup);

            // All three flags are cleared together only after every control has been filled.
            this._loadingConfig = this.updatingChannel = this.ctlMainChInfo.loadingConfig = false;
        }

        /// <summary>
        /// Selects the item whose id matches; FirstOrDefault gives null when none does, which
        /// clears the selection.
        /// </summary>
        private static void SelectItem(ComboBox cmb, byte id)
        {
            cmb.SelectedItem = cmb.Items.Cast<Utils.ItemBIdName>().FirstOrDefault(item => item.id == id);
        }

        /// <summary>
        /// Commits the whole configuration; returns false without changes when the base class
        /// refuses the change.
        /// </summary>
        protected override bool ChangeConfig()
        {
            // The base class decides whether a save may happen now; its conditions are kept there.
            if (base.ChangeConfig())
            {
                // Groups and channels are already in chConfig (SetConfig); the device fields are
                // taken from the controls.
                Taldavo.ptcBConfig.CHCANBus chConfig = (Taldavo.ptcBConfig.CHCANBus)this.ctlMainChInfo.chConfig;
                Taldavo.ptcBConfig.CHCANBus_SubCH config = (Taldavo.ptcBConfig.CHCANBus_SubCH)chConfig.config;

                config.type_dir = ((Utils.ItemBIdName)this.cmbDirection.SelectedItem).id;
                config.type = ((Utils.ItemBIdName)this.cmbType.SelectedItem).id;
                config.modo = ((Utils.ItemBIdName)this.cmbAddressType.SelectedItem).id;
                config.align = ((Utils.ItemBIdName)this.cmbAlignment.SelectedItem).id;
                // An empty address box keeps the stored address instead of failing to parse.
                if (this.txtAddress.Text != "")
                {
                    config.device = Convert.ToUInt32(this.txtAddress.Text, 16);
                }
                // The spin box allows 0 to 60000, which fits in 16 bits.
                config.timeout = (UInt16)this.nupRxTimeout.Value;
                config.tx_rate = (byte)this.cmbTxFreq.SelectedItem;

                // The edited configuration is assigned back before it is committed.
                chConfig.config = config;
                this.ctlMainChInfo.ChangeConfiguration(chConfig);
                // A device is on while it has groups, and a SID channel while a group uses it.
                this._dev.UpdateCANSubStatus();

                // LoadConfiguration returns at once while _savingConfig is true, so it is cleared
                // before the reload that shows the committed values.
                this._savingConfig = false;
                LoadConfiguration();
                return true;
            }
            return false;
        }

        /// <summary>
        /// Muestra los canales del grupo, and the selected channel when it is one of them
        /// </summary>
        private void UpdateChannelList(int group)
        {
            // Reads the configuration through the main control, so the channel list reflects the
            // latest SetConfig.
            Taldavo.ptcBConfig.CHCANBus chConfig = (Taldavo.ptcBConfig.CHCANBus)this.ctlMainChInfo.chConfig;
            Taldavo.ptcBConfig.CHCANBus_SubCH config = (Taldavo.ptcBConfig.CHCANBus_SubCH)chConfig.config;

            // The header row (-1), or a group that is gone, selects none.
            if (config.ch_list == null || group >= config.ch_list.Length) group = -1;
            // A different group invalidates the channel index; the same group keeps it, so a
            // reload leaves the same entry selected.
            if (group != this.selectedGroup) this.selectedCh = -1;
            this.selectedGroup = group;

            // Rows are always rebuilt, so a deleted or added entry shows up at once.
            this.gridChannels.Rows.Clear();
            // A group without an entry list shows an empty grid.
            if (group >= 0 && config.ch_list[group].lst_ch != null)
            {
                foreach (Taldavo.ptcBConfig.CHCANBus_SID sid in config.ch_list[group].lst_ch)
                {
                    Taldavo.ptcBConfig.ChannelInfo info = new Taldavo.ptcBConfig.ChannelInfo();
                    // Name and status come from the device; a status of 1 shows "Habilitado", any
                    // other value "Deshabilitado".
                    this._dev.GetInfoCH(sid.ch_in, ref info);
                    this.gridChannels.Rows.Add(sid.ch_in, info.name, info.status == 1 ? "Habilitado" : "Deshabilitado");
                }
            }

            // Shows the kept entry, or disables the editor when none is left.
            UpdateCh(group, this.selectedCh);
        }

        /// <summary>
        /// Muestra un canal del grupo para editarlo
        /// </summary>
        private void UpdateCh(int group, int ch)
        {
            Taldavo.ptcBConfig.CHCANBus chConfig = (Taldavo.ptcBConfig.CHCANBus)this.ctlMainChInfo.chConfig;
            Taldavo.ptcBConfig.CHCANBus_SubCH config = (Taldavo.ptcBConfig.CHCANBus_SubCH)chConfig.config;

            // An index past the end of the rebuilt grid counts as no selection, e.g. entry 3 of a
            // group that now has 3 entries.
            if (group < 0 || ch < 0 || ch >= this.gridChannels.Rows.Count) ch = -1;
            this.selectedCh = ch;
            // The editor is disabled rather than cleared while nothing is selected.
            this.gboxChannel.Enabled = ch >= 0;
            if (ch < 0) return;

            // The prior value is restored at the end instead of false, because LoadConfiguration
            // calls this with the flag already set and clears it itself.
            bool updating = this.updatingChannel;
            this.updatingChannel = true;

            // The same direction test as ChangeSIDChannel, so the control shown here is the one
            // whose chId is saved back.
            Taldavo.ptcBConfig.CHCANBus_SID sid_ch = config.ch_list[group].lst_ch[ch];
            // Transmission (id 1) sends an input channel; reception fills its own CAN channel.
            bool tx = ((Utils.ItemBIdName)this.cmbDirection.SelectedItem).id == 1;
            // Only one of the two controls is visible, and both sit at the top of the editor.
            this.ctlInputChLink1.Visible = tx;
            this.ctlChInfoUnitV1.Visible = !tx;
            if (tx)
            {
                this.ctlInputChLink1.RefreshChData(sid_ch.ch_in);
            }
            else
            {
                this.ctlChInfoUnitV1.ChangeChannel(sid_ch.ch_in);
                this.ctlChInfoUnitV1.RefreshChData();
            }
            // Each stored value must lie in its spin box range (length 1 to 8, offset 0 to 250,
            // the rest -32768 to 32767) or the assignment throws.
            this.nupChLength.Value = sid_ch.length;
            this.nupChOffset.Value = sid_ch.offset;
            this.txtChMask.Text = sid_ch.mask.ToString("X");
            this.nupChMultiplier.Value = sid_ch.multiplier;
            this.nupChDivider.Value = sid_ch.divisor;
            this.nupChAdder.Value = sid_ch.adder;
            // Moves the grid's highlight to the entry now shown, which matters when the selection
            // came from code rather than a click.
            this.gridChannels.CurrentCell = this.gridChannels.Rows[ch].Cells[colChId.Name];

            // Restored only on this path; the early return above never changed the flag.
            this.updatingChannel = updating;
        }

        /// <summary>
        /// Propaga los parámetros a la clase respectiva cuando estos se actualizan en la interfaz
        /// </summary>
        private void UpdateParameters(object sender,
                                      EventArgs e)
        {
            // Commits, then lets the base class reload the list of channels.
            this.ChangeConfig();
            this.ListLoadConfiguracion();
        }

        /// <summary>
        /// Solo permite el ingreso de valores hexadecimales
        /// </summary>
        private void FilterHexValue(object sender,
                                    KeyPressEventArgs e)
        {
            Utils.filterKeyHexNumber(sender, e);
        }

        /// <summary>
        /// Muestra los canales del grupo seleccionado
        /// </summary>
        private void gridGroup_CellClick(object sender, DataGridViewCellEventArgs e)
        {
            // A click on the header gives RowIndex -1, which UpdateChannelList turns into no
            // selection.
            UpdateChannelList(e.RowIndex);
        }

        private void gridChannels_CellClick(object sender, DataGridViewCellEventArgs e)
        {
            // The group is whatever gridGroup last selected; UpdateCh discards the index when no
            // group is selected.
            UpdateCh(selectedGroup, e.RowIndex);
        }

        private void txtAddress_TextChanged(object sender, EventArgs e)
        {
            // Typing is ignored during a reload, and an empty box is not saved, so clearing the
            // field to retype keeps the old address.
            if (!this._loadingConfig && this.txtAddress.Text != "")
            {
                this.ChangeConfig();
            }
        }

        private void btnChRemove_Click(object sender, EventArgs e)
        {
            // Does nothing unless both a group and one of its entries are selected.
            if (this.selectedGroup >= 0 && this.selectedCh >= 0)
            {
                // Cargar registro desde el channel info actual
                Taldavo.ptcBConfig.CHCANBus chConfig = (Taldavo.ptcBConfig.CHCANBus)this.ctlMainChInfo.chConfig;
                Taldavo.ptcBConfig.CHCANBus_SubCH config = (Taldavo.ptcBConfig.CHCANBus_SubCH)chConfig.config;
                Taldavo.ptcBConfig.CHCANBus_SID sid_ch = config.ch_list[this.selectedGroup].lst_ch[this.selectedCh];

                // Eliminar Canal en la lista
                config.ch_list[this.selectedGroup].lst_ch = config.ch_list[this.selectedGroup].lst_ch.Where((val, idx) => idx != this.selectedCh).ToArray();

                // Removing the last entry of a group also removes the group itself.
                if (config.ch_list[this.selectedGroup].lst_ch.Length == 0)
                {
                    // Eliminar Grupo en la lista
                    config.ch_list = config.ch_list.Where((val, idx) => idx != this.selectedGroup).ToArray();

                    // The following groups shift down one index, so the selection then points at
                    // the next group; e.g. with three groups, removing G1 leaves selectedGroup 1
                    // on the former G2, while removing G2 leaves no selection.
                    if (this.selectedGroup >= config.ch_list.Length)
                    {
                        this.selectedGroup = -1;
                    }

                    // The stored count is kept equal to the array length.
                    config.cant_list = (byte)config.ch_list.Length;
                }
                else
                {
                    // Likewise for the group's entry count.
                    config.ch_list[this.selectedGroup].n_ch = (byte)config.ch_list[this.selectedGroup].lst_ch.Length;
                }

                // Actualizar config en lista
                chConfig.config = config;
                // Stored in the main control first, so ChangeConfig below commits the shortened
                // lists.
                this.ctlMainChInfo.SetConfig(chConfig);

                // Cleared before ChangeConfig reloads, so no entry is selected after the removal.
                this.selectedCh = -1;

                // Cambiar configuración del dispositivo
                this.ChangeConfig();
            }
        }

        private void ChangeSIDChannel(object sender, EventArgs e)
        {
            // Ignores events from code filling the controls and edits when no entry is selected.
            if (!this._loadingConfig && !this.updatingChannel && 
                    this.selectedGroup >= 0 && this.selectedCh >= 0)
            {
                // Cargar registro desde el channel info actual
                Taldavo.ptcBConfig.CHCANBus chConfig = (Taldavo.ptcBConfig.CHCANBus)this.ctlMainChInfo.chConfig;
                Taldavo.ptcBConfig.CHCANBus_SubCH config = (Taldavo.ptcBConfig.CHCANBus_SubCH)chConfig.config;
                Taldavo.ptcBConfig.CHCANBus_SID sid_ch = config.ch_list[this.selectedGroup].lst_ch[this.selectedCh];

                // Transmission (id 1) reads the channel from the link picker, reception from its
                // own channel control, matching what UpdateCh shows.
                if (((Utils.ItemBIdName)this.cmbDirection.SelectedItem).id == 1)
                {
                    sid_ch.ch_in = this.ctlInputChLink1.chId;
                }
                else
                {
                    sid_ch.ch_in = this.ctlChInfoUnitV1.chId;
                }
                // The spin box limits keep every cast in range: length 1 to 8 and offset 0 to 250
                // fit a byte, and -32768 to 32767 is exactly the 16-bit signed range.
                sid_ch.length = (byte)this.nupChLength.Value;
                sid_ch.offset = (byte)this.nupChOffset.Value;
                sid_ch.multiplier = (short)this.nupChMultiplier.Value;
                sid_ch.divisor = (short)this.nupChDivider.Value;
                sid_ch.adder = (short)this.nupChAdder.Value;
                // An empty mask box is saved as 0xFFFF.
                sid_ch.mask = this.txtChMask.Text == "" ? (UInt16)0xFFFF : Convert.ToUInt16(this.txtChMask.Text, 16);

                // Actualizar config en lista
                config.ch_list[this.selectedGroup].lst_ch[this.selectedCh] = sid_ch;
                chConfig.config = config;
                // The entry is written into its group and stored before the commit.
                this.ctlMainChInfo.SetConfig(chConfig);

                // Cambiar configuración del dispositivo
                this.ChangeConfig();
            }
        }

        /// <summary>
        /// Mask text changes go through the same save path as the spin boxes.
        /// </summary>
        private void txtChMask_TextChanged(object sender, EventArgs e)
        {
            if (!this._loadingConfig && this.txtAddress.Text != "")
            {
                this.ChangeSIDChannel(sender, e);
            }
        }

        /// <summary>
        /// Sets the key filter of the editor for the cell about to be edited.
        /// </summary>
        private void gridGroup_EditingControlShowing(object sender, DataGridViewEditingControlShowingEventArgs e)
        {
            // Referenciar evento cuando se muestra un control de edición
            if (e.Control.GetType() == typeof(DataGridViewTextBoxEditingControl))
            {
                DataGridViewTextBoxEditingControl tb = (DataGridViewTextBoxEditingControl)e.Control;

                // The grid reuses one text editor for every cell, so both filters are removed
                // first; otherwise they would stack up across columns. Removing a handler that is
                // not attached does nothing.
                tb.KeyPress -= Utils.filterKeyNaturalNumber;
                tb.KeyPress -= Utils.filterKeyHexNumber;

                // Only the mask column accepts hex digits; the others accept digits only.
                if (this.gridGroup.Columns[this.gridGroup.CurrentCell.ColumnIndex].Name == colGroupMask.Name)
                {
                    tb.KeyPress += Utils.filterKeyHexNumber;
                }
                else
                {
                    tb.KeyPress += Utils.filterKeyNaturalNumber;
                }
            }
        }

        /// <summary>
        /// Checks the offset and Id columns (indexes 1 and 2) before their value is accepted; the
        /// mask column is not checked here.
        /// </summary>
        private void gridGroup_CellValidating(object sender, DataGridViewCellValidatingEventArgs e)
        {
            if (e.ColumnIndex > 0 && e.ColumnIndex < 3)
            {
                UInt16 num = 0;

                // An empty cell is accepted here and later saved as 0 by ChangeGroup.
                if (Convert.ToString(e.FormattedValue) == "")
                {
                    return;
                }
                
                if (!UInt16.TryParse(Convert.ToString(e.FormattedValue), out num))
                {
                    // Cancelling keeps the cell in edit mode, e.g. "70000" is rejected as it is
                    // above 65535.
                    e.Cancel = true;
                }
            }
        }

        /// <summary>
        /// Saves the selected group after one of its cells changes.
        /// </summary>
        private void gridGroup_CellValueChanged(object sender, DataGridViewCellEventArgs e)
        {
            // A negative row index is a header change, not group data.
            if (e.RowIndex < 0)
            {
                return;
            }

            ChangeGroup();
        }

        /// <summary>
        /// Copies the selected group's grid row into ch_list and commits it.
        /// </summary>
        private void ChangeGroup()
        {
            // Skipped during reloads and while btnGroupAdd_Click adds a row whose group is not yet
            // in ch_list.
            if (!this._loadingConfig && !this.updatingChannel && 
                    this.selectedGroup >= 0)
            {
                // Cargar registro desde el channel info actual
                Taldavo.ptcBConfig.CHCANBus chConfig = (Taldavo.ptcBConfig.CHCANBus)this.ctlMainChInfo.chConfig;
                Taldavo.ptcBConfig.CHCANBus_SubCH config = (Taldavo.ptcBConfig.CHCANBus_SubCH)chConfig.config;
                Taldavo.ptcBConfig.CHCANBus_SubCHList ch_group = config.ch_list[this.selectedGroup];

                // An emptied cell is saved as 0, and the grid shows that 0.
                if (this.gridGroup.Rows[this.selectedGroup].Cells[colGroupOffset.Name].Value == null)
                {
                    this.gridGroup.Rows[this.selectedGroup].Cells[colGroupOffset.Name].Value = "0";
                }

                // The cell holds a number after a reload and text after an edit; Convert handles
                // both.
                ch_group.offset = Convert.ToUInt16(this.gridGroup.Rows[this.selectedGroup].Cells[colGroupOffset.Name].Value);
                
                if (this.gridGroup.Rows[this.selectedGroup].Cells[colGroupId.Name].Value == null)
                {
                    this.gridGroup.Rows[this.selectedGroup].Cells[colGroupId.Name].Value = "0";
                }

                ch_group.sub_id = Convert.ToUInt16(this.gridGroup.Rows[this.selectedGroup].Cells[colGroupId.Name].Value);
                
                if (this.gridGroup.Rows[this.selectedGroup].Cells[colGroupMask.Name].Value == null)
                {
                    this.gridGroup.Rows[this.selectedGroup].Cells[colGroupMask.Name].Value = "0";
                }

                // The mask cell holds hex text, e.g. "FF" is stored as 255.
                ch_group.mask = Convert.ToUInt16(
                                    this.gridGroup.Rows[this.selectedGroup].Cells[colGroupMask.Name].Value.ToString(), 16);

                // Actualizar config en lista
                config.ch_list[this.selectedGroup] = ch_group;
                chConfig.config = config;
                this.ctlMainChInfo.SetConfig(chConfig);

                // Cambiar configuración del dispositivo
                this.ChangeConfig();
            }
        }

        /// <summary>
        /// Appends a default entry to the selected group and selects it.
        /// </summary>
        private void btnChAdd_Click(object sender, EventArgs e)
        {
            // Does nothing while no group is selected.
            if (this.selectedGroup >= 0)
            {
                string ch_in = "";

                // Verificar si tipo es RX
                if (((Utils.ItemBIdName)this.cmbDirection.SelectedItem).id != 1)
                {
                    // Obtener libre de RX segun SID
                    ch_in = this._dev.GetCAN_SidRXFree();

                    // An empty id means no free reception channel, so nothing is added;
                    // transmission entries start with an empty channel for the picker to fill.
                    if (ch_in == "")
                    {
                        return;
                    }
                }

                // Actualizar posición seleccionada
                this.selectedCh = this.gridChannels.Rows.Count;

                // Cargar config desde el channel info actual
                Taldavo.ptcBConfig.CHCANBus chConfig = (Taldavo.ptcBConfig.CHCANBus)this.ctlMainChInfo.chConfig;
                Taldavo.ptcBConfig.CHCANBus_SubCH config = (Taldavo.ptcBConfig.CHCANBus_SubCH)chConfig.config;

                // With no groups stored, a single default group is created so the index below has
                // a group.
                if (config.ch_list == null || config.ch_list.Length == 0)
                {
                    config.ch_list = new Taldavo.ptcBConfig.CHCANBus_SubCHList[1];
                    config.cant_list = 1;
                }

                // Concat below needs an array, so a missing list becomes an empty one.
                if (config.ch_list[this.selectedGroup].lst_ch == null || 
                        config.ch_list[this.selectedGroup].lst_ch.Length == 0)
                {
                    config.ch_list[this.selectedGroup].lst_ch = new Taldavo.ptcBConfig.CHCANBus_SID[0];
                }

                // Agregar nuevo canal a la lista
                config.ch_list[this.selectedGroup].lst_ch = 
                    config.ch_list[this.selectedGroup].lst_ch.Concat(new[] { new Taldavo.ptcBConfig.CHCANBus_SID()
                        {
                            // The defaults pass values through unchanged: multiplier and divisor
                            // 1, adder 0; the mask covers one byte (0xFF), the same as the length.
                            ch_in = ch_in,
                            length = 1,
                            multiplier = 1,
                            divisor = 1,
                            mask = 0xFF,
                            adder = 0,
                            offset = 0
                        } }
                    ).ToArray();
                // Keeps the group's count equal to its entry array.
                config.ch_list[this.selectedGroup].n_ch++;

                // Actualizar config en lista
                chConfig.config = config;
                this.ctlMainChInfo.SetConfig(chConfig);

                // Cambiar configuración del dispositivo
                this.ChangeConfig();

                // Redraws the list with the new entry selected, since selectedCh was set to its
                // index.
                UpdateChannelList(this.selectedGroup);
            }
        }

        /// <summary>
        /// Adds a new empty group and selects it, then adds its first entry.
        /// </summary>
        private void btnGroupAdd_Click(object sender, EventArgs e)
        {
            // Actualizar posición seleccionada
            this.selectedGroup = this.gridGroup.Rows.Count;

            // The label is built before the row is added, so the first group is "G0", matching the
            // index stored in selectedGroup. The new row's cells must not reach ChangeGroup before
            // ch_list holds the group.
            bool updating = this.updatingChannel;
            // The row's cell values raise CellValueChanged; with the flag set, ChangeGroup ignores
            // them.
            this.updatingChannel = true;
            this.gridGroup.Rows.Add(new object[]{
                "G" + this.gridGroup.Rows.Count.ToString(),
                0,
                0,
                0
            });
            this.updatingChannel = updating;

            // Cargar config desde el channel info actual
            Taldavo.ptcBConfig.CHCANBus chConfig = (Taldavo.ptcBConfig.CHCANBus)this.ctlMainChInfo.chConfig;
            Taldavo.ptcBConfig.CHCANBus_SubCH config = (Taldavo.ptcBConfig.CHCANBus_SubCH)chConfig.config;

            // A missing array is replaced by an empty one so Concat has a source.
            if (config.ch_list == null || config.ch_list.Length == 0)
            {
                config.ch_list = new Taldavo.ptcBConfig.CHCANBus_SubCHList[0];
            }

            // Agregar nuevo grupo a la lista
            config.ch_list =
                config.ch_list.Concat(new[] { new Taldavo.ptcBConfig.CHCANBus_SubCHList() {} }
                ).ToArray();
            // Keeps the stored group count in step with the array.
            config.cant_list++;

            // Actualizar config en lista
            chConfig.config = config;
            // Stored before btnChAdd_Click, which reads chConfig back and expects the new group at
            // selectedGroup.
            this.ctlMainChInfo.SetConfig(chConfig);

            // The new group gets its first entry here; when no free reception channel exists, that
            // call returns before ChangeConfig runs and the group stays empty.
            btnChAdd_Click(sender, e);
        }
    }
}
