/*
 * Runs the background worker loop that drives one connected device. It first brings the link up
 * through a staged initialization, then either polls the device or executes the one pending
 * request that the UI side posted in receivUi. While devPtc.mode_boot is set, SEND_FIRMWARE is the
 * only request that gets an answer. Otherwise the loop walks the state machine held in
 * iPtc.init_sts: REINITIALIZE leads to INITIALIZE, which ends in COMPLETE, FAIL or INCOMPATIBLE,
 * and FAIL loops back to REINITIALIZE. Results go back by filling the shared paramUi object and
 * calling UiInvoke for data refreshes, and by calling NotifierProcess to close a request. A
 * request stays pending while its handler reports BUSY, and in normal mode it is closed as an
 * error after 5000 ms.
 */
using Gavaghan.Geodesy;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO.Compression;
using System.Runtime.Serialization.Formatters.Binary;
using System.Text;
using System.Threading;
using System.Windows.Forms;

namespace Taldavo
{
    public partial class ptcNG : IDisposable
    {
        #region Thread_Taldavo		

        /// <summary>
        /// Thread body that loops until tRunning is cleared or an exception escapes to the outer
        /// catches. Each pass handles the current mode and init state once, then sleeps 1 ms, so a
        /// request posted in receivUi is picked up on the next pass. The state it reads and writes
        /// (receivUi, paramUi, iPtc, _autoread, _firmProc, _ch_files_list) belongs to the class.
        /// Every UI event reuses the single paramUi object, so any field a step does not set
        /// carries its last written value into the event.
        /// </summary>
        private void ptcThread()
        {
            // Result of the most recent device call. It starts as ERR_UNK and is only meaningful
            // right after the call that set it, because the init sequence and all request cases
            // share it.
            ReturnCodes ret_code = ReturnCodes.ERR_UNK;
            // Outcome passed to NotifierProcess. BUSY means the work is not finished: the request
            // stays pending and nothing is notified. Any other value closes the request. Each
            // request branch presets it to BUSY before deciding, so a value from an earlier pass
            // is not reused by accident.
            ProcCodes proccode = ProcCodes.OK;
            // Counts passes through INITIALIZE since the last COMPLETE or INCOMPATIBLE, both of
            // which set it back to 0.
            int perf = 0;
            // Read-only counter of total machine CPU usage, used in COMPLETE to stretch or shrink
            // the polling period. It is created before the try, so an exception while opening the
            // counter leaves this method without reaching the catch blocks below.
            PerformanceCounter cpuCounter = new PerformanceCounter("Processor", "% Processor Time", "_Total", true);

            try
            {
                // Apart from an exception escaping to the outer catches, this flag is the only way
                // out of the loop. The thread-abort handler also clears it.
                while (tRunning)
                {

                    // Boot mode: the device only takes firmware. None of the following runs here:
                    // the init state machine, polling, or the 5-second request timeout.
                    // iPtc.init_sts is not touched, so the state machine resumes where it was once
                    // the device leaves boot mode.
                    if (devPtc.mode_boot == true)
                    {
                        // A request is pending. Only SEND_FIRMWARE is answered. Any other command
                        // keeps proccode at BUSY, is never notified, and stays pending for as long
                        // as boot mode lasts, because this branch has no timeout.
                        if (receivUi.status != ProcCodes.OK)
                        {
                            proccode = ProcCodes.BUSY;
                            if (receivUi.cmd == CmdRxCodes.SEND_FIRMWARE)
                            {
                                // Defaults to ERR, so a rejected extension, a failed SendFirmware
                                // or an exception all report an error. Only the path where both
                                // checks pass turns it into OK.
                                proccode = ProcCodes.ERR;
                                try
                                {
                                    // Convert.ToString turns a null payload into an empty string
                                    // instead of throwing, so a missing name reaches
                                    // CheckFirmwareExtension as "".
                                    string namefw = Convert.ToString(receivUi.data);
                                    // The && short-circuits, so SendFirmware runs only after the
                                    // extension check accepts the name. A file that is not
                                    // accepted never starts a transfer.
                                    if (CheckFirmwareExtension(namefw) == true && SendFirmware(namefw) == ReturnCodes.OK)
                                    {
                                        proccode = ProcCodes.OK;
                                    }
                                }
                                catch (Exception ex)
                                {
                                    // The exception is kept in _exception for other code to
                                    // inspect. proccode stays ERR, so the request is still closed
                                    // just below.
                                    _exception = ex;
                                }
                            }
                            // In this branch only SEND_FIRMWARE can leave BUSY, so this closes
                            // firmware requests with OK or ERR and nothing else.
                            if (proccode != ProcCodes.BUSY)
                                NotifierProcess(proccode, receivUi.cmd);
                        }
                        else if (_firmProc.active)
                        {
                            // Firmware hand-off across the reboot into boot mode. The
                            // SEND_FIRMWARE case in COMPLETE switches the device to UPGRADE and
                            // records the file name and time in _firmProc. When boot mode is later
                            // seen with no request pending, the request is posted again here as
                            // PROCESSING, and the branch above sends the file on the next pass.
                            // The re-post only happens within 20000 ms of that record: if boot
                            // mode is first seen 25 s later, the transfer is dropped without a
                            // notification.
                            if ((DateTime.Now - _firmProc.time).TotalMilliseconds < 20000)
                            {
                                // Setting a non-OK status is what makes the pending-request branch
                                // above pick this up on the next pass.
                                receivUi.status = ProcCodes.PROCESSING;
                                receivUi.cmd = CmdRxCodes.SEND_FIRMWARE;
                                receivUi.data = _firmProc.namefile;
                            }
                            // Cleared whether or not the request was posted again, so the hand-off
                            // is tried at most once per UPGRADE switch.
                            _firmProc.active = false;
                        }
                    }
                    else
                    {
                        //Gestión del timeout de envio de comandos de recepción
                        if (receivUi.status != ProcCodes.OK)
                        {
                            // receivUi.timeout measures how long the current request has been
                            // pending, in any init state including INITIALIZE, FAIL and
                            // INCOMPATIBLE. Past 5000 ms it is stopped and the request is closed
                            // with ERR. A command that keeps reporting BUSY, or that no case
                            // handles, ends here about 5 s after it was first seen.
                            if (receivUi.timeout.ElapsedMilliseconds > 5000)
                            {
                                // Stopping makes IsRunning false, which is what lets the next
                                // request restart the stopwatch from zero in the else branch.
                                receivUi.timeout.Stop();
                                NotifierProcess(ProcCodes.ERR, receivUi.cmd);
                            }
                            else
                            {
                                // Started only on the first pass that sees the request. Later
                                // passes leave it running so the elapsed time accumulates. The
                                // multi-file cases restart it themselves to give each file a fresh
                                // 5 s.
                                if (!receivUi.timeout.IsRunning)
                                {
                                    receivUi.timeout.Reset();
                                    receivUi.timeout.Start();
                                }
                                // Preset to BUSY so nothing is notified here unless RESET_DEVICE
                                // is recognized. All other commands are executed in the COMPLETE
                                // case below.
                                proccode = ProcCodes.BUSY;
                                // RESET_DEVICE is accepted in any init state. It forces
                                // REINITIALIZE, which the switch below handles in this same pass
                                // (device reset, 500 ms wait, ptcInitInfo). In this method it is
                                // the only path out of INCOMPATIBLE.
                                if (receivUi.cmd == CmdRxCodes.RESET_DEVICE && devPtc.mode_boot == false)
                                {
                                    iPtc.init_sts = InitializeCodes.REINITIALIZE;
                                    proccode = ProcCodes.OK;
                                }
                                if (proccode != ProcCodes.BUSY)
                                    NotifierProcess(proccode, receivUi.cmd);
                            }
                        }

                        // Init state machine. REINITIALIZE, or any value without its own case,
                        // resets the device and moves to INITIALIZE. INITIALIZE runs the read
                        // sequence. COMPLETE polls and serves requests until too many poll errors
                        // send it to FAIL. FAIL reports and returns to REINITIALIZE. init_sts_prev
                        // lets a state tell whether it was just entered.
                        switch (iPtc.init_sts)
                        {
                            case InitializeCodes.INITIALIZE:
                                // Incremented once per initialization attempt. It is reset only on
                                // COMPLETE or INCOMPATIBLE, so repeated FAIL cycles keep adding to
                                // it.
                                ++perf;
                                // Recorded before any step can change init_sts. A state reached
                                // from here therefore sees INITIALIZE as its previous state, which
                                // is how INCOMPATIBLE detects its first pass.
                                iPtc.init_sts_prev = iPtc.init_sts;
                                // Drops any pending firmware hand-off, so an earlier UPGRADE
                                // switch cannot post SEND_FIRMWARE again after the device has been
                                // re-initialized.
                                _firmProc.active = false;

                                // Start-of-initialization event: PTC_INITIALIZATION with code
                                // NONE. The completion event later uses the same command with code
                                // 1, which is what tells the two apart.
                                paramUi.code = (int)ErrorCodes.NONE;
                                paramUi.cmd = CmdCodes.PTC_INITIALIZATION;
                                paramUi.data = null;
                                paramUi.d_object = null;
                                paramUi.msg = "";
                                paramUi.status = ProcCodes.OK;
                                UiInvoke();
                                // Fixed 500 ms pause between the start event and the first device
                                // command.
                                Thread.Sleep(500);
                                // error_code is set before each required step. If that step fails
                                // and the state becomes FAIL, the FAIL case reports the stage
                                // through paramUi.code: for example, a failed access read reports
                                // GET_ACCESS.
                                iPtc.error_code = ErrorCodes.GET_IDENTIF;
                                // Identification is the first gate. ERR_INCOMPATIBLE parks the
                                // worker in INCOMPATIBLE with no automatic retry. Any other
                                // failure goes to FAIL and is retried after a reset. The break
                                // leaves the state switch, so none of the later reads run.
                                if ((ret_code = GetCmdIdentification()) != ReturnCodes.OK)
                                {
                                    if (ret_code == ReturnCodes.ERR_INCOMPATIBLE)
                                    {
                                        iPtc.init_sts = InitializeCodes.INCOMPATIBLE;
                                    }
                                    else
                                    {
                                        iPtc.init_sts = InitializeCodes.FAIL;
                                    }
                                    break;
                                }
                                //Get Access and Permission                        
                                iPtc.error_code = ErrorCodes.GET_ACCESS;
                                // Access, status and mode are required in that order. A failure in
                                // any of them goes to FAIL and skips everything after it.
                                if ((ret_code = GetCmdAccess()) != ReturnCodes.OK)
                                {
                                    iPtc.init_sts = InitializeCodes.FAIL;
                                    break;
                                }
                                //Get Status
                                iPtc.error_code = ErrorCodes.GET_STATUS;
                                if ((ret_code = GetCmdStatus()) != ReturnCodes.OK)
                                {
                                    iPtc.init_sts = InitializeCodes.FAIL;
                                    break;
                                }
                                iPtc.error_code = ErrorCodes.GET_MODE;
                                if ((ret_code = GetCmdMode()) != ReturnCodes.OK)
                                {
                                    iPtc.init_sts = InitializeCodes.FAIL;
                                    break;
                                }
                                // A device found in a mode other than NORMAL is switched back to
                                // NORMAL before the remaining reads. The result of this call is
                                // not checked.
                                if (iPtc.mode != ptcDef.ModeCodes.NORMAL)
                                {
                                    SetCmdMode(ptcDef.ModeCodes.NORMAL);
                                }

                                //Get Information
                                iPtc.error_code = ErrorCodes.GET_BINFO;
                                // On failure an empty ptcBInfo replaces the stored one, so code
                                // that writes into iPtc.binfo has an object to use. Unlike the
                                // earlier steps there is no break here, and the sequence goes on.
                                if ((ret_code = GetCmdBInfoGral()) != ReturnCodes.OK)
                                {
                                    iPtc.binfo = new ptcBInfo();
                                    iPtc.init_sts = InitializeCodes.FAIL;
                                }

                                //Get Configuration                                
                                iPtc.error_code = ErrorCodes.GET_BCONFIG;
                                // The configuration read is optional. On failure a default
                                // ptcBConfig for the current _model becomes the device copy, and
                                // initialization continues.
                                if ((ret_code = GetCmdBConfig()) != ReturnCodes.OK)
                                {
                                    iPtc.bcfg_dev = new ptcBConfig(_model);
                                }
                                // Get RTC configurado en el dispositivo
                                ret_code = GetCmdRTC();

                                // Memory status is the last required read. If it fails, the state
                                // becomes FAIL with error_code GET_STS_MEMORY.
                                iPtc.error_code = ErrorCodes.GET_STS_MEMORY;
                                if ((ret_code = GetCmdMemoryStatus()) != ReturnCodes.OK)
                                {
                                    iPtc.init_sts = InitializeCodes.FAIL;
                                    break;
                                }

                                // Best-effort reads whose results are ignored: a failure here does
                                // not stop initialization. Memory status is read a second time
                                // here, after the file list.
                                GetCmdSettings();
                                GetCmdParam();
                                GetCmdListFiles();
                                GetCmdCode();
                                GetCmdFeatures();
                                GetCmdCirtuits();
                                GetCmdMemoryStatus();

                                // Re-login: if a user is stored in iPtc.user (for example from an
                                // earlier AUTHENTICATE) and its name differs from the one the
                                // device reports in ident, the login is sent again and access is
                                // read again. An empty stored name skips this.
                                if (iPtc.user.username != "" && iPtc.user.username != iPtc.ident.username)
                                {
                                    SetCmdAccess();
                                    GetCmdAccess();
                                }
                                // The user list is read for every model. The next read depends on
                                // the model: generator signal for TALDAVO_BT, multi-generator
                                // configuration for TALDAVO_MOTO_DRIVER, and nothing for other
                                // models.
                                GetCmdListUser();
                                if (_model == ptcDevice.DevCodes.TALDAVO_BT)
                                {
                                    ret_code = GetCmdGenSignal();
                                }
                                else if (_model == ptcDevice.DevCodes.TALDAVO_MOTO_DRIVER)
                                {
                                    ret_code = GetCmdConfigMultiGen();
                                }
                                // A finished sequence clears the failure counter that FAIL
                                // increments, and clears the stage code that FAIL would report.
                                _count_fail_devdetect = 0;
                                iPtc.error_code = ErrorCodes.NONE;
                                // Code 1 with PTC_INITIALIZATION marks the end of initialization
                                // for the UI; the start event used code NONE.
                                paramUi.code = 1;
                                paramUi.cmd = CmdCodes.PTC_INITIALIZATION;
                                paramUi.msg = "";
                                paramUi.status = ProcCodes.OK;
                                UiInvoke();
                                // First channel read, done after the completion event. Its result
                                // is not checked.
                                GetCmdValueCHs();

                                // The same paramUi is then reused for seven refresh events,
                                // changing only cmd. Every one of them carries code NONE, an empty
                                // msg and status OK.
                                iPtc.init_sts = InitializeCodes.COMPLETE;
                                paramUi.code = (int)ErrorCodes.NONE;
                                paramUi.cmd = CmdCodes.PTC_GET_CONFIG_DEV;
                                UiInvoke();
                                paramUi.cmd = CmdCodes.PTC_UPDATE_LIST_FILES;
                                UiInvoke();
                                paramUi.cmd = CmdCodes.PTC_UPDATE_LIST_USERS;
                                UiInvoke();
                                paramUi.cmd = CmdCodes.PTC_UPDATE_MODULES_LIST;
                                UiInvoke();
                                paramUi.cmd = CmdCodes.PTC_UPDATE_PARAMETERS;
                                UiInvoke();
                                paramUi.cmd = CmdCodes.PTC_CHANGE_MODE;
                                UiInvoke();
                                paramUi.cmd = CmdCodes.PTC_UPDATE_CIRCUITS_LIST;
                                UiInvoke();
                                // A completed initialization resets the attempt counter.
                                perf = 0;

                                // Polling bookkeeping restarts, so COMPLETE begins with zero
                                // consecutive errors. _autoread.t_out is left alone, so a period
                                // stretched by CPU load carries over into the new session.
                                _autoread.type = 0;
                                _autoread.n_req = 0;
                                _autoread.n_err = 0;
                                break;
                            // INCOMPATIBLE sends its report only on the first pass, when
                            // init_sts_prev still holds INITIALIZE. Later passes only refresh
                            // init_sts_prev. Requests other than RESET_DEVICE are not served here
                            // and end through the 5 s timeout.
                            case InitializeCodes.INCOMPATIBLE:
                                if (iPtc.init_sts_prev != iPtc.init_sts)
                                {
                                    paramUi.cmd = CmdCodes.PTC_ERROR;
                                    paramUi.data = null;
                                    paramUi.d_object = null;
                                    paramUi.msg = InitializeCodes.INCOMPATIBLE.ToString();
                                    paramUi.status = ProcCodes.ERR;
                                    UiInvoke();
                                }
                                iPtc.init_sts_prev = iPtc.init_sts;
                                perf = 0;
                                break;
                            // Steady state. With no request pending, one poll step runs. With a
                            // request pending, that request is executed instead, so polling pauses
                            // while requests are served.
                            case InitializeCodes.COMPLETE:
                                {
                                    iPtc.init_sts_prev = iPtc.init_sts;

                                    if (receivUi.status == ProcCodes.OK)
                                    {
                                        // DateTime.Ticks counts 100 ns units, so dividing by 10000
                                        // gives milliseconds; for example, 638000000000000000
                                        // ticks is 63800000000000 ms. _timems_rtc and
                                        // _timems_read_ch are absolute deadlines on this same
                                        // scale.
                                        long t_actual = DateTime.Now.Ticks / 10000;
                                        // CAN-bus monitoring on protocol 3.02 or newer replaces
                                        // the normal poll. Only channel Z00 is read, on every
                                        // pass, with no pacing by t_out. This branch raises no UI
                                        // event itself, and the RTC, mode and channel-list reads
                                        // do not run.
                                        if (_cnfdll.monitor_canbus && iPtc.ident.n_protocol >= 3.02f)
                                        {
                                            if (GetCmdValueCH("Z00") == ReturnCodes.OK)
                                            {
                                                _autoread.n_err = 0;
                                            }
                                            else
                                            {
                                                ++_autoread.n_err;
                                            }
                                        }
                                        else
                                        {
                                            // The mode and RTC check takes priority once per
                                            // second, and the channel read is skipped on that
                                            // pass. Example with t_out at 20 ms: channels are read
                                            // roughly every 20 ms, except that about once a second
                                            // a pass goes to mode and RTC instead.
                                            if (t_actual >= _timems_rtc)
                                            {
                                                // The deadline is set from the current time, not
                                                // from the previous deadline. A slow pass therefore
                                                // shifts later checks instead of causing
                                                // back-to-back catch-up reads.
                                                _timems_rtc = t_actual + 1000;

                                                // These fields are set once so both possible events
                                                // below share the same code, empty msg and cleared
                                                // data.
                                                paramUi.code = (int)ErrorCodes.NONE;
                                                paramUi.data = null;
                                                paramUi.d_object = null;
                                                paramUi.msg = "";
                                                paramUi.status = ProcCodes.OK;

                                                // The mode is saved before the read so
                                                // PTC_CHANGE_MODE fires only when the read succeeds
                                                // and returns a different mode. A failed mode read
                                                // changes nothing and is not counted as an error.
                                                var mode = iPtc.mode;
                                                if (GetCmdMode() == ReturnCodes.OK)
                                                {
                                                    if (mode != iPtc.mode)
                                                    {
                                                        paramUi.cmd = CmdCodes.PTC_CHANGE_MODE;
                                                        UiInvoke();
                                                    }
                                                }
                                                // An RTC read failure counts toward the
                                                // consecutive-error limit, just like a channel read
                                                // failure. A success resets the count and pushes
                                                // PTC_RTC to the UI.
                                                if (GetCmdRTC() == ReturnCodes.OK)
                                                {
                                                    _autoread.n_err = 0;

                                                    // Disparar evento de base para actualizar el RTC en el formulario
                                                    paramUi.cmd = CmdCodes.PTC_RTC;
                                                    UiInvoke();
                                                }
                                                else
                                                {
                                                    ++_autoread.n_err;
                                                }
                                            }
                                            else
                                            {
                                                if (t_actual >= _timems_read_ch)
                                                {
                                                    // The channel poll is paced by _autoread.t_out,
                                                    // which the CPU check below adjusts. The deadline is
                                                    // again taken from the current time.
                                                    _timems_read_ch = t_actual + _autoread.t_out;

                                                    // A successful read clears the error count and
                                                    // raises PTC_READ_CHANNELS with the common fields
                                                    // reset. A failure only adds to the count and raises
                                                    // no event.
                                                    if (GetCmdValueCHs() == ReturnCodes.OK)
                                                    {
                                                        _autoread.n_err = 0;
                                                        paramUi.code = (int)ErrorCodes.NONE;
                                                        paramUi.cmd = CmdCodes.PTC_READ_CHANNELS;
                                                        paramUi.data = null;
                                                        paramUi.d_object = null;
                                                        paramUi.msg = "";
                                                        paramUi.status = ProcCodes.OK;
                                                        UiInvoke();
                                                    }
                                                    else
                                                    {
                                                        ++_autoread.n_err;
                                                    }
                                                }
                                            }
                                        }

                                        // The consecutive-error limit covers about 500 ms of
                                        // failed polling and uses integer division 500 / t_out.
                                        // With t_out 20 the limit is 25 failures; with t_out 5 it
                                        // is 100. Reaching the limit drops to FAIL, which reports
                                        // and re-initializes. The break leaves the state switch,
                                        // so the CPU adjustment is skipped on that pass.
                                        if (_autoread.n_err >= (500 / _autoread.t_out))
                                        {
                                            iPtc.init_sts = InitializeCodes.FAIL;
                                            break;
                                        }
                                        try
                                        {
                                            // Adaptive period, evaluated on every idle pass rather
                                            // than once per poll. At 80 % total CPU or more, t_out
                                            // grows by 5 ms up to TIMEOUT_AUTO_READ_MAX; below 80
                                            // % it shrinks by 5 ms while it is above 5. From 20,
                                            // three busy passes give 35.
                                            // PerformanceCounter.NextValue returns 0 on its first
                                            // call, so the first check counts as idle.
                                            if (cpuCounter.NextValue() >= 80f)
                                            {
                                                if (_autoread.t_out < TIMEOUT_AUTO_READ_MAX)
                                                {
                                                    _autoread.t_out += 5;
                                                }
                                            }
                                            else
                                            {
                                                if (_autoread.t_out > 5)
                                                {
                                                    _autoread.t_out -= 5;
                                                }
                                            }
                                        }
                                        catch
                                        {
                                            // If reading the counter throws, the period falls back
                                            // to its initial value instead of the exception ending
                                            // the loop.
                                            _autoread.t_out = TIMEOUT_AUTO_READ_INIT;
                                        }

                                    }
                                    else
                                    {
                                        // Request path. proccode stays BUSY until a case decides.
                                        // A command with no case here keeps BUSY, is not notified
                                        // by this switch, and is closed as ERR by the 5 s timeout
                                        // at the top of the loop.
                                        proccode = ProcCodes.BUSY;
                                        // Optional third argument to NotifierProcess. Cases put
                                        // the handled file's name here, or a short message text
                                        // when input validation fails, and it stays empty
                                        // otherwise.
                                        string filename = "";
                                        switch (receivUi.cmd)
                                        {
                                            case CmdRxCodes.SEND_FIRMWARE:
                                                // In normal mode, SEND_FIRMWARE only switches the
                                                // device to UPGRADE; the transfer itself runs later
                                                // in the boot-mode branch. When the request is
                                                // already PROCESSING (posted again by the hand-off),
                                                // nothing runs here. proccode then stays BUSY, and
                                                // the request waits for boot mode or the 5 s
                                                // timeout.
                                                if (receivUi.status != ProcCodes.PROCESSING)
                                                {
                                                    try
                                                    {
                                                        string namefw = Convert.ToString(receivUi.data);
                                                        // Preset so that a rejected extension skips the mode
                                                        // switch and falls through to the ERR mapping below.
                                                        ret_code = ReturnCodes.ERR_INVALID_FILE;
                                                        if (CheckFirmwareExtension(namefw))
                                                        {
                                                            ret_code = SetCmdMode(ptcDef.ModeCodes.UPGRADE);
                                                        }
                                                        if (ret_code == ReturnCodes.OK)
                                                        {
                                                            proccode = ProcCodes.OK;
                                                            // On success the status becomes PROCESSING, and
                                                            // _firmProc records the file and time for the 20 s
                                                            // hand-off window in the boot-mode branch. The OK
                                                            // notified for this request reports the mode switch,
                                                            // not a finished transfer.
                                                            receivUi.status = ProcCodes.PROCESSING;
                                                            _firmProc.active = true;
                                                            _firmProc.time = DateTime.Now;
                                                            _firmProc.namefile = namefw;
                                                        }
                                                        else if (ret_code == ReturnCodes.ERR_NO_ACCESS)
                                                        {
                                                            proccode = ProcCodes.DENY_ACCESS;
                                                        }
                                                        else
                                                        {
                                                            proccode = ProcCodes.ERR;
                                                        }
                                                    }
                                                    catch (Exception ex)
                                                    {
                                                        log.Error(ex);
                                                        _exception = ex;
                                                        proccode = ProcCodes.ERR;
                                                    }
                                                }
                                                break;
                                            case CmdRxCodes.AUTHENTICATE:
                                                try
                                                {
                                                    // The cast runs before anything is stored, so a
                                                    // wrong payload type is caught as ERR and leaves
                                                    // iPtc.user unchanged. Once stored, the user stays
                                                    // in iPtc.user even if the device refuses it, and
                                                    // INITIALIZE's re-login step uses it later.
                                                    // GetCmdAccess runs in every outcome that reaches
                                                    // it, so the access data matches what the device now
                                                    // reports.
                                                    userTaldavo messageIn = (userTaldavo)receivUi.data;
                                                    iPtc.user = messageIn;
                                                    ret_code = SetCmdAccess();
                                                    if (ret_code == ReturnCodes.OK)
                                                    {
                                                        proccode = ProcCodes.OK;
                                                    }
                                                    else if (ret_code == ReturnCodes.ERR_NO_ACCESS)
                                                    {
                                                        proccode = ProcCodes.DENY_ACCESS;
                                                    }
                                                    else
                                                    {
                                                        proccode = ProcCodes.ERR;
                                                    }
                                                    GetCmdAccess();
                                                }
                                                catch (Exception ex)
                                                {
                                                    log.Error(ex);
                                                    _exception = ex;
                                                    proccode = ProcCodes.ERR;
                                                }
                                                break;
                                            case CmdRxCodes.SET_RTC:

                                                // The payload is optional: null passes null to
                                                // SetCmdRTC, and anything else must be a string.
                                                // This case has no inner try, so a failed cast would
                                                // end the loop through the outer catch. The time
                                                // sent is the PC's local DateTime.Now.
                                                string rtcFile = (receivUi.data != null) ? (string)receivUi.data : null;

                                                ret_code = SetCmdRTC(DateTime.Now, rtcFile);
                                                // Same mapping as the other set commands: OK stays
                                                // OK, ERR_NO_ACCESS becomes DENY_ACCESS, and every
                                                // other code becomes ERR.
                                                if (ret_code == ReturnCodes.OK)
                                                {
                                                    proccode = ProcCodes.OK;
                                                }
                                                else if (ret_code == ReturnCodes.ERR_NO_ACCESS)
                                                {
                                                    proccode = ProcCodes.DENY_ACCESS;
                                                }
                                                else
                                                {
                                                    proccode = ProcCodes.ERR;
                                                }
                                                break;
                                            case CmdRxCodes.SET_MEMBERSHIP:
                                                {
                                                    // The payload must be a string or null; null is
                                                    // passed on as null. There is no inner try, so a
                                                    // payload of another type ends the loop through the
                                                    // outer catch.
                                                    string memberDateExpired = (string)receivUi.data;
                                                    ret_code = SetCmdMembership(memberDateExpired);
                                                    if (ret_code == ReturnCodes.OK)
                                                    {
                                                        proccode = ProcCodes.OK;
                                                    }
                                                    else if (ret_code == ReturnCodes.ERR_NO_ACCESS)
                                                    {
                                                        proccode = ProcCodes.DENY_ACCESS;
                                                    }
                                                    else
                                                    {
                                                        proccode = ProcCodes.ERR;
                                                    }
                                                }
                                                break;
                                            case CmdRxCodes.SET_DEV_DEFAULT_CONFIG:
                                                // Restoring the device defaults reports through the
                                                // usual mapping. Nothing is re-read here, so the
                                                // local copies keep their values until a later read.
                                                ret_code = SetCmdDefault();
                                                if (ret_code == ReturnCodes.OK)
                                                {
                                                    proccode = ProcCodes.OK;
                                                }
                                                else if (ret_code == ReturnCodes.ERR_NO_ACCESS)
                                                {
                                                    proccode = ProcCodes.DENY_ACCESS;
                                                }
                                                else
                                                {
                                                    proccode = ProcCodes.ERR;
                                                }
                                                break;
                                            case CmdRxCodes.SET_SERIAL:
                                                // Preset to ERR so that a validation failure, a
                                                // failed send and a caught exception all report an
                                                // error.
                                                proccode = ProcCodes.ERR;
                                                try
                                                {
                                                    string sn = (string)receivUi.data;
                                                    // Serial numbers must be exactly 8 characters:
                                                    // "1234567" is refused without contacting the
                                                    // device, and the message goes out through filename
                                                    // with ERR. The break inside the try leaves the
                                                    // case. A null payload throws on Length and is
                                                    // caught, which also gives ERR.
                                                    if (sn.Length != 8)
                                                    {
                                                        filename = "Tamaño inválido";
                                                        break;
                                                    }
                                                    ret_code = SetCmdSerial(sn);
                                                    if (ret_code == ReturnCodes.OK)
                                                    {
                                                        proccode = ProcCodes.OK;
                                                    }
                                                    else if (ret_code == ReturnCodes.ERR_NO_ACCESS)
                                                    {
                                                        proccode = ProcCodes.DENY_ACCESS;
                                                    }
                                                    else
                                                    {
                                                        proccode = ProcCodes.ERR;
                                                    }
                                                }
                                                catch (Exception ex)
                                                {
                                                    log.Error(ex);
                                                    _exception = ex;
                                                }
                                                break;
                                            case CmdRxCodes.SET_NPLACA:
                                                proccode = ProcCodes.ERR;
                                                try
                                                {
                                                    string placa = (string)receivUi.data;
                                                    // Plate text may be empty or up to 23 characters. A
                                                    // text of 24 or more characters is refused the same
                                                    // way as a bad serial, and a null payload is caught
                                                    // as ERR.
                                                    if (placa.Length > 23)
                                                    {
                                                        filename = "Tamaño inválido";
                                                        break;
                                                    }
                                                    ret_code = SetCmdPlaca(placa);
                                                    if (ret_code == ReturnCodes.OK)
                                                    {
                                                        proccode = ProcCodes.OK;
                                                    }
                                                    else if (ret_code == ReturnCodes.ERR_NO_ACCESS)
                                                    {
                                                        proccode = ProcCodes.DENY_ACCESS;
                                                    }
                                                    else
                                                    {
                                                        proccode = ProcCodes.ERR;
                                                    }
                                                }
                                                catch (Exception ex)
                                                {
                                                    log.Error(ex);
                                                    _exception = ex;
                                                }
                                                break;
                                            case CmdRxCodes.GET_MODULES:
                                                // OK is set before the reads, so this request
                                                // reports success even when the reads fail or throw.
                                                // The module list in the UI is refreshed after both
                                                // reads.
                                                proccode = ProcCodes.OK;
                                                try
                                                {
                                                    GetCmdCode();
                                                    GetCmdFeatures();
                                                    paramUi.code = (int)ErrorCodes.NONE;
                                                    paramUi.cmd = CmdCodes.PTC_UPDATE_MODULES_LIST;
                                                    UiInvoke();
                                                }
                                                catch (Exception ex)
                                                {
                                                    log.Error(ex);
                                                    _exception = ex;
                                                }
                                                break;
                                            case CmdRxCodes.GET_CIRCUITS:
                                                proccode = ProcCodes.ERR;
                                                try
                                                {
                                                    // The notification reflects the read result, but the
                                                    // circuit list in the UI is refreshed in both
                                                    // outcomes.
                                                    ret_code = GetCmdCirtuits();
                                                    if (ret_code == ReturnCodes.OK)
                                                    {
                                                        proccode = ProcCodes.OK;
                                                    }
                                                    else if (ret_code == ReturnCodes.ERR_NO_ACCESS)
                                                    {
                                                        proccode = ProcCodes.DENY_ACCESS;
                                                    }
                                                    else
                                                    {
                                                        proccode = ProcCodes.ERR;
                                                    }
                                                    paramUi.code = (int)ErrorCodes.NONE;
                                                    paramUi.cmd = CmdCodes.PTC_UPDATE_CIRCUITS_LIST;
                                                    UiInvoke();
                                                }
                                                catch (Exception ex)
                                                {
                                                    log.Error(ex);
                                                    _exception = ex;
                                                }
                                                break;
                                            case CmdRxCodes.SET_CIRCUIT:
                                                proccode = ProcCodes.ERR;
                                                try
                                                {
                                                    // Circuits are sent one at a time, and proccode is
                                                    // overwritten on each send, so only the last
                                                    // circuit's result is reported: results ERR then OK
                                                    // give OK. An empty list sends nothing and leaves
                                                    // ERR. The list is then read back so the UI shows
                                                    // what the device holds.
                                                    List<circuitDev> messageIn = (List<circuitDev>)receivUi.data;
                                                    foreach (circuitDev del in messageIn)
                                                    {
                                                        ret_code = SetCmdCircuit(del);
                                                        if (ret_code == ReturnCodes.OK)
                                                        {
                                                            proccode = ProcCodes.OK;
                                                        }
                                                        else if (ret_code == ReturnCodes.ERR_NO_ACCESS)
                                                        {
                                                            proccode = ProcCodes.DENY_ACCESS;
                                                        }
                                                        else
                                                        {
                                                            proccode = ProcCodes.ERR;
                                                        }
                                                    }                                                    
                                                    GetCmdCirtuits();
                                                    paramUi.code = (int)ErrorCodes.NONE;
                                                    paramUi.cmd = CmdCodes.PTC_UPDATE_CIRCUITS_LIST;
                                                    UiInvoke();
                                                }
                                                catch (Exception ex)
                                                {
                                                    log.Error(ex);
                                                    _exception = ex;
                                                }
                                                break;
                                            case CmdRxCodes.SET_CODE:
                                                proccode = ProcCodes.ERR;
                                                try
                                                {
                                                    // After the code is sent, modules and features are
                                                    // read again and the module list refreshed, whatever
                                                    // the send returned.
                                                    string messageIn = (string)receivUi.data;
                                                    ret_code = SetCmdCode(messageIn);
                                                    if (ret_code == ReturnCodes.OK)
                                                    {
                                                        proccode = ProcCodes.OK;
                                                    }
                                                    else if (ret_code == ReturnCodes.ERR_NO_ACCESS)
                                                    {
                                                        proccode = ProcCodes.DENY_ACCESS;
                                                    }
                                                    else
                                                    {
                                                        proccode = ProcCodes.ERR;
                                                    }

                                                    GetCmdCode();
                                                    GetCmdFeatures();
                                                    paramUi.code = (int)ErrorCodes.NONE;
                                                    paramUi.cmd = CmdCodes.PTC_UPDATE_MODULES_LIST;
                                                    UiInvoke();
                                                }
                                                catch (Exception ex)
                                                {
                                                    log.Error(ex);
                                                    _exception = ex;
                                                }
                                                break;
                                            case CmdRxCodes.SEND_CONFIG:
                                                // Shift PTC devices with firmware below 3.1 are
                                                // refused with ERR and nothing is sent. All other
                                                // devices go through SetCmdBConfig with the usual
                                                // result mapping.
                                                if (iPtc.ident.model == ptcDevice.NAME_MODEL_TALDAVO_SHIFT_PTC && iPtc.ident.n_firmware < 3.1F)
                                                {
                                                    proccode = ProcCodes.ERR;
                                                }
                                                else
                                                {
                                                    ret_code = SetCmdBConfig();
                                                    if (ret_code == ReturnCodes.OK)
                                                    {
                                                        proccode = ProcCodes.OK;
                                                    }
                                                    else if (ret_code == ReturnCodes.ERR_NO_ACCESS)
                                                    {
                                                        proccode = ProcCodes.DENY_ACCESS;
                                                    }
                                                    else
                                                    {
                                                        proccode = ProcCodes.ERR;
                                                    }
                                                }                                                
                                                break;
                                            case CmdRxCodes.SEND_MULTIGEN:
                                                proccode = ProcCodes.ERR;
                                                // Only TALDAVO_MOTO_DRIVER devices handle this
                                                // command; other models get ERR. _cancel_down_up is
                                                // cleared before the transfer starts.
                                                if (_model == ptcDevice.DevCodes.TALDAVO_MOTO_DRIVER)
                                                {
                                                    _cancel_down_up = false;
                                                    // Steps in order: send the configuration, store its
                                                    // full name under SESION in binfo and write binfo
                                                    // back, read the configuration back, then send the
                                                    // data. Only a successful data send refreshes memory
                                                    // status and reports OK.
                                                    ret_code = SetCmdConfigMultiGen();
                                                    if (ret_code == ReturnCodes.OK)
                                                    {
                                                        iPtc.binfo.SetValueByID("SESION", iPtc.mgen.name_config_full);
                                                        SetCmdBInfoGral();
                                                        GetCmdConfigMultiGen();
                                                        ret_code = SetCmdDataMultiGen();
                                                        if (ret_code == ReturnCodes.OK)
                                                        {
                                                            GetCmdMemoryStatus();
                                                            proccode = ProcCodes.OK;
                                                        }
                                                    }
                                                    // Checked after both steps, so ERR_NO_ACCESS or
                                                    // ERR_CANCEL from either one is handled. A cancel is
                                                    // answered with SetCmdCancel and still reports ERR.
                                                    if (ret_code == ReturnCodes.ERR_NO_ACCESS)
                                                    {
                                                        proccode = ProcCodes.DENY_ACCESS;
                                                    }
                                                    else if (ret_code == ReturnCodes.ERR_CANCEL)
                                                    {
                                                        SetCmdCancel();
                                                    }
                                                }
                                                break;
                                            case CmdRxCodes.GET_MULTIGEN:
                                                proccode = ProcCodes.ERR;
                                                if (_model == ptcDevice.DevCodes.TALDAVO_MOTO_DRIVER)
                                                {
                                                    // Reads the configuration first and the data second.
                                                    // If the configuration read fails, the data read
                                                    // does not run.
                                                    _cancel_down_up = false;
                                                    ret_code = GetCmdConfigMultiGen();
                                                    if (ret_code == ReturnCodes.OK)
                                                    {
                                                        ret_code = GetCmdDataMultiGen();
                                                        if (ret_code == ReturnCodes.OK)
                                                        {
                                                            // The working copy iPtc.mgen is replaced by a Clone
                                                            // of the device copy mgen_dev only after both reads
                                                            // succeed. On any failure the working copy is left
                                                            // as it was.
                                                            iPtc.mgen = (ptcMultiGen)iPtc.mgen_dev.Clone();
                                                            proccode = ProcCodes.OK;
                                                        }
                                                    }
                                                    if (ret_code == ReturnCodes.ERR_NO_ACCESS)
                                                    {
                                                        proccode = ProcCodes.DENY_ACCESS;
                                                    }
                                                    else if (ret_code == ReturnCodes.ERR_CANCEL)
                                                    {
                                                        SetCmdCancel();
                                                    }
                                                }
                                                break;
                                            case CmdRxCodes.SEND_GEN_SIGNAL:
                                                proccode = ProcCodes.ERR;
                                                // Only TALDAVO_BT devices handle this command. After
                                                // a successful send, the configuration's full name
                                                // is stored under SESION, binfo is written back, and
                                                // the signal is read back from the device.
                                                if (_model == ptcDevice.DevCodes.TALDAVO_BT)
                                                {
                                                    ret_code = SetCmdGenSignal();
                                                    if (ret_code == ReturnCodes.OK)
                                                    {
                                                        proccode = ProcCodes.OK;
                                                        iPtc.binfo.SetValueByID("SESION", iPtc.gsignal.name_config_full);
                                                        SetCmdBInfoGral();
                                                        GetCmdGenSignal();
                                                    }
                                                    else if (ret_code == ReturnCodes.ERR_NO_ACCESS)
                                                    {
                                                        proccode = ProcCodes.DENY_ACCESS;
                                                    }
                                                }
                                                break;
                                            case CmdRxCodes.GET_GEN_SIGNAL:
                                                if (_model != ptcDevice.DevCodes.TALDAVO_BT)
                                                {
                                                    proccode = ProcCodes.ERR;
                                                }
                                                else
                                                {
                                                    // On success the working copy iPtc.gsignal is
                                                    // replaced by a Clone of the device copy gsig_dev.
                                                    // Other models get ERR without a device call.
                                                    ret_code = GetCmdGenSignal();
                                                    if (ret_code == ReturnCodes.OK)
                                                    {
                                                        iPtc.gsignal = (ptcGenSignal)iPtc.gsig_dev.Clone();
                                                        proccode = ProcCodes.OK;
                                                    }
                                                    else if (ret_code == ReturnCodes.ERR_NO_ACCESS)
                                                    {
                                                        proccode = ProcCodes.DENY_ACCESS;
                                                    }
                                                    else
                                                    {
                                                        proccode = ProcCodes.ERR;
                                                    }
                                                }
                                                break;
                                            case CmdRxCodes.GET_CONFIG:
                                                // On success the working configuration is replaced
                                                // by a Clone of the device copy, the configuration
                                                // history is cleared, and PTC_CHANGE_CONFIG is
                                                // raised. PTC_GET_CONFIG_DEV below is raised in both
                                                // outcomes.
                                                ret_code = GetCmdBConfig();
                                                if (ret_code == ReturnCodes.OK)
                                                {
                                                    iPtc.bconfig = (ptcBConfig)iPtc.bcfg_dev.Clone();
                                                    ConfigHistoryClear();
                                                    paramUi.code = (int)ErrorCodes.NONE;
                                                    paramUi.cmd = CmdCodes.PTC_CHANGE_CONFIG;
                                                    paramUi.data = null;
                                                    paramUi.d_object = null;
                                                    paramUi.msg = "";
                                                    paramUi.status = ProcCodes.OK;
                                                    UiInvoke();
                                                    proccode = ProcCodes.OK;
                                                }
                                                else
                                                {
                                                    proccode = ProcCodes.ERR;
                                                }
                                                paramUi.code = (int)ErrorCodes.NONE;
                                                paramUi.cmd = CmdCodes.PTC_GET_CONFIG_DEV;
                                                paramUi.data = null;
                                                paramUi.d_object = null;
                                                paramUi.msg = "";
                                                paramUi.status = ProcCodes.OK;
                                                UiInvoke();
                                                break;
                                            case CmdRxCodes.SEND_INFO_GRAL:
                                                // Writes the general info to the device and reports
                                                // through the usual mapping, without reading it
                                                // back.
                                                ret_code = SetCmdBInfoGral();
                                                if (ret_code == ReturnCodes.OK)
                                                {
                                                    proccode = ProcCodes.OK;
                                                }
                                                else if (ret_code == ReturnCodes.ERR_NO_ACCESS)
                                                {
                                                    proccode = ProcCodes.DENY_ACCESS;
                                                }
                                                else
                                                {
                                                    proccode = ProcCodes.ERR;
                                                }
                                                break;
                                            case CmdRxCodes.GET_INFO_GRAL:
                                                // PTC_CHANGE_INFO is raised only when the read
                                                // succeeds. A failure maps straight to ERR with no
                                                // separate DENY_ACCESS case.
                                                ret_code = GetCmdBInfoGral();
                                                if (ret_code == ReturnCodes.OK)
                                                {
                                                    proccode = ProcCodes.OK;
                                                    paramUi.code = (int)ErrorCodes.NONE;
                                                    paramUi.cmd = CmdCodes.PTC_CHANGE_INFO;
                                                    paramUi.data = null;
                                                    paramUi.msg = "";
                                                    paramUi.status = ProcCodes.OK;
                                                    UiInvoke();
                                                }
                                                else
                                                {
                                                    proccode = ProcCodes.ERR;
                                                }
                                                break;
                                            case CmdRxCodes.SET_CH_VALUE:
                                                proccode = ProcCodes.ERR;
                                                try
                                                {
                                                    // The payload must be a ChMonitorValue. A wrong type
                                                    // throws inside the try, and the request reports the
                                                    // preset ERR.
                                                    ptcBConfig.ChMonitorValue chmonit = (ptcBConfig.ChMonitorValue)receivUi.data;
                                                    ret_code = SetCmdValueCH(chmonit.id, chmonit.value);
                                                    if (ret_code == ReturnCodes.OK)
                                                    {
                                                        proccode = ProcCodes.OK;
                                                    }
                                                    else if (ret_code == ReturnCodes.ERR_NO_ACCESS)
                                                    {
                                                        proccode = ProcCodes.DENY_ACCESS;
                                                    }
                                                    else
                                                    {
                                                        proccode = ProcCodes.ERR;
                                                    }
                                                }
                                                catch (Exception ex)
                                                {
                                                    log.Error(ex);
                                                    _exception = ex;
                                                }
                                                break;
                                            case CmdRxCodes.SET_CH_VALUE_LIST:
                                                proccode = ProcCodes.ERR;
                                                try
                                                {
                                                    // Same as the single-channel case, but an array of
                                                    // values goes to the SetCmdValueCH overload in one
                                                    // call.
                                                    ptcBConfig.ChMonitorValue[] chmonit = (ptcBConfig.ChMonitorValue[])receivUi.data;
                                                    ret_code = SetCmdValueCH(chmonit);
                                                    if (ret_code == ReturnCodes.OK)
                                                    {
                                                        proccode = ProcCodes.OK;
                                                    }
                                                    else if (ret_code == ReturnCodes.ERR_NO_ACCESS)
                                                    {
                                                        proccode = ProcCodes.DENY_ACCESS;
                                                    }
                                                    else
                                                    {
                                                        proccode = ProcCodes.ERR;
                                                    }
                                                }
                                                catch (Exception ex)
                                                {
                                                    log.Error(ex);
                                                    _exception = ex;
                                                }
                                                break;
                                            case CmdRxCodes.SEND_CONFIG_SHIFT_LIGHTS:
                                                proccode = ProcCodes.ERR;
                                                try
                                                {
                                                    // Only CONFIG-type arrays are sent; any other type
                                                    // leaves ERR and makes no device call. Invalid
                                                    // Base64 throws FormatException, which is caught, so
                                                    // the request reports ERR.
                                                    ptcBConfig.ChBArrayValue chmonit = (ptcBConfig.ChBArrayValue)receivUi.data;
                                                    byte[] data = Convert.FromBase64String(chmonit.data);
                                                    if (chmonit.type == ptcBConfig.BArray_Type.CONFIG)
                                                    {
                                                        // The decoded data must be whole 8-byte records: 20
                                                        // bytes is refused with ERR, while 24 bytes passes.
                                                        if ((data.Length % 8) != 0)
                                                        {
                                                            break;
                                                        }
                                                        // The frame is an 8-byte preamble, then the data,
                                                        // then an 8-byte postamble. For 24 data bytes the
                                                        // buffer is 40 bytes: preamble at 0..7, data at
                                                        // 8..31, postamble at 32..39.
                                                        byte[] tmpval = new byte[data.Length + 16];
                                                        byte[] maskb = BitConverter.GetBytes(chmonit.mask);
                                                        // The preamble is a fixed first byte followed by the
                                                        // first seven bytes of the mask's BitConverter
                                                        // encoding, in platform byte order. If that encoding
                                                        // has fewer than seven bytes, the indexing throws
                                                        // and the request reports ERR.
                                                        byte[] preamb = new byte[] { 16, maskb[0], maskb[1], maskb[2], maskb[3], maskb[4], maskb[5], maskb[6] };
                                                        // The postamble is a fixed first byte followed by
                                                        // seven zero bytes.
                                                        byte[] postamb = new byte[] { 57, 0, 0, 0, 0, 0, 0, 0 };
                                                        Array.Copy(preamb, 0, tmpval, 0, preamb.Length);
                                                        Array.Copy(data, 0, tmpval, preamb.Length, data.Length);
                                                        Array.Copy(postamb, 0, tmpval, preamb.Length + data.Length, postamb.Length);

                                                        ret_code = SetCmdValueBArrayCH(chmonit.id, tmpval);
                                                        if (ret_code == ReturnCodes.OK)
                                                        {
                                                            proccode = ProcCodes.OK;
                                                        }
                                                        else if (ret_code == ReturnCodes.ERR_NO_ACCESS)
                                                        {
                                                            proccode = ProcCodes.DENY_ACCESS;
                                                        }
                                                        else
                                                        {
                                                            proccode = ProcCodes.ERR;
                                                        }
                                                    }
                                                }
                                                catch (Exception ex)
                                                {
                                                    _exception = ex;
                                                }
                                                break;
                                            case CmdRxCodes.GET_LIST_FILES:
                                                proccode = ProcCodes.ERR;
                                                // File commands are refused with ERR for
                                                // TALDAVO_MOTO_DRIVER. Here the file list and memory
                                                // status are read and PTC_UPDATE_LIST_FILES is
                                                // raised even when the list read fails; only the
                                                // notification shows the failure.
                                                if (_model != ptcDevice.DevCodes.TALDAVO_MOTO_DRIVER)
                                                {
                                                    ret_code = GetCmdListFiles();
                                                    if (ret_code == ReturnCodes.OK)
                                                    {
                                                        proccode = ProcCodes.OK;
                                                    }
                                                    GetCmdMemoryStatus();
                                                    paramUi.code = (int)ErrorCodes.NONE;
                                                    paramUi.cmd = CmdCodes.PTC_UPDATE_LIST_FILES;
                                                    paramUi.status = ProcCodes.OK;
                                                    UiInvoke();
                                                }
                                                break;
                                            case CmdRxCodes.GET_FILE:

                                                proccode = ProcCodes.ERR;
                                                if (_model != ptcDevice.DevCodes.TALDAVO_MOTO_DRIVER)
                                                {
                                                    try
                                                    {
                                                        // Downloads the one file described by the payload,
                                                        // passing iPtc.fileadq_dt along with it.
                                                        // PTC_DOWNLOADED_FILE carries the outcome as its
                                                        // status, so the UI gets the result both there and
                                                        // through the notification.
                                                        fileDownload messageIn = (fileDownload)receivUi.data;
                                                        _cancel_down_up = false;
                                                        ret_code = GetCmdFile(messageIn, iPtc.fileadq_dt);
                                                        if (ret_code == ReturnCodes.OK)
                                                        {
                                                            proccode = ProcCodes.OK;
                                                        }
                                                        else if (ret_code == ReturnCodes.ERR_NO_ACCESS)
                                                        {
                                                            proccode = ProcCodes.DENY_ACCESS;
                                                        }
                                                        else if (ret_code == ReturnCodes.ERR_CANCEL)
                                                        {
                                                            // A canceled download is answered with SetCmdCancel
                                                            // and reports ERR, because proccode keeps its preset
                                                            // value.
                                                            SetCmdCancel();
                                                        }

                                                        filename = messageIn.name;

                                                        paramUi.code = (int)ErrorCodes.NONE;
                                                        paramUi.status = proccode;
                                                        paramUi.cmd = CmdCodes.PTC_DOWNLOADED_FILE;
                                                        UiInvoke();
                                                    }
                                                    catch (Exception ex)
                                                    {
                                                        log.Error(ex);
                                                        _exception = ex;
                                                    }
                                                }

                                                break;
                                            case CmdRxCodes.GET_MULTIPLE_FILES:

                                                proccode = ProcCodes.ERR;
                                                if (_model != ptcDevice.DevCodes.TALDAVO_MOTO_DRIVER)
                                                {
                                                    try
                                                    {
                                                        // Batch download, one file per pass. The file array
                                                        // and its cursor off are set before the request is
                                                        // posted. Each pass downloads files[off] and
                                                        // advances the cursor. A cursor already past the end
                                                        // throws, and the exception is caught as ERR.
                                                        fileDownload messageIn = _ch_files_list.files[_ch_files_list.off];
                                                        _cancel_down_up = false;
                                                        ret_code = GetCmdFile(messageIn, iPtc.fileadq_dt);
                                                        if (ret_code == ReturnCodes.OK)
                                                        {
                                                            proccode = ProcCodes.OK;
                                                        }
                                                        else if (ret_code == ReturnCodes.ERR_NO_ACCESS)
                                                        {
                                                            proccode = ProcCodes.DENY_ACCESS;
                                                        }
                                                        else if (ret_code == ReturnCodes.ERR_CANCEL)
                                                        {
                                                            SetCmdCancel();
                                                        }

                                                        // The cursor moves first, then the batch decides.
                                                        // While more files remain and this file succeeded,
                                                        // proccode becomes BUSY so the request stays
                                                        // pending, and the timeout restarts so each file
                                                        // gets its own 5 s. With 3 files, the passes with
                                                        // off 0 and 1 end BUSY; the pass with off 2 leaves
                                                        // off at 3, equal to Length, and notifies OK.
                                                        _ch_files_list.off++;

                                                        if (_ch_files_list.off < _ch_files_list.files.Length && ret_code == ReturnCodes.OK)
                                                        {
                                                            proccode = ProcCodes.BUSY;
                                                            receivUi.timeout.Reset();
                                                            receivUi.timeout.Start();
                                                        }

                                                        // PTC_DOWNLOADED_FILE is raised after every file.
                                                        // Intermediate files report BUSY as their status,
                                                        // and the last file or a failing file reports its
                                                        // final outcome.
                                                        paramUi.code = (int)ErrorCodes.NONE;
                                                        paramUi.status = proccode;
                                                        paramUi.cmd = CmdCodes.PTC_DOWNLOADED_FILE;
                                                        UiInvoke();

                                                        filename = messageIn.name;
                                                    }
                                                    catch (Exception ex)
                                                    {
                                                        log.Error(ex);
                                                        _exception = ex;
                                                    }
                                                }

                                                break;
                                            case CmdRxCodes.DEL_ALL_FILES:
                                                proccode = ProcCodes.ERR;
                                                if (_model != ptcDevice.DevCodes.TALDAVO_MOTO_DRIVER)
                                                {
                                                    // After the delete, the file list and memory status
                                                    // are read again and the UI list is refreshed,
                                                    // whatever the result. Result codes other than OK
                                                    // and ERR_NO_ACCESS leave ERR.
                                                    ret_code = SetCmdFilesAllDel();
                                                    if (ret_code == ReturnCodes.OK)
                                                    {
                                                        proccode = ProcCodes.OK;
                                                    }
                                                    else if (ret_code == ReturnCodes.ERR_NO_ACCESS)
                                                    {
                                                        proccode = ProcCodes.DENY_ACCESS;
                                                    }
                                                    GetCmdListFiles();
                                                    GetCmdMemoryStatus();
                                                    paramUi.code = (int)ErrorCodes.NONE;
                                                    paramUi.cmd = CmdCodes.PTC_UPDATE_LIST_FILES;
                                                    paramUi.status = ProcCodes.OK;
                                                    UiInvoke();
                                                }
                                                break;
                                            case CmdRxCodes.DEL_FILE:
                                                proccode = ProcCodes.ERR;
                                                if (_model != ptcDevice.DevCodes.TALDAVO_MOTO_DRIVER)
                                                {
                                                    try
                                                    {
                                                        // Deletes the one file named in the payload, then
                                                        // reads the list and memory again so the UI matches
                                                        // the device. The name is returned through filename.
                                                        fileDownload messageIn = (fileDownload)receivUi.data;
                                                        ret_code = SetCmdFileDel(messageIn);
                                                        if (ret_code == ReturnCodes.OK)
                                                        {
                                                            proccode = ProcCodes.OK;
                                                        }
                                                        else if (ret_code == ReturnCodes.ERR_NO_ACCESS)
                                                        {
                                                            proccode = ProcCodes.DENY_ACCESS;
                                                        }
                                                        GetCmdListFiles();
                                                        GetCmdMemoryStatus();

                                                        paramUi.code = (int)ErrorCodes.NONE;
                                                        paramUi.cmd = CmdCodes.PTC_UPDATE_LIST_FILES;
                                                        paramUi.status = ProcCodes.OK;
                                                        UiInvoke();
                                                        filename = messageIn.name;
                                                    }
                                                    catch (Exception ex)
                                                    {
                                                        log.Error(ex);
                                                        _exception = ex;
                                                    }
                                                }
                                                break;
                                            case CmdRxCodes.DELETE_MULTIPLE_FILES:
                                                proccode = ProcCodes.ERR;
                                                if (_model != ptcDevice.DevCodes.TALDAVO_MOTO_DRIVER)
                                                {
                                                    try
                                                    {
                                                        // Uses the same cursor scheme as GET_MULTIPLE_FILES.
                                                        // The file list and memory status are read and the
                                                        // UI refreshed only when the batch ends, either
                                                        // after the last file or at the first failure, not
                                                        // after every file.
                                                        fileDownload messageIn = _ch_files_list.files[_ch_files_list.off];
                                                        ret_code = SetCmdFileDel(messageIn);
                                                        if (ret_code == ReturnCodes.OK)
                                                        {
                                                            proccode = ProcCodes.OK;
                                                        }
                                                        else if (ret_code == ReturnCodes.ERR_NO_ACCESS)
                                                        {
                                                            proccode = ProcCodes.DENY_ACCESS;
                                                        }

                                                        _ch_files_list.off++;

                                                        if (_ch_files_list.off < _ch_files_list.files.Length && ret_code == ReturnCodes.OK)
                                                        {
                                                            proccode = ProcCodes.BUSY;
                                                            receivUi.timeout.Reset();
                                                            receivUi.timeout.Start();
                                                        }
                                                        else
                                                        {
                                                            GetCmdListFiles();
                                                            GetCmdMemoryStatus();

                                                            paramUi.code = (int)ErrorCodes.NONE;
                                                            paramUi.cmd = CmdCodes.PTC_UPDATE_LIST_FILES;
                                                            paramUi.status = ProcCodes.OK;
                                                            UiInvoke();
                                                        }

                                                        filename = messageIn.name;
                                                    }
                                                    catch (Exception ex)
                                                    {
                                                        log.Error(ex);
                                                        _exception = ex;
                                                    }
                                                }
                                                break;
                                            case CmdRxCodes.GET_LIST_USERS:
                                                // Reports the read result through the usual mapping
                                                // and refreshes the UI user list in both outcomes.
                                                ret_code = GetCmdListUser();
                                                if (ret_code == ReturnCodes.OK)
                                                {
                                                    proccode = ProcCodes.OK;
                                                }
                                                else if (ret_code == ReturnCodes.ERR_NO_ACCESS)
                                                {
                                                    proccode = ProcCodes.DENY_ACCESS;
                                                }
                                                else
                                                {
                                                    proccode = ProcCodes.ERR;
                                                }
                                                paramUi.code = (int)ErrorCodes.NONE;
                                                paramUi.cmd = CmdCodes.PTC_UPDATE_LIST_USERS;
                                                UiInvoke();
                                                break;
                                            case CmdRxCodes.SET_USER:
                                                try
                                                {
                                                    // Sends the user number, the password-only flag and
                                                    // the info through SetCmdUser. Access and the user
                                                    // list are then read again and the UI list
                                                    // refreshed, whatever the result.
                                                    setUserTaldavo messageIn = (setUserTaldavo)receivUi.data;
                                                    ret_code = SetCmdUser(messageIn.num, messageIn.onlyPassword, messageIn.info);
                                                    if (ret_code == ReturnCodes.OK)
                                                    {
                                                        proccode = ProcCodes.OK;
                                                    }
                                                    else if (ret_code == ReturnCodes.ERR_NO_ACCESS)
                                                    {
                                                        proccode = ProcCodes.DENY_ACCESS;
                                                    }
                                                    else
                                                    {
                                                        proccode = ProcCodes.ERR;
                                                    }
                                                    GetCmdAccess();
                                                    GetCmdListUser();
                                                    paramUi.code = (int)ErrorCodes.NONE;
                                                    paramUi.cmd = CmdCodes.PTC_UPDATE_LIST_USERS;
                                                    UiInvoke();
                                                }
                                                catch (Exception ex)
                                                {
                                                    log.Error(ex);
                                                    _exception = ex;
                                                }
                                                break;
                                            case CmdRxCodes.SEND_SCREEN_EVT:
                                                {
                                                    proccode = ProcCodes.ERR;
                                                    // The cast unboxes, so the payload must be a boxed
                                                    // byte: a boxed int throws InvalidCastException.
                                                    // There is no inner try here, so that exception ends
                                                    // the loop through the outer catch. Only OK is told
                                                    // apart; ERR_NO_ACCESS also reports ERR.
                                                    byte pag = (byte)receivUi.data;
                                                    ret_code = SetCmdDisplayCH(pag);

                                                    if (ret_code == ReturnCodes.OK)
                                                    {
                                                        proccode = ProcCodes.OK;
                                                    }
                                                    break;
                                                }
                                            case CmdRxCodes.SET_MODE_TESTING:
                                                proccode = ProcCodes.ERR;
                                                if (_model != ptcDevice.DevCodes.TALDAVO_MOTO_DRIVER)
                                                {
                                                    try
                                                    {
                                                        // true asks for TEST and false asks for NORMAL. The
                                                        // earlier mode is saved so the code can compare it
                                                        // with iPtc.mode after the call.
                                                        bool val = (bool)receivUi.data;
                                                        var mode = iPtc.mode;

                                                        if (val == true)
                                                        {
                                                            ret_code = SetCmdMode(ptcDef.ModeCodes.TEST);
                                                        }
                                                        else
                                                        {
                                                            ret_code = SetCmdMode(ptcDef.ModeCodes.NORMAL);
                                                        }

                                                        if (ret_code == ReturnCodes.OK)
                                                        {
                                                            // The file list and memory status are refreshed only
                                                            // when the call succeeded and the mode moved from
                                                            // something else to NORMAL. PTC_CHANGE_MODE below is
                                                            // raised whether or not the switch worked.
                                                            if (mode != iPtc.mode && iPtc.mode == ptcDef.ModeCodes.NORMAL)
                                                            {
                                                                GetCmdListFiles();
                                                                GetCmdMemoryStatus();
                                                                paramUi.code = (int)ErrorCodes.NONE;
                                                                paramUi.cmd = CmdCodes.PTC_UPDATE_LIST_FILES;
                                                                paramUi.status = ProcCodes.OK;
                                                                UiInvoke();
                                                            }
                                                            proccode = ProcCodes.OK;
                                                        }
                                                        paramUi.code = (int)ErrorCodes.NONE;
                                                        paramUi.cmd = CmdCodes.PTC_CHANGE_MODE;
                                                        paramUi.status = ProcCodes.OK;
                                                        UiInvoke();
                                                    }
                                                    catch (Exception ex)
                                                    {
                                                        log.Error(ex);
                                                        _exception = ex;
                                                    }
                                                }

                                                break;
                                            case CmdRxCodes.SEND_GRAPHICS_DATA:
                                                proccode = ProcCodes.ERR;
                                                // Graphics, calibration, lap and parameter commands
                                                // are accepted only for AD_DASH and ADZ; other
                                                // models get ERR with no device call. Only OK is
                                                // told apart from the other results.
                                                if (_model == ptcDevice.DevCodes.AD_DASH || _model == ptcDevice.DevCodes.ADZ)
                                                {
                                                    // Convert.ToString turns a null payload into an
                                                    // empty string before it is sent.
                                                    string data = Convert.ToString(receivUi.data);
                                                    ret_code = SetCmdGraphicsData(data);

                                                    if (ret_code == ReturnCodes.OK)
                                                    {
                                                        proccode = ProcCodes.OK;
                                                    }
                                                }
                                                break;
                                            case CmdRxCodes.SEND_CALIB:
                                                proccode = ProcCodes.ERR;
                                                if (_model == ptcDevice.DevCodes.AD_DASH || _model == ptcDevice.DevCodes.ADZ)
                                                {
                                                    // The payload casts in these AD_DASH/ADZ cases sit
                                                    // outside any inner try, so a wrong payload type
                                                    // ends the loop through the outer catch.
                                                    ptcDef.CalibInfo data = (ptcDef.CalibInfo)receivUi.data;
                                                    ret_code = SetCmdCalib(data.ident, data.value);
                                                    if (ret_code == ReturnCodes.OK)
                                                    {
                                                        proccode = ProcCodes.OK;
                                                    }
                                                }
                                                break;
                                            case CmdRxCodes.SEND_LAP_CMD:
                                                proccode = ProcCodes.ERR;
                                                if (_model == ptcDevice.DevCodes.AD_DASH || _model == ptcDevice.DevCodes.ADZ)
                                                {
                                                    ptcDef.CmdLap data = (ptcDef.CmdLap)receivUi.data;
                                                    ret_code = SetCmdLap(data.ident, data.value);
                                                    if (ret_code == ReturnCodes.OK)
                                                    {
                                                        proccode = ProcCodes.OK;
                                                    }
                                                }
                                                break;
                                            case CmdRxCodes.SEND_PARAM:
                                                proccode = ProcCodes.ERR;
                                                if (_model == ptcDevice.DevCodes.AD_DASH || _model == ptcDevice.DevCodes.ADZ)
                                                {
                                                    ptcDef.ParamInfo data = (ptcDef.ParamInfo)receivUi.data;
                                                    // After the parameter is sent, all parameters are
                                                    // read again and PTC_UPDATE_PARAMETERS is raised in
                                                    // both outcomes.
                                                    ret_code = SetCmdParam(data.ident, data.value);
                                                    if (ret_code == ReturnCodes.OK)
                                                    {
                                                        proccode = ProcCodes.OK;
                                                    }
                                                    GetCmdParam();
                                                    paramUi.code = (int)ErrorCodes.NONE;
                                                    paramUi.cmd = CmdCodes.PTC_UPDATE_PARAMETERS;
                                                    UiInvoke();
                                                }
                                                break;
                                            case CmdRxCodes.GET_PARAM:
                                                proccode = ProcCodes.ERR;
                                                // Unlike SEND_PARAM, this read has no model check.
                                                // The parameter list in the UI is refreshed whatever
                                                // the read returned.
                                                if ((ret_code = GetCmdParam()) == ReturnCodes.OK)
                                                {
                                                    proccode = ProcCodes.OK;
                                                }
                                                paramUi.code = (int)ErrorCodes.NONE;
                                                paramUi.cmd = CmdCodes.PTC_UPDATE_PARAMETERS;
                                                UiInvoke();
                                                break;
                                            case CmdRxCodes.SET_SETTINGS:
                                                proccode = ProcCodes.ERR;
                                                // The cast unboxes, so the payload must be a boxed
                                                // uint: a boxed int throws, and with no inner try
                                                // the exception ends the loop.
                                                ret_code = SetCmdSettings((uint)receivUi.data);
                                                if (ret_code == ReturnCodes.OK)
                                                {
                                                    proccode = ProcCodes.OK;
                                                }

                                                break;
                                            case CmdRxCodes.SEND_LOGO:
                                                {
                                                    proccode = ProcCodes.ERR;
                                                    ptcDef.Logo data = (ptcDef.Logo)receivUi.data;
                                                    // Sends the logo with the flag set to false.
                                                    // SET_CATEGORY below differs only in passing true.
                                                    ret_code = SetCmdGraphicsRsvData(data.logo, data.filename, false);
                                                    if (ret_code == ReturnCodes.OK)
                                                    {
                                                        proccode = ProcCodes.OK;
                                                    }
                                                    break;
                                                }
                                            case CmdRxCodes.SET_CATEGORY:
                                                {
                                                    proccode = ProcCodes.ERR;
                                                    ptcDef.Logo data = (ptcDef.Logo)receivUi.data;
                                                    ret_code = SetCmdGraphicsRsvData(data.logo, data.filename, true);
                                                    if (ret_code == ReturnCodes.OK)
                                                    {
                                                        proccode = ProcCodes.OK;
                                                    }
                                                    break;
                                                }

                                        }
                                        // BUSY leaves the state switch without notifying, so the
                                        // request stays pending for the next pass. This covers
                                        // unfinished multi-file batches, firmware requests already
                                        // PROCESSING, and commands without a case.
                                        if (proccode == ProcCodes.BUSY)
                                        {
                                            break;
                                        }
                                        // Closes the request with its outcome. filename carries a
                                        // file name, a validation message, or an empty string.
                                        NotifierProcess(proccode, receivUi.cmd, filename);
                                    }
                                    break;
                                }
                            case InitializeCodes.FAIL:
                                // Reports the stage recorded in iPtc.error_code as paramUi.code,
                                // for example GET_ACCESS when the access read failed, and then
                                // moves to REINITIALIZE. Unlike INCOMPATIBLE, the report is
                                // repeated on every failed attempt.
                                paramUi.code = (int)iPtc.error_code;
                                paramUi.cmd = CmdCodes.PTC_ERROR;
                                paramUi.data = null;
                                paramUi.d_object = null;
                                paramUi.msg = InitializeCodes.FAIL.ToString();
                                paramUi.status = ProcCodes.ERR;
                                UiInvoke();
                                iPtc.init_sts = InitializeCodes.REINITIALIZE;
                                // This pause adds to the 500 ms in REINITIALIZE and the 500 ms at
                                // the start of INITIALIZE, so a failing device is retried about
                                // once every 1.5 s plus the time its commands take.
                                Thread.Sleep(500);
                                iPtc.init_sts_prev = iPtc.init_sts;
                                // Failed attempts accumulate here. A completed initialization is
                                // the only place in this method that sets the counter back to 0.
                                _count_fail_devdetect++;
                                break;
                            case InitializeCodes.REINITIALIZE:
                            default:

                                // Also the default entry: any init_sts value without its own case
                                // ends up here. The device link is reset, and after 500 ms
                                // ptcInitInfo runs. The read sequence then starts as INITIALIZE on
                                // the next pass.
                                devPtc.Reset();
                                Thread.Sleep(500);
                                ptcInitInfo();
                                iPtc.init_sts = InitializeCodes.INITIALIZE;
                                iPtc.init_sts_prev = iPtc.init_sts;
                                break;

                        }
                    }
                    // The 1 ms sleep keeps the loop from spinning. In COMPLETE with no request
                    // pending, the poll pacing comes from the two deadlines, except in CAN-bus
                    // mode, where Z00 is read on every pass.
                    Thread.Sleep(1);
                }

            }
            catch (ThreadAbortException ex)
            {
                // Thread abort is logged and tRunning is cleared. The loop has already been left
                // at this point.
                log.Error(ex);
                ex.GetBaseException();
                tRunning = false;
            }
            catch (Exception ex)
            {
                // Any other exception that escapes the loop is logged and passed to
                // handleException. This includes failed payload casts in request cases without
                // their own try. The loop is not restarted here.
                log.Error(ex);
                ex.GetBaseException();
                handleException(ex);
            }
        }

        #endregion Thread_Taldavo
    }
}
