/*
 * Drives one Taldavo-family USB device through libusbK: it finds the device, opens one bulk IN and
 * one bulk OUT stream, and moves byte buffers over them in normal or boot mode. The constructor
 * picks the model's rows from the parallel tables, builds a VID/PID match pattern, and starts a
 * hot-plug watcher. On every plug or unplug, SetDevice re-runs discovery and calls the attach or
 * remove delegate. SendData/ReceivData work only when the device is not in boot mode, and
 * BootSendData/BootReceivData only when it is. Each transfer method stores any caught exception
 * for dev_exception.
 */
using System;
using System.Text;
using libusbK;
using System.Runtime.InteropServices;

using log4net;
using System.Reflection;


namespace Taldavo
{
    /// <summary>
    /// Wraps one USB device. The open device handle, its two streams and the boot-mode flag are
    /// replaced on every call to SetDevice.
    /// </summary>
    public class ptcDevice
    {
        /// <summary>
        /// A log4net logger named after the declaring type. SetDevice and the transfer methods
        /// write caught exceptions to it before storing them.
        /// </summary>
        private static readonly ILog log = LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);

        /// <summary>
        /// Model codes. Each value from TALDAVO_NG up to ADZ is used directly as the row index into
        /// USB_PID_VID_LIST, NAME_MODEL, ALIGNMENT_MODEL, TAM_DATA_TX_MAX_MODEL and FLASH_MODEL.
        /// </summary>
        public enum DevCodes
        {
            UNK=-1,
            TALDAVO_NG = 0,
            TALDAVO_SHIFT,
            TALDAVO_BT,
            TALDAVO_SHIFT_PTC,
            TALDAVO_MOTO_DRIVER,
            AD_DASH,
            ADZ,
            CANT
        }
        public static string NAME_MODEL_TALDAVO_NG = "TaldavoNG";
        public static string NAME_MODEL_TALDAVO_SHIFT = "TaldavoShift";
        public static string NAME_MODEL_TALDAVO_BT = "TaldavoBT";
        public static string NAME_MODEL_TALDAVO_SHIFT_PTC = "TaldavoShiftPTC";
        public static string NAME_MODEL_TALDAVO_MOTO_DRIVER = "MotoDriver";
        public static string NAME_MODEL_AD_DASH = "AdDash";
        public static string NAME_MODEL_ADZ = "ADZ";

        /// <summary>
        /// Signature of the callbacks that SetDevice raises. They are always invoked with null
        /// sender and null EventArgs.
        /// </summary>
        public delegate void ProcAttachRemove(object sender, EventArgs e);
        private ProcAttachRemove attachEvent;
        private ProcAttachRemove deAttachEvent;

        /// <summary>
        /// One row per model in DevCodes order. The columns are read through USB_VID_IDX,
        /// USB_PID_IDX and USB_PID_BOOT_IDX, and the first two columns fill the hot-plug match
        /// pattern.
        /// </summary>
        private readonly int[][] USB_PID_VID_LIST =
        {
            new []{0x04B4,0x1142,0x1143},
            new []{0x04B4,0x1160,0x1143},
            new []{0x04B4,0x1170,0x1143},
            new []{0x04B4,0x1180,0x1143},
            new []{0x04B4,0x1175,0x1143},
            new []{0xFF10,0x1000,0x1001},
            new []{0xFF10,0x1001,0x1001}
        };
        /// <summary>
        /// The order of this table, and of ALIGNMENT_MODEL, TAM_DATA_TX_MAX_MODEL and FLASH_MODEL,
        /// must follow DevCodes from TALDAVO_NG to ADZ.
        /// </summary>
        public readonly string[] NAME_MODEL ={
            NAME_MODEL_TALDAVO_NG,
            NAME_MODEL_TALDAVO_SHIFT,
            NAME_MODEL_TALDAVO_BT,
            NAME_MODEL_TALDAVO_SHIFT_PTC,
            NAME_MODEL_TALDAVO_MOTO_DRIVER,
            NAME_MODEL_AD_DASH,
            NAME_MODEL_ADZ};

        /// <summary>
        /// Chunk size for writes to older devices and for boot writes. SendData also uses it as the
        /// mask width when deciding whether to send the trailing one-byte write.
        /// </summary>
        public const int USB_PAQ_MAX_OUT=64;
        /// <summary>
        /// Transfer size given to the OUT stream when SetDevice classes the device as version 2 or
        /// later.
        /// </summary>
        public const int USB_PAQ_MAX_OUT_V2 = 32768;
        /// <summary>
        /// Size of the temporary buffer and of each read request in ReceivData and BootReceivData,
        /// so one call returns at most this many bytes.
        /// </summary>
        public const int USB_PAQ_MAX_IN=65600;
        public const int USB_VID_IDX = 0;
        public const int USB_PID_IDX = 1;
        public const int USB_PID_BOOT_IDX = 2;

        private readonly byte[] ALIGNMENT_MODEL ={ 0, 0, 0, 0, 0, 0, 0 };
        /// <summary>
        /// Per-model transmit limits. data_tx_max returns the selected one, and the two derived
        /// properties subtract 3 or 9 bytes from it.
        /// </summary>
        private const int TAM_DATA_TX_MAX_TALDAVO_NG = 2 * 1024 + 3;
        private const int TAM_DATA_TX_MAX_TALDAVO_SHIFT = 2 * 1024 + 3;
        private const int TAM_DATA_TX_MAX_TALDAVO_BT = 2 * 1024 + 3;
        private const int TAM_DATA_TX_MAX_TALDAVO_SHIFT_PTC = 2 * 1024 + 3;
        private const int TAM_DATA_TX_MAX_TALDAVO_MOTO_DRIVER = 2 * 1024 + 3;
        private const int TAM_DATA_TX_MAX_AD_DASH = 32 * 1024 + 9;
        private const int TAM_DATA_TX_MAX_ADZ = 32 * 1024 + 9;
        private readonly int[] TAM_DATA_TX_MAX_MODEL = { TAM_DATA_TX_MAX_TALDAVO_NG,
                                                           TAM_DATA_TX_MAX_TALDAVO_SHIFT,
                                                           TAM_DATA_TX_MAX_TALDAVO_BT,
                                                           TAM_DATA_TX_MAX_TALDAVO_SHIFT_PTC,
                                                           TAM_DATA_TX_MAX_TALDAVO_MOTO_DRIVER,
                                                           TAM_DATA_TX_MAX_AD_DASH,
                                                           TAM_DATA_TX_MAX_ADZ};
        /// <summary>
        /// Column indices into each FLASH_MODEL row: the array count and the block size.
        /// </summary>
        public const int FLASH_CANT_ARRAYS_IDX = 0;
        public const int FLASH_TAM_BLOCK_IDX = 1;
        public readonly int[][] FLASH_MODEL =
        {
            new []{ 2, 256 },
            new []{ 2, 256 },
            new []{ 2, 256 },
            new []{ 2, 256 },
            new []{ 2, 256 },
            new []{ 2, 256 },
            new []{ 2, 256 },
        };
        public const ushort TALDAVO_DEV_REV_1 = 0x1001;

        /// <summary>
        /// Model state copied from the tables in the constructor and never changed afterwards.
        /// </summary>
        private DevCodes _model;
        private string _namemodel;
        private int[] _vid_pid;
        private byte _align;
        /// <summary>
        /// The open libusbK device. SetDevice sets it to null when it starts and again on an
        /// exception; isConnected and Reset test it for null.
        /// </summary>
        private UsbK ptcUsbDev;

        /// <summary>
        /// Pipe info and descriptors found by the last SetDevice. Reset flushes and aborts the two
        /// PipeIds stored here.
        /// </summary>
        private WINUSB_PIPE_INFORMATION pipeInfoRead;
        private USB_INTERFACE_DESCRIPTOR interfaceDescriptorRead;
        private WINUSB_PIPE_INFORMATION pipeInfoWrite;
        private USB_INTERFACE_DESCRIPTOR interfaceDescriptorWrite;
        private LstK usbDevices;
        /// <summary>
        /// Streams for the 0x81 IN pipe and the 0x02 OUT pipe. SetDevice starts them only when both
        /// exist.
        /// </summary>
        private StmK _inEpData;
        private StmK _outEpData;

        /// <summary>
        /// The last exception caught by SetDevice, a transfer method or Reset. It stays set until
        /// ClearException or the next SetDevice.
        /// </summary>
        private Exception _devException;
        /// <summary>
        /// Round-robin counters. ReceivData advances _epBulkInSel and wraps it at _epBulkInCant.
        /// SetDevice sets the count to 0, so the selector returns to 0 after every read.
        /// </summary>
        private byte _epBulkInSel;
        private byte _epBulkInCant;
        private byte _epBulkOutSel;
        private byte _epBulkOutCant;
        /// <summary>
        /// True when the device reports a major version byte of 0 and a non-zero minor byte. It
        /// decides which pair of transfer methods is allowed to run.
        /// </summary>
        private bool _modeboot;

        private int _data_max_tx;

        private int _flash_n_array;
        private int _flash_tam_block;

        /// <summary>
        /// Callback structs passed by reference to the StmK constructors.
        /// </summary>
        private KSTM_CALLBACK callbackRead;
        private KSTM_CALLBACK callbackWrite;
        /// <summary>
        /// Re-entrancy guard for SetDevice. While it is set, SetDevice returns false at once and
        /// isConnected reports false.
        /// </summary>
        private bool is_busy;

        /// <summary>
        /// Time of the last read. A send that starts less than 5 ms after it first sleeps 3 ms.
        /// </summary>
        private DateTime commDelay = DateTime.UtcNow;

        /// <summary>
        /// Stream timeouts in milliseconds. They are OR'd into the KSTM_FLAG value together with
        /// USE_TIMEOUT.
        /// </summary>
        const int TIME_OUT_TX = 2000;
        const int TIME_OUT_RX = 2000;
        /// <summary>
        /// Hot-plug handle and its parameters. mHotParams.PatternMatch.DeviceID is also reused by
        /// SetDevice as the enumeration filter.
        /// </summary>
        private HotK mHotK;
        private KHOT_PARAMS mHotParams;

        /// <summary>
        /// Sets defaults, then overwrites them with the table rows for mdl. HotK is created last so
        /// that its callbacks see a complete match pattern.
        /// </summary>
        public ptcDevice(DevCodes mdl, ProcAttachRemove procAttach, ProcAttachRemove procRemove)
        {
            is_busy = false;

            _model = DevCodes.UNK;
            _namemodel = "";
            _vid_pid = null;
            _align = 1;

            _inEpData = null;
            _outEpData = null;
            ptcUsbDev = null;
            _devException = null;

            _modeboot = false;

            _data_max_tx = USB_PAQ_MAX_OUT;

            _flash_n_array = 1;
            _flash_tam_block = USB_PAQ_MAX_OUT;

            attachEvent = procAttach;
            deAttachEvent = procRemove;

            // Every table is indexed by (int)mdl, so the table order must stay in step with
            // DevCodes.
            if (((int)mdl >= 0) || ((int)mdl < (int)DevCodes.CANT))
            {
                _model = mdl;
                _namemodel = NAME_MODEL[(int)_model];
                _vid_pid = USB_PID_VID_LIST[(int)_model];
                _align = ALIGNMENT_MODEL[(int)_model];
                _epBulkInSel = 0;
                _epBulkOutSel = 0;
                _epBulkInCant = 0;
                _epBulkOutCant = 0;
                _data_max_tx = TAM_DATA_TX_MAX_MODEL[(int)_model];
                _flash_n_array = FLASH_MODEL[(int)_model][FLASH_CANT_ARRAYS_IDX];
                _flash_tam_block = FLASH_MODEL[(int)_model][FLASH_TAM_BLOCK_IDX];
            }


            // Produces a pattern of the form USB\VID_xxxx&PID_yyyy*, with four upper-case hex
            // digits each, from columns 0 and 1 of the model's row. The trailing * matches any
            // suffix of the instance ID.
            mHotParams.PatternMatch.DeviceID = String.Format("USB\\VID_{0:X4}&PID_{1:X4}*", _vid_pid[0], _vid_pid[1]);
            mHotParams.OnHotPlug = OnHotPlug;
            mHotParams.Flags = KHOT_FLAG.PLUG_ALL_ON_INIT;

            // With PLUG_ALL_ON_INIT, devices already present are reported to OnHotPlug as arrivals
            // when the watcher starts, so SetDevice can run from inside this constructor.
            mHotK = new HotK(ref mHotParams);
        }
        /// <summary>
        /// Arrival and removal are handled the same way. SetDevice re-enumerates everything, and
        /// its outcome decides whether the attach or the remove delegate fires. Any other flag
        /// throws.
        /// </summary>
        void OnHotPlug(KHOT_HANDLE hotHandle, KLST_DEVINFO_HANDLE deviceInfo, KLST_SYNC_FLAG plugType)
        {
            switch (plugType)
            {
                case KLST_SYNC_FLAG.ADDED:
                    SetDevice();
                    break;
                case KLST_SYNC_FLAG.REMOVED:
                    SetDevice();
                    break;
                default:
                    throw new ArgumentOutOfRangeException("plugType");
            }
        }
        /// <summary>
        /// Frees the current device handle and ignores any failure.
        /// </summary>
        public void Reinitialize()
        {
            try
            {
                if (ptcUsbDev != null)
                {
                    ptcUsbDev.Free();
                }
            }
            catch
            {

            }
        }
        public int[] vid_pid { get { return _vid_pid; } }
        public byte alignment { get { return _align; } }
        public string name_model { get { return _namemodel; } }
        public bool mode_boot { get { return _modeboot; } }
        public int flash_n_array { get { return _flash_n_array; } }
        public int flash_tam_block { get { return _flash_tam_block; } }
        public int data_tx_max { get { return _data_max_tx; } }
        /// <summary>
        /// Payload limits derived from the transmit size. For example, ADZ with 32777 gives 32774
        /// here and 32768 from data_cmp_tx_max; TaldavoNG with 2051 gives 2048 and 2042.
        /// </summary>
        public int data_all_cmp_tx_max { get { return _data_max_tx - 3; } }
        public int data_cmp_tx_max { get { return _data_max_tx - 9; } }

        public Exception dev_exception { get { return _devException; } }
        public void ClearException()
        {
            _devException = null;
        }

        /// <summary>
        /// Walks interfaces, then alternate settings, then pipes, and stops at the first pipe that
        /// matches. pipeId -1 takes any pipe with a non-zero max packet size. An exact PipeId also
        /// matches. A pipeId with endpoint number 0 matches any pipe with the same 0x80 direction
        /// bit. altInterfaceId -1 accepts every alternate setting.
        /// </summary>
        bool FindPipeAndInterface(UsbK usb, out USB_INTERFACE_DESCRIPTOR interfaceDescriptor, out WINUSB_PIPE_INFORMATION pipeInfo, int altInterfaceId, int pipeId)
        {
            byte ioInterface, altInterface, ioPipe;

            interfaceDescriptor = new USB_INTERFACE_DESCRIPTOR();
            pipeInfo = new WINUSB_PIPE_INFORMATION();

            // Scan all interfaces.
            for (ioInterface = 0; usb.SelectInterface(ioInterface, true); ioInterface++)
            {
                // Scan all alternate setting on interface.
                for (altInterface = 0; usb.QueryInterfaceSettings(altInterface, out interfaceDescriptor); altInterface++)
                {
                    if (altInterfaceId == -1 || altInterfaceId == altInterface)
                    {
                        // Enumerate all the alternate setting pipes. 
                        for (ioPipe = 0; usb.QueryPipe(altInterface, ioPipe, out pipeInfo); ioPipe++)
                        {
                            if (pipeInfo.MaximumPacketSize > 0 && pipeId == -1)
                                return pipeInfo.PipeId != 0;
                            if (pipeInfo.PipeId == pipeId)
                                return pipeInfo.PipeId != 0;
                            if ((pipeId & 0xF) == 0 && (pipeId & 0x80) == (pipeInfo.PipeId & 0x80))
                                return pipeInfo.PipeId != 0;
                            // Clears a non-matching pipe so that the final return cannot report
                            // the last pipe scanned as a match.
                            pipeInfo.PipeId = 0;
                        }
                    }
                }
            }
            return pipeInfo.PipeId != 0;
        }

        /// <summary>
        /// Copies the leading bytes of a raw descriptor into the struct through a pinned handle.
        /// The pin is released before returning.
        /// </summary>
        USB_DEVICE_DESCRIPTOR ByteToDeviceDescriptor(byte[] packet)
        {
            GCHandle pinnedPacket = GCHandle.Alloc(packet, GCHandleType.Pinned);
            USB_DEVICE_DESCRIPTOR setup = (USB_DEVICE_DESCRIPTOR)Marshal.PtrToStructure(pinnedPacket.AddrOfPinnedObject(), typeof(USB_DEVICE_DESCRIPTOR));

            pinnedPacket.Free();

            return setup;
        }
        USB_CONFIGURATION_DESCRIPTOR ByteToConfigDescriptor(byte[] packet)
        {
            GCHandle pinnedPacket = GCHandle.Alloc(packet, GCHandleType.Pinned);
            USB_CONFIGURATION_DESCRIPTOR setup = (USB_CONFIGURATION_DESCRIPTOR)Marshal.PtrToStructure(pinnedPacket.AddrOfPinnedObject(), typeof(USB_CONFIGURATION_DESCRIPTOR));

            pinnedPacket.Free();

            return setup;
        }

        /// <summary>
        /// Reads a USB string descriptor and decodes it as UTF-16. The first decoded character
        /// holds the descriptor's length and type bytes, so it is dropped.
        /// </summary>
        string GetStringDescriptor(byte index, byte[] buff, uint blen)
        {
            uint lengthTransfered;
            ptcUsbDev.GetDescriptor((byte)USB_DESCRIPTOR_TYPE.STRING, index, 0, buff, blen, out lengthTransfered);
            string output = Encoding.Unicode.GetString(buff, 0, (int)lengthTransfered);

            if (output.Length > 0)
                return output.Substring(1, output.Length - 1);

            return string.Empty;
        }

        /// <summary>
        /// Releases the old streams and handle, enumerates the matching devices, opens the 0x81 and
        /// 0x02 bulk pipes, and starts both streams only if both were created. It returns true when
        /// a device is ready. It fires attachEvent on success and deAttachEvent otherwise,
        /// including when no device is present.
        /// </summary>
        public bool SetDevice()
        {
            if (is_busy) return false;
            is_busy = true;

            _devException = null;

            bool ok = false;
            _modeboot = false;

            try
            {
                // Old streams and the handle are freed before the new lookup, so any earlier
                // buffers are invalid after this call.
                if (_inEpData != null)
                {
                    _inEpData.Free();
                }

                if (_outEpData != null)
                {
                    _outEpData.Free();
                }

                if (ptcUsbDev != null)
                {
                    ptcUsbDev.Free();
                }

                ptcUsbDev = null;
                _outEpData = null;
                _inEpData = null;

                KLST_PATTERN_MATCH match = new KLST_PATTERN_MATCH();

                match.DeviceID = mHotParams.PatternMatch.DeviceID;

                // The device list uses the same pattern as the hot-plug watcher.
                if (_vid_pid != null)
                   usbDevices = new LstK(KLST_FLAG.NONE, ref match);

                while (usbDevices.MoveNext(out var deviceInfo))
                {
                    // Each matching device replaces ptcUsbDev and the stream fields, so the last
                    // device enumerated is the one kept.
                    ptcUsbDev = new UsbK(deviceInfo);

                    interfaceDescriptorRead = new USB_INTERFACE_DESCRIPTOR();
                    pipeInfoRead = new WINUSB_PIPE_INFORMATION();
                    interfaceDescriptorWrite = new USB_INTERFACE_DESCRIPTOR();
                    pipeInfoWrite = new WINUSB_PIPE_INFORMATION();

                    // dev_version queries the device descriptor, and its high byte is the major
                    // version. For example, 0x0300 gives v2, and 0x0201 does not unless the model
                    // is ADZ.
                    bool version_v2 = (((dev_version >> 8) & 0xFF) > 0x02) || //Version superior a 2
                                      (_model == DevCodes.ADZ); //Es ADZ entonces supongo que es la V2

                    // 0x81 is the IN endpoint 1 address. The alternate setting found for it is
                    // selected before the read stream is built.
                    if (FindPipeAndInterface(ptcUsbDev, out interfaceDescriptorRead, out pipeInfoRead, -1, 0x81))
                    {
                        ptcUsbDev.SetAltInterface(interfaceDescriptorRead.bInterfaceNumber, false, interfaceDescriptorRead.bAlternateSetting);
                        _inEpData = new StmK(ptcUsbDev.Handle,
                                                pipeInfoRead.PipeId,
                                                USB_PAQ_MAX_IN,
                                                USB_PAQ_MAX_OUT,
                                                4, //bloques
                                                ref callbackRead,
                                                KSTM_FLAG.USE_TIMEOUT | (KSTM_FLAG)TIME_OUT_RX);
                    }

                    // 0x02 is the OUT endpoint 2 address. The write stream's transfer size is
                    // 32768 for v2 devices and 64 otherwise.
                    if (FindPipeAndInterface(ptcUsbDev, out interfaceDescriptorWrite, out pipeInfoWrite, -1, 0x02))
                    {
                        _outEpData = new StmK(ptcUsbDev.Handle,
                                                pipeInfoWrite.PipeId,
                                                (version_v2) ? USB_PAQ_MAX_OUT_V2 : USB_PAQ_MAX_OUT,
                                                USB_PAQ_MAX_OUT,
                                                4,//bloques
                                                ref callbackWrite,
                                                KSTM_FLAG.USE_TIMEOUT | (KSTM_FLAG)TIME_OUT_TX);
                    }
                }

                usbDevices.Free();
                _epBulkOutCant = 0;
                _epBulkOutSel = 0;
                _epBulkInCant = 0;
                _epBulkInSel = 0;
                // A device counts as usable only when both streams exist. Otherwise any partial
                // stream and the handle are freed and ok stays false.
                if (ptcUsbDev != null)
                {
                    if (_outEpData == null || _inEpData == null)
                    {
                        if (_outEpData != null)
                        {
                            _outEpData.Free();
                        }
                        if (_inEpData != null)
                        {
                            _inEpData.Free();
                        }
                        ptcUsbDev.Free();
                    }
                    else
                    {
                        _inEpData.Start();
                        _outEpData.Start();

                        ok = true;

                        // Boot mode means major byte 0 and minor byte non-zero. For example,
                        // 0x0001 is boot, while 0x0000 and 0x0100 are not.
                        if (((dev_version >> 8) & 0xFF) == 0x00 && (dev_version & 0xFF) != 0x00)
                            _modeboot = true;
                        else
                            _modeboot = false;
                    }
                }

            }
            catch (Exception ex)
            {
                log.Error(ex);

                _devException = ex;
                ptcUsbDev = null;
                _modeboot = false;
            }

            // The guard is cleared before the callbacks run, so a callback can call SetDevice or
            // isConnected.
            is_busy = false;

            if (ok)
            {
                if (attachEvent != null) attachEvent(null, null);
            }
            else
            {
                if (deAttachEvent != null) deAttachEvent(null, null);
            }
            return ok;
        }

        /// <summary>
        /// Returns bcdDevice from the device descriptor. It returns 0 when there is no device, when
        /// the request fails or when anything throws, so a missing device looks like version 0.0.
        /// </summary>
        public ushort dev_version
        {
            get
            {
                try
                {
                    if (ptcUsbDev != null)
                    {
                        ushort ver = 0x0000;
                        // A pinned 2048-byte buffer receives the descriptor and is unpinned after
                        // parsing.
                        byte[] bRet = new byte[2048];
                        uint tam;

                        GCHandle pinnedPacket = GCHandle.Alloc(bRet, GCHandleType.Pinned);
                        IntPtr pointer = pinnedPacket.AddrOfPinnedObject();

                        if (ptcUsbDev.GetDescriptor((byte)USB_DESCRIPTOR_TYPE.DEVICE, 0x00, 0x00, pointer, (uint)bRet.Length, out tam))
                        {
                            ver = ByteToDeviceDescriptor(bRet).bcdDevice;
                        }

                        pinnedPacket.Free();

                        return ver;
                    }
                }
                catch
                {

                }
                return 0x0000;
            }
        }

        /// <summary>
        /// True only while a device handle is held and SetDevice is not running.
        /// </summary>
        public bool isConnected()
        {
            if (ptcUsbDev != null && is_busy==false)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Frees the device handle, disposes the last device list and frees the hot-plug watcher.
        /// Each step has its own try, so a failure in one does not skip the others.
        /// </summary>
        public void Dispose()
        {
            try
            {
                if (ptcUsbDev != null)
                {
                    ptcUsbDev.Free();
                }
            }
            catch
            {

            }
            try
            {
                if (usbDevices != null)
                {
                    usbDevices.Dispose();
                }
            }
            catch
            {

            }
            try
            {
                if (mHotK != null)
                {
                    mHotK.Free();
                }
            }
            catch
            {

            }

        }

        /// <summary>
        /// Sends tam bytes of buf in chunks and returns false on boot mode, an empty request, a
        /// failed write or an exception. Each write reports the count actually sent, which advances
        /// the offset and the remaining count.
        /// </summary>
        public bool SendData(byte[] buf, int tam)
        {
            UInt32 len = (UInt32)tam;

            if (_modeboot) return false;
            if (tam == 0) return false;

            // Keeps at least a short gap after the most recent read before writing.
            if ((DateTime.UtcNow - commDelay).TotalMilliseconds < 5) 
                System.Threading.Thread.Sleep(3);

            GCHandle pinnedBuff = GCHandle.Alloc(buf, GCHandleType.Pinned);
            IntPtr pointerBuff = pinnedBuff.AddrOfPinnedObject();

            UInt32 tot = 0;  //tamaño total transmitido
            try
            {
                //Inicio el loop de envio de datos
                do
                {
                    // The chunk size is chosen on every pass, and each pass queries dev_version
                    // from the device. Major versions below 3 on non-ADZ models use 64-byte
                    // chunks.
                    if (((((dev_version >> 8) & 0xFF) < 0x03)) && (_model != DevCodes.ADZ))//Si la version es menor a la 3 y no es el ADZ
                    {
                        if (tam > USB_PAQ_MAX_OUT)
                        {
                            len = USB_PAQ_MAX_OUT;
                        }
                        else
                        {
                            len = (UInt32)tam;
                        }
                    }
                    else
                    {
                        // The mask clears bits 0–5 and bit 7. For example, 32777 becomes 32768,
                        // and 2051 becomes 2048.
                        if (tam > (this.data_tx_max & 0x00FFFF40))
                        {
                            len = (UInt32)(this.data_tx_max & 0x00FFFF40);
                        }
                        else
                        {
                            len = (UInt32)tam;
                        }
                    }

                    // Write replaces len with the count it actually sent, and tot and tam advance
                    // by that count. If a write fails the method returns false.
                    if (!_outEpData.Write(pointerBuff, (int)tot, (int)len, out len)) { pinnedBuff.Free(); return false; }

                    // Example on an old device: tam 150 is sent as 64, 64 and 22 bytes, and tot
                    // ends at 150.
                    tot += len;
                    tam -= (int)len;
                } while (tam > 0);


                // If the last chunk length is a multiple of 64, including 0, one more single-byte
                // write is made from the start of buf. Its result is ignored. For example, a
                // 128-byte send ends with this extra write, while a 130-byte send does not.
                if ((len & (USB_PAQ_MAX_OUT-1)) == 0)
                {
                    len = 1;
                    tot = 0;
                    _outEpData.Write(pointerBuff, (int)tot, (int)len, out len);
                }

                pinnedBuff.Free();
                return true;
            }
            catch (Exception ex)
            {
                log.Error(ex);

                _epBulkOutSel = 0;
                _devException = ex;
                pinnedBuff.Free();
                return false;
            }
        }

        /// <summary>
        /// Reads one transfer of up to USB_PAQ_MAX_IN bytes. On data, it replaces buf with a new
        /// array of exactly that length and sets tam. On zero bytes, it sets buf to null and tam to
        /// 0 and returns false, whatever Read returned.
        /// </summary>
        public bool ReceivData(ref byte[] buf, ref int tam)
        {
            if (_modeboot) return false;
            
            UInt32 nBufTx = USB_PAQ_MAX_IN;

            byte[] tmpRX = new byte[nBufTx];

            GCHandle pinnedBuff = GCHandle.Alloc(tmpRX, GCHandleType.Pinned);
            IntPtr pointerBuff = pinnedBuff.AddrOfPinnedObject();

            try
            {

                // Read reports the byte count through nBufTx, and the code uses that count, not
                // the return value, to decide success.
                bool ret = _inEpData.Read(pointerBuff, 0, USB_PAQ_MAX_IN, out nBufTx);

                // Records the read time that the send methods check before writing.
                commDelay = DateTime.UtcNow;

                if (nBufTx > 0)
                {
                    tam = (int)nBufTx;
                    buf = new byte[nBufTx];

                    Buffer.BlockCopy(tmpRX, 0, buf, 0, (int)nBufTx);
                    ret = true;
                }
                else
                {
                    tam = 0;
                    buf = null;
                    ret = false;
                }
                _epBulkInSel++;
                if (_epBulkInSel >= _epBulkInCant)
                {
                    _epBulkInSel = 0;
                }

                pinnedBuff.Free();
                return ret;
            }
            catch (Exception ex)
            {
                log.Error(ex);

                _epBulkInSel = 0;
                _devException = ex;
                pinnedBuff.Free();
                return false;
            }
        }
        /// <summary>
        /// Same chunk loop as SendData but only allowed in boot mode. It always uses 64-byte chunks
        /// and never sends the trailing one-byte write.
        /// </summary>
        public bool BootSendData(byte[] buf, int tam)
        {
            UInt32 len = (UInt32)tam;

            if (!_modeboot) return false;
            if (tam == 0) return false;

            if ((DateTime.UtcNow - commDelay).TotalMilliseconds < 5)
                System.Threading.Thread.Sleep(3);

            GCHandle pinnedBuff = GCHandle.Alloc(buf, GCHandleType.Pinned);
            IntPtr pointerBuff = pinnedBuff.AddrOfPinnedObject();

            UInt32 tot = 0;  //tamaño total transmitido
            try
            {
                do
                {
                    if (tam > USB_PAQ_MAX_OUT)
                    {
                        len = USB_PAQ_MAX_OUT;
                    }
                    else
                    {
                        len = (UInt32)tam;
                    }
                    if (!_outEpData.Write(pointerBuff, (int)tot, (int)len, out len)) { pinnedBuff.Free(); return false; }

                    tot += len;
                    tam -= (int)len;
                } while (tam > 0);

                pinnedBuff.Free();
                return true;
            }
            catch (Exception ex)
            {
                log.Error(ex);

                _epBulkOutSel = 0;
                _devException = ex;
                pinnedBuff.Free();
                return false;
            }
        }
        /// <summary>
        /// Boot-mode twin of ReceivData. The out parameters are set to null and 0 first, so every
        /// return path leaves them assigned.
        /// </summary>
        public bool BootReceivData(out byte[] buf, out int tam)
        {
            buf = null;
            tam = 0;

            if (!_modeboot) return false;

            UInt32 nBufTx = USB_PAQ_MAX_IN;

            byte[] tmpRX = new byte[nBufTx];

            GCHandle pinnedBuff = GCHandle.Alloc(tmpRX, GCHandleType.Pinned);
            IntPtr pointerBuff = pinnedBuff.AddrOfPinnedObject();

            try
            {

                bool ret = _inEpData.Read(pointerBuff, 0, USB_PAQ_MAX_IN, out nBufTx);

                commDelay = DateTime.UtcNow;

                if (nBufTx > 0)
                {
                    tam = (int)nBufTx;
                    buf = new byte[nBufTx];


                    Buffer.BlockCopy(tmpRX, 0, buf, 0, (int)nBufTx);
                    ret = true;
                }
                else
                {
                    tam = 0;
                    buf = null;
                    ret = false;
                }
                _epBulkInSel++;
                if (_epBulkInSel >= _epBulkInCant)
                {
                    _epBulkInSel = 0;
                }

                pinnedBuff.Free();
                return ret;
            }
            catch (Exception ex)
            {
                log.Error(ex);

                _epBulkInSel = 0;
                _devException = ex;
                pinnedBuff.Free();
                return false;
            }
        }

        /// <summary>
        /// Flushes and then aborts both stored pipes. It returns false when no device is held and
        /// stores any exception.
        /// </summary>
        public bool Reset()
        {
            try
            {
                if (ptcUsbDev == null) return false;
                ptcUsbDev.FlushPipe(pipeInfoRead.PipeId);
                ptcUsbDev.FlushPipe(pipeInfoWrite.PipeId);
                ptcUsbDev.AbortPipe(pipeInfoRead.PipeId);
                ptcUsbDev.AbortPipe(pipeInfoWrite.PipeId);
                return true;
            }
            catch (Exception ex)
            {
                log.Error(ex);
                _devException = ex;
                return false;
            }
        }

        /// <summary>
        /// Always returns false and does not touch the device.
        /// </summary>
        public bool ReConnect()
        {
            try
            {
                return false;
            }
            catch (Exception ex)
            {
                _devException = ex;
                return false;
            }
        }
    }
}
