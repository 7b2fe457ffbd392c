using System;
using System.Collections.Generic;
using System.Collections.Concurrent;
using System.Threading;
using log4net;
using System.IO;

namespace Taldavo
{
    public partial class ptcNG : IDisposable
    {
        #region Command processing
        /// <summary>
        /// Procesa un comando
        /// </summary>
        public ProcCodes ProcessCmd(CmdRxCodes cmd, object data)
        {
            // esperar que se atienda otro comando que se este procesando
            int tt;
            // Waits up to 50 polls of 10 ms (about half a second) for another caller to clear
            // proc_cmd_busy; if it is still set afterwards the command is rejected with BUSY
            // instead of running.
            for (tt = 0; tt < 50; tt++)
            {
                if (!proc_cmd_busy) break;
                Thread.Sleep(10);
            }
            // tiempo de espera agotado... proc_cmd_busy quedo ocupado ???
            if (proc_cmd_busy) return ProcCodes.BUSY;
            // The flag is a plain bool, so the check and this set are two separate steps; every
            // return path after this point must clear it again, or later commands stay BUSY.
            proc_cmd_busy = true;

            // Cancel requests are handled before the switch and return immediately: they only
            // raise _cancel_down_up, so they never touch receivUi and never queue a pending
            // command.
            if (cmd == CmdRxCodes.CANCEL_DOWNLOAD)
            {
                _cancel_down_up = true;
                proc_cmd_busy = false;
                return ProcCodes.OK;
            }
            // Upload cancel sets the same flag as download cancel, so one flag stops whichever
            // transfer is running.
            if(cmd == CmdRxCodes.CANCEL_UPLOAD)
            {
                _cancel_down_up = true;
                proc_cmd_busy = false;
                return ProcCodes.OK;
            }
            // Every case starts from ERR and only switches to OK or WAIT on success; an exception
            // inside a case leaves ERR and stores the exception in _exception.
            ProcCodes code = ProcCodes.ERR;
            switch (cmd)
            {
                // Replaces the whole configuration with a fresh one for the current model, drops
                // the change history and notifies the UI with PTC_CHANGE_CONFIG.
                case CmdRxCodes.NEW_CONFIG:
                    iPtc.bconfig = new ptcBConfig(_model);
                    code = ProcCodes.OK;
                    ConfigHistoryClear();
                    // paramUi is one shared object; all fields are overwritten before every
                    // UiInvoke so nothing from an earlier notification carries over.
                    paramUi.code = 0;
                    paramUi.cmd = ptcNG.CmdCodes.PTC_CHANGE_CONFIG;
                    paramUi.data = null;
                    paramUi.msg = "";
                    paramUi.status = ptcNG.ProcCodes.OK;
                    UiInvoke();
                    break;
                case CmdRxCodes.NEW_INFO_GRAL:
                    iPtc.binfo = new ptcBInfo();
                    code = ProcCodes.OK;
                    paramUi.code = 0;
                    paramUi.cmd = ptcNG.CmdCodes.PTC_CHANGE_INFO;
                    paramUi.data = null;
                    paramUi.msg = "";
                    paramUi.status = ptcNG.ProcCodes.OK;
                    UiInvoke();
                    break;
                // The UI is notified with status OK even when SaveFile returns false; only the
                // returned code tells whether the save worked.
                case CmdRxCodes.SAVE_FILE_CONFIG:
                    try
                    {
                        string name_file = Convert.ToString(data);
                        // Saves through devPtc.alignment, the same alignment used when loading, so
                        // the file layout matches the connected device.
                        if (iPtc.bconfig.SaveFile(name_file, devPtc.alignment))
                            code = ProcCodes.OK;
                        ConfigHistoryClear();
                        paramUi.code = 0;
                        paramUi.cmd = ptcNG.CmdCodes.PTC_CHANGE_CONFIG;
                        paramUi.data = null;
                        paramUi.msg = "";
                        paramUi.status = ptcNG.ProcCodes.OK;
                        UiInvoke();
                    }
                    catch (Exception ex)
                    {
                        log.Error(ex);
                        _exception = ex;
                    }
                    break;
                // Takes the configuration either from a recorded session (.pla) or from a plain
                // configuration file; the change notice goes out in both cases, even on failure.
                case CmdRxCodes.LOAD_FILE_CONFIG:
                    try
                    {
                        string name_file = Convert.ToString(data);
                        // The extension check is case sensitive and needs at least 4 characters in
                        // the name; a shorter name makes Substring throw, which ends in the catch
                        // with code ERR.
                        if (name_file.Substring(name_file.Length - 4) == ".pla")
                        {
                            ptcAdq.fileADQ file_adq = new ptcAdq.fileADQ();
                            if (ptcAdq.LoadFileAdqPlot(name_file, ref file_adq, devPtc.alignment) == ptcAdq.ReturnCodes.OK)
                            {
                                // The configuration stored in the session file is cloned, so later
                                // edits do not touch the loaded file_adq.
                                iPtc.bconfig = (ptcBConfig)file_adq.b_config.cnf.Clone();
                                code = ProcCodes.OK;
                                ConfigHistoryClear();
                            }
                        }
                        else
                        {
                            // Loads into the existing configuration object; the history is cleared
                            // only when the load succeeds.
                            if (iPtc.bconfig.LoadFile(name_file, devPtc.alignment))
                            {
                                code = ProcCodes.OK;
                                ConfigHistoryClear();
                            }
                        }
                        paramUi.code = 0;
                        paramUi.cmd = ptcNG.CmdCodes.PTC_CHANGE_CONFIG;
                        paramUi.data = null;
                        paramUi.msg = "";
                        paramUi.status = ptcNG.ProcCodes.OK;
                        UiInvoke();
                    }
                    catch (Exception ex)
                    {
                        log.Error(ex);
                        _exception = ex;
                    }
                    break;
                // Same .pla or plain file choice as the configuration load, but for the general
                // info block, and with no history to clear.
                case CmdRxCodes.LOAD_FILE_INFO_GRAL:
                    try
                    {
                        string name_file = Convert.ToString(data);
                        // Case sensitive, and a name under 4 characters throws into the catch.
                        if (name_file.Substring(name_file.Length - 4) == ".pla")
                        {
                            ptcAdq.fileADQ file_adq = new ptcAdq.fileADQ();
                            if (ptcAdq.LoadFileAdqPlot(name_file, ref file_adq, devPtc.alignment) == ptcAdq.ReturnCodes.OK)
                            {
                                iPtc.binfo = (ptcBInfo)file_adq.b_info.cnf.Clone();
                                code = ProcCodes.OK;
                            }
                        }
                        else
                        {
                            if (iPtc.binfo.LoadFile(name_file, devPtc.alignment))
                                code = ProcCodes.OK;
                        }
                        paramUi.code = 0;
                        paramUi.cmd = ptcNG.CmdCodes.PTC_CHANGE_INFO;
                        paramUi.data = null;
                        paramUi.msg = "";
                        paramUi.status = ptcNG.ProcCodes.OK;
                        UiInvoke();
                    }
                    catch (Exception ex)
                    {
                        log.Error(ex);
                        _exception = ex;
                    }
                    break;
                case CmdRxCodes.SAVE_FILE_INFO_GRAL:
                    try
                    {
                        string name_file = Convert.ToString(data);
                        // The general info is saved with the current configuration header, so the
                        // file carries the header it was edited against.
                        if (iPtc.binfo.SaveFile(name_file, devPtc.alignment, iPtc.bconfig.header_config))
                            code = ProcCodes.OK;
                    }
                    catch (Exception ex)
                    {
                        log.Error(ex);
                        _exception = ex;
                    }
                    break;
                // Generator signal and multi-generator files are only loaded or saved; no UI
                // notice is sent, so the caller must refresh on its own.
                case CmdRxCodes.LOAD_FILE_GEN_SIGNAL:
                    try
                    {
                        string name_file = Convert.ToString(data);
                        if (iPtc.gsignal.LoadCnfFile(name_file))
                            code = ProcCodes.OK;
                    }
                    catch (Exception ex)
                    {
                        log.Error(ex);
                        _exception = ex;
                    }
                    break;
                case CmdRxCodes.SAVE_FILE_GEN_SIGNAL:
                    try
                    {
                        string name_file = Convert.ToString(data);
                        if (iPtc.gsignal.SaveCnfFile(name_file))
                            code = ProcCodes.OK;
                    }
                    catch (Exception ex)
                    {
                        log.Error(ex);
                        _exception = ex;
                    }
                    break;
                case CmdRxCodes.LOAD_FILE_MULTIGEN:
                    try
                    {
                        string name_file = Convert.ToString(data);
                        if (iPtc.mgen.LoadCnfFile(name_file))
                            code = ProcCodes.OK;
                    }
                    catch (Exception ex)
                    {
                        log.Error(ex);
                        _exception = ex;
                    }
                    break;
                case CmdRxCodes.SAVE_FILE_MULTIGEN:
                    try
                    {
                        string name_file = Convert.ToString(data);
                        if (iPtc.mgen.SaveCnfFile(name_file))
                            code = ProcCodes.OK;
                    }
                    catch (Exception ex)
                    {
                        log.Error(ex);
                        _exception = ex;
                    }
                    break;
                // A new fileADQ is assigned to _fileAdq before loading, so a failed load leaves an
                // empty session in place rather than the previous one.
                case CmdRxCodes.LOAD_ACQFILE:
                    try
                    {
                        string name_file = Convert.ToString(data);
                        _fileAdq = new ptcAdq.fileADQ();
                        if (ptcAdq.LoadFileAdqPlot(name_file, ref _fileAdq, devPtc.alignment) == ptcAdq.ReturnCodes.OK)
                        {
                            code = ProcCodes.OK;
                        }
                    }
                    catch (Exception ex)
                    {
                        log.Error(ex);
                        _exception = ex;
                    }
                    break;
                // data must be an adqChannels value; any other type makes the cast throw and the
                // result is ERR.
                case CmdRxCodes.GET_MERGE_CHANNELS:
                    try
                    {
                        ptcNG.adqChannels ch_adq = (ptcNG.adqChannels)data;
                        string name_file = ch_adq.namefile;
                        ptcAdq.fileADQ file_adq = new ptcAdq.fileADQ();
                        if (ptcAdq.LoadFileAdqPlot(name_file, ref file_adq, devPtc.alignment) == ptcAdq.ReturnCodes.OK)
                        {
                            ptcBAdq.ChannelInfoMerged mergedInfo = new ptcBAdq.ChannelInfoMerged();
                            // Channels are merged at the requested rate, and the FFT of the merged
                            // values is run only when the merge succeeds.
                            if (file_adq.b_adq.cnf.MergeChannels(out mergedInfo, ch_adq.rate, ch_adq.chs))
                            {
                                mergedInfo.dsp = new ptcBAdq.ChannelInfoDSP();
                                file_adq.b_adq.cnf.DSP_FFT(mergedInfo.values, mergedInfo.frequency, ref mergedInfo.dsp);
                                // The result object travels in d_object, with code 0x2C telling
                                // the UI which request it answers.
                                paramUi.code = 0x2C;
                                paramUi.cmd = ptcNG.CmdCodes.PTC_REQUEST_DATA;
                                paramUi.data = null;
                                paramUi.msg = "";
                                paramUi.d_object = mergedInfo;
                                paramUi.status = ptcNG.ProcCodes.OK;
                                UiInvoke();
                                code = ProcCodes.OK;
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        log.Error(ex);
                        _exception = ex;
                    }
                    break;
                case CmdRxCodes.EXPORT_CHS_DATA:
                    try
                    {
                        ptcNG.adqChannels ch_adq = (ptcNG.adqChannels)data;
                        string name_file = ch_adq.namefile;
                        ptcAdq.fileADQ file_adq = new ptcAdq.fileADQ();
                        if (ptcAdq.LoadFileAdqPlot(name_file, ref file_adq, devPtc.alignment) == ptcAdq.ReturnCodes.OK)
                        {
                            if (file_adq.b_adq.cnf.ExportChannelsData(ch_adq.chs))
                                code = ProcCodes.OK;
                        }
                    }
                    catch (Exception ex)
                    {
                        log.Error(ex);
                        _exception = ex;
                    }
                    break;
                // Reads GPS data from the session and splits it into laps before handing it to the
                // UI with code 0x18.
                case CmdRxCodes.GET_ACQFILE_GPS_DATA:
                    try
                    {
                        string name_file = Convert.ToString(data);
                        ptcAdq.fileADQ file_adq = new ptcAdq.fileADQ();
                        ptcBAdq.gpsData gps_data;
                        if (ptcAdq.LoadFileAdqPlot(name_file, ref file_adq, devPtc.alignment) == ptcAdq.ReturnCodes.OK)
                        {
                            gps_data = new ptcBAdq.gpsData();
                            if (file_adq.b_adq.cnf.GetGPSInfo(out gps_data))
                            {
                                // 0.0002f is the tolerance passed to the lap split; changing it
                                // changes how close a point must be to count as a new lap.
                                file_adq.b_adq.cnf.CalculeLaps(ref gps_data, 0.0002f);
                                paramUi.code = 0x18;
                                paramUi.cmd = ptcNG.CmdCodes.PTC_REQUEST_DATA;
                                paramUi.data = null;
                                paramUi.msg = "";
                                paramUi.d_object = gps_data;
                                paramUi.status = ptcNG.ProcCodes.OK;
                                UiInvoke();
                                code = ProcCodes.OK;
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        log.Error(ex);
                        _exception = ex;
                    }
                    break;
                // data must be a filterChannels value; the filters are applied straight to the
                // named session file.
                case CmdRxCodes.SET_FILTERS_CH:
                    try
                    {
                        ptcNG.filterChannels ch_flt = (ptcNG.filterChannels)data;
                        if(ptcAdq.SetFilterChannel(ch_flt.namefile, devPtc.alignment,ch_flt.chfilters) == ptcAdq.ReturnCodes.OK)
                        {
                            code = ProcCodes.OK;
                        }
                    }
                    catch (Exception ex)
                    {
                        log.Error(ex);
                        _exception = ex;
                    }
                    break;
                // Rebuilds a .pla from numbered .otc part files next to the given one and writes
                // it beside them.
                case CmdRxCodes.LOAD_ORIGINAL_FILE:
                    {
                        try
                        {
                            string full_name = (string)data;
                            ptcNG.filesAdq file_adq = new ptcNG.filesAdq();
                            int n_files = 0;
                            // Drops the last 7 characters of the name, a 3-digit index plus
                            // ".otc", so "run007.otc" gives the stem "run".
                            string full2name = full_name.Remove(full_name.Length - 7);
                            // Only indexes 000 to 099 are looked for; the first pass counts the
                            // parts so the array can be sized exactly.
                            for (int t = 0; t < 100; t++)
                            {
                                FileInfo fi = new FileInfo(full2name + t.ToString("000") + ".otc");
                                if (fi.Exists)
                                {
                                    n_files++;
                                }
                            }
                            file_adq.files = new ptcNG.fileAdqInt[n_files];
                            int n_tmps = 0;
                            // The second pass reads each existing part in index order; gaps in the
                            // numbering are skipped, so the parts are packed together.
                            for (int t = 0; t < 100; t++)
                            {
                                FileInfo fi = new FileInfo(full2name + t.ToString("000") + ".otc");
                                if (fi.Exists)
                                {
                                    // Each part is read fully into memory; the size is kept in tam
                                    // as a uint, and the int cast limits one part to under 2 GB.
                                    BinaryReader br = new BinaryReader(fi.OpenRead());
                                    file_adq.files[n_tmps].tam = (uint)br.BaseStream.Length;
                                    file_adq.files[n_tmps].data = new byte[file_adq.files[n_tmps].tam];
                                    br.Read(file_adq.files[n_tmps].data, 0, (int)file_adq.files[n_tmps].tam);
                                    br.Close();
                                    n_tmps++;
                                    // Stops early once every counted part is read, so a file
                                    // appearing between the passes can't overrun the array.
                                    if (n_tmps >= n_files) break;
                                }
                            }
                            // Removes one more character from the stem before adding ".pla", so
                            // "run_" turns into "run.pla".
                            full2name = full2name.Remove(full2name.Length - 1) + ".pla";
                            // The session is saved with the bifo_adq info block and an empty
                            // string argument; only a successful save gives OK.
                            if (ptcAdq.SaveFile(full2name, file_adq, iPtc.bifo_adq, "", devPtc.alignment) == ptcAdq.ReturnCodes.OK)
                            {
                                code = ProcCodes.OK;
                            }
                        }
                        catch (Exception ex)
                        {
                            log.Error(ex);
                            _exception = ex;
                        }
                    }
                    break;
                // Both commands only queue the list; the work is left for later, so a successful
                // queue returns WAIT.
                case CmdRxCodes.DELETE_MULTIPLE_FILES:
                case CmdRxCodes.GET_MULTIPLE_FILES:
                    {
                        try
                        {
                            ptcNG.fileDownload[] lf_tmp = (ptcNG.fileDownload[])data;
                            // A break here leaves the switch with code ERR, so a null or empty
                            // list is refused.
                            if (lf_tmp == null) break;
                            if (lf_tmp.Length < 1) break;
                            _ch_files_list.off = 0;
                            // The list is cloned so that later edits by the caller don't change
                            // the queued files; off starts at 0 on the first entry.
                            _ch_files_list.files = (ptcNG.fileDownload[])lf_tmp.Clone();
                            code = ProcCodes.WAIT;
                        }
                        catch (Exception ex)
                        {
                            log.Error(ex);
                            _exception = ex;
                        }
                    }
                    break;
                default:
                     // Any other command is passed on to the background processing through
                     // receivUi and returns WAIT.
                     code = ProcCodes.WAIT;
                     break;
            }
            // Without a tTaldavo instance nothing will ever pick up a waiting command, so WAIT
            // becomes ERR.
            if (tTaldavo == null && code == ProcCodes.WAIT)
            {
                code = ProcCodes.ERR;
            }
            // A finished command (OK or ERR) clears any pending command in receivUi.
            if (code != ptcNG.ProcCodes.WAIT)
            {
                this.receivUi.cmd = ptcNG.CmdRxCodes.NONE;
                receivUi.status = ptcNG.ProcCodes.OK;
            }
            else
            {
                // Only one command can wait at a time; if receivUi already holds one, the new one
                // gets BUSY and is not stored.
                if (receivUi.status == ptcNG.ProcCodes.OK)
                {
                    // Status goes to BUSY while cmd and data are written and to WAIT only after,
                    // so a reader that sees WAIT finds both set; the timeout restarts from zero
                    // for this command.
                    receivUi.status = ptcNG.ProcCodes.BUSY;
                    receivUi.timeout.Stop();
                    receivUi.cmd = cmd;
                    receivUi.data = data;
                    receivUi.status = ptcNG.ProcCodes.WAIT;
                    receivUi.timeout.Reset();
                    receivUi.timeout.Start();
                }
                else
                {
                    code = ptcNG.ProcCodes.BUSY;
                }
            }
            // Cleared on every path that gets this far; the early returns above clear it on their
            // own.
            proc_cmd_busy = false;
            return code;
        }
        #endregion

        #region Public methods
        #region General Ptc functions
        #region Configurations functions
        /// <summary>
        /// Cantidad de canales configurados en el taldavo
        /// </summary>
        public byte cant_ch { get { return iPtc.bconfig.n_channel; } }
        /// <summary>
        /// Devuelve la cantidad de canales que pertenecen a un tipo determinado
        /// </summary>
        /// <param name="type">Tipo de canal a contar</param>
        public byte GetCantCH(string type)
        {
            return iPtc.bconfig.GetCantCh(type);
        }
        /// <summary>
        /// Devuelve la cantidad de canales que pertenezcan a un tipo
        /// </summary>
        /// <param name="type">Tipo de canal a contar</param>
        public byte GetCantEventsCH(string type)
        {
            return iPtc.bconfig.GetCantEventsCh(type);
        }
        /// <summary>
        /// Devuelve la cantidad de canales que pertenezcan a un tipo dashboard
        /// </summary>
        /// <param name="type">Tipo de canal a contar</param>
        public byte GetCantDashDH(string type)
        {
            return iPtc.bconfig.GetCantDashCh(type);
        }
        /// <summary>
        /// Devuelve la cantidad de canales para Parallel Shift Lights
        /// </summary>
        public byte GetCantPShiftCH(string type)
        {
            return iPtc.bconfig.GetCantPShiftCh(type);
        }
        /// <summary>
        /// Devuelve la cantidad de canales para el manejo de Moto driver
        /// </summary>
        public byte GetCantMDriverCH(string type)
        {
            return iPtc.bconfig.GetCantMDriverCh(type);
        }
        public byte GetCantDiagGralCH()
        {
            return iPtc.bconfig.GetCantChDiagGral();
        }
        /// <summary>
        /// Devuelve la cantidad de canales disponibles del tipo solicitado
        /// </summary>
        /// <param name="type">Tipo de canal a contar</param>
        public byte GetCantCANCH(string type)
        {
            return iPtc.bconfig.GetCantCANCh(type);
        }
        /// <summary>
        /// Devuelve el canal de entrada configurado para las luces de conexión
        /// </summary>
        public string GetShiftLigthsInputChannel()
        {
            return iPtc.bconfig.GetShiftLigthsInputChannel();
        }
        /// <summary>
        /// Actualiza el VumeterShiftLigth a los valores configurados en el S00
        /// </summary>
        public void UpdateVumeterShiftLight()
        {
            // Updates the shift-light vumeter and tells the UI that item "X00" changed.
            iPtc.bconfig.UpdateVumeterShiftLight();
            paramUi.code = 0;
            paramUi.cmd = ptcNG.CmdCodes.PTC_SET_CONFIG;
            paramUi.data = null;
            paramUi.d_object = "X00";
            paramUi.msg = "";
            paramUi.status = ptcNG.ProcCodes.OK;
            UiInvoke();
        }
        /// <summary>
        /// Actualiza el RPMLimit y su configuracion asociada
        /// </summary>
        /// <param name="limit">Limite de corte de rpms</param>
        /// <param name="cutout_limit">Limite de corte Moto driver</param>
        public void UpdateRPMLimit(float limit, float? cutout_limit = null)
        {
            // The cutout limit may be null when there is none; item "S00" is reported, then the
            // vumeter is updated, since it depends on the S00 values.
            iPtc.bconfig.UpdateRPMLimit(limit, cutout_limit);
            paramUi.code = 0;
            paramUi.cmd = ptcNG.CmdCodes.PTC_SET_CONFIG;
            paramUi.data = null;
            paramUi.d_object = "S00";
            paramUi.msg = "";
            paramUi.status = ptcNG.ProcCodes.OK;
            UiInvoke();
            UpdateVumeterShiftLight();
        }
        /// <summary>
        /// Devuelve el canal configurado para las luces de conexión
        /// </summary>
        /// <param name="chList">Lista de canales válidos en el dispositivo conectado</param>
        public string GetShiftLigthsOutputChannel(ref List<ptcBConfig.ChannelRefIDName> chList)
        {
            return iPtc.bconfig.GetShiftLigthsOutputChannel(ref chList);
        }
        /// <summary>
        /// The module record in the form a module's configuration is sent in
        /// </summary>
        public byte[] GetModuleRecord(ptcBConfig.CHModule module)
        {
            return iPtc.bconfig.GetModuleRecord(module);
        }
        /// <summary>
        /// Agregar un canal para manejo de luces de conexión, si ya existe se devuelve
        /// </summary>
        public ptcBConfig.ChannelRefIDName GetAddShiftLigthsOutputChannel(string chId)
        {
            return iPtc.bconfig.GetAddShiftLigthsOutputChannel(chId);
        }
        /// <summary>
        /// Remueve un canal para manejo de luces de conexión
        /// </summary>
        public void RemoveShiftLigthsOutputChannel(string chId)
        {
            iPtc.bconfig.RemoveShiftLigthsOutputChannel(chId);
        }
        /// <summary>
        /// Establece la configuración de un canal
        /// </summary>
        /// <param name="id">Canal a configurar</param>
        /// <param name="cnf">Nueva configuración del canal</param>
        /// <returns>T/F</returns>
        public bool SetConfigCH(string id, object cnf)
        {
            // The UI is notified with the channel id only when the change is accepted.
            bool st = iPtc.bconfig.SetConfig(id, cnf);
            if (st)
            {
                paramUi.code = 0;
                paramUi.cmd = ptcNG.CmdCodes.PTC_SET_CONFIG;
                paramUi.data = null;
                paramUi.d_object = id;
                paramUi.msg = "";
                paramUi.status = ptcNG.ProcCodes.OK;
                UiInvoke();
            }
            return st;
        }
        /// <summary>
        /// Obtiene las configuraciones de un canal
        /// </summary>
        /// <param name="id">Canal a consultar</param>
        /// <param name="cnf">Objeto donde se devuelve la configuración</param>
        /// <returns>T/F</returns>
        public bool GetConfigCH(string id, ref object cnf)
        {
            return iPtc.bconfig.GetConfig(id, ref cnf);
        }
        /// <summary>
        /// Crea un archivo en disco con la configuración de un canal
        /// La extención final del archivo es .ch
        /// </summary>
        /// <param name="fullname">Nombre completo a salvar</param>
        /// <param name="id">Canal a salvar</param>
        /// <param name="unidad">Unidad a salvar</param>
        /// <param name="cnf">Configuración a salvar</param>
        /// <returns>T/F</returns>
        public bool SaveConfigCHFile(string fullname, string id, string unidad, object cnf, object extra = null)
        {
            return iPtc.bconfig.SaveCnfFile(fullname, id, unidad, cnf, extra);
        }
        /// <summary>
        /// Lee un archivo de disco con la configuración de un canal
        /// La extención final del archivo es .ch
        /// Se verifica antes de completar los campos si la info es compatible
        /// Si alguno de los campos no es compatible no se modifica
        /// </summary>
        /// <param name="fullname">Nombre completo del archivo</param>
        /// <param name="id">Canal a identificar (el archivo debe ser del canal)</param>
        /// <param name="unidad">Unidad a identificar (el archivo debe ser de la unidad)</param>
        /// <param name="cnf">Configuración a leer</param>
        /// <returns>T/F</returns>
        public bool LoadConfigCHFile(string fullname, ref string id, ref string unidad, ref object cnf)
        {
            // This overload discards the extra data read from the file.
            object extra = new object();
            return iPtc.bconfig.LoadCnfFile(fullname, ref id, ref unidad, ref cnf, ref extra);
        }
        /// <summary>
        /// Lee un archivo de disco con la configuración de un canal
        /// La extención final del archivo es .ch
        /// Se verifica antes de completar los campos si la info es compatible
        /// Si alguno de los campos no es compatible no se modifica
        /// </summary>
        /// <param name="fullname">Nombre completo del archivo</param>
        /// <param name="id">Canal a identificar (el archivo debe ser del canal)</param>
        /// <param name="unidad">Unidad a identificar (el archivo debe ser de la unidad)</param>
        /// <param name="cnf">Configuración a leer</param>
        /// <returns>T/F</returns>
        public bool LoadConfigCHFile(string fullname, ref string id, string unidad, ref object cnf, ref object extra)
        {
            return iPtc.bconfig.LoadCnfFile(fullname, ref id, ref unidad, ref cnf, ref extra);
        }
        /// <summary>
        /// Crea un archivo en disco con la configuración de una lista de canales
        /// </summary>
        /// <param name="fullname">Nombre completo a salvar</param>
        /// <param name="chlist">Configuración a salvar</param>
        /// <returns>T/F</returns>
        public bool SaveListConfigCHFile(string fullname, ptcBConfig.ChannelCnf[] chlist)
        {
            return iPtc.bconfig.SaveListCnfFile(fullname, chlist);
        }
        /// <summary>
        /// Lee un archivo en disco con la configuración de una lista de canales
        /// </summary>
        /// <param name="fullname">Nombre completo del archivo</param>
        /// <param name="chlist">Lista de configuración a leer/grabar</param>
        public bool LoadListConfigCHFile(string fullname, ref ptcBConfig.ChannelCnf[] chlist)
        {
            return iPtc.bconfig.LoadListCnfFile(fullname, ref chlist);
        }
        /// <summary>
        /// Obtiene el tipo de datos de la configuración de un canal
        /// </summary>
        /// <param name="id">Canal a consultar</param>
        public Type GetTypeCH(string id)
        {
            return iPtc.bconfig.GetTypeConfig(id);
        }
        /// <summary>
        /// Información del canal para mostrar en pantalla
        /// </summary>
        /// <param name="id">Identificador del canal</param>
        /// <param name="info">Devuelve la información del canal</param>
        public bool GetInfoCH(string id, ref ptcBConfig.ChannelInfo info)
        {
            return iPtc.bconfig.GetInfoCH(id, ref info);
        }
        /// <summary>
        /// Información del canal para mostrar en pantalla
        /// </summary>
        /// <param name="n_ch">Numero de canal</param>
        /// <param name="type">Tipo de Canal</param>
        /// <param name="info">Devuelve la información del canal</param>
        public bool GetInfoCH(int n_ch, string type, ref ptcBConfig.ChannelInfo info)
        {
            return iPtc.bconfig.GetInfoCH(n_ch, type, ref info);
        }
        public bool GetInfoEventsCH(int n_ch, string type, ref ptcBConfig.ChannelInfo info)
        {
            return iPtc.bconfig.GetInfoEventsCH(n_ch, type, ref info);
        }
        public bool GetInfoDashCH(int n_ch, string type, ref ptcBConfig.ChannelInfo info)
        {
            return iPtc.bconfig.GetInfoDashCH(n_ch, type, ref info);
        }
        public bool GetInfoPShiftCH(int n_ch, string type, ref ptcBConfig.ChannelInfo info)
        {
            return iPtc.bconfig.GetInfoPShiftCH(n_ch, type, ref info);
        }
        public bool GetInfoMDriverCH(int n_ch, string type, ref ptcBConfig.ChannelInfo info)
        {
            return iPtc.bconfig.GetInfoMDriverCH(n_ch, type, ref info);
        }
        public bool GetInfoDiagGralCH(int n_ch, ref ptcBConfig.ChannelInfo info)
        {
            return iPtc.bconfig.GetInfoDiagGralCH(n_ch, ref info);
        }
        /// <summary>
        /// Obtener el canal de entrada que lleva el diagnostico al Taldavo
        /// </summary>
        /// <param name="input_ch">El canal requerido para el diagnostico del Taldavo</param>
        /// <param name="only_req">TRUE: Solo obtiene los Canales para Diagnostico Requeridos, FALSE: Los Opcionales</param>
        public string GetChDiag(string input_ch, bool only_req)
        {
            return iPtc.bconfig.GetChDiag(input_ch, only_req);
        }
        public void FreeChDiag(string input_ch)
        {
            iPtc.bconfig.FreeChDiag(input_ch);
        }
        public string GetChDiagToAlarm(string id_alm, byte limit, bool only_req)
        {
            return iPtc.bconfig.GetChDiagToAlarm(id_alm, limit, only_req);
        }
        public void FreeChDiagToAlarm(string id_alm, byte limit)
        {
            iPtc.bconfig.FreeChDiagToAlarm(id_alm, limit);
        }
        /// <summary>
        /// Get ChannelInfo CAN Channel
        /// </summary>
        public bool GetInfoCANCH(int n_ch, string type, ref ptcBConfig.ChannelInfo info)
        {
            return iPtc.bconfig.GetInfoCANCH(n_ch, type, ref info);
        }
        /// <summary>
        /// Get the CAN interface type: RX or TX
        /// </summary>
        /// <param name="id">Channel ID</param>
        public string GetTypeCANCH(string id)
        {
            return iPtc.bconfig.GetTypeCANCH(id);
        }
        /// <summary>
        /// Get the channel info by the name
        /// </summary>
        public bool GetInfoCHpName(string name, ref ptcBConfig.ChannelInfo info)
        {
            return iPtc.bconfig.GetInfoCHpName(name, ref info);
        }
        /// <summary>
        /// Get the channel info by number
        /// </summary>
        /// <param name="n_ch">channel number</param>
        /// <param name="info">channel info</param>
        public bool GetInfoCH(int n_ch, ref ptcBConfig.ChannelInfo info)
        {
            return iPtc.bconfig.GetInfoCH(n_ch, ref info);
        }
        /// <summary>
        /// Establece el nombre de un canal
        /// </summary>
        /// <param name="id">Identificador del canal</param>
        /// <param name="name">Nuevo nombre del canal</param>
        public bool SetNameCH(string id, string name)
        {
            // Notified with a null d_object, so the UI can't tell which channel was renamed.
            bool st = iPtc.bconfig.ChangeName(id, name);
            if (st)
            {
                paramUi.code = 0;
                paramUi.cmd = ptcNG.CmdCodes.PTC_SET_CONFIG;
                paramUi.data = null;
                paramUi.d_object = null;
                paramUi.msg = "";
                paramUi.status = ptcNG.ProcCodes.OK;
                UiInvoke();
            }
            return st;
        }
        /// <summary>
        /// Establece la unidad de un canal
        /// </summary>
        /// <param name="id">Identificador del canal</param>
        /// <param name="unidad">Nueva unidad de un canal</param>
        public bool SetUnityCH(string id, string unidad)
        {
            // A unit change sends no UI notice.
            return iPtc.bconfig.ChangeUnidad(id, unidad);
        }
        /// <summary>
        /// Activa o desactiva un canal
        /// </summary>
        /// <param name="id">Identificador del canal</param>
        /// <param name="status">Nuevo estado del canal</param>
        public bool SetStatusCH(string id, bool status)
        {
            bool st;
            st = iPtc.bconfig.ChangeStatus(id, status);
            if (st)
            {
                paramUi.code = 0;
                paramUi.cmd = ptcNG.CmdCodes.PTC_SET_CONFIG;
                paramUi.data = null;
                paramUi.d_object = null;
                paramUi.msg = "";
                paramUi.status = ptcNG.ProcCodes.OK;
                UiInvoke();
            }
            return st;
        }
        /// <summary>
        /// Marks the end of a series of config changes so the UI can refresh once.
        /// </summary>
        public void ReportConfigChangeEnd()
        {
            paramUi.code = 0;
            paramUi.cmd = ptcNG.CmdCodes.PTC_END_SET_CONFIG;
            paramUi.data = null;
            paramUi.d_object = null;
            paramUi.msg = "";
            paramUi.status = ptcNG.ProcCodes.OK;
            UiInvoke();
        }
        /// <summary>
        /// Establece la frecuencia de muestreo de un canal
        /// </summary>
        /// <param name="id">Identificador del canal</param>
        /// <param name="frecuency">Nueva frecuencia de muestreo del canal</param>
        public bool SetFrecuencyCH(string id, UInt16 frecuency)
        {
            // A sampling change sends no UI notice.
            return iPtc.bconfig.ChangeChSampling(id, frecuency);
        }
        /// <summary>
        /// Verificar si un nombre ya se encuentra presente.
        /// </summary>
        /// <param name="id">ID del canal</param>
        /// <param name="name">Nuevo nombre</param>
        public bool CheckNameCH(string id, string name)
        {
            return iPtc.bconfig.CheckNameCH(id, name);
        }
        #endregion
        #region Info general functions
        /// <summary>
        /// Obtener información de un parámetro
        /// </summary>
        /// <param name="id">ID del canal</param>
        /// <param name="info">Información del canal</param>
        public bool GetInfoParam(string id, ref ptcBInfo.InfoItem info)
        {
            return iPtc.binfo.GetItem(id, ref info);
        }
        /// <summary>
        /// Obtener información de un parámetro
        /// </summary>
        /// <param name="num">Número de parámetro</param>
        /// <param name="info">Información del canal</param>
        public bool GetInfoParam(int num, ref ptcBInfo.InfoItem info)
        {
            return iPtc.binfo.GetItem(num, ref info);
        }
        /// <summary>
        /// Establecer el valor de un parámetro
        /// </summary>
        /// <param name="id">ID del parámetro</param>
        /// <param name="value">Nuevo valor</param>
        public bool SetInfoParam(string id, string value)
        {
            return iPtc.binfo.SetValueByID(id, value);
        }
        public bool SetInfoParamAdq(string id, string value)
        {
            return iPtc.bifo_adq.SetValueByID(id, value);
        }
        public void SetAdqFileDate(string dt)
        {
            iPtc.fileadq_dt = dt;
        }
        /// <summary>
        /// Lista de identificadores de parámetros
        /// </summary>
        public string[] GetListParamID()
        {
            return ptcBInfo.INFO_GRAL_ID_CMP;
        }
        /// <summary>
        /// Cantidad maxima de parámetros
        /// </summary>
        public byte cant_item_info { get { return 15; } }
        #endregion
        /// <summary>
        /// Obtener el diagnostico del canal
        /// </summary>
        /// <param name="id">Nombre del canal</param>
        public string GetDiagnosticCH(string id)
        {
            return iPtc.bconfig.GetDiagnosticCH(id);
        }
        /// <summary>
        /// Leer el valor desde el dispositivo del canal
        /// </summary>
        /// <param name="id">Nombre del canal</param>
        /// <param name="value">Valor actual</param>
        /// <returns>T/F</returns>
        public bool GetValueCH(string id, out float value, out string unit, out string type)
        {
            // Reads the live device values (bcfg_dev), not the edited configuration.
            ptcBConfig.ChannelInfo info = new ptcBConfig.ChannelInfo();
            bool st = iPtc.bcfg_dev.GetInfoCH(id, ref info);
            // A channel that is not monitored returns false even when it was found, but its value
            // and unit are still written.
            if (!info.sts_mon) st = false;
            value = info.value;
            unit = info.unidad;
            // NaN is reported as 0, so callers never get NaN.
            if(float.IsNaN(value)) value = 0;
            type = info.type_ch;
            return st;
        }
        public byte GetListCHSimulator(ref string[] list_id)
        {
            return iPtc.bcfg_dev.GetListCHSimulator(ref list_id);
        }
        public byte GetListCHMonitor(ref string[] list_id)
        {
            return iPtc.bcfg_dev.GetListCHMonitor(ref list_id);
        }
        public byte GetListCHMonitor(string type, ref ptcBConfig.ChannelInfo[] list_info)
        {
            return iPtc.bcfg_dev.GetListCHMonitor(type, ref list_info);
        }
        public bool GetInfoCHMonitor(string id, ref ptcBConfig.ChannelInfo info)
        {
            return iPtc.bcfg_dev.GetInfoCH(id, ref info);
        }
        public bool GetInfoCHMonitor(int n_ch, string type, ref ptcBConfig.ChannelInfo info)
        {
            return iPtc.bcfg_dev.GetInfoCH(n_ch, type, ref info);
        }
        /// <summary>
        /// Get the last time value of the monitor ch
        /// </summary>
        public uint GetLastTimeValueCH()
        {
            return iPtc.bcfg_dev.time_mon;
        }
        /// <summary>
        /// Obtener el nombre del canal
        /// </summary>
        /// <param name="id">Nombre del canal</param>
        /// <param name="name">Valor actual</param>
        /// <returns>T/F</returns>
        public bool GetCHName(string id, ref string name)
        {
            ptcBConfig.ChannelInfo info = new ptcBConfig.ChannelInfo();
            name = "";
            bool st = iPtc.bconfig.GetInfoCH(id, ref info);
            if (st)
            {
                name = info.name;
            }
            return st;
        }
        /// <summary>
        /// Obtener la unidad del canal
        /// </summary>
        /// <param name="id">Nombre del canal</param>
        /// <param name="unity">Unidad del canal</param>
        /// <returns>T/F</returns>
        public bool GetCHUnity(string id, ref string unity)
        {
            ptcBConfig.ChannelInfo info = new ptcBConfig.ChannelInfo();
            unity = "";
            bool st = iPtc.bconfig.GetInfoCH(id, ref info);
            if (st)
            {
                unity = info.unidad;
            }
            return st;
        }
        /// <summary>
        /// Obtener el ID de canal del Template Name
        /// (Nombre que se le asigna en el archivo Template XML del dispositivo)
        /// </summary>
        /// <param name="name">Template Name</param>
        public string GetIDCHpName(string name)
        {
            return iPtc.bconfig.GetIDCHpName(name);
        }
        /// <summary>
        /// Obtener el numero de slot disponible en el CAN
        /// </summary>
        public int GetCAN_SlotAvailable()
        {
            return iPtc.bconfig.GetCAN_SlotAvailable();
        }
        /// <summary>
        /// Obtener la existencia de RX libre en el bus CAN
        /// </summary>
        public string GetCAN_SidRXFree()
        {
            return iPtc.bconfig.GetCAN_SidRXFree();
        }
        public void UpdateCANSubStatus()
        {
            iPtc.bconfig.UpdateCANSubStatus();
        }
        #endregion
        #region Channels function
        /// <summary>
        /// Obtengo la lista de archivos que hay en el taldavo
        /// </summary>
        /// <param name="list">Retorna la lista de archivos</param>
        /// <returns>Cantidad de archivos</returns>
        public int GetListFiles(ref filesAdqList[] list)
        {
            // list is null whenever there are no files, and the count is 0.
            list = null;
            if (iPtc.files == null) return 0;
            int alen = iPtc.files.Length;
            list = new filesAdqList[alen];
            for (int t = 0; t < iPtc.files.Length; t++)
            {
                list[t].name = iPtc.files[t].name;
                list[t].tam_str = iPtc.files[t].tam_unid;
                list[t].tam = iPtc.files[t].tam;
                list[t].duration = iPtc.files[t].duration;

                // duration is in milliseconds; 90,061,000 ms shows as "1d 01:01:01".
                TimeSpan ts = TimeSpan.FromMilliseconds(iPtc.files[t].duration);
                if (ts.Days > 0)
                    list[t].duration_str = string.Format("{0}d {1:D2}:{2:D2}:{3:D2}", ts.Days, ts.Hours, ts.Minutes, ts.Seconds);
                else
                    list[t].duration_str = string.Format("{0:D2}:{1:D2}:{2:D2}", ts.Hours, ts.Minutes, ts.Seconds);

                list[t].date = iPtc.files[t].date;
                // A fixed pattern; "/" is still swapped for the culture's date separator.
                list[t].date_str = list[t].date.ToString("yyyy/MM/dd HH:mm:ss");
            }
            return alen;
        }
        public ptcNG.userList[] users_list { get { return iPtc.lst_user; } }
        /// <summary>
        /// Obtengo la lista de canales para adquisición
        /// </summary>
        public ptcBConfig.CHAdq[] list_ch_adq { get { return iPtc.bconfig.list_ch_adq; } }
        public byte n_ch_adq { get { return iPtc.bconfig.n_ch_adq; } }
        public uint kb_min_adq { get { return iPtc.bconfig.kb_min_adq; } }
        public TimeSpan time_available_adq
        {
            get
            {
                // Available memory in KB divided by KB per minute gives minutes: 102,400 KB at 100
                // KB/min gives 1024 minutes.
                int tmin = (int)(iPtc.memory.tam_available / 1024);
                // With a rate of 0 the KB count itself is used as minutes.
                if (kb_min_adq != 0) tmin /= (int)kb_min_adq;
                return new TimeSpan(0, tmin, 0);
            }
        }
        public string GetMemory()
        {
            return ((double)(iPtc.memory.tam_available) / 1024 / 1024).ToString("F2") + "Mb" + 
                " de " + ((double)(iPtc.memory.tam_all) / 1024 / 1024).ToString("F2") + "Mb";
        }
        public int FreeMemoryLevel()
        {
            // Percent free, truncated; if tam_all is 0 the double division gives NaN or infinity
            // before the int cast.
            return (int)((double)(iPtc.memory.tam_available) / (double)(iPtc.memory.tam_all) * 100);
        }
        public string time_available_adq_str
        {
            get
            {
                // The hh format wraps at 24 h, so days are shown on their own: 1500 minutes gives
                // "1d 01:00:00".
                if (time_available_adq.Days > 0) return string.Format("{0}d {1:hh\\:mm\\:ss}", time_available_adq.Days, time_available_adq);
                return string.Format("{0:hh\\:mm\\:ss}", time_available_adq);
            }
        }
        public memoryTaldavo memory_sts { get { return iPtc.memory; } }
        public calibTaldavo calib_sts { get { return iPtc.calib; } }
        public string bios_version
        {
            get
            {
                // ADZ shows the low byte of the version as it is; other models add 1, so a low
                // byte of 2 gives "V3".
                if (_model == ptcDevice.DevCodes.ADZ)
                    return "V" + (iPtc.ident.version & 0xFF).ToString();
                else
                {
                    int version = ((iPtc.ident.version & 0xff) + 1);
                    return "V" + version.ToString();
                }
            }
        }
        public functionTaldavo[] functions { get { return iPtc.lst_functions; } }
        public ptcDef.ParamInfo[] parameters { get { return iPtc.list_params; } }
        public featuresDev[] features { get { return iPtc.lst_features; } }
        public circuitDev[] circuits { get { return iPtc.lst_circuits; } }
        public bool GetStatusCalendar(ref ptcBConfig.CHCalendarMon dsts)
        {
            return iPtc.bcfg_dev.GetCalendarStatus(ref dsts);
        }
        public bool GetCANBusMonitor(ref ptcBConfig.CHCANBusMon cmon)
        {
            return iPtc.bcfg_dev.GetCANBusMonitor(ref cmon);
        }
        /// <summary>
        /// Obtener la extensión para las gráficas del dispositivo conectado
        /// </summary>
        public string GetGraphicsExtension()
        {
            if (_model == ptcDevice.DevCodes.AD_DASH
                || _model == ptcDevice.DevCodes.ADZ)
                return ".bgph";
            return "";
        }
        public string GetConfigExtension()
        {
            switch (_model)
            {
                case ptcDevice.DevCodes.TALDAVO_NG:
                    return ".c5n";
                case ptcDevice.DevCodes.TALDAVO_BT:
                    return ".c8b";
                case ptcDevice.DevCodes.TALDAVO_SHIFT:
                    return ".c5s";
                case ptcDevice.DevCodes.TALDAVO_SHIFT_PTC:
                    return ".c5t";
                case ptcDevice.DevCodes.TALDAVO_MOTO_DRIVER:
                    return ".c8d";
                case ptcDevice.DevCodes.AD_DASH:
                case ptcDevice.DevCodes.ADZ:
                    return ".cadsh";
                default: break;
            }
            return "";
        }
        /// <summary>
        /// Obtener la extensión de configuración del dispositivo conectado
        /// </summary>
        public string GetEncConfigExtension()
        {
            return "";
        }
        public string GetCategoryParamExtension()
        {
            return ".fgac";
        }
        public string GetFirmwareExtension()
        {
            switch (_model)
            {
                case ptcDevice.DevCodes.TALDAVO_NG:
                    // ADL3 with version 0x1001 takes .f8n firmware; every other version takes
                    // .f5n.
                    if(iPtc.ident.version == 0x1001) return ".f8n";
                    return ".f5n";
                case ptcDevice.DevCodes.TALDAVO_BT:
                    return ".f8b";
                case ptcDevice.DevCodes.TALDAVO_SHIFT:
                    return ".f8s";
                case ptcDevice.DevCodes.TALDAVO_SHIFT_PTC:
                    return ".f8t";
                case ptcDevice.DevCodes.TALDAVO_MOTO_DRIVER:
                    return ".f8d";
                case ptcDevice.DevCodes.AD_DASH:
                    // Relies on bios_version, so the AD_DASH checks use the low byte plus 1.
                    if (bios_version == "V2") return ".fadsk";
                    else if (bios_version == "V3" || bios_version == "V4") return ".fadsr";
                    return ".fadsh";
                case ptcDevice.DevCodes.ADZ:
                    return ".fadz";
                default: break;
            }
            return "";
        }
        #endregion
        #endregion
    }
}
