/*
 * Runs the main MDI window that talks to a dashboard device through a ptcNG instance, opens or
 * restores the configuration child windows around it, and shows the device state in the status
 * bar. Device events arrive in DashDevCallback. It refreshes whichever child windows are open,
 * drives the progress bar, and then calls DashDevCnxSts, which turns connection changes into
 * DashDev_UpdateConnection calls. Most menu and toolbar handlers either bring up an existing child
 * window, create one around the shared device object, or send a command through ProcessCmd. Window
 * layout, recent files, monitor and simulator channel lists and the acquisition path persist
 * through AppSettingsManager over a local database. An hourly background timer renews the API
 * session and syncs circuits. SelectDevice, run from the Load handler, creates dashDev, so
 * handlers that dereference it rely on that having happened first.
 */
using log4net;
using Newtonsoft.Json;
using Taldavo;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using DashConfig.Helpers;
using DashConfig.Models;
using static DashConfig.Models.AppSettings;
using DashConfig.Repositories;
using DashConfig.Services;

namespace DashConfig
{
    public partial class frmMainMDI : System.Windows.Forms.Form
    {
        #region property and parameter

        /// <summary>
        /// Log
        /// </summary>
        static readonly ILog log = LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);

        /// <summary>
        /// Per-user application data folder. The database sits in a subfolder below it, which the
        /// constructor creates before any repository opens the file.
        /// </summary>
        private static readonly string dbPath = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData);
        /// <summary>
        /// Single database file behind every repository: settings, user token and circuits all live
        /// in it.
        /// </summary>
        private static readonly string dbFile = Path.Combine(dbPath, "FennoLio", "DashConfig USB", "dashconfig.db");
        /// <summary>
        /// Shared with frmDashGUI and frmConfigLaps, which receive it by ref, and with the services
        /// built in the constructor.
        /// </summary>
        private RepositoryManager repositoryManager;
        /// <summary>
        /// Reads and writes the persisted window layouts, recent configuration files, monitor and
        /// simulator channel lists, and the last acquisition save path.
        /// </summary>
        private AppSettingsManager appSettingsManager;

        /// <summary>
        /// Ultimo archivo de configuracion seleecionado/abierto
        /// </summary>
        private string openedFileConfig = "";

        /// <summary>
        /// One instance is reused as the modal "waiting for dashboard" dialog in ShowStartUp.
        /// Keeping it in a field lets connectedDevice_Dialog close it from another call when the
        /// device shows up.
        /// </summary>
        frmMessage frmMsg = new frmMessage("", "");


        /// <summary>
        /// Null until SelectDevice creates it. SelectDevice disposes it and replaces it when the
        /// user picks another device from the Inicio menu.
        /// </summary>
        Taldavo.ptcNG dashDev;                               // Conexion con el dispositivo
        /// <summary>
        /// Holds the last status passed to DashDev_UpdateConnection. DashDevCnxSts compares the
        /// device state against it so that the connection GUI is rebuilt only on a transition, not
        /// on every callback.
        /// </summary>
        private bool dashIsReady;                           // El dispositivo esta configurado y listo
        /// <summary>
        /// Earliest time, in milliseconds, at which the dash GUI window may redraw channel values
        /// again. It is static, so all instances of this form share it.
        /// </summary>
        private static long guiRefreshTimeMs = 0;           // Registro del tiempo del ultimo refresco del GUI
        /// <summary>
        /// This nested delegate hides System.EventHandler inside the class. That is why the
        /// designer code names System.EventHandler in full, while callbackLogin and
        /// callbackConnectedDevice use this type.
        /// </summary>
        private delegate void EventHandler(object sender, System.EventArgs e);
        // API address and the host pinged to check the network, from the program's settings.
        static readonly string domain = System.Configuration.ConfigurationManager.AppSettings["ApiDomain"];
        static readonly string apiUrl = System.Configuration.ConfigurationManager.AppSettings["ApiUrl"];
        const string apiKey = "YOUR_API_KEY";
        /// <summary>
        /// Minimum gap between dash GUI channel redraws in PTC_READ_CHANNELS, so at most about five
        /// redraws per second.
        /// </summary>
        const int guiRefreshPeriodMs = 200;
        /// <summary>
        /// Set by deviceSetupMenu_Click and consumed by the AUTHENTICATE result in DashDevCallback.
        /// </summary>
        private EventHandler callbackLogin;
        /// <summary>
        /// Rebuilt each time the device becomes ready in normal mode and posted with BeginInvoke,
        /// so connectedDevice_Dialog runs after the current device callback has finished.
        /// </summary>
        private EventHandler callbackConnectedDevice;      // Evento llamado al detectar un dipositivo conectado

        /// <summary>
        /// Set when the device reports a successful PTC_SET_CONFIG. Cleared by new, open, save,
        /// device reload and ConfigChanged. It decides whether open, new, get-config and close ask
        /// before discarding changes.
        /// </summary>
        private bool unsavedChanges;                       // Indica que hay cambios pendientes en la configuración
        /// <summary>
        /// Re-entrance guard so only one "device connected with unsaved changes" question is on
        /// screen at a time.
        /// </summary>
        private bool showingMsgConnectedDev = false;        // Indica si el mensaje de dispositivo conectao esta siendo mostrado
        /// <summary>
        /// True only while ShowStartUp shows the wait dialog for the DEVICE choice.
        /// connectedDevice_Dialog does nothing unless it is set.
        /// </summary>
        private bool waitForDevice = false;                 // Indica que el dispositivo esta corriendo el boot y se queda a la espera de la conexion

        /// <summary>
        /// The three services form a chain: ApiService calls through AuthService, and
        /// RemoteDataService calls through ApiService and stores circuits in the circuit
        /// repository.
        /// </summary>
        private AuthService _authService;
        private ApiService _apiService;
        private RemoteDataService _remoteDataService;

        /// <summary>
        /// Thread-pool timer that fires SyncTask. It is created in OnLoad and disposed in
        /// OnFormClosing.
        /// </summary>
        private System.Threading.Timer _syncTimer;
        #endregion
        #region FORM
        //To enable flicker-free and more efficient GDI+ renderingto enable flicker-free and more efficient GDI+ rendering, in 
        //this constructor we update theStyles collection to ensuring allcontrols in the form, are double buffered.
        public frmMainMDI()
        {
            // Must run first: the menus, status labels and timers used below and by
            // SetAllControlsStyles only exist after it.
            InitializeComponent();
            // Creates the database folder and any missing parents; it does nothing when the folder
            // exists. It has to precede RepositoryManager, which opens the file at dbFile.
            Directory.CreateDirectory(Path.GetDirectoryName(dbFile));
            repositoryManager = new RepositoryManager(dbFile);
            // The settings manager wraps the settings repository, so the repository manager must
            // exist before it.
            appSettingsManager = new AppSettingsManager(repositoryManager.Settings);
            // Services are built in dependency order: auth first, then the API client that uses
            // it, then the data service that uses both the API client and the circuit repository.
            _authService = new AuthService(repositoryManager.UserToken, apiUrl, apiKey);
            _apiService = new ApiService(_authService, apiUrl, apiKey);
            _remoteDataService = new RemoteDataService(_apiService, repositoryManager.Circuit);
            Utils.SetAllControlsStyles(this.Controls);
        }

        /// <summary>
        /// Creates the background sync timer once the Load handlers have run.
        /// </summary>
        protected override void OnLoad(EventArgs e)
        {
            // base.OnLoad raises Load, which runs frmMainMDI_Load and its modal device-selection
            // and startup dialogs. The timer below is therefore created only after those dialogs
            // close.
            base.OnLoad(e);

            // Inicializar sincronización en fondo
            _syncTimer = new System.Threading.Timer(
                SyncTask, null,
                TimeSpan.Zero, TimeSpan.FromHours(1) // cada hora
            );
        }

        /// <summary>
        /// Renews the API session token when it is close to expiring. It runs on a thread-pool
        /// thread from SyncTask.
        /// </summary>
        private async System.Threading.Tasks.Task PrivatedTask()
        {
            var token = _authService.CurrentToken;
            // With no stored token there is no session to renew; logging in is left to the
            // status-bar session label.
            if (token == null) 
                return;

            // Renews when expiry is less than one day away or already past. Example: a token
            // expiring at 12:00 tomorrow has a threshold of 12:00 today, so any check after 12:00
            // today renews it.
            if (token.Expiration < DateTime.UtcNow ||
                token.Expiration.Subtract(TimeSpan.FromDays(1)) < DateTime.UtcNow)
            {
                await _authService.RenewTokenAsync();
                // Posted to the UI thread because this method runs on a pool thread, and
                // SesionChanges writes to status-bar labels.
                BeginInvoke(new Action(SesionChanges));
            }
        }

        /// <summary>
        /// Pulls circuits from the API into the local repository, then asks an open laps window to
        /// reload its list.
        /// </summary>
        private async System.Threading.Tasks.Task PublicTask()
        {
            try
            {
                // A failed sync is logged and swallowed, so the timer keeps firing every hour and
                // the window refresh below still runs.
                await _remoteDataService.SyncCircuitsAsync();
            }
            catch (Exception ex)
            {
                log.Error("Error en sincronización automática de circuitos", ex);
            }

            // Obtener la ventana frmConfigLaps correcta, en el hilo de la UI (este corre en el pool)
            BeginInvoke(new Action(() =>
            {
                // MdiChildren and the child form must be touched on the UI thread, hence the
                // BeginInvoke wrapper. When no laps window is open, nothing happens.
                var frm = (frmConfigLaps)Utils.GetChildForm(this.MdiChildren, "frmConfigLaps");
                if(frm != null)
                {
                    frm.UpdateCircuitList();
                }
            }));

        }

        /// <summary>
        /// Timer callback, first run at OnLoad and then every hour. Because it is async void on a
        /// pool thread, PrivatedTask and PublicTask handle their own errors and post UI work back
        /// with BeginInvoke.
        /// </summary>
        public async void SyncTask(object state)
        {
            // Skips the whole cycle when the configured domain is unreachable. The next attempt
            // comes an hour later.
            if (!NetworkHelper.IsInternetAvailable(domain)) 
                    return;

            // Token renewal and circuit sync run one after another, not in parallel.
            await this.PrivatedTask();
            await this.PublicTask();

        }

        protected override void OnFormClosing(FormClosingEventArgs e)
        {
            // Stops further hourly SyncTask runs before the form starts closing.
            _syncTimer?.Dispose();
            base.OnFormClosing(e);
        }

        /// <summary>
        /// Shows the login dialog until the token is valid or the user cancels, then refreshes the
        /// session label.
        /// </summary>
        private void EnsureApiAccess()
        {
            // A valid token skips the loop entirely, and only the label refresh happens.
            bool isTokenValid = _authService.IsTokenValid();

            // Each pass shows a fresh login dialog. The using block disposes it before the next
            // pass.
            while (!isTokenValid)
            {
                using (var loginForm = new frmLogin(_authService))
                {
                    // Any result other than OK, such as the dialog being closed, leaves the loop
                    // without a session.
                    if (loginForm.ShowDialog() != DialogResult.OK)
                        break;

                    // An OK from the login dialog is taken as a successful login and ends the
                    // loop.
                    isTokenValid = true;
                }
            }
            // Runs whether or not login succeeded, so the session label and serial colour always
            // match the current token.
            SesionChanges();
        }

        /// <summary>
        /// Abre un archivo de configuración o archivo para microadquisición de datos.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OpenFile(object sender, EventArgs e)
        {
            //Si existen cambios pendientes informa al usuario
            if (unsavedChanges)
            {
                // Only a Yes answer continues. No keeps the pending configuration and leaves the
                // open dialog unshown.
                if (MessageBox.Show("Se han realizado cambios en la configuración, si procede estos cambios se perderán, ¿Quiere continuar?",
                     "Datos sin guardar", MessageBoxButtons.YesNo) != DialogResult.Yes)
                {
                    return;
                }
            }

            OpenFileDialog dialogFile = new OpenFileDialog();   // instanciando un openfiledialog
            // The filter offers the device's configuration extension plus acquisition (.pla) and
            // device (.otc) files. The extension comes from dashDev, so this needs a device
            // instance.
            dialogFile.Filter = "Configuración (*" + dashDev.GetConfigExtension() + ")|*" + dashDev.GetConfigExtension();
            dialogFile.Filter += "|Adquisición (*.pla)|*.pla";
            dialogFile.Filter += "|Device (*.otc)|*.otc";
            dialogFile.FileName = "";
            if (dialogFile.ShowDialog(this) == DialogResult.OK)
            {
                openedFileConfig = "";
                string pathfile = dialogFile.FileName;
                // Lower-casing makes the extension tests below case-insensitive for the file name.
                // A path with no extension gives an empty string.
                string ext = Path.GetExtension(pathfile)?.ToLowerInvariant();   // ".pla" | ".otc" | ".dsh"

                // Device files go through their own command and return early. They do not become
                // the save target, do not clear unsavedChanges, and are not added to the recent
                // list.
                if (ext == ".otc")
                {
                    dashDev.ProcessCmd(Taldavo.ptcNG.CmdRxCodes.LOAD_ORIGINAL_FILE, pathfile);
                    return;
                }

                // Only a file with the configuration extension becomes the save target. An
                // acquisition file loads with openedFileConfig left empty, so the next Save opens
                // a dialog instead of overwriting it.
                if (ext == dashDev.GetConfigExtension())
                {
                    openedFileConfig = pathfile;
                }
                // Acquisition and configuration files share the LOAD_FILE_CONFIG command, and
                // dashDev decides what to do with the path.
                dashDev.ProcessCmd(Taldavo.ptcNG.CmdRxCodes.LOAD_FILE_CONFIG, pathfile);
                unsavedChanges = false;

                //Actualizacion los ultimos archivos abiertos/guardados
                Files archivedFile = new Files();
                // Strips the folders and extensions to get the display name. Example:
                // "C:\cfg\race.v2.dsh" has no '/', splitting on '\' leaves "race.v2.dsh", and
                // splitting on '.' gives Name "race".
                string[] substrings = pathfile.Split('/');
                substrings = substrings[substrings.Length - 1].Split('\\');
                substrings = substrings[substrings.Length - 1].Split('.');
                archivedFile.Name = substrings[0];
                archivedFile.Filename = pathfile;
                // A missing list, for example on first run, starts as an empty list.
                List<Files> lastConfigFiles = appSettingsManager.ConfigFilesList;
                if (lastConfigFiles == null)
                {
                    lastConfigFiles = new List<Files>();
                }
                // Recent files are matched by full path. Reopening a listed file leaves the list
                // and its order unchanged and saves nothing.
                if (lastConfigFiles.Find(item => item.Filename == archivedFile.Filename) == null)
                {
                    lastConfigFiles.Add(archivedFile);
                    // The list keeps at most five paths and drops from the front. With five
                    // entries, adding a sixth removes index 0, the oldest addition.
                    while (lastConfigFiles.Count > 5) //Mantiene los ultimos 5 archivos de configuracion 
                        lastConfigFiles.RemoveAt(0);
                    appSettingsManager.SaveConfigFiles(lastConfigFiles);
                }
            }
        }

        private void ExitToolsStripMenuItem_Click(object sender, EventArgs e)
        {
            Close();
        }

        private void CutToolStripMenuItem_Click(object sender, EventArgs e)
        {
        }

        private void CopyToolStripMenuItem_Click(object sender, EventArgs e)
        {
        }

        private void PasteToolStripMenuItem_Click(object sender, EventArgs e)
        {
        }

        private void ToolBarToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // CheckOnClick flips Checked before Click is raised, so Visible follows the state the
            // user just chose.
            this.toolStrip.Visible = this.toolBarToolStripMenuItem.Checked;
        }

        private void StatusBarToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Same as the toolbar item: the checkbox state has already toggled when this runs.
            this.statusStrip.Visible = this.statusBarToolStripMenuItem.Checked;
        }

        private void CascadeToolStripMenuItem_Click(object sender, EventArgs e)
        {
            LayoutMdi(MdiLayout.Cascade);
        }

        private void TileVerticalToolStripMenuItem_Click(object sender, EventArgs e)
        {
            LayoutMdi(MdiLayout.TileVertical);
        }

        private void TileHorizontalToolStripMenuItem_Click(object sender, EventArgs e)
        {
            LayoutMdi(MdiLayout.TileHorizontal);
        }

        private void ArrangeIconsToolStripMenuItem_Click(object sender, EventArgs e)
        {
            LayoutMdi(MdiLayout.ArrangeIcons);
        }

        private void CloseAllToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // MdiChildren returns an array snapshot, so closing children inside the loop does not
            // disturb the iteration.
            foreach (Form childForm in MdiChildren)
            {
                childForm.Close();
            }
        }

        #endregion

        #region UPDATE FORM

        private void frmMainMDI_Load(object sender, EventArgs e)
        {
            // The session label is set before device selection, because SelectDevice shows modal
            // dialogs that can stay open for a long time.
            SesionChanges();
            this.SelectDevice(sender, e);
        }



        /// <summary>
        /// Captura eventos del dispositivo conectado
        /// </summary>
        /// <param name="param">Parametros enviados por el dispositivo</param>
        private void DashDevCallback(Taldavo.ptcNG.UiUpdate param)
        {
            // Set by the three progress cases. Every other event resets the bar to zero at the end
            // of this method.
            bool isProgressBar = false;                         // Variable utilizada para identificar si se atualiza el progress bar

            // param.cmd selects the kind of event. param.status, param.code and param.d_object
            // carry its result, a sub-code or percentage, and a payload whose type depends on the
            // kind.
            switch (param.cmd)
            {
                // Se actualiza el mensaje de error
                case Taldavo.ptcNG.CmdCodes.PTC_ERROR:
                    // Device errors are only logged here; the status bar message is left
                    // unchanged.
                    log.Error(param.msg);
                    break;

                case Taldavo.ptcNG.CmdCodes.PTC_INITIALIZATION: //Conexión con el dashboard
                    {
                        // After a successful initialization, any open detail and setup windows
                        // reload so they show the newly connected device.
                        if (param.status == Taldavo.ptcNG.ProcCodes.OK)
                        {
                            //Refresh en el frmDeviceDetail
                            frmDeviceDetail frmDevDetail = (frmDeviceDetail)Utils.GetChildForm(this.MdiChildren, "frmDeviceDetail", false);
                            if (frmDevDetail != null)
                            {
                                frmDevDetail.LoadConfiguration();
                            }
                            //Refresh en el frmDeviceSetup
                            frmDeviceSetup frmDevSetup = (frmDeviceSetup)Utils.GetChildForm(this.MdiChildren, "frmDeviceSetup", false);
                            if (frmDevSetup != null)
                            {
                                frmDevSetup.refreshInfo();
                            }
                        }

                        break;
                    }

                // Inicio de sesion
                case Taldavo.ptcNG.CmdCodes.PTC_PROCESS:
                    // For PTC_PROCESS, param.code holds the command that just finished, cast here
                    // to CmdRxCodes.
                    Taldavo.ptcNG.CmdRxCodes code = (Taldavo.ptcNG.CmdRxCodes)param.code;
                    if (code == Taldavo.ptcNG.CmdRxCodes.AUTHENTICATE)
                    {
                        tsUser.Text = dashDev.info.username;
                        // The pending callback fires at most once. It is posted only on
                        // AUTHENTICATE and is cleared on every command result whatever the code,
                        // so any other result drops it. BeginInvoke runs it after this device
                        // callback returns.
                        if (callbackLogin != null)
                            this.BeginInvoke(callbackLogin, new object[2] { null, null });
                    }
                    callbackLogin = null;
                    // The simulator's periodic value sends are not shown in the status bar; every
                    // other command result is.
                    if (code != Taldavo.ptcNG.CmdRxCodes.SET_CH_VALUE_LIST)
                        SetBarMessage(param.status.ToString());
                    //Refresh en el frmDeviceDetail
                    if (code == Taldavo.ptcNG.CmdRxCodes.SET_DEV_DEFAULT_CONFIG && param.status == Taldavo.ptcNG.ProcCodes.OK)
                    {
                        frmDeviceDetail frmDevDetail = (frmDeviceDetail)Utils.GetChildForm(this.MdiChildren, "frmDeviceDetail", false);
                        if (frmDevDetail != null)
                        {
                            frmDevDetail.LoadConfiguration();
                        }
                    }
                    break;

                // A configuration was read from the device. The monitor, setup and logo windows
                // reload from it when they are open.
                case Taldavo.ptcNG.CmdCodes.PTC_GET_CONFIG_DEV:
                    {
                        frmMonitor frmMon = (frmMonitor)Utils.GetChildForm(this.MdiChildren, "frmMonitor", false);
                        if (frmMon != null)
                        {
                            frmMon.LoadConfiguration();
                        }

                        frmDeviceSetup frmDevSetup = (frmDeviceSetup)Utils.GetChildForm(this.MdiChildren, "frmDeviceSetup", true);
                        if (frmDevSetup != null)
                        {
                            frmDevSetup.LoadConfiguration();
                        }
                        frmConfigDashLogo frmLogo = (frmConfigDashLogo)Utils.GetChildForm(this.MdiChildren, "frmConfigDashLogo", true);
                        if (frmLogo != null)
                        {
                            frmLogo.LoadConfiguration();
                        }
                        break;
                    }

                case Taldavo.ptcNG.CmdCodes.PTC_CHANGE_MODE:
                    // Mode changes update the label, whose TextChanged handler recolours it, and
                    // then every child window's mode-dependent controls.
                    tsMode.Text = dashDev.dev_mode;
                    Utils.UpdateChildFormMode(dashDev, this.MdiChildren); //refresca GUI de los formularios
                    break;

                case Taldavo.ptcNG.CmdCodes.PTC_CHANGE_CONFIG:
                    // Only a successful configuration change reloads the title and every child
                    // window. A failed one leaves them as they were.
                    if (param.status == Taldavo.ptcNG.ProcCodes.OK)
                    {
                        ConfigChanged();
                    }
                    break;

                //Refresh en el frmDeviceDetail
                case Taldavo.ptcNG.CmdCodes.PTC_UPDATE_CIRCUITS_LIST:
                    // On a new circuit list, the monitor reloads its configuration and the laps
                    // window reloads circuits from the device.
                    if (param.status == Taldavo.ptcNG.ProcCodes.OK)
                    {
                        frmMonitor frmMon = (frmMonitor)Utils.GetChildForm(this.MdiChildren, "frmMonitor", false);
                        if (frmMon != null)
                        {
                            frmMon.LoadConfiguration();
                        }
                        frmConfigLaps frmLaps = (frmConfigLaps)Utils.GetChildForm(this.MdiChildren, "frmConfigLaps", false);
                        if (frmLaps != null)
                        {
                            frmLaps.LoadCircuitFromDevice();
                        }
                    }
                    break;

                case Taldavo.ptcNG.CmdCodes.PTC_SET_CONFIG:
                    if (param.status == Taldavo.ptcNG.ProcCodes.OK)
                    {
                        // Any successful value change on the device object marks the configuration
                        // as unsaved.
                        unsavedChanges = true;

                        // Each accepted change may add an undo step, so the undo button's enabled
                        // state is recomputed here.
                        tsbUndo.Enabled = dashDev.ConfigHistoryAvailableUndo();
                        //Refresca la pantalla GUI cuando se cambio algun valor de un canal que esta en su layout
                        frmDashGUI frmGui = (frmDashGUI)Utils.GetChildForm(this.MdiChildren, "frmDashGUI", false);
                        if (frmGui != null)
                        {
                            frmGui.LoadConfiguration();
                        }
                        if (param.d_object != null)
                        {
                            // d_object names the changed channel. Only the IDs below trigger extra
                            // reloads, and any other ID refreshes only the dash GUI above.
                            string chId = param.d_object.ToString();
                            // Channel "S00" reloads three windows, passed as one comma-separated
                            // list of form names.
                            if (chId == "S00") //RPM (sensor cc o analogico) para gear y rpmbar
                            {
                                Utils.LoadChildFormConfig(dashDev, this.MdiChildren, "", "frmConfigRPMGear, frmConfigTachometer, frmModuleShiftLight");
                            }
                            else if (chId == "Y00") //Gear para gear y rpmbar
                            {
                                // Channel "Y00" reloads only the shift-light window.
                                Utils.LoadChildFormConfig(dashDev, this.MdiChildren, "", "frmModuleShiftLight");
                            }
                            else if (chId == "X00" || chId == "U01") //RPM (sensor CAN OH3) para gear y rpmbar or FUEL_LEVEL
                            {
                                // Channels "X00" and "U01" reload the tachometer and shift-light
                                // windows, then the CAN bus window in a second call.
                                Utils.LoadChildFormConfig(dashDev, this.MdiChildren, "", "frmConfigTachometer, frmModuleShiftLight");
                                Utils.LoadChildFormConfig(dashDev, this.MdiChildren, "", "frmConfigCANBus"); //algun campo podria cambiar en canales de CANBUS
                            }
                        }
                    }
                    break;

                case Taldavo.ptcNG.CmdCodes.PTC_REQUEST_DATA:
                    if (param.status == Taldavo.ptcNG.ProcCodes.OK)
                    {
                        // Only GPS data from an acquisition file is handled. d_object is cast to
                        // gpsData, so this code must always carry that payload.
                        if (param.code == (int)Taldavo.ptcNG.CmdRxCodes.GET_ACQFILE_GPS_DATA)
                        {
                            frmConfigLaps frmCircuit = (frmConfigLaps)Utils.GetChildForm(this.MdiChildren, "frmConfigLaps", false);
                            if (frmCircuit != null)
                            {
                                frmCircuit.UpdateCircuit((Taldavo.ptcBAdq.gpsData)param.d_object);
                            }
                        }
                    }
                    break;


                case Taldavo.ptcNG.CmdCodes.PTC_READ_CHANNELS:
                    if (param.status == Taldavo.ptcNG.ProcCodes.OK)
                    {
                        // DateTime ticks are 100 ns, so dividing by 10,000 gives milliseconds.
                        long actualTime = DateTime.Now.Ticks / 10000;
                        //Actualiza el valor de los canales en el GUI, si el cambio esta en el layout
                        Utils.UpdateChildFormChannelsValue(dashDev, this.MdiChildren, "frmDashGUI");
                        // Channel values reach the forms on every read, but the dash GUI redraws
                        // at most once per period. Example: a read at 1000 ms redraws and sets the
                        // next time to 1200; a read at 1100 is skipped; one at 1201 redraws.
                        if (actualTime > guiRefreshTimeMs)
                        {
                            guiRefreshTimeMs = actualTime + guiRefreshPeriodMs;
                            frmDashGUI frmGui = (frmDashGUI)Utils.GetChildForm(this.MdiChildren, "frmDashGUI", false);
                            if (frmGui != null)
                            {
                                frmGui.UpdateChannelsValue();
                            }
                        }
                    }
                    break;

                case Taldavo.ptcNG.CmdCodes.PTC_UPGRADE_PROGRESS: //Actualiza barra de progreso de la actualización del firmware
                    isProgressBar = true;
                    // param.code is the percentage. ToolStripProgressBar.Value throws outside
                    // Minimum..Maximum, which stay at the default 0..100 here.
                    tsProgress.Value = param.code;
                    if (tsProgress.Value == 100)
                    {
                        // At 100% the message stays for 90 s, long enough to cover the device
                        // finishing the update. Lower percentages get 500 ms, and each new event
                        // replaces that message.
                        SetBarMessage("Finalizando Actualización ...", 90000);
                    }
                    else
                    {
                        SetBarMessage("Actualizacion Firmware ...", 500);
                    }
                    break;
                case Taldavo.ptcNG.CmdCodes.PTC_DOWNLOAD_PROGRESS: //Actualiza barra de progreso de la descarga de datos
                    isProgressBar = true;
                    tsProgress.Value = param.code;
                    if (tsProgress.Value == 100)
                    {
                        SetBarMessage("Finalizando Descarga ...", 1000);
                    }
                    else
                    {
                        SetBarMessage("Descargando ...", 500);
                    }
                    break;
                case Taldavo.ptcNG.CmdCodes.PTC_UPLOAD_PROGRESS: //Actualiza barra de progreso del envio de parametros
                case Taldavo.ptcNG.CmdCodes.PTC_GRAPHICS_PROGRESS:
                    isProgressBar = true;
                    // Configuration upload and graphics transfer share the same bar and messages.
                    // Example: 40% shows "Enviando ..." for 500 ms, and 100% shows "Finalizando
                    // ..." for 2 s.
                    tsProgress.Value = param.code;
                    if (tsProgress.Value == 100)
                    {
                        SetBarMessage("Finalizando ...", 2000);
                    }
                    else
                    {
                        SetBarMessage("Enviando ...", 500);
                    }
                    break;

                case Taldavo.ptcNG.CmdCodes.PTC_CONFIG_HISTORY_SAVE:
                case Taldavo.ptcNG.CmdCodes.PTC_CONFIG_HISTORY_CLEAR: //Habilita/Deshabilita boton de "Undo"
                    // Saving or clearing the configuration history changes whether an undo step
                    // exists.
                    tsbUndo.Enabled = dashDev.ConfigHistoryAvailableUndo();
                    break;

                // Lectura de reloj interno
                case Taldavo.ptcNG.CmdCodes.PTC_RTC:
                    frmDeviceClock frmClock = (frmDeviceClock)Utils.GetChildForm(this.MdiChildren, "frmDeviceClock", false);
                    if (frmClock != null)
                    {
                        frmClock.RefreshClock();
                    }
                    break;

                case Taldavo.ptcNG.CmdCodes.PTC_DOWNLOADED_FILE:
                    {
                        frmAcqFiles frmFiles = (frmAcqFiles)Utils.GetChildForm(this.MdiChildren, "frmAcqFiles", false);
                        if (frmFiles != null)
                        {
                            // Remembers the folder the file was saved to. The next files window,
                            // opened from the menu or restored from the layout, starts there.
                            if (!string.IsNullOrEmpty(frmFiles.SavePath))
                            {
                                appSettingsManager.SaveAcquisition(new AcquisitionSetting { Path = frmFiles.SavePath });
                            }
                            frmFiles.RefreshFilesList();
                        }
                        break;
                    }

                case Taldavo.ptcNG.CmdCodes.PTC_UPDATE_LIST_FILES:
                    {
                        frmAcqFiles frmFiles = (frmAcqFiles)Utils.GetChildForm(this.MdiChildren, "frmAcqFiles", false);
                        if (frmFiles != null)
                        {
                            frmFiles.RefreshFilesList();
                        }
                        // Listing files can change free memory, so the memory label is refreshed
                        // even when no files window is open.
                        tsMemory.Text = dashDev.GetMemory();
                        break;
                    }

                case Taldavo.ptcNG.CmdCodes.PTC_UPDATE_LIST_USERS:
                    frmUsers frmUs = (frmUsers)Utils.GetChildForm(this.MdiChildren, "frmUsers", false);
                    if (frmUs != null)
                    {
                        frmUs.RefreshUsersList();
                    }
                    break;

                case Taldavo.ptcNG.CmdCodes.PTC_UPDATE_MODULES_LIST:
                    frmModules frmMod = (frmModules)Utils.GetChildForm(this.MdiChildren, "frmModules", false);
                    if (frmMod != null)
                    {
                        frmMod.RefreshModuleList();
                    }

                    
                    break;

                case Taldavo.ptcNG.CmdCodes.PTC_UPDATE_PARAMETERS:
                    {
                        frmConfigLaps frmCircuit = (frmConfigLaps)Utils.GetChildForm(this.MdiChildren, "frmConfigLaps", false);
                        if (frmCircuit != null)
                        {
                            frmCircuit.RefreshLapReference();
                        }
                        break;
                    }

                default:
                    break;
            }
            // Any non-progress event clears a bar left over from a finished or interrupted
            // transfer. The check avoids setting Value when it is already 0.
            if (!isProgressBar && tsProgress.Value != 0)
            {
                tsProgress.Value = 0;
            }

            //Chequea conexión con el dispositvo
            DashDevCnxSts();
        }

        /// <summary>
        /// Actualiza mensaje del la barra de estado
        /// </summary>
        /// <param name="message">Mensaje a mostrar</param>
        /// <param name="timeout">Tiempo de permanencia antes de limpiar el mensaje. En ms</param>
        private void SetBarMessage(string message, int timeout = 2000)
        {
            // Restarting the timer gives each message its full timeout and cancels the pending
            // clear of the previous one. Example: with the default 2000 ms, a message set at t=0
            // and another at t=1500 is cleared at t=3500.
            tmrMessage.Stop();
            tsMessage.Text = message;
            tmrMessage.Interval = timeout;
            tmrMessage.Start();
        }

        #endregion

        #region DASH DEVICE

        /// <summary>
        /// Actualiza los icones/mensajes/colores para identificar si el dispostivo esta conectado o no. Se ejecuta solo cuando
        /// hay un cambio en el estado de la conexión
        /// </summary>
        private void DashDevCnxSts()
        {
            // Boot mode counts as connected even though initialization may not be complete. The
            // blink timer is not started in this state.
            if (dashDev.boot_mode)
            {
                if (!dashIsReady)
                {
                    DashDev_UpdateConnection(status: true);
                }
            }

            else if (dashDev.dev_init == Taldavo.ptcNG.InitializeCodes.COMPLETE)
            {
                if (!dashIsReady)
                {
                    DashDev_UpdateConnection(status: true);
                }

                // A fully initialized device keeps the blink timer running, so each tick
                // alternates the connected icon with no icon.
                if (!tmrStatus.Enabled)
                    tmrStatus.Start();
            }
            else if (dashDev.dev_init == Taldavo.ptcNG.InitializeCodes.UNK)
            {
                // An unknown init state means no device. Blinking stops, and the disconnected GUI
                // is applied once when the state was previously ready.
                tmrStatus.Stop();
                if (dashIsReady)
                {
                    DashDev_UpdateConnection(status: false);
                }
            }
            else
            {
                // Any init code other than COMPLETE and UNK is treated as still connecting:
                // the device is not ready, the text turns orange and the icon blinks.
                if (dashIsReady)
                {
                    DashDev_UpdateConnection(status: false);
                }
                tsStatusText.Text = "Conectando...";
                tsStatusText.ForeColor = Color.Orange;

                if (!tmrStatus.Enabled)
                    tmrStatus.Start();
            }
        }

        /// <summary>
        /// Hace parpadear el estado de conexion con el dashboard, mientras este permanezca inicializando
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void tmrStatus_Tick(object sender, EventArgs e)
        {
            // The tick runs only once. DashDevCnxSts restarts the timer on the next device
            // callback, so blinking continues only while callbacks keep arriving, spaced at least
            // by the default 100 ms interval.
            tmrStatus.Stop();

            // A device lost between callbacks is shown as disconnected straight away, and blinking
            // stops.
            if (dashDev.dev_init == Taldavo.ptcNG.InitializeCodes.UNK)
            {
                tsStatusIcon.Image = Properties.Resources.disconnected;
                DashDev_UpdateConnection(false);
                return;
            }

            // Alternates between no image and a state image. Example: COMPLETE goes connected,
            // null, connected; any other init state goes initializing, null, initializing.
            if (tsStatusIcon.Image == null)
            {
                if (dashDev.dev_init == Taldavo.ptcNG.InitializeCodes.COMPLETE)
                    tsStatusIcon.Image = Properties.Resources.connected;
                else
                    tsStatusIcon.Image = Properties.Resources.initializing;
            }
            else
            {
                tsStatusIcon.Image = null;
            }
        }

        /// <summary>
        /// Actualiza el GUI y los botones dependiendo del estado de conexión
        /// </summary>
        /// <param name="status">true conectado al dashboard</param>
        private void DashDev_UpdateConnection(bool status)
        {
            // Stored first so DashDevCnxSts sees the new state even if later steps throw.
            dashIsReady = status;

            // Memory labels are hidden on every call and shown again below only for a normal-mode
            // connection with n_firmware above 5.
            tsMemory.Visible = tsMemroyLabel.Visible = false;
            if (status)
            {
                tsStatusIcon.Image = Properties.Resources.connected;
                tsSerial.Text = dashDev.info.serie;
                tsMode.Text = dashDev.dev_mode;

                tsBoard.Text = dashDev.info.nplaca;

                tsMemory.ForeColor = Color.Black;
                // In boot mode the firmware label shows the BIOS version instead, and memory and
                // user are blank because they are not read in that state.
                if (dashDev.boot_mode)
                {
                    tsStatusText.Text = "BOOT MODE";
                    tsStatusText.ForeColor = Color.Blue;

                    tsFirmLabel.Text = "Bios: ";
                    tsFirmware.Text = dashDev.bios_version;
                    tsMemory.Text = tsUser.Text = "";
                }
                else
                {
                    tsStatusText.Text = "Conectado";
                    tsStatusText.ForeColor = Color.Green;

                    tsFirmLabel.Text = "Firmware:";
                    tsFirmware.Text = dashDev.info.firmware;
                    tsMemory.Text = dashDev.GetMemory();
                    // Free memory below level 10 turns the figure red. It was reset to black
                    // above, so a later connection with more memory shows black again.
                    if (dashDev.FreeMemoryLevel() < 10)
                    {
                        tsMemory.ForeColor = Color.Red;
                    }

                    // The label pair is shown only when n_firmware is above 5. Example: 5 keeps
                    // them hidden and 6 shows them.
                    tsMemory.Visible = tsMemroyLabel.Visible = dashDev.info.n_firmware > 5;
                    tsUser.Text = dashDev.info.username;

                    //Enviar telemetria y actualizacion de informacion del dispositivo
                    _ = Task.Run(() => SendDeviceTelemetryAsync());
                }
                tsModel.Text = dashDev.GetModel();
            }
            else
            {
                tsStatusText.Text = "Desconectado";
                tsStatusText.ForeColor = Color.Red;
                tsStatusIcon.Image = Properties.Resources.disconnected;

                tsFirmLabel.Text = "Firmware:";
                // Disconnecting blanks every device field, and the channel update with an empty
                // form name clears channel values in the child windows.
                tsSerial.Text = tsFirmware.Text = tsModel.Text = tsUser.Text = tsMode.Text = tsMemory.Text = tsBoard.Text = "";
                Utils.UpdateChildFormChannelsValue(dashDev, this.MdiChildren, "");
            }

            // Configuration commands need a normal-mode connection. Boot mode allows only the
            // firmware update menu, through enabledBoot.
            bool enabled = status && !dashDev.boot_mode;
            bool enabledBoot = status && dashDev.boot_mode;
            deviceGraphicsMenu.Enabled = deviceGetConfigMenu.Enabled = deviceSendConfigMenu.Enabled = deviceSetupMenu.Enabled = deviceFactoryMenu.Enabled = tsbGetConfig.Enabled = tsbSendConfig.Enabled = configCategoryMenu.Enabled = enabled;
            deviceUpdateMenu.Enabled = enabled | enabledBoot; //Puede ejecutarse en el modo BOOT
            Utils.UpdateChildFormDeviceConnection(dashDev, this.MdiChildren); //refresca GUI de los formularios
            Utils.UpdateChildFormMode(dashDev, this.MdiChildren); //refresca GUI de los formularios
            // The connected-device dialog is posted only for a normal-mode connection. BeginInvoke
            // runs it after the current callback and its GUI updates have finished.
            if (enabled)
            {
                callbackConnectedDevice = new EventHandler(connectedDevice_Dialog);
                this.BeginInvoke(callbackConnectedDevice, new object[2] { null, null });
            }
        }

        private void connectedDevice_Dialog(object sender, System.EventArgs e)
        {
            // Acts only while ShowStartUp is waiting for a device. Otherwise a connection just
            // updates the status bar and leaves the configuration alone.
            if (waitForDevice)
            {
                // Closing the wait dialog ends the ShowDialog call in ShowStartUp, which then also
                // clears waitForDevice.
                if (frmMsg.Visible)
                {
                    frmMsg.Close();
                }
                waitForDevice = false;
                // Pending changes need the user's consent before the device configuration replaces
                // them.
                if (unsavedChanges)
                {
                    //lo vuelvo a poner por las dudas para aumentar chances que solo muestre un msg
                    if (!showingMsgConnectedDev) 
                    {
                        showingMsgConnectedDev = true;
                        if (MessageBox.Show("Se ha conectado un dispositivo pero tiene una configuración pendiente de guardar, ¿Quiere obtener la configuración del dispositivo y olvidar los cambios?",
                            "Dispositivo conectado", MessageBoxButtons.YesNo) == DialogResult.Yes)
                        {
                            dashDev.ProcessCmd(Taldavo.ptcNG.CmdRxCodes.GET_CONFIG, null);
                        }
                        showingMsgConnectedDev = false;
                    }
                }
                else
                {
                    // With nothing unsaved, the device configuration is requested without asking.
                    dashDev.ProcessCmd(Taldavo.ptcNG.CmdRxCodes.GET_CONFIG, null);
                }
            }
        }
        #endregion

        #region DASH DEVICE CONFIG

        /// <summary>
        /// Creates the window only when OpenExistedForm reports no open window with that name. This
        /// keeps one instance per window, the same pattern used by every menu handler that opens a
        /// child window.
        /// </summary>
        private void configDashTachMenu_Click(object sender, EventArgs e)
        {
            if (!Utils.OpenExistedForm(this.MdiChildren, "frmConfigTachometer", "", false))
                Utils.CreateChildForm(this, new frmConfigTachometer(ref dashDev), "frmConfigTachometer");
        }



        private void NewConfig(object sender, EventArgs e)
        {
            //Si existen cambios pendientes informa al usuario
            if (unsavedChanges)
            {
                if (MessageBox.Show("Se han realizado cambios en la configuración, si procede estos cambios se perderán, ¿Quiere continuar?",
                     "Datos sin guardar", MessageBoxButtons.YesNo) != DialogResult.Yes)
                {
                    return;
                }
            }
            // A new configuration has no file yet, so the next Save opens the file dialog.
            openedFileConfig = "";
            dashDev.ProcessCmd(Taldavo.ptcNG.CmdRxCodes.NEW_CONFIG, null);
            unsavedChanges = false;
        }

        private void ConfigChanged()
        {
            // The title shows the product name and version followed by the configuration name
            // reported by the device object.
            this.Text = "GarraVio v" + Application.ProductVersion + " - " + dashDev.name_config;

            // Every MDI child must derive from MainChildForm. The cast throws InvalidCastException
            // for any child that does not.
            foreach (var child in this.MdiChildren)
            {
                ((MainChildForm)child).LoadConfiguration();
            }
            // A freshly loaded or replaced configuration starts with no pending changes.
            unsavedChanges = false;
        }

        /// <summary>
        /// Abre la ventana de Entradas
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void configInputsMenu_Click(object sender, EventArgs e)
        {
            // Only one inputs list is kept. An open one is brought forward instead of creating a
            // second.
            if (!Utils.OpenExistedForm(this.MdiChildren, "frmListInputs", "", false))
            {
                loadInputsChList();
            }
        }

        /// <summary>
        /// Metodo que abre la ventana de canales de Entradas
        /// </summary>
        /// <param name="setting">Opcional, contiene información para restaurar la ventana</param>
        private void loadInputsChList(FormSetting setting = null)
        {
            // Without a saved setting the window opens with its default placement under
            // "frmListInputs". With a setting from LoadFormsFromSettings, the saved location, size
            // and state are restored. "IONOFF" selects the channel group shown.
            if (setting == null)
                Utils.CreateChildListForm(this, new ChildListForm(ref dashDev, "IONOFF"), "frmListInputs", "Entradas");
            else
                Utils.CreateChildListForm(this, new ChildListForm(ref dashDev, "IONOFF"), setting, "Entradas");
        }

        /// <summary>
        /// Abre la ventana de Calibraciones
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void configCalibracionMenu_Click(object sender, EventArgs e)
        {
            if (!Utils.OpenExistedForm(this.MdiChildren, "frmListCalibration", "", false))
            {
                loadCalibrationChList();
            }
        }

        /// <summary>
        /// Abre la ventana de calibraciones
        /// </summary>
        /// <param name="setting">Opcional, contiene información para restaurar la ventana</param>
        private void loadCalibrationChList(FormSetting setting = null)
        {
            // Same restore-or-create pattern as the inputs list, for the "CALIB" channel group.
            if (setting == null)
                Utils.CreateChildListForm(this, new ChildListForm(ref dashDev, "CALIB"), "frmListCalibration", "Calibración");
            else
                Utils.CreateChildListForm(this, new ChildListForm(ref dashDev, "CALIB"), setting, "Calibración");
        }

        /// <summary>
        /// Abre la ventana de canales del sistema CAN Bus 
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void configCANBusMenu_Click(object sender, EventArgs e)
        {
            if (!Utils.OpenExistedForm(this.MdiChildren, "frmListCANBus", "", false))
            {
                loadCANBusChList();
            }
        }

        /// <summary>
        /// Abre la ventana de canales del sistema CAN Bus 
        /// </summary>
        /// <param name="setting">Opcional, contiene información para restaurar la ventana</param>
        private void loadCANBusChList(FormSetting setting = null)
        {
            // Same restore-or-create pattern, for the "CAN" channel group.
            if (setting == null)
                Utils.CreateChildListForm(this, new ChildListForm(ref dashDev, "CAN"), "frmListCANBus", "CAN Bus");
            else
                Utils.CreateChildListForm(this, new ChildListForm(ref dashDev, "CAN"), setting, "CAN Bus");
        }

        /// <summary>
        /// Abre la ventana de configuración de canales de tipo Display , generic
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void configDashGenericMenu_Click(object sender, EventArgs e)
        {
            if (!Utils.OpenExistedForm(this.MdiChildren, "frmListDashGeneric", "", false))
            {
                loadDashGenericChList();
            }
        }

        /// <summary>
        /// Abre la ventana de canales de tipo Display, generico
        /// </summary>
        /// <param name="setting">Opcional, contiene información para restaurar la ventana</param>
        private void loadDashGenericChList(FormSetting setting = null)
        {
            // Same restore-or-create pattern, for the "DSH_GENERIC" channel group.
            if (setting == null)
                Utils.CreateChildListForm(this, new ChildListForm(ref dashDev, "DSH_GENERIC"), "frmListDashGeneric", "Genéricas");
            else
                Utils.CreateChildListForm(this, new ChildListForm(ref dashDev, "DSH_GENERIC"), setting, "Genéricas");
        }

        /// <summary>
        /// Abre la ventana de canales de tipo Display, eventos de pantalla
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void configDashScreenEventMenu_Click(object sender, EventArgs e)
        {
            if (!Utils.OpenExistedForm(this.MdiChildren, "frmListDashScreenEvt", "", false))
            {
                loadDashScreenEventChList();
            }
        }

        /// <summary>
        /// Abre la ventana de canales de tipo Display, evento de pantalla
        /// </summary>
        /// <param name="setting">Opcional, contiene información para restaurar la ventana</param>
        private void loadDashScreenEventChList(FormSetting setting = null)
        {
            // Same restore-or-create pattern, for the "DSH_SCREEN" channel group.
            if (setting == null)
                Utils.CreateChildListForm(this, new ChildListForm(ref dashDev, "DSH_SCREEN"), "frmListDashScreenEvt", "Eventos de Pantalla");
            else
                Utils.CreateChildListForm(this, new ChildListForm(ref dashDev, "DSH_SCREEN"), setting, "Eventos de Pantalla");
        }

        #endregion
        /// <summary>
        /// Asks which device type to use, replaces the device object, reopens the saved window
        /// layout and then shows the startup choice. It runs at load and from the Inicio menu.
        /// </summary>
        private void SelectDevice(object sender, EventArgs e)
        {
            // Only a placeholder: an OK answer always overwrites it, and any other answer returns
            // before it is used.
            ptcDevice.DevCodes DevCodes_sel = Taldavo.ptcDevice.DevCodes.AD_DASH;
            // muestra ventana de seleccion del dispositivo a comunicar o crear
            using (frmSelectDevice frm = new frmSelectDevice())
            {
                if (frm.ShowDialog() == DialogResult.OK)
                {
                    DevCodes_sel = frm.SelectedDevice;
                }
                else
                {
                    // Cancelling the first selection exits the application because no device
                    // object exists yet. A later cancel keeps the current device and windows
                    // untouched.
                    if (dashDev == null)
                        Application.Exit();    // cierra si envía NULL
                    return;
                }
            }


            try
            {


                // The previous device is disposed before its replacement is created. The open
                // windows hold the old instance, so the layout is saved and they are closed; the
                // windows reopened below receive the new instance.
                if (dashDev != null)
                {
                    SaveFormsFromSettings();
                    CloseAllToolStripMenuItem_Click(sender, e);
                }
                dashDev?.Dispose();

                // The form and DashDevCallback are handed to the new device object, which reports
                // its events through that callback. Start begins communication.
                dashDev = new Taldavo.ptcNG(DevCodes_sel, this, DashDevCallback);
                dashDev.Start();
            }
            catch (Exception e2)
            {
                // A construction or start failure is logged, and the steps below still run.
                log.Fatal(e2);

            }

            //Actualiza el mensaje de la barra de estado
            ConfigChanged();
            // The new device begins in the disconnected state until its callbacks report otherwise
            // through DashDevCnxSts.
            DashDev_UpdateConnection(status: false);


            // Windows come back before the startup dialog, so they exist when a configuration is
            // loaded or requested and receive its refresh events.
            LoadFormsFromSettings();
            ShowStartUp(sender, e);

        }

        /// <summary>
        /// Shows the startup dialog with the recent files and acts on its choice: open a file,
        /// start a new configuration, or read the configuration from the device.
        /// </summary>
        private void ShowStartUp(object sender, EventArgs e)
        {
            List<Files> files = appSettingsManager.ConfigFilesList;
            frmStartup frmStartup = new frmStartup(files);
            frmStartup.ShowDialog();
            // The list returned by the dialog is saved whatever the choice, so edits made in it
            // persist.
            appSettingsManager.SaveConfigFiles(frmStartup.getFiles());
            if (frmStartup.selection == frmStartup.SELECT_MODE.FILE)
            {
                // The FILE choice without a chosen entry falls back to the normal open dialog.
                if (frmStartup.file == null)
                {
                    OpenFile(sender, e);
                    return;
                }
                string pathfile = frmStartup.file.Filename;
                // A recent file becomes the save target directly, without the extension check used
                // in OpenFile.
                openedFileConfig = pathfile;
                dashDev.ProcessCmd(Taldavo.ptcNG.CmdRxCodes.LOAD_FILE_CONFIG, pathfile);
                unsavedChanges = false;
            }
            else if (frmStartup.selection == frmStartup.SELECT_MODE.NEW)
            {
                NewConfig(sender, e);
            }
            else if (frmStartup.selection == frmStartup.SELECT_MODE.DEVICE)
            {
                // A device ready in normal mode is read at once. Otherwise the modal wait dialog
                // blocks here until connectedDevice_Dialog closes it or the user cancels.
                if (dashDev.NormalIsReady()) {
                    dashDev.ProcessCmd(Taldavo.ptcNG.CmdRxCodes.GET_CONFIG, null);
                }
                else 
                { 
                    // Set before ShowDialog so that a connection arriving while the dialog is open
                    // triggers the configuration request.
                    waitForDevice = true;
                    frmMsg.setMessage("Configuración", "Esperando conexión del dashboard.", "Cancelar");
                    frmMsg.ShowDialog();
                    // Cleared after either way out, so a later connection does not request the
                    // configuration unasked.
                    waitForDevice = false;
                }
            }
        }

        /// <summary>
        /// Carga formas Mdi Children apartir de persistencia
        /// </summary>
        private void LoadFormsFromSettings()
        {
            // No saved layout, for example on first run, opens no windows.
            if (appSettingsManager.Forms == null)
                return;

            foreach (FormSetting setting in appSettingsManager.Forms)
            {
                // Each saved Reference must match one of these labels. SaveFormsFromSettings
                // writes the window Tag as Reference, so a tag with no case here is silently
                // dropped on restore.
                switch (setting.Reference)
                {
                    case "frmConfigLambda":
                        Utils.CreateChildForm(this, new frmConfigLambda(ref dashDev), setting);
                        break;
                    case "frmConfigDashMaster":
                        Utils.CreateChildForm(this, new frmConfigDashMaster(ref dashDev), setting);
                        break;

                    case "frmConfigTachometer":
                        Utils.CreateChildForm(this, new frmConfigTachometer(ref dashDev), setting);
                        break;
                    case "frmConfigGPS":
                        Utils.CreateChildForm(this, new frmConfigGPS(ref dashDev), setting);
                        break;
                    case "frmMonitor":
                        Utils.CreateChildForm(this, new frmMonitor(ref dashDev, appSettingsManager.Monitor), setting);
                        // Restored monitor and simulator windows are wired to the same close and
                        // channel-list events as windows opened from the menu. Their settings are
                        // saved on close, and each keeps the other informed.
                        frmMonitor frmMon = (frmMonitor)Utils.GetChildForm(this.MdiChildren, "frmMonitor", false);
                        if (frmMon != null)
                        {
                            frmMon.FormClosed += Monitor_FormClosed;
                            frmMon.UpdateChList += Monitor_UpdateChList;
                        }
                        break;

                    case "frmDashGUI":
                        Utils.CreateChildForm(this, new frmDashGUI(ref dashDev, ref repositoryManager), setting);
                        break;
                    case "frmListDashScreenEvt":
                        loadDashScreenEventChList(setting);
                        break;
                    case "frmListDashGeneric":
                        loadDashGenericChList(setting);
                        break;

                    case "frmListCalibration":
                        loadCalibrationChList(setting);
                        break;
                    case "frmListCANBus":
                        loadCANBusChList(setting);
                        break;
                    case "frmListInputs":
                        loadInputsChList(setting);
                        break;

                    case "frmConfigLaps":
                        Utils.CreateChildForm(this, new frmConfigLaps(ref dashDev, ref repositoryManager), setting);
                        break;

                    case "frmListAlarms":
                        loadAlarmsChList(setting);
                        break;
                    case "frmListEvents":
                        loadEventsChList(setting);
                        break;

                    case "frmSimulator":
                        Utils.CreateChildForm(this, new frmSimulator(ref dashDev, appSettingsManager.Simulator), setting);
                        frmSimulator frmSim = (frmSimulator)Utils.GetChildForm(this.MdiChildren, "frmSimulator", false);
                        if (frmSim != null)
                        {
                            frmSim.FormClosed += Simulator_FormClosed;
                            frmSim.UpdateChList += Simulator_UpdateChList;
                        }
                        break;
                    
                    case "frmModuleShiftLight":
                        Utils.CreateChildForm(this, new frmModuleShiftLight(ref dashDev), setting);
                        break;

                    case "frmConfigRPMGear":
                        Utils.CreateChildForm(this, new frmConfigRPMGear(ref dashDev), setting);
                        break;

                    case "frmAcqChannels":
                        Utils.CreateChildForm(this, new frmAcqChannels(ref dashDev), setting);
                        break;
                    case "frmAcqFiles":
                        // The files window starts in the last saved acquisition folder, or gets
                        // null when none was saved.
                        Utils.CreateChildForm(this, new frmAcqFiles(ref dashDev, appSettingsManager.Acquisition?.Path), setting);
                        break;
                    case "frmUsers":
                        Utils.CreateChildForm(this, new frmUsers(ref dashDev), setting);
                        break;
                    case "frmModules":
                        Utils.CreateChildForm(this, new frmModules(ref dashDev), setting);
                        break;
                    case "frmDeviceClock":
                        Utils.CreateChildForm(this, new frmDeviceClock(ref dashDev, _remoteDataService), setting);
                        break;

                    // Unknown references, including windows without a restore case such as device
                    // setup, detail, logo or gear, are skipped.
                    default: break;
                }
            }

        }

        /// <summary>
        /// Tells an open simulator that the monitor's channel list changed so it can update its
        /// simulated channels.
        /// </summary>
        private void Monitor_UpdateChList()
        {
            frmSimulator frmSim = (frmSimulator)Utils.GetChildForm(this.MdiChildren, "frmSimulator", false);
            if (frmSim != null)
            {
                frmSim.NotifySimulatedCh();
            }
        }

        /// <summary>
        /// Passes the simulator's channel IDs to an open monitor so it can mark which channels are
        /// simulated.
        /// </summary>
        private void Simulator_UpdateChList(List<string> chIds)
        {
            frmMonitor frmMon = (frmMonitor)Utils.GetChildForm(this.MdiChildren, "frmMonitor", false);
            if (frmMon != null)
            {
                frmMon.UpdateSimulatorChs(chIds);
            }
        }

        /// <summary>
        /// Guarda los formularios en forma de persistencia
        /// </summary>
        private void SaveFormsFromSettings()
        {
            // Builds the layout list from the open child windows, in MdiChildren order, and
            // replaces the saved layout with it.
            List<FormSetting> formSettings = new List<FormSetting>();
            for (int i = 0; i < this.MdiChildren.Length; i++)
            {
                if (this.MdiChildren[i].Tag != null)
                {
                    // Windows with no Tag, or with a Tag starting with "_", are left out. Example:
                    // "frmMonitor" is saved and "_tmp" is not.
                    if (!(this.MdiChildren[i].Tag.ToString().StartsWith("_"))) //El tag "_" sirve para excluir formularios
                    {
                        formSettings.Add(new FormSetting
                        {
                            Reference = this.MdiChildren[i].Tag.ToString(),
                            Location = this.MdiChildren[i].Location,
                            Size = this.MdiChildren[i].Size,
                            State = this.MdiChildren[i].WindowState
                        });
                    }
                }
            }
            appSettingsManager.SaveForms(formSettings);
        }

        #region FORMS CONSTRUCTOR
   
        /// <summary>
        /// Abre la ventana de GPS
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void configGPSMenu_Click(object sender, EventArgs e)
        {
            // Same single-instance pattern for the GPS window.
            if (!Utils.OpenExistedForm(this.MdiChildren, "frmConfigGPS", "", false))
                Utils.CreateChildForm(this, new frmConfigGPS(ref dashDev), "frmConfigGPS");
        }

        /// <summary>
        /// Abre la ventana de DashMaster
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void configDashMasterMenu_Click(object sender, EventArgs e)
        {
            if (!Utils.OpenExistedForm(this.MdiChildren, "frmConfigDashMaster", "", false))
                Utils.CreateChildForm(this, new frmConfigDashMaster(ref dashDev), "frmConfigDashMaster");
        }

        /// <summary>
        /// Abre la ventana de Lambda
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void configLambdaMenu_Click(object sender, EventArgs e)
        {
            if (!Utils.OpenExistedForm(this.MdiChildren, "frmConfigLambda", "", false))
                Utils.CreateChildForm(this, new frmConfigLambda(ref dashDev), "frmConfigLambda");
        }


        #endregion


        /// <summary>
        /// Runs from the FormClosing event. It may cancel the close; otherwise it saves the layout
        /// and the monitor and simulator channel lists.
        /// </summary>
        private void frmMainMDI_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (unsavedChanges)
            {
                if (MessageBox.Show("Se han realizado cambios en la configuración ¿Quiere cerrar la aplicacíon y no conservar los cambios?",
                    "Datos sin guardar", MessageBoxButtons.YesNo) != DialogResult.Yes)
                {
                    // Cancelling keeps the application open with its windows and pending changes
                    // as they were.
                    e.Cancel = true;
                    return;
                }
            }

            // The layout is saved while the child windows are still open, so each one's location,
            // size and state is recorded.
            SaveFormsFromSettings();
            frmMonitor frmMon = (frmMonitor)Utils.GetChildForm(this.MdiChildren, "frmMonitor", false);
            if (frmMon != null)
            {
                // Called directly with a null event argument. Monitor_FormClosed reads only the
                // sender's channel list.
                Monitor_FormClosed(frmMon, null); //Guarda la configuración de Monitor
            }
            frmSimulator frmSim = (frmSimulator)Utils.GetChildForm(this.MdiChildren, "frmSimulator", false);
            if (frmSim != null)
            {
                Simulator_FormClosed(frmSim, null); //Guarda la configuración de Simulator
            }
        }
        
        /// <summary>
        /// Guarda los cambios de la configuración en el dispositivo
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void SaveConfig(object sender, EventArgs e)
        {
            // A dialog appears when there is no save target yet or when the sender is the Save As
            // item. Menu Save and the toolbar button reuse openedFileConfig.
            if (openedFileConfig == "" || (sender == saveAsFileMenu))
            {
                SaveFileDialog dialogFile = new SaveFileDialog();   // instanciando un openfiledialog
                dialogFile.Filter = "Configuración (*" + dashDev.GetConfigExtension() + ")|*" + dashDev.GetConfigExtension();
                dialogFile.FileName = "";
                if (dialogFile.ShowDialog(this) == DialogResult.OK)
                {
                    string pathfile = dialogFile.FileName;
                    // The chosen path becomes the target for later plain saves.
                    openedFileConfig = pathfile;
                    dashDev.ProcessCmd(Taldavo.ptcNG.CmdRxCodes.SAVE_FILE_CONFIG, pathfile);
                    unsavedChanges = false;
                }
            }
            else
            {
                // Overwrites the file that was opened or last saved, without asking.
                dashDev.ProcessCmd(Taldavo.ptcNG.CmdRxCodes.SAVE_FILE_CONFIG, openedFileConfig);
                unsavedChanges = false;
            }
        }

        #region MONITOR
        /// <summary>
        /// Abre la ventana del monitor
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ShowMonitor(object sender, EventArgs e)
        {
            // Opens one monitor and wires its close and channel-list events. These handlers are
            // attached only when the window is created here or restored from the layout.
            if (!Utils.OpenExistedForm(this.MdiChildren, "frmMonitor", "", false))
            {
                Utils.CreateChildForm(this, new frmMonitor(ref dashDev, appSettingsManager.Monitor), "frmMonitor");
                // The window is looked up again because CreateChildForm is not used to return the
                // instance.
                frmMonitor frmMon = (frmMonitor)Utils.GetChildForm(this.MdiChildren, "frmMonitor", false);
                if (frmMon != null)
                {
                    frmMon.FormClosed += Monitor_FormClosed;
                    frmMon.UpdateChList += Monitor_UpdateChList;
                }
            }
        }

        /// <summary>
        /// Guarda la configuración del monitor expandido
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Monitor_FormClosed(object sender, FormClosedEventArgs e)
        {
            // Saves the monitor's channel list, which is passed back to the next monitor through
            // appSettingsManager.Monitor.
            appSettingsManager.SaveMonitor(new MonitorSetting
            {
                Channels = ((frmMonitor)sender).chListMonitor
            });
        }

        /// <summary>
        /// Guarda la configuración del simulador expandido
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Simulator_FormClosed(object sender, FormClosedEventArgs e)
        {
            appSettingsManager.SaveSimulator(new SimulatorSetting
            {
                Channels = ((frmSimulator)sender).chListMonitor
            });
        }
        #endregion

        #region GUI CONFIG
        /// <summary>
        /// Abre la ventana de configuración de la interfaz grafica
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void GuiConfiguration(object sender, EventArgs e)
        {
            // Same single-instance pattern for the dash GUI window, which also gets the repository
            // manager.
            if (!Utils.OpenExistedForm(this.MdiChildren, "frmDashGUI", "", false))
                Utils.CreateChildForm(this, new frmDashGUI(ref dashDev, ref repositoryManager), "frmDashGUI");
        }
        #endregion

        #region INPUTS
        /// <summary>
        /// Timer para remover cualquier mensaje despues del intervalo de tiempo especificado
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void tmrMessage_Tick(object sender, EventArgs e)
        {
            // Fires once per SetBarMessage call and clears the message, so a new message restarts
            // the countdown.
            tmrMessage.Stop();
            tsMessage.Text = "";
        }
        #endregion
        #region DEVICE
        /// <summary>
        /// Selecciona un archivo HEX para actualizar el firmware
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void DeviceSendFirmware(object sender, EventArgs e)
        {
            // Models other than "ADZ" need a BIOS whose second character, read as a digit, is at
            // least 2. Example: "v1.5" gives 1 and is refused; "v2.0" gives 2 and continues.
            if (dashDev.GetModel() != "ADZ" && Convert.ToInt32(dashDev.bios_version.Substring(1, 1)) < 2)
            {
                MessageBox.Show("Característica solo disponible en firmware 3.0 o posteriores",
            "Actualización de Firmware", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                return;
            }
            OpenFileDialog dialogFile = new OpenFileDialog();   // instanciando un openfiledialog
            // The file filter uses the device's firmware extension. The chosen file is sent as is,
            // and progress comes back as PTC_UPGRADE_PROGRESS.
            dialogFile.Filter = "Firmware (*" + dashDev.GetFirmwareExtension() + ")|*" + dashDev.GetFirmwareExtension();
            dialogFile.FileName = "";
            if (dialogFile.ShowDialog(this) == DialogResult.OK)
            {
                string pathfile = dialogFile.FileName;
                dashDev.ProcessCmd(Taldavo.ptcNG.CmdRxCodes.SEND_FIRMWARE, pathfile);
            }
        }

        /// <summary>
        /// Recupera la configuración del dispositivo
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void DeviceGetConfig(object sender, EventArgs e)
        {
            // Does nothing unless Utils.DeviceCheckConnection accepts the device. The
            // unsaved-changes question comes only after that check.
            if (Utils.DeviceCheckConnection(dashDev))
            {
                //Si existen cambios pendientes informa al usuario
                if (unsavedChanges)
                {
                    if (MessageBox.Show("Se han realizado cambios en la configuración, si procede estos cambios se perderán, ¿Quiere continuar?",
                         "Datos sin guardar", MessageBoxButtons.YesNo) != DialogResult.Yes)
                    {
                        return;
                    }
                }

                dashDev.ProcessCmd(Taldavo.ptcNG.CmdRxCodes.GET_CONFIG, null);
            }
        }

        /// <summary>
        /// Envía con confirmación del usuario la configuración al dispositivo
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void DeviceSendConfig(object sender, EventArgs e)
        {
            // The confirmation shows the name of the configuration about to be sent. A false
            // connection check short-circuits the question.
            if (Utils.DeviceCheckConnection(dashDev) && Utils.UserConfirmation("¿Confirma el envio de configuración \"" + dashDev.name_config + "\"?", "Envío de Configuración"))
            {
                dashDev.ProcessCmd(Taldavo.ptcNG.CmdRxCodes.SEND_CONFIG, null);
            }
        }

        /// <summary>
        /// Envía gráficos al dispositivo
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void DeviceSendGraphics(object sender, EventArgs e)
        {
            // Requires both a connection and the GRAPHICS access bit before the file dialog opens.
            if (Utils.DeviceCheckConnection(dashDev) && Utils.ValidateAccess(dashDev, Taldavo.ptcDef.AccessMask.GRAPHICS))
            {
                OpenFileDialog dialogFile = new OpenFileDialog();   // instanciando un openfiledialog
                dialogFile.Filter = "Gráficos (*" + dashDev.GetGraphicsExtension() + ")|*" + dashDev.GetGraphicsExtension();
                dialogFile.FileName = "";
                if (dialogFile.ShowDialog(this) == DialogResult.OK)
                {
                    string pathfile = dialogFile.FileName;
                    dashDev.ProcessCmd(Taldavo.ptcNG.CmdRxCodes.SEND_GRAPHICS_DATA, pathfile);
                }
            }
        }

        /// <summary>
        /// Abre la ventana de detalle del dispositivo
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void deviceSetupMenu_Click(object sender, EventArgs e)
        {
            // The menu handler stores itself as the login callback. When the device later reports
            // AUTHENTICATE, DashDevCallback posts this handler again through BeginInvoke, so the
            // setup window opens once the session is open.
            this.callbackLogin = deviceSetupMenu_Click;
            if (!Utils.OpenExistedForm(this.MdiChildren, "frmDeviceSetup", "", true))
                Utils.CreateChildForm(this, new frmDeviceSetup(ref dashDev), "frmDeviceSetup", null, true);
        }
        #endregion

        #region GEAR
        /// <summary>
        /// Abre la ventana de configuración de Gear
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ShowGearConfig(object sender, EventArgs e)
        {
            // The Gear menu item is hidden in the designer, so this runs only if that item is made
            // visible.
            if (!Utils.OpenExistedForm(this.MdiChildren, "frmConfigGear", "", false))
                Utils.CreateChildForm(this, new frmConfigGear(ref dashDev), "frmConfigGear");
        }

        #endregion

        #region CONTROL
        /// <summary>
        /// Abre la ventana de configuración de Control
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void configControlMenu_Click(object sender, EventArgs e)
        {
            // The Control menu item is hidden in the designer, so this runs only if that item is
            // made visible.
            if (!Utils.OpenExistedForm(this.MdiChildren, "frmConfigControl", "", false))
                Utils.CreateChildForm(this, new frmConfigControl(ref dashDev), "frmConfigControl");
        }
        #endregion
        #region LAPS
        /// <summary>
        /// Abre la ventana de configuración de Vueltas
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void configLapsMenu_Click(object sender, EventArgs e)
        {
            // The laps window also gets the repository manager, which holds the synced circuits.
            if (!Utils.OpenExistedForm(this.MdiChildren, "frmConfigLaps", "", false))
                Utils.CreateChildForm(this, new frmConfigLaps(ref dashDev, ref repositoryManager), "frmConfigLaps");
        }

        #endregion

        #region MENU HELP
        /// <summary>
        /// Abre la ventana "Acerca de..."
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void aboutToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Modal; the main window waits until it closes.
            frmAbout frmSobre = new frmAbout();
            frmSobre.ShowDialog();
        }
        #endregion


        /// <summary>
        /// Abre la ventana de detalle del dispositivo
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void deviceDetailMenu_Click(object sender, EventArgs e)
        {
            // Same single-instance pattern for the device detail window, built with false as its
            // second argument.
            if (!Utils.OpenExistedForm(this.MdiChildren, "frmDeviceDetail", "", false))
                Utils.CreateChildForm(this, new frmDeviceDetail(ref dashDev, false), "frmDeviceDetail");
        }

        #region ALARMS

        /// <summary>
        /// Abre la ventana de canales del sistema de Alarmas 
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void configAlarmsMenu_Click(object sender, EventArgs e)
        {
            if (!Utils.OpenExistedForm(this.MdiChildren, "frmListAlarms", "", false))
            {
                loadAlarmsChList();
            }
        }

        /// <summary>
        /// Abre la ventana de canales del sistema de Alarmas 
        /// </summary>
        /// <param name="setting">Opcional, contiene información para restaurar la ventana</param>
        private void loadAlarmsChList(FormSetting setting = null)
        {
            // Same restore-or-create pattern, for the "CHALARM" channel group.
            if (setting == null)
                Utils.CreateChildListForm(this, new ChildListForm(ref dashDev, "CHALARM"), "frmListAlarms", "Alarmas");
            else
                Utils.CreateChildListForm(this, new ChildListForm(ref dashDev, "CHALARM"), setting, "Alarmas");
        }

        #endregion


        /// <summary>
        /// Abre la ventana del simulador
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void showSimulator(object sender, EventArgs e)
        {
           // Same creation and event wiring as ShowMonitor, with the channel list taken from the
           // saved simulator settings.
           if (!Utils.OpenExistedForm(this.MdiChildren, "frmSimulator", "", false))
            {
                Utils.CreateChildForm(this, new frmSimulator(ref dashDev, appSettingsManager.Simulator), "frmSimulator");
                frmSimulator frmSim = (frmSimulator)Utils.GetChildForm(this.MdiChildren, "frmSimulator", false);
                if (frmSim != null)
                {
                    frmSim.FormClosed += Simulator_FormClosed;
                    frmSim.UpdateChList += Simulator_UpdateChList;
                }
            }
        }

        /// <summary>
        /// Actualiza color de la etiqueta de modo segun el valor
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void tsMode_TextChanged(object sender, EventArgs e)
        {
            // Any mode text other than "Normal", including an empty string, is blue.
            if (tsMode.Text != "Normal")
            {
                tsMode.ForeColor = Color.Blue;
            }
            else
            {
                tsMode.ForeColor = Color.Black;
            }
        }

       #region EVENTS

        /// <summary>
        /// Abre la ventana del Eventos Genericos
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void configEventsMenu_Click(object sender, EventArgs e)
        {
            if (!Utils.OpenExistedForm(this.MdiChildren, "frmListEvents", "", false))
            {
                loadEventsChList();
            }
        }

        /// <summary>
        /// Abre la ventana de Eventos Genericos
        /// </summary>
        /// <param name="setting">Opcional, contiene información para restaurar la ventana</param>
        private void loadEventsChList(FormSetting setting = null)
        {
            // Same restore-or-create pattern, for the "EVT_PUBLIC" channel group.
            if (setting == null)
                Utils.CreateChildListForm(this, new ChildListForm(ref dashDev, "EVT_PUBLIC"), "frmListEvents", "Genéricos");
            else
                Utils.CreateChildListForm(this, new ChildListForm(ref dashDev, "EVT_PUBLIC"), setting, "Genéricos");
        }
        #endregion


        /// <summary>
        /// Abre la ventana de configuración del Shift-light del dispositivo
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void moduleShiftLightMenu_Click(object sender, EventArgs e)
        {
            // Same single-instance pattern for the shift-light window.
            if (!Utils.OpenExistedForm(this.MdiChildren, "frmModuleShiftLight", "", false))
                Utils.CreateChildForm(this, new frmModuleShiftLight(ref dashDev), "frmModuleShiftLight");
        }

        #region LOGO
        private void configDashLogoMenu_Click(object sender, EventArgs e)
        {
            // Same single-instance pattern for the logo window, passing true to both helpers as
            // the device setup window does.
            if (!Utils.OpenExistedForm(this.MdiChildren, "frmConfigDashLogo", "", true))
                Utils.CreateChildForm(this, new frmConfigDashLogo(ref dashDev), "frmConfigDashLogo", null, true);
        }
        #endregion

        /// <summary>
        /// Abre la ventana de configuración de sesiones de adquisición del dispositivo
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void configCategoryMenu_Click(object sender, EventArgs e)
        {
            // The category dialog's result picks the action: Yes loads a category file, No
            // deactivates it, and any other result does nothing.
            frmConfigCategory dlgCategory = new frmConfigCategory();
            DialogResult dialogResult = dlgCategory.ShowDialog();

            //Cargar archivo DACF
            if (dialogResult == DialogResult.Yes)
            {
                OpenFileDialog dialogFile = new OpenFileDialog();   // instanciando un openfiledialog
                dialogFile.Filter = "Categoría (*" + dashDev.GetCategoryParamExtension() + ")|*" + dashDev.GetCategoryParamExtension();
                dialogFile.FileName = "";
                if (dialogFile.ShowDialog(this) == DialogResult.OK)
                {
                    // The Logo structure carries a flag of 1 and the chosen file name. Cancelling
                    // the file dialog sends nothing.
                    dashDev.ProcessCmd(Taldavo.ptcNG.CmdRxCodes.SET_CATEGORY, new Taldavo.ptcDef.Logo { logo = Convert.ToByte(1), filename = dialogFile.FileName });
                }


            }
            //Deactivar category
            else if (dialogResult == DialogResult.No)
            {
                // A flag of 0 with an empty file name turns the category off.
                dashDev.ProcessCmd(Taldavo.ptcNG.CmdRxCodes.SET_CATEGORY, new Taldavo.ptcDef.Logo { logo = Convert.ToByte(0), filename = "" });
            }
        }

        private void beginFileMenu_Click(object sender, EventArgs e)
        {
            // Reruns the full device selection, including saving, closing and reopening the window
            // layout.
            SelectDevice(sender, e);
        }

        private void tsbUndo_Click(object sender, EventArgs e)
        {
            // Undoes one step in the device's configuration history. The resulting events
            // re-enable or disable the undo button.
            dashDev.ConfigHistoryUndo();
        }

        /// <summary>
        /// Abre la ventana de configuración RPM - Gear
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void configRPMGearMenu_Click(object sender, EventArgs e)
        {
            // Same single-instance pattern for the RPM and gear window.
            if (!Utils.OpenExistedForm(this.MdiChildren, "frmConfigRPMGear", "", false))
                Utils.CreateChildForm(this, new frmConfigRPMGear(ref dashDev), "frmConfigRPMGear");
        }

        /// <summary>
        /// Envía el comando para reconfigura por defecto el dispositivo
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void deviceFactoryMenu_Click(object sender, EventArgs e)
        {
            // Requires a connection and the DEFAULT access bit before asking the user.
            if (Utils.DeviceCheckConnection(dashDev) && Utils.ValidateAccess(dashDev, Taldavo.ptcDef.AccessMask.DEFAULT))
            {
                if (MessageBox.Show("Se inicializará el Dash con sus valores de fábrica, puede demorar hasta 2 minutos, ¿Quiere continuar?",
                         "Factory Settings", MessageBoxButtons.YesNo) != DialogResult.Yes)
                {
                    return;
                }
                // When this command later reports OK through PTC_PROCESS, DashDevCallback reloads
                // an open device detail window.
                dashDev.ProcessCmd(Taldavo.ptcNG.CmdRxCodes.SET_DEV_DEFAULT_CONFIG, null);
            }
        }

        #region ACQUISITION
        /// <summary>
        /// Abre la ventana del adquisición de canales
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void acqChannelsMenu_Click(object sender, EventArgs e)
        {
            // Same single-instance pattern for the acquisition channels window.
            if (!Utils.OpenExistedForm(this.MdiChildren, "frmAcqChannels", "", false))
                Utils.CreateChildForm(this, new frmAcqChannels(ref dashDev), "frmAcqChannels");
        }

        /// <summary>
        /// Abre la ventana del administrador de archivos
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void acqFilesMenu_Click(object sender, EventArgs e)
        {
            // The files window opens in the last saved acquisition folder, or with null when none
            // was saved.
            if (!Utils.OpenExistedForm(this.MdiChildren, "frmAcqFiles", "", false))
                Utils.CreateChildForm(this, new frmAcqFiles(ref dashDev, appSettingsManager.Acquisition?.Path), "frmAcqFiles");
        }

        #endregion

        /// <summary>
        /// Abre la ventana de los usuarios del dispositivo
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void userMenu_Click(object sender, EventArgs e)
        {
            // Same single-instance pattern for the users window, which PTC_UPDATE_LIST_USERS
            // refreshes.
            if (!Utils.OpenExistedForm(this.MdiChildren, "frmUsers", "", false))
                Utils.CreateChildForm(this, new frmUsers(ref dashDev), "frmUsers");
        }

        /// <summary>
        /// Abre la ventana de los módulos del dispositivo
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void deviceModulesMenu_Click(object sender, EventArgs e)
        {
            // Same single-instance pattern for the modules window, which PTC_UPDATE_MODULES_LIST
            // refreshes.
            if (!Utils.OpenExistedForm(this.MdiChildren, "frmModules", "", false))
                Utils.CreateChildForm(this, new frmModules(ref dashDev), "frmModules");
        }

        /// <summary>
        /// Abre la ventana del reloj del dispositivo
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void deviceClockMenu_Click(object sender, EventArgs e)
        {
            // The clock window also gets the remote data service.
            if (!Utils.OpenExistedForm(this.MdiChildren, "frmDeviceClock", "", false))
                Utils.CreateChildForm(this, new frmDeviceClock(ref dashDev, _remoteDataService), "frmDeviceClock");
        }

        private void settingsMenu_Click(object sender, EventArgs e)
        {
            // The dialog starts from the device's current save-original-file flag.
            var frm = new frmSettings(ref dashDev);
            frm.SaveOtcFile = dashDev.GetSaveOriginalFile();
            frm.ShowDialog();
            // The flag is written back whatever the dialog result.
            dashDev.SetSaveOriginalFile(frm.SaveOtcFile);
        }

        /// <summary>
        /// Cierra la ventana MDI activa al presionar Escape
        /// </summary>
        private void frmMainMDI_KeyDown(object sender, KeyEventArgs e)
        {
            // KeyPreview is on in the designer, so the main form sees Escape before the focused
            // control.
            if (e.KeyCode == Keys.Escape)
            {
                Form child = this.ActiveMdiChild;
                // Modal windows are left alone. Marking the key handled only when a child closes
                // lets Escape reach controls otherwise.
                if (child != null && !child.Modal)
                {
                    child.Close();
                    e.Handled = true;
                }
            }
        }

        private void tsSesion_Click(object sender, EventArgs e)
        {
            // A click either logs out, after confirmation, or starts the login loop, depending on
            // whether the stored token is still valid.
            if (_authService.IsTokenValid())
            {
                DialogResult dialogResult = MessageBox.Show(
                "¿Desea cerrar sesión de la cuenta actual?",
                "Cerrar sesión",
                MessageBoxButtons.YesNo,
                MessageBoxIcon.Question);

                if (dialogResult == DialogResult.Yes)
                {
                    // After logout the label goes back to "Iniciar sesión" through SesionChanges.
                    _authService.Logout();
                    MessageBox.Show(
                       "Sesión cerrada correctamente.",
                       "Logout",
                       MessageBoxButtons.OK,
                       MessageBoxIcon.Information
                     );
                    SesionChanges();
                }
            }
            else
                EnsureApiAccess();
        }

        private void SesionChanges()
        {  
                // With a valid session the label shows the user name and the serial label turns
                // black; without one the serial label turns orange.
                if (_authService.IsTokenValid())
                {
                    tsSesion.Text = _authService.CurrentToken.Username;
                    tsSerial.ForeColor = Color.Black;
                }
                else
                {
                    tsSerial.ForeColor = Color.Orange;
                    tsSesion.Text = "Iniciar sesión";
                }
        }           
       
        /// <summary>
        /// Reports the connected device's identity, versions and modules to the API. It runs on a
        /// pool thread, started from DashDev_UpdateConnection on each normal-mode connection.
        /// </summary>
        private async Task SendDeviceTelemetryAsync()
        {
            try
            {
                // Devices whose model equals NAME_MODEL_AD_DASH are reported as "ADD", and others
                // by their model name. The version goes out in hex; for example, 26 becomes
                // "0x1A".
                var telemetry = new DeviceTelemetryDto
                {
                    Serial = dashDev.info.serie,
                    Type = dashDev.info.model == ptcDevice.NAME_MODEL_AD_DASH ? "ADD" : dashDev.info.model,
                    DeviceVersion = "0x" + dashDev.info.version.ToString("X"),
                    BiosVersion = dashDev.bios_version,
                    FirmwareVersion = dashDev.info.firmware,
                    ProtocolVersion = dashDev.info.protocol,
                    RtcValue = dashDev.dev_rtc == DateTime.MinValue ? (DateTime?)null : dashDev.dev_rtc,
                    BoardName = dashDev.info.nplaca,
                    ConfigurationName = dashDev.dev_name_config_full,
                    ApplicationName = "DashConfig",
                    ApplicationVersion = Application.ProductVersion,
                    Modules = new List<DeviceModuleDto>(),
                    ReportedAt = DateTime.UtcNow
                };

                // Si el dispositivo reporta FEATURES
                if (dashDev.features != null)
                {
                    // Module codes are positions in the list, starting at 0, not IDs reported by
                    // the device.
                    int code = 0;
                    foreach (var f in dashDev.features)
                    {
                        telemetry.Modules.Add(new DeviceModuleDto
                        {
                            Code = code++,
                            Name = f.description,
                            Status = f.state == Taldavo.ptcDef.FeatureState.ENABLED ? "Habilitado" : "Deshabilitado",
                            Mode = f.mode.ToString(),
                            AvailableTime = f.available_time > 0 ? f.available_time.ToString() : null,
                            StartDate = f.start_time == DateTime.MinValue ? null : f.start_time.ToString("yyyy-MM-ddTHH:mm:ss.fffZ"),
                            EndDate = f.end_time == DateTime.MinValue ? null : f.end_time.ToString("yyyy-MM-ddTHH:mm:ss.fffZ")
                        });
                    }
                }
                else if (dashDev.functions != null)
                {
                    // Used only when the device reports no features. Functions carry no dates, so
                    // StartDate and EndDate stay null.
                    int code = 0;
                    foreach (var f in dashDev.functions)
                    {
                        telemetry.Modules.Add(new DeviceModuleDto
                        {
                            Code = code++,
                            Name = f.description,
                            Status = f.active ? "Activo" : (f.test_mode ? "Modo prueba" : "Inactivo"),
                            Mode = f.test_mode ? "test" : "normal",
                            AvailableTime = f.timetest_min > 0 ? f.timetest_min.ToString() : null,
                            StartDate = null, 
                            EndDate = null    
                        });
                    }
                }

                // Enviar a la api
                await _remoteDataService.SendDeviceTelemetryAsync(telemetry);
            }
            catch (Exception ex)
            {
                // Failures are logged and swallowed: the task is never awaited, so an exception
                // would otherwise go unobserved.
                log.Error("Error al enviar telemetría del dispositivo", ex);
            }
        }

    }
}
