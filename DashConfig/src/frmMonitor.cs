/*
 * Lets the user pick device channels from a searchable list and shows each picked channel as a
 * tile in a flow panel, whose values are refreshed when UpdateChannelsValue is called.
 * LoadConfiguration fills chList from the device, then re-adds tiles for the channels held in
 * chListSetting. RefreshChList then rebuilds the list box so it shows only matching channels that
 * have no tile yet. chListMonitor mirrors the tiles, and each tile is found by comparing its Tag
 * with a channel id. Tiles can be reordered by dragging, and UpdateSimulatorChs recolours the
 * tiles of channels given to it as simulated.
 */
using DashConfig.Models;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace DashConfig
{
    public partial class frmMonitor : ChildForm
    {
        /// <summary>
        /// Every channel the device listed on the last load, each with display text "id - name" and
        /// value "-", for example id "12" and name "RPM" give "12 - RPM".
        /// </summary>
        private List<Utils.ItemIdNameValue> chList = new List<Utils.ItemIdNameValue>();
        /// <summary>
        /// Holds the settings object's own Channels list when one was given, so adding or removing
        /// entries here changes that settings object too.
        /// </summary>
        private List<Utils.ItemIdNameValue> chListSetting;
        /// <summary>
        /// One entry per tile, in the order the tiles were added; dragging tiles changes only the
        /// panel's order, not this list.
        /// </summary>
        public List<Utils.ItemIdNameValue> chListMonitor { get; }
        public delegate void UpdateListEventHandler();
        /// <summary>
        /// Raised only when a tile is created from a list-box selection.
        /// </summary>
        public virtual event UpdateListEventHandler UpdateChList;

        /// <summary>
        /// A null settings object or a null Channels list leaves chListSetting as a new empty list,
        /// so later code never has to test it for null.
        /// </summary>
        public frmMonitor(ref Taldavo.ptcNG dev, AppSettings.MonitorSetting settings = null)
        {
            chListMonitor = new List<Utils.ItemIdNameValue>();
            InitializeComponent(); LinkDevice(ref dev);
            if (settings != null && settings.Channels != null) { chListSetting = settings.Channels; }
            if (chListSetting == null) { chListSetting = new List<Utils.ItemIdNameValue>(); }
        }
        public override void LoadConfiguration()
        {
            // Suppresses RefreshChList while the lists are rebuilt.
            _loadingConfig = true;
            // Tiles and both working lists are cleared so a reload starts empty, while
            // chListSetting is kept and replayed at the end.
            flayCHs.Controls.Clear();
            chListMonitor.Clear(); chList.Clear();
            // If the device call leaves chids null, no channels are listed and only the saved
            // tiles come back.
            string[] chids = new string[] { }; _dev.GetListCHMonitor(ref chids);
            if (chids != null)
            {
                for (int i = 0; i < chids.Length; i++)
                {
                    Taldavo.ptcBConfig.ChannelInfo chinf = new Taldavo.ptcBConfig.ChannelInfo();
                    _dev.GetInfoCHMonitor(chids[i], ref chinf);
                    chList.Add(new Utils.ItemIdNameValue(chinf.id, chinf.id + " - " + chinf.name, "-", true));
                }
            }
            _loadingConfig = false;
            // Runs after the flag is cleared, so the list box is filled before the saved tiles are
            // added.
            RefreshChList();
            // The same item objects go into chListMonitor, so RefreshChList's name update also
            // rewrites the names stored in the settings list.
            if (chListSetting != null) { AddChannelsToMonitor(chListSetting); }
        }
        private void RefreshChList()
        {
            // Skipped during LoadConfiguration, which calls it once at the end.
            if (_loadingConfig) { return; }
            lstChannels.Items.Clear();
            // The match is a case-insensitive substring test on the display text, so "rp" finds
            // "12 - RPM" and "12" finds it by id.
            string searchText = txtSearch.Text.Trim().ToLower();
            List<Utils.ItemIdNameValue> chListFiltered;
            // With no search text, every entry with a non-empty id is kept.
            if (searchText != "") { chListFiltered = chList.FindAll((item) => item.name.ToLower().Contains(searchText)); }
            else { chListFiltered = chList.FindAll((item) => item.id != ""); }
            for (int i = 0; i < chListMonitor.Count; i++)
            {
                Utils.ItemIdNameValue item = chListMonitor[i];
                //Find name
                Utils.ItemIdNameValue chinf = chList.Find((m) => m.id == item.id);
                if (chinf != null)
                {
                    item.name = chinf.name;
                    ctlMonitorCh ctlch = GetCmpofChLoaded(item.id);
                    if (ctlch != null) { ctlch.UpdateName(item.name); }
                }
                // A channel that already has a tile never appears in the list box.
                chListFiltered.RemoveAll((it) => it.id == item.id);
            }
            lstChannels.Items.AddRange(chListFiltered.ToArray());
        }
        /// <summary>
        /// Each keystroke refilters the list.
        /// </summary>
        private void txtSearch_TextChanged(object sender, EventArgs e) { RefreshChList(); }

        /// <summary>
        /// Handles a tile's Remove event. It also drops the channel from chListSetting, so the
        /// channel is not restored on the next load.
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
        /// The parameter hides the chList field, so inside this method chList means the list passed
        /// in. All tiles are built first and then added to the panel in one AddRange call.
        /// </summary>
        private void AddChannelsToMonitor(List<Utils.ItemIdNameValue> chList)
        {
            List<ctlMonitorCh> controlsToAdd = new List<ctlMonitorCh>();
            foreach (Utils.ItemIdNameValue itm in chList)
            {
                ctlMonitorCh ctl = new ctlMonitorCh(itm.id, itm.name, itm.value);
                // Removing before adding keeps the handler attached only once.
                ctl.Remove -= ChannelRemoveEvent; ctl.Remove += ChannelRemoveEvent;
                // Pressing on a tile starts a drag used to reorder the panel.
                ctl.MouseDown += ctlMonitor_MouseDown;
                controlsToAdd.Add(ctl);
            }
            chListMonitor.AddRange(chList.ToArray());
            flayCHs.Controls.AddRange(controlsToAdd.ToArray());
            RefreshChList();
        }
        /// <summary>
        /// Adds a tile for every entry currently in the list box, so only the entries that match
        /// the search. Unlike a selection, it does not touch chListSetting or raise UpdateChList.
        /// </summary>
        private void AddAllChannelsToMonitor()
        {
            List<ctlMonitorCh> controlsToAdd = new List<ctlMonitorCh>();
            // The list box is not changed during this loop; RefreshChList clears and refills it
            // only afterwards.
            foreach (Utils.ItemIdNameValue itm in lstChannels.Items)
            {
                ctlMonitorCh ctl = new ctlMonitorCh(itm.id, itm.name, itm.value);
                ctl.Remove -= ChannelRemoveEvent; ctl.Remove += ChannelRemoveEvent;
                ctl.MouseDown += ctlMonitor_MouseDown;
                controlsToAdd.Add(ctl);
                chListMonitor.Add(itm);
            }
            flayCHs.Controls.AddRange(controlsToAdd.ToArray());
            RefreshChList();
        }
        /// <summary>
        /// Clicking an entry toggles its tile. Because RefreshChList hides channels that already
        /// have a tile, the create branch is the usual path.
        /// </summary>
        private void lstChannels_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Also covers events raised while the list has no selection.
            if (lstChannels.SelectedItem != null)
            {
                Utils.ItemIdNameValue itm = (Utils.ItemIdNameValue)lstChannels.SelectedItem;
                int idx = GetIndexofChLoaded(itm.id);
                if (idx < 0)
                {
                    //Create
                    ctlMonitorCh ctl = new ctlMonitorCh(itm.id, itm.name, itm.value);
                    ctl.Remove -= ChannelRemoveEvent; ctl.Remove += ChannelRemoveEvent;
                    ctl.MouseDown += ctlMonitor_MouseDown;
                    flayCHs.Controls.Add(ctl);
                    chListMonitor.Add(itm);
                    // Removing by id before adding keeps one settings entry per channel and moves
                    // it to the end.
                    chListSetting.RemoveAll((it) => it.id == itm.id);
                    chListSetting.Add(itm);
                    UpdateChList?.Invoke();  //Used from Simulator
                }
                else
                {
                    // Removes the tile and its chListMonitor entry, but leaves the channel in
                    // chListSetting.
                    flayCHs.Controls.RemoveAt(idx);
                    chListMonitor.Remove(itm);
                }
                RefreshChList();
            }
        }
        /// <summary>
        /// Linear search of the panel by Tag; returns -1 when no tile has that id.
        /// </summary>
        private int GetIndexofChLoaded(string reference)
        {
            for (int i = 0; i < flayCHs.Controls.Count; i++)
            {
                if ((string)flayCHs.Controls[i].Tag == reference) { return i; }
            }
            return -1;
        }
        /// <summary>
        /// Same search as GetIndexofChLoaded, but returns the tile itself, or null.
        /// </summary>
        private ctlMonitorCh GetCmpofChLoaded(string reference)
        {
            for (int i = 0; i < flayCHs.Controls.Count; i++)
            {
                if ((string)flayCHs.Controls[i].Tag == reference) { return (ctlMonitorCh)flayCHs.Controls[i]; }
            }
            return null;
        }

        /// <summary>
        /// Ids in chList get a dark orange border of width 2, and every other tile gets a blue
        /// border of width 1. An empty list resets all tiles to blue.
        /// </summary>
        public void UpdateSimulatorChs(List<string> chList)
        {
            for (int i = 0; i < flayCHs.Controls.Count; i++)
            {
                ctlMonitorCh ctl = (ctlMonitorCh)flayCHs.Controls[i];
                // FirstOrDefault returns null when no id matches, so this works as a membership
                // test.
                if (chList.FirstOrDefault((it) => it == (string)flayCHs.Controls[i].Tag) != null)
                {
                    ctl.color = System.Drawing.Color.DarkOrange;
                    ctl.borderWidth = 2;
                }
                else
                {
                    ctl.color = System.Drawing.Color.Blue;
                    ctl.borderWidth = 1;
                }
            }
        }
        /// <summary>
        /// Shows each tile's value as the device last reported it, "-" for a channel the device
        /// does not report (or once it is disconnected).
        /// </summary>
        public override void UpdateChannelsValue()
        {
            foreach (ctlMonitorCh ctl in flayCHs.Controls)
            {
                // A value is shown with up to three decimals, followed by its unit. For example,
                // 12.5 with "V" gives "12.5 V", and 3.14159 with no unit gives "3.142"; Trim
                // removes the trailing space.
                if (_dev.GetValueCH((string)ctl.Tag, out float value, out string unit, out string type))
                    ctl.UpdateValue((value.ToString("0.###") + " " + unit).Trim());
                else
                    ctl.UpdateValue("-");
            }
        }
        //-----------ORDER CHs IN FlOWLAYOUTPANEL
        private void flayCHs_DragEnter(object sender, DragEventArgs e)
        {
            //see if the data's format is right
            if (e.Data.GetDataPresent(typeof(ctlMonitorCh)))
            {
                //yup, it's OK to drop
                e.Effect = DragDropEffects.Move;
            }
        }

        /// <summary>
        /// Moves the dropped tile to the index of the tile under the cursor, which changes the
        /// order of the top-down flow.
        /// </summary>
        private void flayCHs_DragDrop(object sender, DragEventArgs e)
        {
            //extract control
            ctlMonitorCh ctl = (ctlMonitorCh)e.Data.GetData(typeof(ctlMonitorCh));

            //drop panel
            FlowLayoutPanel panel = (FlowLayoutPanel)sender;
            //convert into client coordinates
            Point clientPoint = panel.PointToClient(new Point(e.X, e.Y));
            //that's where the user previously dropped the control
            Control ctlTarget = panel.GetChildAtPoint(clientPoint);

            //where to drop the control 
            int newIndex = panel.Controls.GetChildIndex(ctlTarget, false);

            //put into new index
            panel.Controls.SetChildIndex(ctl, newIndex);
            // Forces a repaint with the new order.
            panel.Invalidate();
        }
        /// <summary>
        /// Cursor position inside the tile at mouse-down, used by DragOver to keep the grab offset.
        /// </summary>
        private Point ptOriginal = Point.Empty;
        private void ctlMonitor_MouseDown(object sender, MouseEventArgs e)
        {
            ptOriginal = new Point(e.X, e.Y);
            // Drops are enabled on the panel only once a tile drag begins. DoDragDrop then blocks
            // until the drag ends.
            flayCHs.AllowDrop = true;
            ((Control)sender).DoDragDrop(sender, DragDropEffects.Move);
        }
        private void flayCHs_DragOver(object sender, DragEventArgs e)
        {
            //move the dragged control
            Control ctl = (Control)e.Data.GetData(typeof(ctlMonitorCh));
            // Places the tile so that the cursor stays at the same point where the tile was
            // grabbed. The screen position minus the offset is converted to this form's client
            // coordinates.
            ctl.Location = PointToClient(new Point(e.X - ptOriginal.X, e.Y - ptOriginal.Y));
            ctl.BringToFront();
            ctl.Refresh();
            // Repaints immediately so the moving tile is drawn during the drag.
            flayCHs.Refresh();
        }
    }
}
