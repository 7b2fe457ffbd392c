/*
 * Edits a device's lap setup: the reference-lap channel, the channels that feed lap number, time,
 * distance, speed and date, and the GPS point where a lap is cut. The constructor links the
 * channel controls to the device, builds the plot and fills both circuit lists. LoadConfiguration
 * reads channel configs from the device into the controls, and ChangeConfig writes them back and
 * then calls LoadConfiguration again, so the screen always shows what was stored. A track picked
 * from the repository's circuit list is drawn in the ZedGraph plot, where a left click picks the
 * cut point. The flags _loadingConfig, isUpdatingCircuitList and lapPointReference keep text and
 * list changes made by code from firing saves or reselections.
 */
using DashConfig;
using DashConfig.Models;
using DashConfig.Services;
using Taldavo;
using static Taldavo.ptcBAdq;
using static Taldavo.ptcBConfig;
using static Taldavo.ptcDef;
using static Taldavo.ptcNG;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using ZedGraph;

namespace DashConfig
{
    public partial class frmConfigLaps : ChildForm
    {
        /// <summary>
        /// Source of the circuit list and of each circuit's named reference points; it is also
        /// handed to frmSelectCircuits.
        /// </summary>
        private DashConfig.Repositories.RepositoryManager _repositoryManager;
        /// <summary>
        /// Filled by LoadConfiguration and read by ChangeConfig, so ChangeConfig needs
        /// LoadConfiguration to have run first.
        /// </summary>
        List<ChannelInfoConfig> channels;

        // Variables para búsqueda de circuitos
        private List<Circuit> allCircuits = new List<Circuit>();
        /// <summary>
        /// Set while code rewrites cmbCircuits.Items, so the SelectedIndexChanged, DropDown and
        /// TextUpdate handlers ignore the events that the rewrite raises.
        /// </summary>
        private bool isUpdatingCircuitList = false;

        /// <summary>
        /// Tells UpdateLapCutValues whether a text change to the cut coordinates should be saved.
        /// </summary>
        private enum LAP_POINT_REFERENCE_STATE
        {
            /// <summary>
            /// No cut point pending; text edits are saved.
            /// </summary>
            NONE,
            /// <summary>
            /// A plot click is writing latitude and longitude one after the other; text changes in
            /// between are not saved.
            /// </summary>
            POINT,
            /// <summary>
            /// An origin point and its radius are drawn; text edits are still saved.
            /// </summary>
            RADIO
        }

        /// <summary>
        /// Last mouse position in plot units (longitude, latitude), kept by MouseMove for the click
        /// handler.
        /// </summary>
        PointF currentPoint;

        //Plot
        PointPairList circuitPoints = new PointPairList();
        /// <summary>
        /// Holds the single lap-cut origin; both the red origin curve and radioLine draw this list.
        /// </summary>
        PointPairList originPoints = new PointPairList();
        /// <summary>
        /// Two track points that give the direction of travel at the cut point, used by
        /// UpdateRadio.
        /// </summary>
        PointPairList crossPoints = new PointPairList();
        /// <summary>
        /// One point north of the origin by the radius, filled by SetOriginPoint.
        /// </summary>
        PointPairList radioPoints = new PointPairList();

        /// <summary>
        /// Index of cmbDevCircuits before it is rebuilt, so the same position can be selected
        /// again.
        /// </summary>
        private int selectedDevCircuit = -1;

        /// <summary>
        /// Curve that draws the radius as a large hollow circle symbol on the origin point.
        /// </summary>
        LineItem radioLine;
        /// <summary>
        /// Starts at NONE, so a text edit before any point is drawn is saved right away.
        /// </summary>
        LAP_POINT_REFERENCE_STATE lapPointReference = LAP_POINT_REFERENCE_STATE.NONE;

        /// <summary>
        /// Both arguments are taken by ref: the device is kept through LinkDevice, and the
        /// repository is stored for the circuit lists.
        /// </summary>
        public frmConfigLaps(ref ptcNG dev, ref DashConfig.Repositories.RepositoryManager repositoryManager)
        {
            // Must run first, since every control used below is created here.
            InitializeComponent();
            _repositoryManager = repositoryManager;
            LinkDevice(ref dev);

            // The reference-lap control is bound to channel Y02; any change to it runs
            // ChangeConfig.
            ctlChLapRef.LinkDeviceAndCh(ref dev, "Y02");
            ctlChLapRef.ChConfigurationChanged += ChangeConfig;
            ctlChLapRef.ChListConfigurationChanged += ChangeConfig;

            // Every ctlInputChLink in the references panel gets the same device and handlers, so
            // adding one to the panel is enough to wire it.
            var chLinks = flpanelReferences.Controls.OfType<ctlInputChLink>().ToList();
            for (int i = 0; i < chLinks.Count; i++)
            {
                chLinks[i].LinkDeviceAndCh(ref dev);
                chLinks[i].ChConfigurationChanged += ChangeConfig;
                chLinks[i].ChannelSelected += CtlInputChLink_ChannelSelected;
            }

            // Creates the curves and radioLine before UpdateCircuit and SetOriginPoint touch them.
            InitializePlot();

            // Inicializar sin GPS válido
            UpdateCircuit(default);

            // Puts the new-feature label text into lblInformation.
            Utils.LabelNewFeature(lblInformation, true, "3.0");

            // Fills the reference-lap box from any LAP_REFERENCE value the device already holds,
            // or 00:00.000 when there is none.
            RefreshLapReference();

            // Cargar circuitos
            UpdateCircuitList();

            // Formatear DisplayText para mostrar nombre, ciudad y provincia
            cmbCircuits.Format += (s, e) =>
            {
                // Items are Circuit objects, so the drop-down text is built here, for example
                // "City - Province - Name".
                if (e.ListItem is Circuit circuit)
                {
                    e.Value = $"{circuit.City} - {circuit.Province} - {circuit.Name}";
                }
            };

            // Formatear DisplayText para desarollo de circuitos
            cmbDevCircuits.Format += (s, e) =>
            {
                // Device circuits are shown by their name only; the blank first entry shows as an
                // empty line.
                if (e.ListItem is circuitDev cd)
                {
                    e.Value = cd.name;
                }
            };

            //Cargar Circuitos de Dispositivo
            LoadCircuitFromDevice();
        }



        /// <summary>
        /// Copies the device's stored lap channels into the controls. All loading flags are raised
        /// first so that the text and checkbox changes made here do not call ChangeConfig, and they
        /// are lowered only at the end.
        /// </summary>
        public override void LoadConfiguration()
        {
            var chLinks = flpanelReferences.Controls.OfType<ctlInputChLink>().ToList();
            _loadingConfig = ctlChLapRef.loadingConfig = true;
            chLinks.ForEach(link => link.loadingConfig = true);

            //Canal Y02
            ctlChLapRef.RefreshChData();
            // upd_ref of 1 checks "keep best lap"; any other value leaves it unchecked.
            chkLapRefUpdate.Checked = ((CHSystem_LapTimeRef)((CHSystem)ctlChLapRef.chConfig).config).upd_ref == 1;

            // Canales que escribe ChangeConfig
            channels = new List<ChannelInfoConfig>();
            // The order of this array fixes which entry each index below reads: 0 holds the cut
            // point, 1 lap number and date, 2 distance, 3 time and 4 speed. ChangeConfig finds the
            // same entries by id instead.
            foreach (string id in new[] { ID_CH_RUN_LAP_TIME, ID_CH_LAP_NUMBER, ID_CH_LAP_DISTANCE, ID_CH_LAP_TIME, ID_CH_LAP_SPEED })
            {
                // Each entry gets both its info and its config, read from the device by id.
                var ch = new ChannelInfoConfig(id);
                _dev.GetInfoCH(id, ref ch.info);
                _dev.GetConfigCH(id, ref ch.config);
                channels.Add(ch);
            }

            //Canal S01 - PointLap
            CHSpecial pointLap = (CHSpecial)channels[0].config;
            // Left as typed while the text reads as the stored value.
            if (!Utils.validateDecimalChanged(txtLatitudeRef.Text) || Convert.ToSingle(txtLatitudeRef.Text) != pointLap.value_ref1)
                txtLatitudeRef.Text = pointLap.value_ref1.ToString("G9");
            // G9 keeps every digit of a float, so the text converts back to the same stored value
            // and the comparison above does not rewrite it.
            if (!Utils.validateDecimalChanged(txtLongitudeRef.Text) || Convert.ToSingle(txtLongitudeRef.Text) != pointLap.value_ref2)
                txtLongitudeRef.Text = pointLap.value_ref2.ToString("G9");
            // A point is drawn only when both coordinates are non-zero, with the same 30 radius
            // that UpdateLapCutValues uses.
            if (pointLap.value_ref1 != 0 && pointLap.value_ref2 != 0)
                SetOriginPoint(pointLap.value_ref1, pointLap.value_ref2, 30);

            // Lap number and lap date share one config: its first channel link feeds the number
            // and its second feeds the date.
            ctlInputChLinkLapNumber.RefreshChData(((CHSpecial)channels[1].config).ch_ref1);
            ctlInputChLinkLapDate.RefreshChData(((CHSpecial)channels[1].config).ch_ref2);
            ctlInputChLinkLapDistance.RefreshChData(((CHSpecial)channels[2].config).ch_ref1);
            ctlInputChLinkLapTime.RefreshChData(((CHSpecial)channels[3].config).ch_ref1);
            ctlInputChLinkLapSpeed.RefreshChData(((CHSpecial)channels[4].config).ch_ref1);

            // The lap cut needs the GPS: its port (R00) on, and S01 reading latitude and
            // longitude.
            ptcBConfig.ChannelInfo gps = new ptcBConfig.ChannelInfo();
            // Reads the serial port channel info; a status of 1 means it is on.
            _dev.GetInfoCH(ID_CH_RS232_MASTER, ref gps);
            // Without both reference channels set, the track, import and cut controls stay
            // disabled and the GPS hint label is shown.
            EnableComponentsValidGPS(gps.status == 1 && !string.IsNullOrEmpty(pointLap.ch_ref1) && !string.IsNullOrEmpty(pointLap.ch_ref2));

            // Flags come down only after every control has been filled, so the first save happens
            // on a real user edit.
            chLinks.ForEach(link => link.loadingConfig = false);
            _loadingConfig = ctlChLapRef.loadingConfig = false;
        }

        /// <summary>
        /// Keeps the plot coordinates under the mouse: X is longitude and Y latitude.
        /// </summary>
        private void zgcGraph_MouseMove(object sender, MouseEventArgs e)
        {
            double x, y;
            // ReverseTransform turns the pixel location into axis values, X being longitude and Y
            // latitude.
            zgcGraph.GraphPane.ReverseTransform(e.Location, out x, out y);
            currentPoint = new PointF((float)x, (float)y);
        }

        /// <summary>
        /// A left click on the plotted track sets the lap cut at the track point nearest the
        /// mouse.
        /// </summary>
        private void zgcGraph_MouseClick(object sender, MouseEventArgs e)
        {
            // Right or middle clicks, or an empty track, leave the cut point unchanged.
            if (e.Button != MouseButtons.Left || circuitPoints.Count == 0)
                return;

            // Picks the track point with the smallest squared distance in degrees; on equal
            // distances OrderBy keeps the earliest point.
            PointPair point = circuitPoints.OrderBy(p => Math.Pow(p.X - currentPoint.X, 2) + Math.Pow(p.Y - currentPoint.Y, 2)).First();

            // POINT keeps UpdateLapCutValues from saving the latitude before the longitude is in.
            lapPointReference = LAP_POINT_REFERENCE_STATE.POINT;
            // Both boxes get the new coordinates in G9 form, and the one explicit call below then
            // saves them together.
            txtLatitudeRef.Text = point.Y.ToString("G9");
            txtLongitudeRef.Text = point.X.ToString("G9");
            lapPointReference = LAP_POINT_REFERENCE_STATE.NONE;
            // The state is back to NONE, so this single call saves the new latitude and longitude
            // in one ChangeConfig.
            UpdateLapCutValues(txtLatitudeRef, EventArgs.Empty);
        }

        /// <summary>
        /// Raised by a channel link's chooser: OK and Abort both save, and any other result leaves
        /// the configuration as it was.
        /// </summary>
        private void CtlInputChLink_ChannelSelected(DialogResult result)
        {     
            // Abort is saved as well, so a link that was cleared in the chooser is written too.
            if (result == DialogResult.OK || result == DialogResult.Abort)
            {
                ChangeConfig();
            }
        }

        /// <summary>
        /// Writes the lap settings from the controls to the device only when the base ChangeConfig
        /// returns true, then reloads them and reports the save. Returns false without writing
        /// anything otherwise.
        /// </summary>
        protected override bool ChangeConfig()
        {
            // Everything below runs only after the base check passes.
            if (base.ChangeConfig())
            {                
                //Canal S00-Y02
                CHSystem chConfig = (CHSystem)ctlChLapRef.chConfig;
                // The lap-time reference parameters are copied out, changed and set back, so only
                // upd_ref differs from what the control held.
                CHSystem_LapTimeRef chParam = (CHSystem_LapTimeRef)chConfig.config;

                chParam.upd_ref = (byte)(chkLapRefUpdate.Checked ? 1 : 0);
                chConfig.config = chParam;
                ctlChLapRef.ChangeConfiguration(chConfig);                            

                //Canal S01 - PointLap    
                var ch = channels.Find(item => item.id == "S01");
                CHSpecial chSpecial = (CHSpecial)ch.config;
                // Convert.ToSingle throws FormatException when the text is not a number, an empty
                // box included.
                chSpecial.value_ref1 = Convert.ToSingle(txtLatitudeRef.Text);
                chSpecial.value_ref2 = Convert.ToSingle(txtLongitudeRef.Text);
                // 30000 mm is 30 m, the same radius drawn by UpdateLapCutValues.
                chSpecial.value_ref3 = 30000; //En Milimetros
                ChangeChConfig(ch.id, chSpecial);
                _dev.SetStatusCH(ch.id, true);

                //Canal S04 - LapNumber
                ch = channels.Find(item => item.id == "S04");
                chSpecial = (CHSpecial)ch.config;
                chSpecial.ch_ref1 = ctlInputChLinkLapNumber.chId;
                chSpecial.ch_ref2 = ctlInputChLinkLapDate.chId;
                ChangeChConfig(ch.id, chSpecial);
                _dev.SetStatusCH(ch.id, true);

                //Canal S13 - LapDistance
                ch = channels.Find(item => item.id == "S13");
                chSpecial = (CHSpecial)ch.config;
                chSpecial.ch_ref1 = ctlInputChLinkLapDistance.chId;
                // The derived channels also get a fixed name and unit, here metres.
                _dev.SetNameCH(ch.id, "Ad LapDist");
                _dev.SetUnityCH(ch.id, "m");
                ChangeChConfig(ch.id, chSpecial);
                _dev.SetStatusCH(ch.id, true);

                //Canal S06 - LapTime
                ch = channels.Find(item => item.id == "S06");
                chSpecial = (CHSpecial)ch.config;
                chSpecial.ch_ref1 = ctlInputChLinkLapTime.chId;
                ChangeChConfig(ch.id, chSpecial);
                _dev.SetStatusCH(ch.id, true);

                //Canal S14 - LapSpeed 
                ch = channels.Find(item => item.id == "S14");
                chSpecial = (CHSpecial)ch.config;
                chSpecial.ch_ref1 = ctlInputChLinkLapSpeed.chId;
                // Lap speed is named and given km/h as its unit.
                _dev.SetNameCH(ch.id, "Ad LapSpeed");
                _dev.SetUnityCH(ch.id, "km/h");
                ChangeChConfig(ch.id, chSpecial);
                _dev.SetStatusCH(ch.id, true);

                //Activación de Canales S03 y S05
                _dev.SetStatusCH("S03", true);
                _dev.SetStatusCH("S05", true);

                // Reloads from the device so the controls show exactly what was stored, with the
                // loading flags raised while it runs.
                LoadConfiguration();
                SaveCompleted();
                return true;
            }

            return false;
        }

        /// <summary>
        /// Lets the user pick a .pla acquisition file and sends its path to the device with
        /// GET_ACQFILE_GPS_DATA.
        /// </summary>
        private void btnImportCircuit_Click(object sender, EventArgs e)
        {
            var dlg = new OpenFileDialog();
            dlg.Filter = "Adquisición (*.pla)|*.pla";
            dlg.FileName = "";
            if (dlg.ShowDialog(this) == DialogResult.OK)
            {
                string pathFile = dlg.FileName;
                _dev.ProcessCmd(CmdRxCodes.GET_ACQFILE_GPS_DATA, pathFile);

                //Se obliga a hacer una nueva selección del circuito desde la lista
                cmbCircuits.SelectedIndex = -1;
            }

        }

        /// <summary>
        /// Sets up the pane once: axis titles shrunk to 1 point, no grace around the data, auto
        /// scales and white fills. It then creates the three curves over the shared point lists.
        /// </summary>
        private void InitializePlot()
        {
            GraphPane curGraphPane = zgcGraph.GraphPane;

            curGraphPane.Title.Text = "";
            curGraphPane.XAxis.Title.FontSpec.Size = 1;
            curGraphPane.YAxis.Title.FontSpec.Size = 1;
            curGraphPane.XAxis.Scale.FontSpec.Size = 12;
            curGraphPane.YAxis.Scale.FontSpec.Size = 12;
            // Zero grace lets the axes end at the outermost track point.
            curGraphPane.XAxis.Scale.MaxGrace = 0;
            curGraphPane.XAxis.Scale.MinGrace = 0;
            curGraphPane.YAxis.Scale.MaxGrace = 0;
            curGraphPane.YAxis.Scale.MinGrace = 0;

            curGraphPane.XAxis.Scale.MaxAuto = true;
            curGraphPane.XAxis.Scale.MinAuto = true;
            curGraphPane.YAxis.Scale.MaxAuto = true;
            curGraphPane.YAxis.Scale.MinAuto = true;

            curGraphPane.XAxis.MajorGrid.IsVisible = true;
            curGraphPane.YAxis.MajorGrid.IsVisible = true;

            // Clears every curve and list, so calling this again starts from an empty plot.
            curGraphPane.CurveList.Clear();
            circuitPoints.Clear();
            originPoints.Clear();
            crossPoints.Clear();
            radioPoints.Clear();
            LineItem curcircuitPoints = curGraphPane.AddCurve("Circuito", circuitPoints, Color.Black, SymbolType.None);
            curcircuitPoints.Label.IsVisible = true;
            curcircuitPoints.Line.Width = 1;
            curcircuitPoints.Line.Color = Color.Black;

            // The red origin dot and radioLine both draw originPoints, so the radius circle stays
            // centred on the cut point.
            LineItem curPoints = curGraphPane.AddCurve("Detección Vuelta", originPoints, Color.Red, SymbolType.Circle);
            curPoints.Symbol.Fill = new Fill(Color.Red);
            curPoints.Symbol.Fill.Type = FillType.Solid;
            curPoints.Symbol.Size = 10;
            curPoints.Label.IsVisible = true;
            curPoints.Line.Width = 2;
            curPoints.Line.Color = Color.Red;

            // A hollow circle over the same origin; its symbol size stands for the radius and is
            // changed by SetOriginPoint.
            radioLine = curGraphPane.AddCurve("Radio", originPoints, Color.Red, SymbolType.Circle);
            radioLine.Symbol.Size = 20;
            radioLine.Line.Width = 2;
            radioLine.Symbol.Fill = new Fill(Color.Transparent);
            radioLine.Label.IsVisible = false;

            curGraphPane.Chart.Fill = new Fill(Color.White, Color.White, 0f);
            curGraphPane.Fill = new Fill(Color.White, Color.White, 0f);
            zgcGraph.AxisChange();
            zgcGraph.Refresh();
        }

        /// <summary>
        /// Reloads cmbCircuits and allCircuits from the repository. A call from another thread is
        /// passed to the UI thread with Invoke, and the update flag keeps the clearing from
        /// counting as a user selection.
        /// </summary>
        public void UpdateCircuitList()
        {
            // Asegurar que la actualización se ejecute en el hilo de la UI
            if (cmbCircuits.InvokeRequired)
            {
                cmbCircuits.Invoke(new Action(() => UpdateCircuitList()));
                return;
            }

            isUpdatingCircuitList = true;
            try
            {
                // Both lists are cleared even when the repository returns null or no circuits,
                // which leaves an empty combo.
                var circuits = _repositoryManager.Circuit.GetAllCircuits();

                allCircuits.Clear();
                cmbCircuits.Items.Clear();

                if (circuits != null && circuits.Count > 0)
                {
                    // allCircuits keeps the full list so that filtering can narrow the combo and
                    // ResetCircuitList can restore it.
                    allCircuits.AddRange(circuits);

                    // Poblar el ComboBox con los circuitos
                    foreach (var circuit in circuits)
                    {
                        cmbCircuits.Items.Add(circuit);
                    }

                    cmbCircuits.DisplayMember = "Name";
                    cmbCircuits.ValueMember = "Id";
                }
            }
            finally
            {
                isUpdatingCircuitList = false;
            }
        }

        /// <summary>
        /// Draws a track from GPS samples: every plot list is emptied, the state returns to NONE,
        /// and the axes zoom out to the new track.
        /// </summary>
        public void UpdateCircuit(gpsData gps_data)
        {
            circuitPoints.Clear();
            originPoints.Clear();
            crossPoints.Clear();
            radioPoints.Clear();
            lapPointReference = LAP_POINT_REFERENCE_STATE.NONE;
            // With cant at 0 the plot stays empty.
            if (gps_data.latitude.cant > 0)
            {
                // Walks the latitude array and reads longitude at the same index.
                for (int i = 0; i < gps_data.latitude.values.Length; i++)
                {
                    // A sample is skipped when its latitude or longitude is exactly 0.
                    if ((gps_data.latitude.values[i] != 0) && (gps_data.longitude.values[i] != 0))
                    {
                        // X is longitude and Y latitude, the same orientation that the mouse
                        // handlers use.
                        circuitPoints.Add((double)gps_data.longitude.values[i], (double)gps_data.latitude.values[i], 0, "");
                    }
                }
            }

            zgcGraph.AxisChange();
            // Zooms out fully so a new track is not shown at an old circuit's zoom.
            zgcGraph.ZoomOutAll(zgcGraph.GraphPane);
            zgcGraph.Refresh();            

            this.Refresh();
        }

        /// <summary>
        /// Gets a heading in degrees from 0 to 360. With two cross points it is measured clockwise
        /// from north toward the second point; for example (0,0) to (1,0) gives Atan2(1,0), which
        /// is 90. Otherwise it is the origin's Tag plus 90.
        /// </summary>
        private void UpdateRadio()
        {
            double angle = 0;

            if (crossPoints.Count == 2)
            {
                var x1 = crossPoints[0].X;
                var y1 = crossPoints[0].Y;
                var x2 = crossPoints[1].X;
                var y2 = crossPoints[1].Y;

                // Atan2 takes the X difference first, so 0 means north (+Y) and 90 means east
                // (+X).
                angle = Math.Atan2(x2 - x1, y2 - y1) * (180.0 / Math.PI);
                if (angle < 0)
                {
                    angle += 360;
                }

            }
            else
            {
                // Reads originPoints[0], so this branch needs an origin point to be drawn first.
                angle = Convert.ToDouble(originPoints[0].Tag) + 90;
                // For example a Tag of 300 gives 390, which wraps to 30.
                if (angle >= 360)
                {
                    angle -= 360;
                }

            }
        }

        /// <summary>
        /// TextChanged handler for both cut boxes. It saves through ChangeConfig and then redraws
        /// the origin with a 30 m radius, but not while loading or while a plot click is writing
        /// the boxes (POINT).
        /// </summary>
        private void UpdateLapCutValues(object sender, EventArgs e)
        {
            if (_loadingConfig == false)
            {
                if ((this.lapPointReference == LAP_POINT_REFERENCE_STATE.NONE) || (this.lapPointReference == LAP_POINT_REFERENCE_STATE.RADIO))
                {
                    // Only the box that changed is checked; the other one is read as it stands
                    // when the values are converted below.
                    TextBox txt = (TextBox)sender;
                    if (Utils.validateDecimalChanged(txt.Text) && txt.Text != "")
                    {
                        // Saves before drawing, so the stored point leads and the plot follows.
                        ChangeConfig();

                        double latitud = Convert.ToDouble(txtLatitudeRef.Text);
                        double longitud = Convert.ToDouble(txtLongitudeRef.Text);
                        double radio = 30; //En metros

                        //Control por si no se han definido los campos adecuados
                        if ((Math.Abs(longitud) > 0.000001) && (Math.Abs(latitud) > 0.000001) && (Math.Abs(radio) > 0.000001))
                        {
                            SetOriginPoint(latitud, longitud, radio);
                        }

                    }
                }
            }
        }

        /// <summary>
        /// Limits typed keys in the cut boxes to what Utils.filterKeyDecimalNumber allows.
        /// </summary>
        private void LapTxtKeyPress(object sender, KeyPressEventArgs e)
        {
            Utils.filterKeyDecimalNumber(sender, e);
        }

        /// <summary>
        /// The import button, the cut group and the plot follow the GPS state together, and the
        /// hint label shows only when they are off.
        /// </summary>
        private void EnableComponentsValidGPS(bool enabled)
        {
            btnImportCircuit.Enabled = gboxLapCut.Enabled = zgcGraph.Enabled = enabled;
            lblGPSConfig.Visible = !enabled;
        }

        /// <summary>
        /// Sends the typed reference lap as a LAP_REFERENCE parameter; an empty box sends nothing.
        /// </summary>
        private void btnLapReference_Click(object sender, EventArgs e)
        {
            if (mtxtLapRefValue.Text != "")
            {
                ParamInfo prmtResp = new ParamInfo();
                prmtResp.ident = ParamIdent.LAP_REFERENCE;
                int value = Utils.convertTimeToInt(mtxtLapRefValue.Text);
                // Values at or above 3,600,000 are capped at 3,599,999, since the mask allows up
                // to 99 minutes.
                if (value >= 3600 * 1000)
                {
                    value = (3600 * 1000) - 1;
                }
                prmtResp.value = value;
                _dev.ProcessCmd(CmdRxCodes.SEND_PARAM, prmtResp);
            }

        }

        /// <summary>
        /// Turns on or off every button that sends a command to the device.
        /// </summary>
        public override void enableDeviceComponents(bool enabled)
        {
            btnSetDevCircuit.Enabled = btnLoadCircuits.Enabled = btnClearLaps.Enabled = btnGetGPSValue.Enabled = btnGetLapRef.Enabled = btnLapReference.Enabled = enabled;
        }

        /// <summary>
        /// Asks the device for its parameters; RefreshLapReference shows the LAP_REFERENCE entry
        /// from _dev.parameters.
        /// </summary>
        private void btnGetLapRef_Click(object sender, EventArgs e)
        {
            _dev.ProcessCmd(CmdRxCodes.GET_PARAM, null);
        }

        /// <summary>
        /// Shows the device's LAP_REFERENCE value in the masked box; with no device, no parameters
        /// or no such entry it shows 0.
        /// </summary>
        public void RefreshLapReference()
        {
            int lapRef = 0;
            if (_dev?.parameters?.Length > 0)
            {
                // parameters holds nullable entries, so FirstOrDefault returns null when there is
                // no match.
                var prmTmp = _dev?.parameters?.FirstOrDefault(p => p.ident == ParamIdent.LAP_REFERENCE);
                if (prmTmp.HasValue)
                {
                    lapRef = (int)prmTmp?.value;
                }
            }
            mtxtLapRefValue.Text = Utils.ConvertIntToSeg(lapRef);
        }

        /// <summary>
        /// Copies the live GPS readings from R02 and R03 into the cut boxes, or "0" when a read
        /// fails. Each assignment raises TextChanged, so UpdateLapCutValues may save twice, first
        /// with the new latitude and the old longitude text.
        /// </summary>
        private void btnGetGPSValue_Click(object sender, EventArgs e)
        {
            float valueF;
            string dataType, unit;
            if (_dev.GetValueCH("R02", out valueF, out dataType, out unit))
            {
                txtLatitudeRef.Text = valueF.ToString("G9");
            }
            else
            {
                txtLatitudeRef.Text = "0";
            }

            if (_dev.GetValueCH("R03", out valueF, out unit, out dataType))
            {
                txtLongitudeRef.Text = valueF.ToString("G9");
            }
            else
            {
                txtLongitudeRef.Text = "0";
            }
        }

        /// <summary>
        /// Asks for confirmation before sending the CLEAR lap command; No sends nothing.
        /// </summary>
        private void btnClearLaps_Click(object sender, EventArgs e)
        {
            if (MessageBox.Show("Se eliminarán las vueltas en el dispositivo, ¿Quiere continuar?", "Eliminar", MessageBoxButtons.YesNo) == DialogResult.Yes)
            {
                CmdLap prmtResp = new CmdLap();
                prmtResp.ident = ParamCmdLap.CLEAR;
                prmtResp.value = 0;
                _dev.ProcessCmd(CmdRxCodes.SEND_LAP_CMD, prmtResp);
            }

        }

        /// <summary>
        /// Starts the main window's sync; when the form has no frmMainMDI parent, nothing happens.
        /// </summary>
        private void btnUpdateCircuits_Click(object sender, EventArgs e)
        {
            var mainForm = this.MdiParent as frmMainMDI;
            mainForm?.SyncTask(null);
        }

        /// <summary>
        /// Builds a gpsData from the chosen repository circuit and draws it. If the circuit has a
        /// "Corte-Vuelta" reference, that point becomes the cut, and the track points next to it
        /// give the direction of travel.
        /// </summary>
        private void cmbCircuits_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Ignorar durante la actualización de la lista
            if (isUpdatingCircuitList)
                return;

            // Verificar que el índice es válido
            if (cmbCircuits.SelectedIndex < 0 || cmbCircuits.SelectedIndex >= cmbCircuits.Items.Count)
                return;

            Circuit selectedCircuit = cmbCircuits.SelectedItem as Circuit;
            if (selectedCircuit == null)
                return;

            var latitudeValues = selectedCircuit.LatitudesArray;
            var longitudeValues = selectedCircuit.LongitudesArray;

            // Usar el tamaño menor entre ambos arrays para evitar mismatch
            int count = Math.Min(latitudeValues.Length, longitudeValues.Length);
            if (count == 0)
                return;

            var clat = new ChannelInfoGps
            {
                id = "latitude",
                sub_id = 0,
                max = 0,
                min = 0,
                media = 0,
                rate = 1,
                cant = (uint)count,
                values = latitudeValues.Take(count).Select(x => (float)x).ToArray()
            };

            var clng = new ChannelInfoGps
            {
                id = "longitude",
                sub_id = 0,
                max = 0,
                min = 0,
                media = 0,
                rate = 1,
                cant = (uint)count,
                values = longitudeValues.Select(x => (float)x).ToArray()
            };

            var gps = new gpsData
            {
                latitude = clat,
                longitude = clng,
            };

            UpdateCircuit(gps);

            originPoints.Clear();
            crossPoints.Clear();
            radioPoints.Clear();
            // RADIO is set before the boxes are reset, so those text changes pass the state check
            // in UpdateLapCutValues.
            lapPointReference = LAP_POINT_REFERENCE_STATE.RADIO;
            radioLine.Symbol.Size = 30;
            txtLatitudeRef.Text = "0";
            txtLongitudeRef.Text = "0";

            // Obtener la referencia de corte-vuelta del circuito
            var circuitRefs = _repositoryManager.Circuit.GetCircuitReferences(selectedCircuit.Id);
            // Only the first reference named exactly "Corte-Vuelta" is used; without one the track
            // is shown and the boxes stay at "0".
            var cutReference = circuitRefs?.FirstOrDefault(r => r.Name == "Corte-Vuelta");

            if (cutReference != null)
            {
                // Encontrar el punto del circuito más cercano a la referencia
                double minDist = Double.MaxValue;
                int closestIndex = -1;

                // Nearest point by squared difference in degrees, with no correction for latitude;
                // the first of any equal distances is kept.
                for (int i = 0; i < count; i++)
                {
                    double dLat = latitudeValues[i] - cutReference.Latitude;
                    double dLng = longitudeValues[i] - cutReference.Longitude;
                    double dist = dLat * dLat + dLng * dLng;

                    if (dist < minDist)
                    {
                        minDist = dist;
                        closestIndex = i;
                    }
                }

                if (closestIndex >= 0)
                {
                    // Actualizar los campos con la referencia
                    txtLatitudeRef.Text = cutReference.Latitude.ToString("G9");
                    txtLongitudeRef.Text = cutReference.Longitude.ToString("G9");
                    txtDevCircuitName.Text = $"{selectedCircuit.City} - {selectedCircuit.Province}";

                    // Dibujar el punto de referencia en el gráfico
                    SetOriginPoint(cutReference.Latitude, cutReference.Longitude, 20);

                    // Crear línea siguiendo la dirección del circuito
                    crossPoints.Add(longitudeValues[closestIndex], latitudeValues[closestIndex], 0);

                    // Agregar punto a 5 índices después o antes según lo que esté disponible
                    if (closestIndex < count - 5)
                    {
                        crossPoints.Add(longitudeValues[closestIndex + 5], latitudeValues[closestIndex + 5], 0);
                    }
                    else if (closestIndex > 5)
                    {
                        crossPoints.Add(longitudeValues[closestIndex - 5], latitudeValues[closestIndex - 5], 0);
                    }

                    UpdateRadio();
                }
            }

            zgcGraph.Refresh();
        }

        /// <summary>
        /// Puts the single origin point on the plot and a point one radius north of it in
        /// radioPoints, then sets the state to RADIO so later text edits are still saved.
        /// </summary>
        private void SetOriginPoint(double latitude, double longitude, double radio)
        {
            originPoints.Clear();
            originPoints.Add(longitude, latitude, 0);

            // Convertir radio de metros a grados (aproximación: 1 grado ≈ 111320 metros)
            double radioInDegrees = radio / 111320.0;

            // Calcular punto en dirección norte (aumentar latitud)
            double latAddon = latitude + radioInDegrees;
            double lngAddon = longitude;

            // Agregar como punto, no como línea - la circunferencia se dibuja via RadioLine
            radioPoints.Clear();
            radioPoints.Add(lngAddon, latAddon);
            // The symbol size is in points, not metres, so the circle keeps the same screen size
            // at any zoom.
            radioLine.Symbol.Size = Convert.ToSingle(radio);
            zgcGraph.Refresh();
            lapPointReference = LAP_POINT_REFERENCE_STATE.RADIO;
        }

        /// <summary>
        /// Saves right away, so upd_ref follows the checkbox.
        /// </summary>
        private void chkLapRefUpdate_CheckedChanged(object sender, EventArgs e)
        {
            ChangeConfig();
        }

        /// <summary>
        /// Asks the device for its stored circuits; LoadCircuitFromDevice fills the list from
        /// _dev.circuits.
        /// </summary>
        private void btnGetDevCircuit_Click(object sender, EventArgs e)
        {
            _dev.ProcessCmd(CmdRxCodes.GET_CIRCUITS, null);
        }

        /// <summary>
        /// Rebuilds cmbDevCircuits from _dev.circuits with a blank entry (reference 0) first, so
        /// index 0 always means "no circuit". The old selection is restored by position, not by
        /// circuit.
        /// </summary>
        public void LoadCircuitFromDevice()
        {
            this.selectedDevCircuit = cmbDevCircuits.SelectedIndex;
            cmbDevCircuits.Items.Clear();
            cmbDevCircuits.Items.Add(new circuitDev { reference = 0, name = "" });
            cmbDevCircuits.DisplayMember = "name";
            cmbDevCircuits.ValueMember = "reference";
            if (_dev.circuits != null && _dev.circuits.Length > 0)
            {
                foreach (var circuit in _dev.circuits)
                {
                    // Entries with reference 0 are left out, so the blank entry is the only one
                    // with that reference.
                    if (circuit.reference > 0)
                    {
                        cmbDevCircuits.Items.Add(circuit);
                    }
                }
            }

            // Restore previous selection if it exists
            if (this.selectedDevCircuit >= 0 && this.selectedDevCircuit < cmbDevCircuits.Items.Count)
            {
                cmbDevCircuits.SelectedIndex = this.selectedDevCircuit;
            }
        }

        /// <summary>
        /// Copies the chosen device circuit's name and coordinates into the boxes; the coordinate
        /// writes go through UpdateLapCutValues like typed text.
        /// </summary>
        private void cmbDevCircuits_SelectedIndexChanged(object sender, EventArgs e)
        {
            var selectedItem = cmbDevCircuits.SelectedItem;
            if (selectedItem is circuitDev circuit)
            {
                txtDevCircuitName.Text = circuit.name;
                txtLatitudeRef.Text = circuit.latitude.ToString();
                txtLongitudeRef.Text = circuit.longitude.ToString();
            }
        }

        /// <summary>
        /// Sends one circuit built from the boxes to the device. Its reference comes from the
        /// selected entry, so the blank entry or no selection sends reference 0.
        /// </summary>
        private void btnSetDevCircuit_Click(object sender, EventArgs e)
        {
            // Mantener la referencia del dispositivo actual, o usar 0 si no hay selección válida
            byte circuitNumber = 0;

            var selectedItem = cmbDevCircuits.SelectedItem;
            if (selectedItem is circuitDev circuit)
            {
                circuitNumber = circuit.reference;
            }

            // Crear lista de circuitos con los datos actuales
            var circuitList = new List<circuitDev>
            {
                new circuitDev
                {
                    reference = circuitNumber,
                    name = txtDevCircuitName.Text,
                    latitude = Convert.ToDouble(txtLatitudeRef.Text),
                    longitude = Convert.ToDouble(txtLongitudeRef.Text)
                }
            };

            _dev.ProcessCmd(CmdRxCodes.SET_CIRCUIT, circuitList);
        }

        /// <summary>
        /// Opening the list restores all circuits when the text is blank or an item is chosen,
        /// while a list narrowed by typing is kept.
        /// </summary>
        private void cmbCircuits_DropDown(object sender, EventArgs e)
        {
            if (isUpdatingCircuitList)
                return;

            if (string.IsNullOrWhiteSpace(cmbCircuits.Text) || cmbCircuits.SelectedItem != null)
            {
                ResetCircuitList();
            }
        }

        /// <summary>
        /// Each edit of the combo text narrows the list to the circuits that match it.
        /// </summary>
        private void cmbCircuits_TextUpdate(object sender, EventArgs e)
        {
            if (isUpdatingCircuitList)
                return;

            FilterCircuitList(cmbCircuits.Text);
        }

        /// <summary>
        /// Puts every circuit from allCircuits back into the combo under the update flag; a call
        /// made during another update does nothing.
        /// </summary>
        private void ResetCircuitList()
        {
            if (isUpdatingCircuitList)
                return;

            isUpdatingCircuitList = true;
            try
            {
                cmbCircuits.Items.Clear();
                foreach (var circuit in allCircuits)
                {
                    cmbCircuits.Items.Add(circuit);
                }
            }
            finally
            {
                isUpdatingCircuitList = false;
            }
        }

        /// <summary>
        /// Refills the combo with the circuits whose name, province or city contains the text,
        /// ignoring case. It opens the list when there are matches and puts the caret back where it
        /// was.
        /// </summary>
        private void FilterCircuitList(string searchText)
        {
            if (isUpdatingCircuitList)
                return;

            isUpdatingCircuitList = true;
            try
            {
                // Guardar posición del cursor
                int selectionStart = cmbCircuits.SelectionStart;

                // Prevenir null
                searchText = searchText ?? string.Empty;

                // Convertir a minúsculas una sola vez para búsqueda case-insensitive
                string searchLower = searchText.ToLower();

                cmbCircuits.Items.Clear();

                // Blank text shows every circuit; otherwise for example "mad" matches any name,
                // province or city containing "Mad" or "MAD".
                var filteredCircuits = string.IsNullOrWhiteSpace(searchLower)
                    ? allCircuits
                    : allCircuits.Where(c =>
                        (c.Name.ToLower().Contains(searchLower)) ||
                        (c.Province != null && c.Province.ToLower().Contains(searchLower)) ||
                        (c.City != null && c.City.ToLower().Contains(searchLower)))
                      .ToList();

                foreach (var circuit in filteredCircuits)
                {
                    cmbCircuits.Items.Add(circuit);
                }

                // Asegurar que el dropdown sigue abierto
                if (filteredCircuits.Count > 0 && !cmbCircuits.DroppedDown)
                {
                    cmbCircuits.DroppedDown = true;
                    Cursor.Current = Cursors.Default;
                }

                // Restaurar posición del cursor
                cmbCircuits.SelectionStart = selectionStart;
                cmbCircuits.SelectionLength = 0;
            }
            finally
            {
                isUpdatingCircuitList = false;
            }
        }

        /// <summary>
        /// Opens the circuit selection dialog with the full circuit list, the repository and the
        /// device, and disposes it when it closes.
        /// </summary>
        private void btnLoadCircuits_Click(object sender, EventArgs e)
        {
            using (var frmSelectCircuits = new frmSelectCircuits(allCircuits, _repositoryManager, ref _dev))
            {
                frmSelectCircuits.ShowDialog(this);
            }
        }
    }
}
