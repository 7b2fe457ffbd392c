/*
 * Part of the ptcNG device class. It declares the structs and enums used to describe a connected
 * device and to report events to the UI, plus small members that mostly forward to state held in
 * iPtc. A UI notification is sent by filling every field of the shared paramUi and then calling
 * UiInvoke. The config history keeps snapshots of iPtc.bconfig in configChanges, with
 * configChangesIndex as a cursor: Save appends, Undo walks down and Redo walks up, each copying a
 * snapshot back into iPtc.bconfig. Whether a firmware file is accepted depends on _model, the
 * device's ident.version and bios_version.
 */
using System;
using System.Linq;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using System.Reflection;
using System.Diagnostics;
using System.IO.MemoryMappedFiles;
using Gavaghan.Geodesy;

namespace Taldavo
{
    public partial class ptcNG : IDisposable
    {

        // ************************************ CONST Y ESTRUCTURAS ************************************
        #region "CONST Y ESTRUCTURAS"
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        private delegate void ExceptionCallBack(Exception ex);
        /// <summary>
        /// Marked cdecl so that an instance can be passed to native code as a function pointer;
        /// each call carries one UiUpdate.
        /// </summary>
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        public delegate void UpdateUICallBack(UiUpdate param);

        /// <summary>
        /// One notification for the UI: cmd says what happened, status and code give the outcome,
        /// and data, msg and d_object carry an optional payload. Because it is a struct, a callback
        /// receives its own copy of the fields, although data and d_object still refer to the same
        /// array and object.
        /// </summary>
        public struct UiUpdate
        {
            public CmdCodes cmd;
            public int code;
            public ProcCodes status;
            public byte[] data;
            public string msg;
            public object d_object;
        };

        /// <summary>
        /// Values are implicit and positional, from PTC_DETECT = 0 to PTC_UPDATE_CIRCUITS_LIST =
        /// 29, so inserting a member renumbers every member after it. In this file Undo and Redo
        /// report PTC_SET_CONFIG rather than the PTC_CONFIG_HISTORY_UNDO/REDO values.
        /// </summary>
        public enum CmdCodes
        {
            PTC_DETECT = 0,
            PTC_REMOVE,
            PTC_ERROR,
            PTC_INITIALIZATION,
            PTC_PROCESS,
            PTC_BOOT_MODE,
            PTC_CHANGE_CONFIG,
            PTC_READ_CHANNELS,
            PTC_RTC,
            PTC_UPGRADE_PROGRESS,
            PTC_UPDATE_LIST_FILES,
            PTC_DOWNLOAD_PROGRESS,
            PTC_GET_CONFIG_DEV,
            PTC_REQUEST_DATA,
            PTC_READ_CHANNEL,
            PTC_CHANGE_MODE,
            PTC_UPLOAD_PROGRESS,
            PTC_SET_CONFIG,
            PTC_END_SET_CONFIG,
            PTC_GRAPHICS_PROGRESS,
            PTC_CHANGE_INFO,
            PTC_CONFIG_HISTORY_SAVE,
            PTC_CONFIG_HISTORY_UNDO,
            PTC_CONFIG_HISTORY_REDO,
            PTC_CONFIG_HISTORY_CLEAR,
            PTC_UPDATE_LIST_USERS,
            PTC_UPDATE_MODULES_LIST,
            PTC_UPDATE_PARAMETERS,
            PTC_DOWNLOADED_FILE,
            PTC_UPDATE_CIRCUITS_LIST,
        }

        /// <summary>
        /// Holds one command in progress: the command, its data, a stopwatch for its timeout, its
        /// status and the command held in cmd_pend.
        /// </summary>
        private struct ReceivCmd
        {
            public CmdRxCodes cmd;
            public object data;
            public Stopwatch timeout;
            public ProcCodes status;
            public CmdRxCodes cmd_pend;
        }

        /// <summary>
        /// NONE is 0, so a default ReceivCmd holds no command. The other members number from 1 in
        /// declaration order, so adding one anywhere but the end changes the values of those after
        /// it.
        /// </summary>
        public enum CmdRxCodes
        {
            NONE = 0,
            NEW_CONFIG,             //Nuevos datos de configuracion
            NEW_INFO_GRAL,          //Nuevos datos generales
            RESET_DEVICE,           //Reset de dispositivo
            GET_CONFIG,             //configuracion actual del dispositico
            GET_INFO_GRAL,          //informacion general del dispositico
            GET_LIST_FILES,         //listado de archivos
            GET_FILE,               //Obtener un archivo
            SAVE_FILE_CONFIG,       //Guardar a archivo configuracion
            LOAD_FILE_CONFIG,       //Cargar configuracion de archivo
            SEND_FIRMWARE,          //Enviar firmware al dispositivo
            AUTHENTICATE,
            SAVE_FILE_INFO_GRAL,
            LOAD_FILE_INFO_GRAL,
            SET_RTC,
            SET_DEV_DEFAULT_CONFIG,
            SET_SERIAL,
            SEND_CONFIG,
            SEND_INFO_GRAL,
            SET_CH_VALUE,
            GET_LIST_USERS,
            SET_USER,
            DEL_ALL_FILES,
            DEL_FILE,
            GET_ACQFILE_GPS_DATA,
            CANCEL_DOWNLOAD,
            SET_NPLACA,
            SET_CODE,
            SET_FILTERS_CH,
            LOAD_ORIGINAL_FILE,
            SET_MODE_TESTING,
            SEND_GEN_SIGNAL,
            GET_GEN_SIGNAL,
            LOAD_FILE_GEN_SIGNAL,
            SAVE_FILE_GEN_SIGNAL,
            SET_CH_VALUE_LIST,
            DELETE_MULTIPLE_FILES,
            GET_MULTIPLE_FILES,
            SEND_MULTIGEN,
            GET_MULTIGEN,
            LOAD_FILE_MULTIGEN,
            SAVE_FILE_MULTIGEN,
            CANCEL_UPLOAD,
            LOAD_ACQFILE,
            GET_MERGE_CHANNELS,
            EXPORT_CHS_DATA,
            SEND_GRAPHICS_DATA,
            SEND_CALIB,
            GET_CALIB,
            SEND_CONFIG_SHIFT_LIGHTS,
            SET_SETTINGS,
            SEND_LOGO,
            SET_CATEGORY,
            SEND_PARAM,
            GET_PARAM,
            SEND_LAP_CMD,
            SEND_SCREEN_EVT,
            GET_MODULES,
            SET_MEMBERSHIP,
            GET_CIRCUITS,
            SET_CIRCUIT,
        }

        /// <summary>
        /// OK (0) is the only success value; OK_NO_ANSWER is 14, so a test for == OK treats it as a
        /// failure unless it is checked separately.
        /// </summary>
        public enum ReturnCodes
        {
            OK = 0,
            ERR_UNK,
            ERR_PARAM,
            ERR_TIMEOUT,
            ERR_FORMAT,
            ERR_CRC,
            ERR_SEND,
            ERR_RECEIV,
            ERR_INCOMPATIBLE,
            ERR_REJECT,
            ERR_BUSY,
            ERR_LIMIT_MAX,
            ERR_INVALID_FILE,
            ERR_NO_ACCESS,
            OK_NO_ANSWER,
            ERR_CANCEL
        }

        /// <summary>
        /// NONE (0) is what error_code holds in a fresh infoTaldavo.
        /// </summary>
        public enum ErrorCodes
        {
            NONE = 0,
            GET_IDENTIF,
            GET_ACCESS,
            GET_STATUS,
            GET_MODE,
            GET_BINFO,
            GET_BCONFIG,
            GET_RTC,
            GET_STS_MEMORY,
            GET_FILES_LIST
        }

        private enum TypeAutoRead
        {
            RTC = 0,
        }

        /// <summary>
        /// Identity fields of the device. CheckFirmwareExtension compares version with 4097 to
        /// choose the TALDAVO_NG firmware extension, and GetModel starts from model.
        /// </summary>
        public struct identTaldavo
        {
            public string protocol;
            public string model;
            public string serie;
            public string firmware;
            public string username;
            public UInt32 access;
            public string nplaca;
            public ushort version;
            public float n_firmware;
            public float n_protocol;
        }

        /// <summary>
        /// UNK is 0, which is what init_sts and init_sts_prev hold in a fresh infoTaldavo.
        /// </summary>
        public enum InitializeCodes
        {
            UNK = 0,
            FAIL,
            REINITIALIZE,
            INITIALIZE,
            INCOMPATIBLE,
            COMPLETE
        }

        /// <summary>
        /// OK is 0, the default for any new status field; per their comments, WAIT and PROCESSING
        /// mean 'not finished yet' rather than failed.
        /// </summary>
        public enum ProcCodes
        {
            OK = 0,
            ERR,
            BUSY,
            WAIT,        //espera que otro proceso termine
            PROCESSING,  //el proceso no ha terminado
            DENY_ACCESS
        }

        public struct userTaldavo
        {
            public string username;
            public string password;
            public UInt32 access;
        }

        public struct userList
        {
            public byte n_user;
            public string username;
            public UInt32 access;
        }

        public struct setUserTaldavo
        {
            public byte num;
            public bool onlyPassword;
            public userTaldavo info;
        }

        /// <summary>
        /// invalid_blocks is an array, so it is null in a default instance until it is assigned.
        /// </summary>
        public struct memoryTaldavo
        {
            public UInt32 tam_all;
            public UInt32 tam_healthy;
            public UInt16[] invalid_blocks;
            public UInt16 init_block;
            public UInt16 end_block;
            public UInt32 tam_available;
        };

        public struct calibTaldavo
        {
            public byte adc;
        };

        public struct ptcFunction
        {
            public byte number;
            public byte state;
            public byte[] code;
        };

        public struct functionTaldavo
        {
            public string description;
            public byte funcion;
            public bool active;
            public bool test_mode;
            public UInt32 timetest_min;
        };

        public struct featuresDev
        {
            public string description;
            public ptcDef.FeatureCodeAdz feature;
            public ptcDef.FeatureState state;
            public ptcDef.FeatureMode mode;
            public int available_time;  //-1 : desabilitado / 0 : condicion no cumplida / >0 : tiempo disponible
            public DateTime start_time;
            public DateTime end_time;
        }

        public struct circuitDev
        {
            public byte reference;
            public string name;
            public double latitude;
            public double longitude;
        }

        /// <summary>
        /// One acquisition file: files holds its parts as fileAdqInt entries, each numbered by
        /// n_part. The sizes tam and full_size are kept separately from the display text tam_unid.
        /// </summary>
        public struct filesAdq
        {
            public string name;
            public UInt32 tam;
            public UInt32 full_size;
            public string tam_unid;
            public UInt32 duration;
            public byte n_sec;
            public DateTime date;
            public fileAdqInt[] files;
        };

        /// <summary>
        /// Display form of a file entry: the numeric tam, duration and date are kept alongside
        /// their preformatted string forms.
        /// </summary>
        public struct filesAdqList
        {
            public string name;
            public string tam_str;
            public uint tam;
            public uint duration;
            public DateTime date;
            public string duration_str;
            public string date_str;
        };

        /// <summary>
        /// Here name is raw bytes, while the public entries carry it as a string; fileAdqInt keeps
        /// both, as name and name_byte.
        /// </summary>
        private struct filesAdqComm
        {
            public UInt32 tam;
            public byte[] name;
            public UInt32 duration;
            public UInt32 full_size;
        }

        public struct fileDownload
        {
            public string name;
            public string path;
        };

        private struct Files_List
        {
            public fileDownload[] files;
            public int off;
        };

        private struct ChValue_List
        {
            public ptcBConfig.ChMonitorValue[] data;
            public int off;
        };

        public struct fileAdqInt
        {
            public string name;
            public byte[] name_byte;
            public UInt32 tam;
            public UInt32 full_size;
            public UInt32 duration;
            public byte n_part;
            public byte[] data;
        }

        public struct adqChannels
        {
            public string namefile;
            public string[] chs;
            public uint rate;
        };

        public struct filterChannels
        {
            public string namefile;
            public ptcAdq.filterChannel[] chfilters;
        };


        /// <summary>
        /// Everything held about one device. Several members come in pairs: bconfig/bcfg_dev,
        /// gsignal/gsig_dev, mgen/mgen_dev and binfo/bifo_adq. In this file the setters and the
        /// history work on the first member of each pair, and the second is only read, through
        /// dev_name_config, GetParamGSignal, GetParamMGen and the _Dev methods. Being a struct, it
        /// must be changed in place through iPtc; changes made to a copy in a local variable leave
        /// iPtc untouched.
        /// </summary>
        public struct infoTaldavo
        {
            public InitializeCodes init_sts;
            public InitializeCodes init_sts_prev;
            public ptcDef.StatusCodes status;
            public ptcDef.ModeCodes mode;
            public UInt32 settings;
            public identTaldavo ident;
            public userTaldavo user;
            public ptcBInfo binfo;
            public ptcBInfo bifo_adq;
            public ptcBConfig bconfig;
            public ptcBConfig bcfg_dev;
            public string fileadq_dt;
            public DateTime rtc;
            public memoryTaldavo memory;
            public calibTaldavo calib;
            public filesAdq[] files;
            public userList[] lst_user;
            public ptcDef.ParamInfo[] list_params;
            public functionTaldavo[] lst_functions;
            public featuresDev[] lst_features;
            public circuitDev[] lst_circuits;
            public ErrorCodes error_code;
            public ptcGenSignal gsignal;
            public ptcGenSignal gsig_dev;
            public ptcMultiGen mgen;
            public ptcMultiGen mgen_dev;
        };

        private struct ptcAutoRead
        {
            public int type;
            public int n_req;
            public int n_err;
            public int t_out;
        }

        /// <summary>
        /// Backs monitor_canbus and the save-original-file methods through _cnfdll; both flags are
        /// false by default.
        /// </summary>
        private struct configDll
        {
            public bool save_orig_file;
            public bool monitor_canbus;
        }

        private struct firmwareUpgrade
        {
            public bool active;
            public string namefile;
            public DateTime time;
        }
        #endregion

        // ********************************** VARIABLES ***********************************************
        #region "VARIABLES"
        private static readonly log4net.ILog log = log4net.LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);
        #endregion

        /// <summary>
        /// Accepts a firmware file name only when its extension is the one expected for the
        /// connected device. The extension is the text after the last '.', e.g. 'fw_1.2.f8n' splits
        /// into three pieces and gives '.f8n'; a name with no dot gives '.' plus the whole name,
        /// which never matches. Comparisons are exact and case-sensitive, so '.F8N' is rejected.
        /// Names shorter than 4 characters, and models not listed here, return false.
        /// </summary>
        private bool CheckFirmwareExtension(string nfile)
        {
            if (nfile.Length < 4) return false;
            string[] nfs = nfile.Split('.');
            string ext = "." + nfs[nfs.Length - 1];

            if (_model == ptcDevice.DevCodes.TALDAVO_NG)
            {
                // For TALDAVO_NG, ident.version 4097 selects one extension and any other version
                // selects the other.
                if (iPtc.ident.version == 4097)
                {
                    if (ext == ".f8n") return true;
                }
                else
                {
                    if (ext == ".f5n") return true;
                }
            }
            else if (_model == ptcDevice.DevCodes.TALDAVO_BT)
            {
                if (ext == ".f8b") return true;
            }
            else if (_model == ptcDevice.DevCodes.TALDAVO_SHIFT)
            {
                if (ext == ".f8s") return true;
            }
            else if (_model == ptcDevice.DevCodes.TALDAVO_SHIFT_PTC)
            {
                if (ext == ".f8t") return true;
            }
            else if (_model == ptcDevice.DevCodes.TALDAVO_MOTO_DRIVER)
            {
                if (ext == ".f8d") return true;
            }
            else if (_model == ptcDevice.DevCodes.AD_DASH)
            {
                // bios_version V2, then V3 or V4, then any other value including null, each accept
                // exactly one extension.
                if (bios_version == "V2")
                {
                    if (ext == ".fadsk") return true;
                    else return false;
                }
                else if (bios_version == "V3" || bios_version == "V4")
                {
                    if (ext == ".fadsr") return true;
                    else return false;
                }
                else
                {
                    if (ext == ".fadsh") return true;
                }
            } else if (_model == ptcDevice.DevCodes.ADZ)
            {
                if(ext == ".fadz") return true;
            }
            return false;
        }



        public bool SetReferenceCH_Gps(string id_latitude, string id_longitude, string id_speed)
        {
            // Forwards the three channel ids to bconfig and returns its result unchanged.
            return iPtc.bconfig.SetCH_Gps(id_latitude, id_longitude,id_speed);
        }


        /// <summary>
        /// ADZ returns the model text as it is. Otherwise bios_version V3 appends ' (r1)' and V4
        /// appends ' (r2)', e.g. model 'X' with V4 gives 'X (r2)'; any other version leaves the
        /// text unchanged.
        /// </summary>
        public String GetModel()
        {
            string name = iPtc.ident.model;
            if(_model == ptcDevice.DevCodes.ADZ)
            {
                return name;
            }
            if(bios_version == "V3"){
                name += " (r1)";
            }else if(bios_version == "V4")
            {
                name += " (r2)";
            }
            return name;
        }

        #region "Funciones Taldavo CONFIG"

        /// <summary>
        /// The plain names read bconfig, the config that the history methods snapshot and restore;
        /// the dev_ names read bcfg_dev.
        /// </summary>
        public string name_config_full { get { return iPtc.bconfig.name_config_full; } }
        public string name_config { get { return iPtc.bconfig.name_config; } }
        public string dev_name_config { get { return iPtc.bcfg_dev.name_config; } }
        public string dev_name_config_full { get { return iPtc.bcfg_dev.name_config_full; } }

        public uint settings
        {
            get
            {
                return iPtc.settings;
            }
        }

        public bool monitor_canbus {
            get {
                // Reads and writes the flag inside the _cnfdll struct directly, which compiles
                // only because _cnfdll is a field and not a property.
                return _cnfdll.monitor_canbus;
            }
            set {
                _cnfdll.monitor_canbus = value;
            }
        }
        #endregion

        #region "Funciones Taldavo Signal"

        public string name_cnf_gsignal { get { return iPtc.gsignal.name_config_full; } }

        public bool SetConfigGSignal(ptcGenSignal.GenSignalCnf cnf)
        {
            // Writes to gsignal; GetParamGSignal reads from gsig_dev instead.
            return iPtc.gsignal.SetConfig(cnf);
        }

        public void GetConfigGSignal(ref ptcGenSignal.GenSignalCnf cnf)
        {
            iPtc.gsignal.GetConfig(ref cnf);
        }

        public void GetParamGSignal(ref ptcGenSignal.paramGenSignal param)
        {
            // Reads gsig_dev, not gsignal, so it can differ from what SetConfigGSignal last wrote.
            iPtc.gsig_dev.GetParam(ref param);
        }
        #endregion
        #region "Functions Taldavo MultiGen"

        public string[] GetListTypeCH()
        {
            return iPtc.bconfig.list_ch_types;
        }

        public ptcBConfig.CHMotoDriver_SimRefs GetMDriver_CHSim_link(string id)
        {
            return iPtc.bconfig.GetMDriver_CHSim_refs(id);
        }

        public string name_cnf_mgen { get { return iPtc.mgen.name_config_full; } }

        public bool SetConfigMGen(ptcMultiGen.MultiGen_Config cnf)
        {
            // Returns true only when mgen.SetConfig succeeds.
            if (iPtc.mgen.SetConfig(cnf))
            {
                return true;
            }
            return false;
        }

        public void GetConfigMGen(ref ptcMultiGen.MultiGen_Config cnf)
        {
            iPtc.mgen.GetConfig(ref cnf);
        }
        public void GetParamMGen(ref ptcMultiGen.MultiGen_Config cnf)
        {
            // Despite the Param name, fills cnf from mgen_dev's GetConfig, so it returns
            // mgen_dev's settings rather than mgen's.
            iPtc.mgen_dev.GetConfig(ref cnf);
        }

        public bool SetDataChMGen(string id, ptcMultiGen.MultiGen_ChSample[] samples)
        {
            // Hands the samples for channel id to mgen and reports whether it accepted them.
            if (iPtc.mgen.SetDataCH(id, samples))
            {
                return true;
            }
            return false;
        }

        public bool GetDataChMGen(string id, ref ptcMultiGen.MultiGen_ChSample[] samples)
        {
            return iPtc.mgen.GetDataCH(id,ref samples);
        }

        /// <summary>
        /// Read from mgen.estimate_size on every access.
        /// </summary>
        public uint mgen_data_size { get { return iPtc.mgen.estimate_size; } }
        #endregion

        #region "Funciones Adq File"
        public byte GetNumberCH_Adq()
        {
            // Like the other Adq methods here, reads from the file loaded into _fileAdq through
            // b_adq.cnf; this one returns its channel count.
            return _fileAdq.b_adq.cnf.ch_cant;
        }

        public bool GetInfoCh_Adq(byte idx, ref ptcBAdq.ChannelInfoFull chinfo)
        {
            // chinfo is filled through an out argument, so whatever it held on entry is replaced;
            // the bool is GetChannelInfoIdx's result.
            return _fileAdq.b_adq.cnf.GetChannelInfoIdx(idx, out chinfo);
        }

        public bool GetValueCh_Adq(byte idx, ref float[] value)
        {
            // As with chinfo, value is overwritten through out whatever it held.
            return _fileAdq.b_adq.cnf.GetChannelValue(idx, out value);
        }

        public void FreeAdqFile()
        {
            // Replaces _fileAdq with a new default instance, which the Adq readers above then see
            // in place of the loaded file.
            _fileAdq = new ptcAdq.fileADQ();
        }

        public UInt32 GetDuracionAdq()
        {
            return _fileAdq.b_adq.cnf.acq_duration;
        }
        #endregion
        #region "Functions Taldavo Dev"
        /*******DEV Functions ********/
        public bool GetConfigCH_Dev(string id, ref object cnf)
        {
            // cnf is an object, so the caller casts it back to the channel's config type.
            return iPtc.bcfg_dev.GetConfig(id,ref cnf);
        }
        public ptcBConfig.CHMotoDriver_SimRefs  GetMDriver_CHSim_link_Dev(string id)
        {
            return iPtc.bcfg_dev.GetMDriver_CHSim_refs(id);
        }
        #endregion

        /// <summary>
        /// Copies the snapshot at configChangesIndex back into iPtc.bconfig, then moves the cursor
        /// down by one. After saves A, B and C the index is 2, so the first Undo restores C (the
        /// state just saved) and leaves 1. The next restores B, then A leaves the cursor at -1, and
        /// at -1 Undo does nothing.
        /// </summary>
        public void ConfigHistoryUndo()
        {
            if (configChangesIndex >= 0 && configChangesIndex < configChanges.Count)
            {
                iPtc.bconfig = (ptcBConfig)configChanges[configChangesIndex].Clone();
                configChangesIndex--;
                // Every field of the shared paramUi is reset before UiInvoke, so no payload from
                // an earlier notification goes out with this one.
                paramUi.code = 0;
                paramUi.cmd = CmdCodes.PTC_SET_CONFIG;
                paramUi.data = null;
                paramUi.d_object = null;
                paramUi.msg = "";
                paramUi.status = ProcCodes.OK;
                UiInvoke();
            }
        }
        public bool ConfigHistoryAvailableUndo()
        {
            // True while the cursor is 0 or more, that is, while Undo would restore something.
            return configChangesIndex >= 0;
        }
        /// <summary>
        /// From -1 the cursor first jumps to 0; then Redo restores the snapshot at the cursor and
        /// moves it up. With A, B and C undone to -1, Redo restores A (index 1), then B (2), then C
        /// (3). At 3, equal to Count, Redo does nothing.
        /// </summary>
        public void ConfigHistoryRedo()
        {
            if (configChangesIndex < 0 && configChanges.Count > 0) configChangesIndex = 0;
            if (configChangesIndex >= 0 && configChangesIndex < configChanges.Count)
            {
                iPtc.bconfig = (ptcBConfig)configChanges[configChangesIndex].Clone();
                configChangesIndex++;

                paramUi.code = 0;
                paramUi.cmd = CmdCodes.PTC_SET_CONFIG;
                paramUi.data = null;
                paramUi.d_object = null;
                paramUi.msg = "";
                paramUi.status = ProcCodes.OK;
                UiInvoke();
            }
        }
        public bool ConfigHistoryAvailableRedo()
        {
            // True while the cursor is below Count, including -1 after a full undo; false once
            // Redo has passed the last entry or the list is empty.
            return configChanges.Count > 0 && configChangesIndex < configChanges.Count;
        }
        public void ConfigHistoryClear()
        {
            // An empty list is skipped, so no notification is sent when there is nothing to clear;
            // afterwards the cursor is -1 and both Available checks return false.
            if (configChanges.Count > 0)
            {
                configChanges.Clear();
                configChangesIndex = -1;

                paramUi.code = 0;
                paramUi.cmd = CmdCodes.PTC_CONFIG_HISTORY_CLEAR;
                paramUi.data = null;
                paramUi.d_object = null;
                paramUi.msg = "";
                paramUi.status = ProcCodes.OK;
                UiInvoke();
            }
        }
        /// <summary>
        /// Appends a snapshot of iPtc.bconfig unless it serialises to the same bytes as the last
        /// entry in the list. Entries after the cursor are kept: the new snapshot goes at the end
        /// and the cursor moves to it. When the list already holds CONFIG_HISTORY_MAX entries the
        /// oldest is dropped first, so at a limit of N entry 0 goes and the new one lands at index
        /// N-1. An empty list always takes the snapshot without comparing.
        /// </summary>
        public void ConfigHistorySave()
        {
            if (configChanges.Count > 0)
            {
                ptcBConfig.ConfigIdent ident = new ptcBConfig.ConfigIdent();
                ident.model = iPtc.ident.model;
                // Both configs are serialised with this same ident and devPtc.alignment, so any
                // byte difference comes from config content alone.
                ident.firmware = ptcDef.SUPPORT_MODELS_FIRMWARE[5][2].ToString();

                //dato actual
                byte[] b_last = null;
                // If either config fails to serialise, the method returns without saving or
                // notifying.
                if (iPtc.bconfig.GenConfig(ref b_last, devPtc.alignment, ident) != ptcBConfig.ReturnCodes.OK)
                {
                    return;
                }
                //dato anterior
                byte[] b_pend = null;
                // The comparison is with the last entry in the list, not the entry at the cursor.
                if (configChanges[configChanges.Count - 1].GenConfig(ref b_pend, devPtc.alignment, ident) != ptcBConfig.ReturnCodes.OK)
                {
                    return;
                }
                // Son iguales el dato actual y el anterior?
                if (b_last.SequenceEqual(b_pend))
                {
                    return;
                }
            }


            if (configChanges.Count >= CONFIG_HISTORY_MAX)
            {
                configChanges.RemoveAt(0);
            }

            configChanges.Add((ptcBConfig)iPtc.bconfig.Clone());
            // The cursor now points at the new entry, so the next Undo restores this same state.
            configChangesIndex = configChanges.Count - 1;

            paramUi.code = 0;
            paramUi.cmd = CmdCodes.PTC_CONFIG_HISTORY_SAVE;
            paramUi.data = null;
            paramUi.d_object = null;
            paramUi.msg = "";
            paramUi.status = ProcCodes.OK;
            UiInvoke();
        }
        #region "Funciones ptcDefine Dll"
        public void SetSaveOriginalFile(bool enabled)
        {
            // Sets the flag in _cnfdll; GetSaveOriginalFile returns whatever was last set here, or
            // false by default.
            _cnfdll.save_orig_file = enabled;
        }
        
        public bool GetSaveOriginalFile()
        {
            return _cnfdll.save_orig_file;
        }
        #endregion
    }
}
