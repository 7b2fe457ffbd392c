/*
 * Manages one device session for the given model: the constructor builds the empty info, config
 * and signal state and starts a 3-second watchdog timer. Start creates the ptcDevice once, and its
 * attach and remove notifications all go through SetDevice. SetDevice resets the session state,
 * reports detect, removal or boot mode to the UI through the parent control, and starts the
 * ptcThread worker when a device is connected. The shared paramUi payload carries every UI
 * notification. The stop paths (removal, watchdog recovery, exception handling and Dispose) all
 * clear tRunning.
 */
using System;
using System.Linq;
using System.Timers;
using System.Threading;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Diagnostics;
using static Taldavo.ptcAdq;
using log4net;

namespace Taldavo
{
    public partial class ptcNG : IDisposable
    {
        /// <summary>
        /// Worker thread created by InitializeThread; ThreadException captures it before aborting
        /// it, so a thread started meanwhile by SetDevice is not the one aborted.
        /// </summary>
        private Thread tTaldavo;
        /// <summary>
        /// Set true only by InitializeThread just before the thread starts, and cleared on removal,
        /// watchdog recovery, Dispose and ThreadException.
        /// </summary>
        private bool tRunning;
        private UpdateUICallBack updateUI;
        private ExceptionCallBack handleException;
        /// <summary>
        /// Single payload shared by SetDevice, sendProgressStatus and ThreadException, so each
        /// sender overwrites every field it relies on before calling UiInvoke.
        /// </summary>
        private UiUpdate paramUi;
        /// <summary>
        /// Receive state; on device removal SetDevice clears cmd_pend, forces status back to OK and
        /// stops the timeout stopwatch.
        /// </summary>
        private ReceivCmd receivUi;
        private infoTaldavo iPtc;
        private ptcDevice devPtc;
        private ptcDef.Protocol strTx;
        private ptcDef.Protocol strRx;
        private Exception _exception;
        private ptcAutoRead _autoread;
        private Control _parentControl;
        private firmwareUpgrade _firmProc;
        private bool _cancel_down_up;
        private System.Timers.Timer _cTimer;
        /// <summary>
        /// Two-phase flag for the watchdog: the first tick over the failure limit only stops the
        /// worker, and the following tick performs the re-detection.
        /// </summary>
        private bool _fTimerSts;
        /// <summary>
        /// Keeps a tick that arrives while a previous OnTimedEvent is still running from doing
        /// anything.
        /// </summary>
        private bool _busyTimerSts;
        /// <summary>
        /// Reset to 0 only after a watchdog re-detection; OnTimedEvent acts once it exceeds 3.
        /// </summary>
        private int _count_fail_devdetect;
        private bool proc_cmd_busy;
        private fileADQ _fileAdq;
        private long _timems_rtc;
        private long _timems_read_ch;
        private long _timems_error;
        private bool disposed;
        private ChValue_List _ch_value_list;
        private Files_List _ch_files_list;

        private const int TIMEOUT_PROCESS = 5000;               // timeout usb thread process

        // 20230509 autoread variavble -------------
        private const int TIMEOUT_AUTO_READ_MIN = 5;            // timeot autoread min
        private const int TIMEOUT_AUTO_READ_STEP = 5;           // timeot autoread step
        private const int TIMEOUT_AUTO_READ_INIT = 100;         // timeot autoread initial
        private const int TIMEOUT_AUTO_READ_MAX = 200;          // timeot autoread max
        private const int TIMEOUT_REQ_AUTO_READ = 500;          // timeot request autoread
        private const int TIMEOUT_ERR_AUTO_READ = 500;          // timeot error autoread
        // -----------------------------------------

        private const int TIMEOUT_THREAD_JOIN = 1000;           // timeout usb thread join
        private const int TIMEOUT_UPGRADE = 20000;              // upgrade firmware usb timeout

        /// <summary>
        /// Indexes into iPtc.lst_user, which ptcInitInfo sets to null on every device change.
        /// </summary>
        private const byte USER_ADMIN_IDX = 0;                  // user admin index in lst_user array
        private const byte USER_TECHNIC_IDX = 1;                // user technic index in lst_user array

        //======================================================
        // CALLBACK CFG MODEL
        //======================================================
        private ptcDevice.DevCodes _model;
        //======================================================

        //======================================================
        // CBUS DLL
        //======================================================
        private configDll _cnfdll;
        //======================================================

        // started flag
        private bool _started;

        //------------------------------------------------------
        // DECLARATIONS CONFIG VALUES HISTORY
        //------------------------------------------------------
        private const int CONFIG_HISTORY_MAX = 20;
        /// <summary>
        /// History of configurations capped by CONFIG_HISTORY_MAX; an index of -1 means no entry is
        /// selected.
        /// </summary>
        private List<ptcBConfig> configChanges = new List<ptcBConfig>();
        private int configChangesIndex = -1;

        //==============================================================
        // ptcNG
        //==============================================================
        public ptcNG(ptcDevice.DevCodes model, Control ctrl, UpdateUICallBack udpUI)
        {
            _parentControl = ctrl;
            // The UI delegate is run on the parent control's thread by UiInvoke; handleException
            // is bound to ThreadException.
            updateUI = new UpdateUICallBack(udpUI);
            handleException = new ExceptionCallBack(ThreadException);

            _exception = null;

            // iniciamos variables
            _autoread.n_req = 0;
            _autoread.type = 0;
            _autoread.n_err = 0;
            _autoread.t_out = TIMEOUT_AUTO_READ_INIT;

            _cancel_down_up = false;

            // init configdll
            _cnfdll.save_orig_file = false;
            _cnfdll.monitor_canbus = false;

            // init variables
            _ch_files_list.off = 0;
            _ch_files_list.files = null;
            _ch_value_list.off = 0;
            _ch_value_list.data = null;

            proc_cmd_busy = false;

            // The receive state starts idle with no pending command and a stopped stopwatch.
            receivUi.status = ProcCodes.OK;
            receivUi.cmd = CmdRxCodes.NONE;
            receivUi.cmd_pend = CmdRxCodes.NONE;
            receivUi.timeout = new Stopwatch();

            _fTimerSts = false;
            _busyTimerSts = false;
            _count_fail_devdetect = 0;
            // The timer is enabled here in the constructor, before Start, and raises Elapsed on a
            // thread-pool thread every 3000 ms.
            _cTimer = new System.Timers.Timer(3000);
            _cTimer.Elapsed += new ElapsedEventHandler(this.OnTimedEvent);
            _cTimer.Interval = 3000;
            _cTimer.Enabled = true;

            _fileAdq = new fileADQ();

            _model = model;

            // Each structure is built as a pair of identically constructed objects
            // (bconfig/bcfg_dev, gsignal/gsig_dev, mgen/mgen_dev).
            iPtc.binfo = new ptcBInfo();
            iPtc.bifo_adq = new ptcBInfo();
            iPtc.memory = new memoryTaldavo();
            iPtc.calib = new calibTaldavo();
            iPtc.gsignal = new ptcGenSignal();
            iPtc.gsig_dev = new ptcGenSignal();
            iPtc.lst_functions = null;
            iPtc.lst_features = null;
            iPtc.lst_circuits = null;
            iPtc.files = null;

            // configuración productos TALDAVO
            iPtc.bconfig = new ptcBConfig(_model);
            iPtc.bcfg_dev = new ptcBConfig(_model);

            // según productos TALDAVO, configuración especial
            switch (_model)
            {
                // Collects the channel ids of "MDRV_GEN" in order; if any lookup fails, the whole
                // array becomes null. For example, with 3 channels and a failure at index 1, both
                // generators get null, as in the default case. Both generators receive the same
                // array instance.
                case ptcDevice.DevCodes.TALDAVO_MOTO_DRIVER:
                    int cant_mdriver_ch = iPtc.bconfig.GetCantMDriverCh("MDRV_GEN");
                    string[] mdriver_sch = new string[cant_mdriver_ch];
                    ptcBConfig.ChannelInfo m_ch = default(ptcBConfig.ChannelInfo);
                    for (int i = 0; i < cant_mdriver_ch; i++)
                    {
                        if (iPtc.bconfig.GetInfoMDriverCH(i, "MDRV_GEN", ref m_ch) == false)
                        {
                            mdriver_sch = null;
                            break;
                        }
                        mdriver_sch[i] = m_ch.id;
                    }

                    iPtc.mgen = new ptcMultiGen(mdriver_sch);
                    iPtc.mgen_dev = new ptcMultiGen(mdriver_sch);
                    break;
                default:
                    iPtc.mgen = new ptcMultiGen(null);
                    iPtc.mgen_dev = new ptcMultiGen(null);
                    break;
            }

            // variables que indican estado del productos TALDAVO
            iPtc.rtc = new DateTime();
            // Starts with an empty user and access level 0.
            iPtc.user.username = "";
            iPtc.user.password = "";
            iPtc.user.access = 0;

            // downgrade-upgrade firmware
            _firmProc.active = false;
        }
        //==============================================================

        //==============================================================
        // Start
        //==============================================================
        public void Start()
        {
            // A second call to Start returns immediately, so only one ptcDevice is ever created
            // per instance.
            if (_started == false)
            {
                _started = true;
            }
            else
            {
                return;
            }

            // Attach and remove both route to SetDevice, which re-reads isConnected. The direct
            // SetDevice call reports the state of a device that is already present at start.
            devPtc = new ptcDevice(_model, new ptcDevice.ProcAttachRemove(usbDevices_DeviceAttached), new ptcDevice.ProcAttachRemove(usbDevices_DeviceRemoved));
            SetDevice();
        }
        //==============================================================
         
        //==============================================================
        // OnTimedEvent
        //==============================================================
        private void OnTimedEvent(Object source, ElapsedEventArgs e)
        {
            if (_busyTimerSts)
            {
                return;
            }

            _busyTimerSts = true;
            try
            {
                // Needs at least 4 recorded failures. The first such tick stops the worker, and
                // the tick 3 s later re-runs SetDevice and clears the counter; both ticks set
                // tRunning false.
                if (_count_fail_devdetect > 3)
                {
                    if (_fTimerSts == false)
                    {
                        tRunning = false;
                        _fTimerSts = true;
                    }
                    else
                    {
                        tRunning = false;
                        _fTimerSts = false;
                        SetDevice();
                        _count_fail_devdetect = 0;
                    }
                }

            }
            catch
            {
            }

            _busyTimerSts = false;
        }
        //------------------------------

        //==============================================================
        // SetDevice
        //==============================================================
        private void SetDevice()
        {
            // Connection state is read first because both the UI command and the thread start
            // below depend on it.
            bool res = devPtc.isConnected();

            iPtc.bconfig.InitMonitorCH();
            iPtc.bcfg_dev.InitMonitorCH();

            paramUi.code = 0;
            paramUi.status = ProcCodes.OK;
            paramUi.data = null;
            paramUi.msg = "";
            paramUi.d_object = null;

            // The init state goes back to UNK on every attach or removal, so NormalIsReady reports
            // false until the worker reaches COMPLETE.
            iPtc.init_sts = InitializeCodes.UNK;
            iPtc.init_sts_prev = InitializeCodes.UNK;
            iPtc.error_code = ErrorCodes.NONE;

            ptcInitInfo();
            // Must follow ptcInitInfo, which zeroes ident.version.
            iPtc.ident.version = devPtc.dev_version;

            if (res == true)
            {
                paramUi.cmd = CmdCodes.PTC_DETECT;
            }
            else
            {
                // On removal the worker is told to stop and any pending receive is abandoned, so a
                // later attach starts from an idle state.
                tRunning = false;
                paramUi.cmd = CmdCodes.PTC_REMOVE;
                receivUi.cmd_pend = CmdRxCodes.NONE;
                if (receivUi.status != ProcCodes.OK)
                {
                    receivUi.status = ProcCodes.OK;
                }
                if (receivUi.timeout.IsRunning == true)
                {
                    receivUi.timeout.Stop();
                }
            }

            // In boot mode, code is set to 1 and the BIOS info is gathered before the UI is
            // notified.
            if (devPtc.mode_boot == true)
            {
                paramUi.code = 1;
                GetInfoBios();
            }

            // Control.Invoke is synchronous, so the UI has handled the detect or remove notice
            // before any worker thread starts below.
            UiInvoke();

            if (res == true)
            {
                // The state is set to INITIALIZE before the worker starts, so its first observed
                // state is INITIALIZE rather than UNK.
                iPtc.init_sts = InitializeCodes.INITIALIZE;
                InitializeThread();
            }
        }
        //==============================================================

        //==============================================================
        // UiInvoke
        //==============================================================
        private void UiInvoke()
        {
            try
            {
                // Blocks the calling thread until updateUI returns on the UI thread. A failure
                // here is logged and stored in _exception rather than rethrown, so callers
                // continue.
                _parentControl.Invoke(updateUI, paramUi);
            }
            catch (Exception exception)
            {
                _exception = exception;
                log.Error(exception);
            }
        }
        //==============================================================

        //==============================================================
        // ptcInitInfo
        //==============================================================
        private void ptcInitInfo()
        {
            // Clears all device-derived identity, memory, calibration, file and user data; only
            // the model name is taken from devPtc.
            iPtc.status = ptcDef.StatusCodes.UNK;
            iPtc.mode = ptcDef.ModeCodes.NORMAL;
            iPtc.ident.firmware = "";
            iPtc.ident.model = devPtc.name_model;
            iPtc.ident.protocol = "";
            iPtc.ident.serie = "";
            iPtc.ident.nplaca = "";
            iPtc.ident.username = "";
            iPtc.ident.access = 0;
            iPtc.ident.version = 0;
            iPtc.ident.n_firmware = 0;
            iPtc.ident.n_protocol = 0;
            iPtc.settings = 0;

            // Restarts the transmit message counter for the new session.
            strTx.n_msg = 0;

            iPtc.memory.tam_all = 0;
            iPtc.memory.tam_available = 0;
            iPtc.memory.tam_healthy = 0;
            iPtc.memory.invalid_blocks = null;

            iPtc.calib.adc = 0;

            iPtc.files = null;

            iPtc.lst_user = null;
            iPtc.list_params = null;
        }
        //==============================================================

        //==============================================================
        // usbDevices_DeviceRemoved
        //==============================================================
        private void usbDevices_DeviceRemoved(Object sender, EventArgs e)
        {
            // Removal uses the same SetDevice path as attach; the isConnected result decides
            // between PTC_REMOVE and PTC_DETECT.
            log.Debug("Device Removed");
            SetDevice();
        }
        //==============================================================

        //==============================================================
        // usbDevices_DeviceAttached
        //==============================================================
        private void usbDevices_DeviceAttached(Object sender, EventArgs e)
        {
            log.Debug("Device Attached");
            SetDevice();
        }
        //==============================================================

        //==============================================================
        // sendProgressStatus
        //==============================================================
        private void sendProgressStatus(CmdCodes cmd, int percentage, string msg = "")
        {
            // The percentage travels in code, and status is always OK for progress messages.
            paramUi.code = percentage;
            paramUi.cmd = cmd;
            paramUi.data = null;
            paramUi.d_object = null;
            paramUi.msg = msg;
            paramUi.status = ProcCodes.OK;

            UiInvoke();
        }
        //==============================================================

        //==============================================================
        // Dispose
        //==============================================================
        public void Dispose()
        {
            // Releases the device through the disposing path of Dispose(bool).
            Dispose(true);
        }
        //==============================================================

        //==============================================================
        // Dispose
        //==============================================================
        protected virtual void Dispose(bool disposing)
        {
            // Repeated calls do nothing once disposed is set.
            if (disposed)
            {
                return;
            }
            if (disposing)
            {
                // The worker is signalled to stop before the device is reset and then disposed.
                tRunning = false;
                devPtc.Reset();
                devPtc.Dispose();
            }
            disposed = true;
        }
        //==============================================================

        //==============================================================
        // thread_exception
        //==============================================================
        private void ThreadException(Exception ex)
        {
            // Reports the exception to the UI as PTC_ERROR with the message prefixed "Exception:
            // ", then stores it in _exception.
            log.Error(ex);
            tRunning = false;

            paramUi.code = 0;
            paramUi.status = ProcCodes.ERR;
            paramUi.cmd = CmdCodes.PTC_ERROR;
            paramUi.data = null;
            paramUi.d_object = null;
            paramUi.msg = "Exception: " + ex.Message;

            UiInvoke();

            _exception = ex;
            Thread oldThread = tTaldavo;

            try
            {
                // The message "OWNDEV" triggers a full re-detection through SetDevice, which may
                // start a fresh worker thread before the old one is aborted.
                if (_exception.Message == "OWNDEV")
                {
                    SetDevice();
                }
                if (oldThread != null)
                {
                    // Waits at most TIMEOUT_THREAD_JOIN (1000 ms) for the aborted thread to end
                    // and does not block longer if it has not.
                    oldThread.Abort();
                    oldThread.Join(TIMEOUT_THREAD_JOIN);
                }
            }
            catch (System.Exception excep)
            {
                log.Error(ex);
                // A failure during recovery replaces _exception and is sent to the UI as a second
                // PTC_ERROR.
                _exception = excep;
                paramUi.cmd = CmdCodes.PTC_ERROR;
                paramUi.data = null;
                paramUi.d_object = null;
                paramUi.msg = "Exception: " + excep.Message;
                paramUi.status = ProcCodes.ERR;
                UiInvoke();
            }
        }
        //==============================================================

        //==============================================================
        // InitializeThread
        //==============================================================
        private void InitializeThread()
        {
            // tRunning is raised before Start so the new thread sees it set from its first
            // instruction. As a background thread, it does not keep the process alive on exit.
            tRunning = true;
            tTaldavo = new Thread(ptcThread);
            tTaldavo.IsBackground = true;
            tTaldavo.Priority = ThreadPriority.Highest;
            tTaldavo.Start();
        }
        //==============================================================

        //==============================================================
        // NormalIsReady
        //==============================================================
        public bool NormalIsReady()
        {
            // True only outside boot mode once initialization has reached COMPLETE.
            if ((boot_mode == false) && (dev_init == InitializeCodes.COMPLETE))
            {
                return true;
            }
            return false;
        }
        //==============================================================

        //==============================================================
        // BootModeIsReady
        //==============================================================
        public bool BootModeIsReady()
        {
            // Depends on boot mode alone, with no check of the initialization state.
            if (boot_mode == true)
            {
                return true;
            }
            return false;
        }
        //==============================================================

        //==============================================================
        // info
        //==============================================================
        public identTaldavo info
        {
            // Returns the identity that ptcInitInfo resets on each device change, with the version
            // filled in by SetDevice.
            get
            {
                return iPtc.ident;
            }
        }
        //==============================================================
    }
}
