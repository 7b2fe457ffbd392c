using System;
using System.Linq;
using System.Windows.Forms;

namespace DashConfig
{
    public partial class frmConfigCANBus : ChildForm
    {
        /// <summary>
        /// When true, ChangeSIDChannel and ChangeGroup do nothing, so filling the channel and group
        /// controls does not write half-loaded values back.
        /// </summary>
        private bool updatingChannel;
        private int selectedGroup = -1;
        private int selectedCh = -1;

        public frmConfigCANBus(ref Taldavo.ptcNG dev, string chId)
        {
            this.InitializeComponent();

            this.LinkDevice(ref dev);

            this.ctlMainChInfo.LinkDeviceAndCh(ref dev, chId);
            this.ctlMainChInfo.ChConfigurationChanged += new uctlMainChannel.ChangeConfigurationEventHandler(this.ChangeConfig);
            this.ctlMainChInfo.ChListConfigurationChanged += new uctlMainChannel.ChangeConfigurationEventHandler(this.ListLoadConfiguracion);

            this.ctlInputChLink1.LinkDeviceAndCh(ref dev, "");
            this.ctlInputChLink1.ChannelSelected += new ctlInputChLink.SelectedChEventHandler(this.CtlInputChLink1_ChannelSelected);

            this.ctlChInfoUnitV1.LinkDeviceAndCh(ref dev, "");
            this.ctlChInfoUnitV1.ChConfigurationChanged += new uctlMainChannel.ChangeConfigurationEventHandler(this.ChangeConfig);
            this.ctlChInfoUnitV1.ChListConfigurationChanged += new uctlMainChannel.ChangeConfigurationEventHandler(this.ChangeConfig);

            // Tipo de dirección
            this.cmbAddressType.Items.Clear();
            // CAN_MODE and CAN_MODE_STR are read by the same index, so the name array must be at
            // least as long as the id array.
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
            for (int i = 0; i < Taldavo.ptcBConfig.CAN_TX_HZ.Length; i++)
            {
                this.cmbTxFreq.Items.Add(Taldavo.ptcBConfig.CAN_TX_HZ[i]);
            }

            // Direction
            this.cmbDirection.Items.Clear();
            for (int i = 0; i < Taldavo.ptcBConfig.CAN_DIR.Length; i++)
            {
                this.cmbDirection.Items.Add(new Utils.ItemBIdName(Taldavo.ptcBConfig.CAN_DIR[i],
                                                                    Taldavo.ptcBConfig.CAN_DIR_STR[i]));
            }

            lblInformation.Visible = false;
        }

        private void CtlInputChLink1_ChannelSelected(DialogResult result)
        {
            // Both OK and Abort rewrite the selected channel from the controls. Any other result
            // leaves the record as it was.
            if (result == DialogResult.OK || result == DialogResult.Abort)
            {
                // Actualizar info del canal en la lista
                ChangeSIDChannel(null, null);
            }
        }

        public override void ChangeChannel(string ch_id)
        {
            // Cambiar instancia de Taldavo
            this.ctlMainChInfo.ChangeChannel(ch_id);

            // Both indices point into the previous channel's group and channel arrays, so they
            // must be cleared before the new configuration loads.
            this.selectedGroup = this.selectedCh = -1;

            // Cargar configuración
            LoadConfiguration();
        }

        /// <summary>
        /// Propaga los parámetros a la clase respectiva cuando estos se actualizan en la interfaz
        /// </summary>
        private void UpdateParameters(object sender,
                                      EventArgs e)
        {
            // The device configuration is written first, and the lists are reloaded from it
            // afterwards.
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
            UpdateChannelList(e.RowIndex);
        }

        private void gridChannels_CellClick(object sender, DataGridViewCellEventArgs e)
        {
            UpdateCh(selectedGroup, e.RowIndex);
        }

        private void txtAddress_TextChanged(object sender, EventArgs e)
        {
            // An empty address box is not written, so clearing the box to retype it leaves the
            // stored address unchanged.
            if (!this._loadingConfig && this.txtAddress.Text != "")
            {
                this.ChangeConfig();
            }
        }

        private void btnChRemove_Click(object sender, EventArgs e)
        {
            if (this.selectedGroup >= 0 && this.selectedCh >= 0)
            {
                // Cargar registro desde el channel info actual
                Taldavo.ptcBConfig.CHCANBus chConfig = (Taldavo.ptcBConfig.CHCANBus)this.ctlMainChInfo.chConfig;
                Taldavo.ptcBConfig.CHCANBus_SubCH config = (Taldavo.ptcBConfig.CHCANBus_SubCH)chConfig.config;
                Taldavo.ptcBConfig.CHCANBus_SID sid_ch = config.ch_list[this.selectedGroup].lst_ch[this.selectedCh];

                // Eliminar Canal en la lista
                config.ch_list[this.selectedGroup].lst_ch = config.ch_list[this.selectedGroup].lst_ch.Where((val, idx) => idx != this.selectedCh).ToArray();

                // When a group's last channel is removed, the group is removed too, so this path
                // never leaves an empty group behind.
                if (config.ch_list[this.selectedGroup].lst_ch.Length == 0)
                {
                    // Eliminar Grupo en la lista
                    config.ch_list = config.ch_list.Where((val, idx) => idx != this.selectedGroup).ToArray();

                    if (config.ch_list.Length == 0)
                    {
                        this.selectedGroup = -1;
                    }

                    // cant_list must equal the ch_list length. The byte cast wraps above 255
                    // groups.
                    config.cant_list = (byte)config.ch_list.Length;
                }
                else
                {
                    // n_ch is kept equal to the lst_ch length.
                    config.ch_list[this.selectedGroup].n_ch = (byte)config.ch_list[this.selectedGroup].lst_ch.Length;
                }

                // Actualizar config en lista
                chConfig.config = config;
                // The edited arrays only reach the channel once they are assigned back through
                // config and chConfig and passed to SetConfig.
                this.ctlMainChInfo.SetConfig(chConfig);

                this.selectedCh = -1;

                // Cambiar configuración del dispositivo
                this.ChangeConfig();
            }
        }

        private void ChangeSIDChannel(object sender, EventArgs e)
        {
            // Nothing is written while a configuration is loading, while the controls are being
            // filled, or when no group and channel are both selected.
            if (!this._loadingConfig && !this.updatingChannel && 
                    this.selectedGroup >= 0 && this.selectedCh >= 0)
            {
                // Cargar registro desde el channel info actual
                Taldavo.ptcBConfig.CHCANBus chConfig = (Taldavo.ptcBConfig.CHCANBus)this.ctlMainChInfo.chConfig;
                Taldavo.ptcBConfig.CHCANBus_SubCH config = (Taldavo.ptcBConfig.CHCANBus_SubCH)chConfig.config;
                Taldavo.ptcBConfig.CHCANBus_SID sid_ch = config.ch_list[this.selectedGroup].lst_ch[this.selectedCh];

                // Direction id 1 takes its source from ctlInputChLink1. Every other direction
                // takes it from ctlChInfoUnitV1.
                if (((Utils.ItemBIdName)this.cmbDirection.SelectedItem).id == 1)
                {
                    sid_ch.ch_in = this.ctlInputChLink1.chId;
                }
                else
                {
                    sid_ch.ch_in = this.ctlChInfoUnitV1.chId;
                }
                // The designer limits keep these casts in range: length is 1..8 and offset is
                // 0..250 for the bytes, and the scaling fields are -32768..32767 for the shorts.
                sid_ch.length = (byte)this.nupChLength.Value;
                sid_ch.offset = (byte)this.nupChOffset.Value;
                sid_ch.multiplier = (short)this.nupChMultiplier.Value;
                sid_ch.divisor = (short)this.nupChDivider.Value;
                sid_ch.adder = (short)this.nupChAdder.Value;
                // An empty mask is stored as 0xFFFF. Otherwise the text is read as hex, and four
                // digits give at most 0xFFFF.
                sid_ch.mask = this.txtChMask.Text == "" ? (UInt16)0xFFFF : Convert.ToUInt16(this.txtChMask.Text, 16);

                // Actualizar config en lista
                config.ch_list[this.selectedGroup].lst_ch[this.selectedCh] = sid_ch;
                chConfig.config = config;
                this.ctlMainChInfo.SetConfig(chConfig);

                // Cambiar configuración del dispositivo
                this.ChangeConfig();
            }
        }

        private void txtChMask_TextChanged(object sender, EventArgs e)
        {
            if (!this._loadingConfig && this.txtAddress.Text != "")
            {
                this.ChangeSIDChannel(sender, e);
            }
        }

        private void gridGroup_EditingControlShowing(object sender, DataGridViewEditingControlShowingEventArgs e)
        {
            // Referenciar evento cuando se muestra un control de edición
            if (e.Control.GetType() == typeof(DataGridViewTextBoxEditingControl))
            {
                DataGridViewTextBoxEditingControl tb = (DataGridViewTextBoxEditingControl)e.Control;

                // The editing control can be reused between cells. Removing both handlers first
                // stops them from piling up, so each key is checked by exactly one filter.
                tb.KeyPress -= Utils.filterKeyNaturalNumber;
                tb.KeyPress -= Utils.filterKeyHexNumber;

                // Only the mask column accepts hex digits. Offset and id accept decimal digits
                // only.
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

        private void gridGroup_CellValidating(object sender, DataGridViewCellValidatingEventArgs e)
        {
            // Only the offset and id columns (1 and 2) are checked here. An empty cell passes and
            // is later stored as "0". Text that does not fit a UInt16, such as 70000, keeps the
            // cell in edit.
            if (e.ColumnIndex > 0 && e.ColumnIndex < 3)
            {
                UInt16 num = 0;

                if (Convert.ToString(e.FormattedValue) == "")
                {
                    return;
                }
                
                if (!UInt16.TryParse(Convert.ToString(e.FormattedValue), out num))
                {
                    e.Cancel = true;
                }
            }
        }

        private void gridGroup_CellValueChanged(object sender, DataGridViewCellEventArgs e)
        {
            // A RowIndex of -1 is the header row, which holds no group.
            if (e.RowIndex < 0)
            {
                return;
            }

            ChangeGroup();
        }

        private void ChangeGroup()
        {
            if (!this._loadingConfig && !this.updatingChannel && 
                    this.selectedGroup >= 0)
            {
                // Cargar registro desde el channel info actual
                Taldavo.ptcBConfig.CHCANBus chConfig = (Taldavo.ptcBConfig.CHCANBus)this.ctlMainChInfo.chConfig;
                Taldavo.ptcBConfig.CHCANBus_SubCH config = (Taldavo.ptcBConfig.CHCANBus_SubCH)chConfig.config;
                Taldavo.ptcBConfig.CHCANBus_SubCHList ch_group = config.ch_list[this.selectedGroup];

                // Empty cells are set to "0" before conversion, so a cleared cell stores 0 instead
                // of failing.
                if (this.gridGroup.Rows[this.selectedGroup].Cells[colGroupOffset.Name].Value == null)
                {
                    this.gridGroup.Rows[this.selectedGroup].Cells[colGroupOffset.Name].Value = "0";
                }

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

                // The mask cell is read as hex, so "FF" gives 255. Offset and id are read as
                // decimal.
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

        private void btnChAdd_Click(object sender, EventArgs e)
        {
            if (this.selectedGroup >= 0)
            {
                string ch_in = "";

                // Verificar si tipo es RX
                if (((Utils.ItemBIdName)this.cmbDirection.SelectedItem).id != 1)
                {
                    // Obtener libre de RX segun SID
                    ch_in = this._dev.GetCAN_SidRXFree();

                    // When no free RX SID is available, no channel is added and the selection
                    // stays as it was.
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

                // With no groups at all, a single group is created so that index 0 exists.
                if (config.ch_list == null || config.ch_list.Length == 0)
                {
                    config.ch_list = new Taldavo.ptcBConfig.CHCANBus_SubCHList[1];
                    config.cant_list = 1;
                }

                if (config.ch_list[this.selectedGroup].lst_ch == null || 
                        config.ch_list[this.selectedGroup].lst_ch.Length == 0)
                {
                    config.ch_list[this.selectedGroup].lst_ch = new Taldavo.ptcBConfig.CHCANBus_SID[0];
                }

                // Agregar nuevo canal a la lista
                config.ch_list[this.selectedGroup].lst_ch = 
                    config.ch_list[this.selectedGroup].lst_ch.Concat(new[] { new Taldavo.ptcBConfig.CHCANBus_SID()
                        {
                            // Multiplier 1, divisor 1 and adder 0 leave the value unscaled. The
                            // mask starts at 0xFF, not the 0xFFFF that an empty mask box gives.
                            ch_in = ch_in,
                            length = 1,
                            multiplier = 1,
                            divisor = 1,
                            mask = 0xFF,
                            adder = 0,
                            offset = 0
                        } }
                    ).ToArray();
                // n_ch grows together with lst_ch so the two stay equal.
                config.ch_list[this.selectedGroup].n_ch++;

                // Actualizar config en lista
                chConfig.config = config;
                this.ctlMainChInfo.SetConfig(chConfig);

                UpdateChannelList(this.selectedGroup);
            }
        }

        private void btnGroupAdd_Click(object sender, EventArgs e)
        {
            // Actualizar posición seleccionada
            this.selectedGroup = this.gridGroup.Rows.Count;

            // The label is built before the row is added, so the first group is "G0", matching the
            // index stored in selectedGroup.
            this.gridGroup.Rows.Add(new object[]{
                "G" + this.gridGroup.Rows.Count.ToString(),
                0,
                0,
                0
            });

            // Cargar config desde el channel info actual
            Taldavo.ptcBConfig.CHCANBus chConfig = (Taldavo.ptcBConfig.CHCANBus)this.ctlMainChInfo.chConfig;
            Taldavo.ptcBConfig.CHCANBus_SubCH config = (Taldavo.ptcBConfig.CHCANBus_SubCH)chConfig.config;

            if (config.ch_list == null || config.ch_list.Length == 0)
            {
                config.ch_list = new Taldavo.ptcBConfig.CHCANBus_SubCHList[0];
            }

            // Agregar nuevo grupo a la lista
            config.ch_list =
                config.ch_list.Concat(new[] { new Taldavo.ptcBConfig.CHCANBus_SubCHList() {} }
                ).ToArray();
            // cant_list is incremented alongside ch_list so it matches the group count.
            config.cant_list++;

            // Actualizar config en lista
            chConfig.config = config;
            this.ctlMainChInfo.SetConfig(chConfig);

            // Each new group gets its first channel right away. If no RX SID is free, the group is
            // kept with no channels.
            btnChAdd_Click(sender, e);
        }
    }
}
