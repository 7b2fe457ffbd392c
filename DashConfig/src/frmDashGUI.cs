/*
 * Shows a dashboard picture with live channel readings from the linked device, opens per-channel
 * setting windows as MDI children when their gear icons are clicked, and sends screen-navigation
 * events to the device. The constructor moves every picture and label onto the background picture
 * so they draw over it. LoadConfiguration then tags each value label with a channel id and decimal
 * count and decides whether the clock strip is shown. UpdateChannelsValue walks the labels under
 * the background and the clock strip, reads each tagged channel from the device and writes a
 * truncated, point-separated number. Click handlers reuse a matching open child window or create
 * one.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.Linq;
using Taldavo;
using Newtonsoft.Json;
using System.Net.Http;
using System.Runtime.CompilerServices;
using DashConfig.Repositories;

namespace DashConfig
{
    public partial class frmDashGUI : ChildForm
    {
        /// <summary>
        /// Kept so the lap settings window can be given the same repository manager this form
        /// received.
        /// </summary>
        private RepositoryManager _repositoryManager;

        public frmDashGUI(ref ptcNG dev, ref RepositoryManager repositoryManager)
        {
            this.InitializeComponent();

            _repositoryManager = repositoryManager;

            // ToArray takes a snapshot because changing Parent removes the control from
            // this.Controls while it is being enumerated. The background itself is skipped, since
            // it cannot be its own parent.
            foreach (var ctrl in this.Controls.OfType<PictureBox>().ToArray())
            {
                if (ctrl != this.picBackground)
                {
                    ctrl.Parent = this.picBackground;
                }
            }

            foreach (var ctrl in this.Controls.OfType<Label>().ToArray())
            {
                // Labels must end up under picBackground or picTime, because the private
                // UpdateChannelsValue only visits the direct children of those two pictures.
                ctrl.Parent = this.picBackground;
                ctrl.BackColor = Color.Transparent;
                ctrl.BorderStyle = BorderStyle.None;
            }

            // Imagenes de fondo de reloj y corte de motor
            this.picEngineCut_Val.Visible = false;


            LinkDevice(ref dev);
            chData = new ptcBConfig.ChannelInfoConfig("U00");
        }

        public override void LoadConfiguration()
        {
            // The flag stays raised while channel names, colours and tags are reapplied, and is
            // lowered before the first refresh at the end.
            _loadingConfig = true;

            Utils.LabelCH(lblCH1, this._dev, "U03", Color.White);
            Utils.LabelCH(lblCH2, this._dev, "U04", Color.White);
            Utils.LabelCH(lblCH3, this._dev, "U05", Color.White);
            Utils.LabelCH(lblCH4, this._dev, "U06", Color.White);
            Utils.LabelCH(lblCH5, this._dev, "U07", Color.White);
            Utils.LabelCH(lblCH6, this._dev, "U08", Color.FromArgb(255, 255, 40));
            Utils.LabelCH(lblLambda, this._dev, "Y04", Color.Green);
            Utils.LabelCH(lblTach, this._dev, "U01", Color.Green);
            Utils.LabelCH(lblGear, this._dev, "Y00", Color.Green);

            configCHValue(lblCH1_Val, "U03");
            configCHValue(lblCH2_Val, "U04");
            configCHValue(lblCH3_Val, "U05");
            configCHValue(lblCH4_Val, "U06");
            configCHValue(lblCH5_Val, "U07");
            configCHValue(lblCH6_Val, "U08");

            lblCH6_Val.ForeColor = Color.White;
            lblBat_Val.ForeColor = Color.FromArgb(255, 255, 40);

            // The tag's decimal count sets how many decimals UpdateChannelsValue keeps, e.g. two
            // for this label.
            lblBat_Val.Tag = new chValue() { id = "M00", numDecimal = 2 };
            lblGear_Val.ForeColor = Color.White;
            lblGear_Val.Tag = new chValue() { id = "Y00", numDecimal = 0 };
            lblLambda_Val.ForeColor = Color.White;
            lblLambda_Val.Tag = new chValue() { id = "Y04", numDecimal = 2 };

            // Reloj de sistema disponible?
            ptcBConfig.ChannelInfo chInfo = new ptcBConfig.ChannelInfo();
            // Status 0 for channel Y02 hides the clock strip. Otherwise the lap icon and the
            // lambda value move onto it so they stay visible above it.
            this._dev.GetInfoCH("Y02", ref chInfo);
            this.picTime.Visible = chInfo.status != 0;

            if (this.picTime.Visible) this.picLap.Parent = this.picTime;
            else this.picLap.Parent = this.picBackground;

            if (this.picTime.Visible) this.lblLambda_Val.Parent = this.picTime;
            else this.lblLambda_Val.Parent = this.picBackground;


            _loadingConfig = false;

            this.UpdateChannelsValue();
        }

        /// <summary>
        /// Tags the label with a generic dash channel, so UpdateChannelsValue shows its value with
        /// the channel's decimals, in the channel's colour (white while it has none).
        /// </summary>
        private void configCHValue(Label lbl, string chId)
        {
            object cnf = null;
            byte decimals = 0;
            lbl.ForeColor = Color.White;
            // The stored config is cast to CHDash and then to CHDash_Generic, so a channel holding
            // any other config type throws an InvalidCastException here.
            if (this._dev.GetConfigCH(chId, ref cnf))
            {
                ptcBConfig.CHDash_Generic dash = (ptcBConfig.CHDash_Generic)((ptcBConfig.CHDash)cnf).config;
                decimals = dash.point;
                // Color.FromArgb(int) reads the full 32-bit ARGB value, so a stored colour whose
                // top byte is zero would give a fully transparent text colour.
                if (dash.color != 0) lbl.ForeColor = Color.FromArgb((int)dash.color);
            }
            lbl.Tag = new chValue() { id = chId, numDecimal = decimals };
        }

        public override void enableDeviceComponents(bool enabled)
        {
            // Only the three screen buttons depend on the device state. The setting icons stay
            // clickable.
            this.btnDownScreen.Enabled = this.btnUpScreen.Enabled = this.btnNextScreen.Enabled = enabled;
        }


        /// <summary>
        /// The channel id is passed together with the form name so each generic channel can have
        /// its own window. A new frmConfigDashGeneric for U03 is created only when OpenExistedForm
        /// reports no match among the MDI children.
        /// </summary>
        private void picCH1_Click(object sender, EventArgs e)
        {
            // Si no esta abierta, abrirla
            bool isFormOpen = Utils.OpenExistedForm(this.MdiParent.MdiChildren, "frmConfigDashGeneric", "U03");
            if (!isFormOpen)
            {
                var frmDashGeneric = new frmConfigDashGeneric(ref _dev, "U03");
                Utils.CreateChildForm(MdiParent, frmDashGeneric, "frmConfigDashGeneric");
            }
        }

        private void picCH2_Click(object sender, EventArgs e)
        {
            bool isFormOpen = Utils.OpenExistedForm(this.MdiParent.MdiChildren, "frmConfigDashGeneric", "U04");
            if (!isFormOpen)
            {
                var frmDashGeneric = new frmConfigDashGeneric(ref _dev, "U04");
                Utils.CreateChildForm(MdiParent, frmDashGeneric, "frmConfigDashGeneric");
            }
        }

        private void picCH3_Click(object sender, EventArgs e)
        {
            bool isFormOpen = Utils.OpenExistedForm(this.MdiParent.MdiChildren, "frmConfigDashGeneric", "U05");
            if (!isFormOpen)
            {
                var frmDashGeneric = new frmConfigDashGeneric(ref _dev, "U05");
                Utils.CreateChildForm(MdiParent, frmDashGeneric, "frmConfigDashGeneric");
            }
        }

        private void picCH4_Click(object sender, EventArgs e)
        {
            bool isFormOpen = Utils.OpenExistedForm(this.MdiParent.MdiChildren, "frmConfigDashGeneric", "U06");
            if (!isFormOpen)
            {
                var frmDashGeneric = new frmConfigDashGeneric(ref _dev, "U06");
                Utils.CreateChildForm(MdiParent, frmDashGeneric, "frmConfigDashGeneric");
            }
        }

        private void picCH5_Click(object sender, EventArgs e)
        {
            bool isFormOpen = Utils.OpenExistedForm(this.MdiParent.MdiChildren, "frmConfigDashGeneric", "U07");
            if (!isFormOpen)
            {
                var frmDashGeneric = new frmConfigDashGeneric(ref _dev, "U07");
                Utils.CreateChildForm(MdiParent, frmDashGeneric, "frmConfigDashGeneric");
            }
        }

        private void picCH6_Click(object sender, EventArgs e)
        {
            bool isFormOpen = Utils.OpenExistedForm(this.MdiParent.MdiChildren, "frmConfigDashGeneric", "U08");
            if (!isFormOpen)
            {
                var frmDashGeneric = new frmConfigDashGeneric(ref _dev, "U08");
                Utils.CreateChildForm(MdiParent, frmDashGeneric, "frmConfigDashGeneric");
            }
        }


        /// <summary>
        /// Gear, tachometer and lambda each have a single settings window, so the lookup uses the
        /// form name alone.
        /// </summary>
        private void picGear_Click(object sender, EventArgs e)
        {
            bool isFormOpen = Utils.OpenExistedForm(this.MdiParent.MdiChildren, "frmConfigRPMGear");
            if (!isFormOpen)
            {
                var frmRPMGear = new frmConfigRPMGear(ref this._dev);
                Utils.CreateChildForm(MdiParent, frmRPMGear, "frmConfigRPMGear");
            }
        }

        private void picTach_Click(object sender, EventArgs e)
        {
            bool isFormOpen = Utils.OpenExistedForm(this.MdiParent.MdiChildren, "frmConfigTachometer");
            if (!isFormOpen)
            {
                var frmTachometer = new frmConfigTachometer(ref this._dev);
                Utils.CreateChildForm(MdiParent, frmTachometer, "frmConfigTachometer");
            }
        }

        private void picLambda_Click(object sender, EventArgs e)
        {
            bool isFormOpen = Utils.OpenExistedForm(this.MdiParent.MdiChildren, "frmConfigLambda");
            if (!isFormOpen)
            {
                var frmLambda = new frmConfigLambda(ref this._dev);
                Utils.CreateChildForm(MdiParent, frmLambda, "frmConfigLambda");
            }
        }

        /// <summary>
        /// Both containers are refreshed because LoadConfiguration may have moved the lambda value
        /// onto the clock strip.
        /// </summary>
        public override void UpdateChannelsValue()
        {
            this.UpdateChannelsValue(this.picBackground);
            this.UpdateChannelsValue(this.picTime);

            // Corte de Motor
            float value;
            string unit, strValue;

            // The engine-cut image appears only while channel S09 reads above zero, and is hidden
            // when the read fails.
            if (this._dev.GetValueCH("S09", out value, out unit, out strValue))
                this.picEngineCut_Val.Visible = value > 0;
            else
                this.picEngineCut_Val.Visible = false;
        }

        private void UpdateChannelsValue(Control parent)
        {

            foreach (var lbl in parent.Controls.OfType<Label>().ToArray())
            {
                // Labels without a chValue tag, such as the channel name labels, are left
                // untouched.
                if (lbl.Tag == null || lbl.Tag.GetType() != typeof(chValue)) continue;

                // chValue is a struct, so vch is a copy and the S00 substitution below never
                // changes the label's Tag. The check is made again on every refresh.
                chValue vch = (chValue)lbl.Tag;

                // Pasali al 4o canal el RPM si el GDI412 es versión antigua
                if (Convert.ToInt32(_dev.bios_version.Substring(1,1)) < 2 
                    && _dev.dev_init ==  ptcNG.InitializeCodes.COMPLETE && lbl == lblCH6_Val)
                { vch.id = "S00"; }

                float value;
                string unit, strValue;

                if (this._dev.GetValueCH(vch.id, out value, out unit, out strValue))
                {

                    // The multiplier is 10 raised to the decimal count, e.g. 100 for two decimals.
                    int multiplier = 1;
                    for (int i = 0; i < vch.numDecimal; i++)
                    {
                        multiplier = multiplier * 10;
                    }

                    // Together the two branches truncate toward zero. For example, 12.789 with two
                    // decimals gives floor(1278.9) / 100 = 12.78, and -3.456 with one decimal
                    // gives ceiling(-34.56) / 10 = -3.4.
                    if (value > 0)
                    {
                        value = (float)(Math.Floor(value * multiplier) / multiplier);
                    }
                    else
                    {
                        value = (float)(Math.Ceiling(value * multiplier) / multiplier);
                    }

                    // The "F" format follows the current culture, so a comma decimal separator is
                    // turned into a point, e.g. "12,78" becomes "12.78".
                    lbl.Text = value.ToString("F" + vch.numDecimal.ToString()).Replace(",", ".");
                }
                else
                {
                    // A failed read always shows a plain "0", whatever the label's decimal count.
                    lbl.Text = "0";
                }
            }
        }


        private void picEngineCut_Click(object sender, EventArgs e)
        {
            bool isOpen = Utils.OpenExistedForm(MdiParent.MdiChildren, "frmListAlarms");
            if (!isOpen)
            {
                // The list window is built for the "CHALARM" list and registered under the name
                // frmListAlarms with the title "Alarmas".
                var frmList = new ChildListForm(ref _dev, "CHALARM");
                Utils.CreateChildListForm(MdiParent, frmList, "frmListAlarms", "Alarmas");
            }
        }

        private void picLap_Click(object sender, EventArgs e)
        {
            bool isFormOpen = Utils.OpenExistedForm(this.MdiParent.MdiChildren, "frmConfigLaps");
            if (!isFormOpen)
            {
                // The lap settings form takes the repository manager as well as the device.
                var frmConfigTime = new frmConfigLaps(ref this._dev, ref this._repositoryManager);
                Utils.CreateChildForm(MdiParent, frmConfigTime, "frmConfigLaps");
            }
        }

        private void btnNextScreen_Click(object sender, EventArgs e)
        {
            // Sends a screen event with code 1 through ProcessCmd. The two handlers below send the
            // same command with code 3.
            this._dev.ProcessCmd(ptcNG.CmdRxCodes.SEND_SCREEN_EVT, (byte)1);
        }

        private void btnUpScreen_Click(object sender, EventArgs e)
        {
            this._dev.ProcessCmd(ptcNG.CmdRxCodes.SEND_SCREEN_EVT, (byte)3);
        }

        private void btnDownScreen_Click(object sender, EventArgs e)
        {
            this._dev.ProcessCmd(ptcNG.CmdRxCodes.SEND_SCREEN_EVT, (byte)3);
        }

        /// <summary>
        /// Stored in a label's Tag. id names the device channel to read, and numDecimal sets how
        /// many decimals are kept when the value is shown.
        /// </summary>
        struct chValue { public string id; public byte numDecimal; }
    }
}
