/*
 * Lets the user pick device channels, give each one a simulation control type, and send the
 * controls' values to the device every 200 ms while it is in test mode. LoadConfiguration fetches
 * the simulator channel list, then rebuilds tiles from the saved SimChannel settings. Picking a
 * list entry opens frmSimulatorChType and, on OK, adds a switch, up/down or slider tile. The
 * button only sends the mode command; the button text and the send timer change in UpdateMode.
 * When the timer state changes, NotifySimulatedCh tells subscribers which ids are being sent.
 */
using DashConfig.Models;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace DashConfig
{
    public partial class frmSimulator : ChildForm
    {
        /// <summary>
        /// Every listed simulator channel, with value holding the display text "id - name".
        /// </summary>
        private List<Utils.ItemIdValue> chList = new List<Utils.ItemIdValue>();
        /// <summary>
        /// The settings object's own Channels list when one was given, so edits here reach that
        /// object; otherwise a new empty list.
        /// </summary>
        private List<Utils.SimChannel> chListSetting;
        /// <summary>
        /// One entry per entry added as a tile, each carrying the control configuration chosen for
        /// it.
        /// </summary>
        public List<Utils.SimChannel> chListMonitor { get; }
        /// <summary>
        /// The argument is a list of channel ids, the same parameter shape that
        /// frmMonitor.UpdateSimulatorChs takes.
        /// </summary>
        public delegate void UpdateListEventHandler(List<string> chids);
        public virtual event UpdateListEventHandler UpdateChList;

        public frmSimulator(ref Taldavo.ptcNG dev, AppSettings.SimulatorSetting settings = null)
        {
            chListMonitor = new List<Utils.SimChannel>();
            InitializeComponent(); LinkDevice(ref dev);
            if (settings != null && settings.Channels != null) { chListSetting = settings.Channels; }
            if (chListSetting == null) { chListSetting = new List<Utils.SimChannel>(); }
            Utils.LabelNewFeature(lblInformation, true, "3.03 o 4.05 (R1)");
        }
        public override void LoadConfiguration()
        {
            _loadingConfig = true;
            // Works on a copy of the collection, because disposing a child control removes it from
            // the panel while the loop runs.
            foreach (Control oldCtl in flayCHs.Controls.Cast<Control>().ToList()) { oldCtl.Dispose(); }
            flayCHs.Controls.Clear();
            chListMonitor.Clear(); chList.Clear();
            string[] chids = new string[] { }; _dev.GetListCHSimulator(ref chids);

            if (chids != null)
            {
                for (int i = 0; i < chids.Length; i++)
                {
                    Taldavo.ptcBConfig.ChannelInfo chinf = new Taldavo.ptcBConfig.ChannelInfo();
                    // Channel details come from the monitor-info call, while the list itself comes
                    // from the simulator list.
                    _dev.GetInfoCHMonitor(chids[i], ref chinf);
                    chList.Add(new Utils.ItemIdValue(chinf.id, chinf.id + " - " + chinf.name));
                }
            }
            _loadingConfig = false;
            RefreshChList();
            // Replays the saved channels as tiles.
            if (chListSetting != null) { AddChannelsToMonitor(chListSetting); }
        }
        private void RefreshChList()
        {
            if (_loadingConfig) { return; }
            lstChannels.Items.Clear();
            string searchText = txtSearch.Text.Trim().ToLower();
            List<Utils.ItemIdValue> chListFiltered;
            // Searches the "id - name" text without regard to case.
            if (searchText != "") { chListFiltered = chList.FindAll((item) => item.value.ToLower().Contains(searchText)); }
            else { chListFiltered = chList.FindAll((item) => item.id != ""); }

            // Unlike the monitor form, no names are refreshed here; channels that have a tile are
            // only removed from the list box.
            foreach (Utils.SimChannel item in chListMonitor)
            {
                chListFiltered.RemoveAll((it) => it.id == item.id);
            }
            lstChannels.Items.AddRange(chListFiltered.ToArray());
            // Every refresh re-sends the simulated id list to subscribers.
            NotifySimulatedCh();
        }
        /// <summary>
        /// Does no work when nobody subscribes. Sends an empty list while the timer is stopped, so
        /// a receiver can reset all highlights.
        /// </summary>
        public void NotifySimulatedCh()
        {
            if (UpdateChList != null)
            {
                List<string> chList = new List<string>();
                if (tmrSending.Enabled)
                {
                    foreach (Utils.SimChannel item in chListMonitor) { chList.Add(item.id); }
                }
                UpdateChList?.Invoke(chList);
            }
        }
        private void txtSearch_TextChanged(object sender, EventArgs e) { RefreshChList(); }
        /// <summary>
        /// Removes the tile and both list entries, so the channel is not restored on the next load.
        /// </summary>
        private void ChannelRemoveEvent(string reference)
        {
            int idx = GetIndexofChLoaded(reference);
            if (idx >= 0)
            {
                flayCHs.Controls.RemoveAt(idx);
                chListMonitor.RemoveAll((it) => it.id == reference);
                chListSetting.RemoveAll((it) => it.id == reference);
                RefreshChList();
            }
        }
        /// <summary>
        /// Needs both a tile and a chListMonitor entry for the id. It reopens the type dialog with
        /// the current configuration and, on OK, copies the new limits onto the tile, stores the
        /// configuration and resets the value to 0.
        /// </summary>
        private void ChannelEditEvent(string reference)
        {
            int idx = GetIndexofChLoaded(reference);
            int iType = chListMonitor.FindIndex((it) => it.id == reference);
            if (idx >= 0 && iType >= 0)
            {
                frmSimulatorChType frm = new frmSimulatorChType(reference, null, chListMonitor[iType].config);
                if (frm.ShowDialog() == DialogResult.OK)
                {
                    // The tile keeps its class; only minimum, maximum, step and polarity are
                    // copied onto it.
                    ctlSimCh ch = (ctlSimCh)flayCHs.Controls[idx];
                    ch.minimum = frm.chType.minimum;
                    ch.maximum = frm.chType.maximum;
                    ch.step = frm.chType.step;
                    ch.polarity = frm.chType.polarity;
                    chListMonitor[iType].config = frm.chType;
                    ch.UpdateValue(0);
                }
            }
        }
        /// <summary>
        /// Maps a configured type to its tile class and returns null for any other type, in which
        /// case callers create no tile.
        /// </summary>
        private ctlSimCh GetChControl(string id, string name, Utils.SimulatorType type)
        {
            if (type.type == Utils.SimulatorType.TYPE.SWITCH) { return new ctlSimChSwitch(id, name, type.polarity);}
            else if (type.type == Utils.SimulatorType.TYPE.DIGITAL_UP_DOWN) { return new ctlSimChDigital(id, name, type.minimum, type.maximum, type.step); }
            else if (type.type == Utils.SimulatorType.TYPE.DIGITAL_SLIDER) { return new ctlSimChSlider(id, name, type.minimum, type.maximum, type.step); }
            return null;
        }

        /// <summary>
        /// The parameter hides the chList field. Entries whose type gives no tile are still added
        /// to chListMonitor.
        /// </summary>
        private void AddChannelsToMonitor(List<Utils.SimChannel> chList)
        {
            List<Control> controlsToAdd = new List<Control>();
            foreach (Utils.SimChannel itm in chList)
            {
                ctlSimCh ctl = GetChControl(itm.id, itm.name, itm.config);
                if (ctl != null)
                {
                    ctl.Remove -= ChannelRemoveEvent; ctl.Remove += ChannelRemoveEvent;
                    ctl.Edit -= ChannelEditEvent; ctl.Edit += ChannelEditEvent;
                    Taldavo.ptcBConfig.ChannelInfo chinf = new Taldavo.ptcBConfig.ChannelInfo();
                    // The unit shown on each tile is read from the device for that channel.
                    _dev.GetInfoCHMonitor(itm.id, ref chinf);
                    ctl.unit = chinf.unidad;
                    ctl.UpdateValue(0);
                    controlsToAdd.Add(ctl);
                }
            }
            chListMonitor.AddRange(chList.ToArray());
            flayCHs.Controls.AddRange(controlsToAdd.ToArray());
            RefreshChList();
        }
        /// <summary>
        /// A new channel gets a dialog with no existing configuration. Cancelling adds nothing, but
        /// the list is still refreshed.
        /// </summary>
        private void lstChannels_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (lstChannels.SelectedItem != null)
            {
                Utils.ItemIdValue itm = (Utils.ItemIdValue)lstChannels.SelectedItem;
                int idx = GetIndexofChLoaded(itm.id);
                if (idx < 0)
                {
                    frmSimulatorChType frm = new frmSimulatorChType(itm.id, null, null);
                    if (frm.ShowDialog() == DialogResult.OK)
                    {
                        //Create
                        ctlSimCh ctl = GetChControl(itm.id, itm.value, frm.chType);
                        if (ctl != null)
                        {
                            ctl.Remove -= ChannelRemoveEvent; ctl.Remove += ChannelRemoveEvent;
                            ctl.Edit -= ChannelEditEvent; ctl.Edit += ChannelEditEvent;
                            // The stored name is the list's "id - name" text, and it is passed
                            // back as the tile name on the next load.
                            Utils.SimChannel chToMntr = new Utils.SimChannel(itm.id, itm.value, frm.chType);
                            ctl.UpdateValue(0);
                            Taldavo.ptcBConfig.ChannelInfo chinf = new Taldavo.ptcBConfig.ChannelInfo();
                            _dev.GetInfoCHMonitor(itm.id, ref chinf);
                            ctl.unit = chinf.unidad;
                            flayCHs.Controls.Add(ctl);
                            chListMonitor.Add(chToMntr);
                            // Removing by id before adding keeps one settings entry per channel.
                            chListSetting.RemoveAll((it) => it.id == itm.id);
                            chListSetting.Add(chToMntr);
                        }
                    }
                }
                else
                {
                    // Removes the tile and its chListMonitor entry, but leaves the channel in
                    // chListSetting.
                    flayCHs.Controls.RemoveAt(idx);
                    chListMonitor.RemoveAll((it) => it.id == itm.id);
                }
                RefreshChList();
            }
        }
        private int GetIndexofChLoaded(string reference)
        {
            for (int i = 0; i < flayCHs.Controls.Count; i++)
            {
                // Matches on each tile's Id, which assumes every child of the panel is a ctlSimCh.
                if (((ctlSimCh)flayCHs.Controls[i]).Id == reference) { return i; }
            }
            return -1;
        }

        //--------------------- METHODS TO UPDATE INFORMATION
        public override void UpdateChannelsValue()
        {
            // Reloads only while no channel has been listed yet; otherwise nothing is refreshed
            // here.
            if (chList.Count == 0) { LoadConfiguration(); }
        }
        private void btnSimulate_Click(object sender, EventArgs e)
        {
            // Asks for test mode on when the button reads "Activar" and off otherwise. The button
            // itself changes only when UpdateMode is called.
            _dev.ProcessCmd(Taldavo.ptcNG.CmdRxCodes.SET_MODE_TESTING, btnSimulate.Text == "Activar" ? true : false);
        }
        public override void enableDeviceComponents(bool enabled)
        {
            // Only the simulate button depends on the device state.
            btnSimulate.Enabled = enabled;
        }
        /// <summary>
        /// Entering TEST mode starts a 200 ms send timer; any other mode stops it. Subscribers are
        /// notified only when the timer's state actually changes.
        /// </summary>
        public override void UpdateMode(Taldavo.ptcDef.ModeCodes mode)
        {
            btnSimulate.BackColor = System.Drawing.SystemColors.Control;
            btnSimulate.ForeColor = System.Drawing.SystemColors.ControlText;
            bool IsEnabledOld = tmrSending.Enabled;
            if (mode == Taldavo.ptcDef.ModeCodes.TEST)
            {
                btnSimulate.Text = "Desactivar";
                tmrSending.Interval = 200;
                tmrSending.Enabled = true;
            }
            else { btnSimulate.Text = "Activar"; tmrSending.Enabled = false; }
            if (IsEnabledOld != tmrSending.Enabled) { NotifySimulatedCh(); }
        }

        /// <summary>
        /// Builds one id/value pair per tile, in panel order, growing the array by one each time.
        /// The pairs are sent only when at least one tile exists.
        /// </summary>
        private void tmrSending_Tick(object sender, EventArgs e)
        {
            Taldavo.ptcBConfig.ChMonitorValue[] values = new Taldavo.ptcBConfig.ChMonitorValue[] { };
            for (int i = 0; i < flayCHs.Controls.Count; i++)
            {
                ctlSimCh ctl = (ctlSimCh)flayCHs.Controls[i];
                Array.Resize(ref values, values.Length + 1);
                values[values.Length - 1].id = ctl.Id;
                values[values.Length - 1].value = ctl.GetValue();
            }
            if (values.Length > 0) { _dev.ProcessCmd(Taldavo.ptcNG.CmdRxCodes.SET_CH_VALUE_LIST, values); }
            // Swaps the button colours on every tick, so at 200 ms the button flashes once every
            // 400 ms while sending.
            if (btnSimulate.ForeColor != System.Drawing.SystemColors.ControlText)
            {
                btnSimulate.BackColor = System.Drawing.SystemColors.Control;
                btnSimulate.ForeColor = System.Drawing.SystemColors.ControlText;
            }
            else
            {
                btnSimulate.BackColor = System.Drawing.Color.DarkGreen;
                btnSimulate.ForeColor = System.Drawing.Color.White;
            }
        }
        private void frmSimulator_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Only when values are being sent does closing stop the timer and switch test mode
            // off.
            if (tmrSending.Enabled)
            {
                tmrSending.Enabled = false;
                _dev.ProcessCmd(Taldavo.ptcNG.CmdRxCodes.SET_MODE_TESTING, false); //stop simulate
            }
        }
    }
}
