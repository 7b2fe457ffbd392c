// Stand-in for the rest of the libusbK C# wrapper (src/libusbK/libusbK.cs holds only part of it)
// and for the USB device behind it. It holds only the members ptcDevice calls. Behind them stands
// one emulated AdDash device (EmulatedDevice.cs); no USB driver or hardware is touched.
using System;
using System.Runtime.InteropServices;

namespace libusbK
{
    public enum KLIB_HANDLE_TYPE { HOTK, USBK, USBSHAREDK, LSTK, LSTINFOK, OVLK, OVLPOOLK, STMK, COUNT }

    public delegate int KLIB_HANDLE_CLEANUP_CB(IntPtr Handle, KLIB_HANDLE_TYPE HandleType, IntPtr UserContext);

    public enum KLST_SYNC_FLAG { NONE = 0, UNCHANGED = 1, ADDED = 2, REMOVED = 4, CONNECT_CHANGE = 8, MASK = 0x0F }

    public enum KLST_FLAG { NONE = 0, INCLUDE_RAWGUID = 1, INCLUDE_DISCONNECT = 2 }

    [Flags]
    public enum KSTM_FLAG : uint { NONE = 0, USE_TIMEOUT = 0x80000000, TIMEOUT_MASK = 0x0001FFFF }

    public enum USB_DESCRIPTOR_TYPE : byte { DEVICE = 1, CONFIGURATION = 2, STRING = 3, INTERFACE = 4, ENDPOINT = 5 }

    public enum USBD_PIPE_TYPE { UsbdPipeTypeControl, UsbdPipeTypeIsochronous, UsbdPipeTypeBulk, UsbdPipeTypeInterrupt }

    /// <summary>Handle of a hot-plug registration.</summary>
    public struct KHOT_HANDLE { public IntPtr Pointer; }

    /// <summary>Handle of one device entry of a device list.</summary>
    public struct KLST_DEVINFO_HANDLE { public IntPtr Pointer; }

    /// <summary>Handle of an opened device.</summary>
    public struct KUSB_HANDLE { public IntPtr Pointer; }

    public struct KLST_PATTERN_MATCH { public string DeviceID; }

    public struct KHOT_PARAMS
    {
        public KLST_PATTERN_MATCH PatternMatch;
        public KHOT_PLUG_CB OnHotPlug;
        public KHOT_FLAG Flags;
    }

    public struct KSTM_CALLBACK { public IntPtr Error, Submit, Complete, Started, Stopped, BeforeComplete; }

    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct USB_DEVICE_DESCRIPTOR
    {
        public byte bLength;
        public byte bDescriptorType;
        public ushort bcdUSB;
        public byte bDeviceClass;
        public byte bDeviceSubClass;
        public byte bDeviceProtocol;
        public byte bMaxPacketSize0;
        public ushort idVendor;
        public ushort idProduct;
        public ushort bcdDevice;
        public byte iManufacturer;
        public byte iProduct;
        public byte iSerialNumber;
        public byte bNumConfigurations;
    }

    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct USB_CONFIGURATION_DESCRIPTOR
    {
        public byte bLength;
        public byte bDescriptorType;
        public ushort wTotalLength;
        public byte bNumInterfaces;
        public byte bConfigurationValue;
        public byte iConfiguration;
        public byte bmAttributes;
        public byte MaxPower;
    }

    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct USB_INTERFACE_DESCRIPTOR
    {
        public byte bLength;
        public byte bDescriptorType;
        public byte bInterfaceNumber;
        public byte bAlternateSetting;
        public byte bNumEndpoints;
        public byte bInterfaceClass;
        public byte bInterfaceSubClass;
        public byte bInterfaceProtocol;
        public byte iInterface;
    }

    public struct WINUSB_PIPE_INFORMATION
    {
        public USBD_PIPE_TYPE PipeType;
        public byte PipeId;
        public ushort MaximumPacketSize;
        public byte Interval;
    }
}

namespace libusbK
{
    using System.Collections.Concurrent;
    using System.Threading;
    using Taldavo.Emulation;

    /// <summary>
    /// Hot-plug watcher. Plug and unplug of the emulated device are reported to OnHotPlug one at a
    /// time on a dispatcher thread of its own; with PLUG_ALL_ON_INIT a present device is reported
    /// shortly after the constructor returns, as the real driver does from its own thread. A change
    /// is reported once: an attach already reported is not reported again (each one starts a worker).
    /// Nothing is reported after Free, as a watcher freed within the initial delay would otherwise
    /// start a worker for a session already disposed.
    /// </summary>
    public class HotK
    {
        private const int INIT_DELAY_MS = 300;
        private readonly KHOT_PARAMS _params;
        private readonly BlockingCollection<KLST_SYNC_FLAG> _events = new BlockingCollection<KLST_SYNC_FLAG>();
        private readonly Thread _dispatcher;
        private bool _attached;

        public HotK(ref KHOT_PARAMS InitParams)
        {
            _params = InitParams;
            bool plugOnInit = (_params.Flags & KHOT_FLAG.PLUG_ALL_ON_INIT) != 0;
            _dispatcher = new Thread(() =>
            {
                Thread.Sleep(INIT_DELAY_MS);
                if (plugOnInit && EmulatedDevice.Instance.Matches(_params.PatternMatch.DeviceID) && EmulatedDevice.Instance.Present)
                    Deliver(KLST_SYNC_FLAG.ADDED);
                foreach (KLST_SYNC_FLAG flag in _events.GetConsumingEnumerable())
                    Deliver(flag);
            }) { IsBackground = true, Name = "HotK" };
            EmulatedDevice.Instance.PlugChanged += OnPlugChanged;
            _dispatcher.Start();
        }

        private void OnPlugChanged(bool attached)
        {
            if (!_events.IsAddingCompleted) _events.Add(attached ? KLST_SYNC_FLAG.ADDED : KLST_SYNC_FLAG.REMOVED);
        }

        private void Deliver(KLST_SYNC_FLAG flag)
        {
            if (_events.IsAddingCompleted) return;
            if (_attached == (flag == KLST_SYNC_FLAG.ADDED)) return;
            _attached = flag == KLST_SYNC_FLAG.ADDED;
            try { _params.OnHotPlug?.Invoke(new KHOT_HANDLE(), new KLST_DEVINFO_HANDLE(), flag); }
            catch (Exception) { }
        }

        public bool Free()
        {
            EmulatedDevice.Instance.PlugChanged -= OnPlugChanged;
            _events.CompleteAdding();
            return true;
        }
    }

    /// <summary>Device list: the emulated device when it is present and matches the pattern.</summary>
    public class LstK : IDisposable
    {
        private bool _pending;

        public LstK(KLST_FLAG Flags, ref KLST_PATTERN_MATCH PatternMatch)
        {
            _pending = EmulatedDevice.Instance.Present && EmulatedDevice.Instance.Matches(PatternMatch.DeviceID);
        }

        public bool MoveNext(out KLST_DEVINFO_HANDLE DeviceInfo)
        {
            // Unlike libusbK, where this handle points to a native device entry, the stub stores
            // the emulated device's generation number in it, and UsbK compares that number on
            // open.
            DeviceInfo = new KLST_DEVINFO_HANDLE { Pointer = new IntPtr(EmulatedDevice.Instance.Generation) };
            bool next = _pending;
            _pending = false;
            return next;
        }

        public bool Free() { _pending = false; return true; }

        public void Dispose() { Free(); }
    }

    /// <summary>An opened device: one interface with bulk IN 0x81 and bulk OUT 0x02.</summary>
    public class UsbK
    {
        private const byte PIPE_IN = 0x81;
        private const byte PIPE_OUT = 0x02;
        private static long _lastHandle;
        private static readonly ConcurrentDictionary<long, UsbK> Opened = new ConcurrentDictionary<long, UsbK>();
        private readonly long _generation;
        private bool _freed;

        public UsbK(KLST_DEVINFO_HANDLE DevInfo)
        {
            if (!EmulatedDevice.Instance.Present || DevInfo.Pointer.ToInt64() != EmulatedDevice.Instance.Generation)
                throw new InvalidOperationException("device not connected");
            _generation = DevInfo.Pointer.ToInt64();
            Handle = new KUSB_HANDLE { Pointer = new IntPtr(Interlocked.Increment(ref _lastHandle)) };
            Opened[Handle.Pointer.ToInt64()] = this;
        }

        public KUSB_HANDLE Handle { get; }

        /// <summary>Open, and the device it was opened on is still attached; streams on it die with it.</summary>
        internal static bool IsAlive(KUSB_HANDLE handle) => Opened.TryGetValue(handle.Pointer.ToInt64(), out UsbK usb) && usb.Alive;

        private bool Alive => !_freed && EmulatedDevice.Instance.Present && EmulatedDevice.Instance.Generation == _generation;

        public bool Free() { _freed = true; Opened.TryRemove(Handle.Pointer.ToInt64(), out _); return true; }

        public bool SelectInterface(byte NumberOrIndex, bool IsIndex) { return Alive && NumberOrIndex == 0; }

        public bool QueryInterfaceSettings(byte AltSettingIndex, out USB_INTERFACE_DESCRIPTOR UsbAltInterfaceDescriptor)
        {
            // The descriptor is fixed here: a vendor-class interface with two endpoints. It is
            // filled in even when false is returned. libusbK reads it from the device.
            UsbAltInterfaceDescriptor = new USB_INTERFACE_DESCRIPTOR { bLength = 9, bDescriptorType = 4, bNumEndpoints = 2, bInterfaceClass = 0xFF };
            return Alive && AltSettingIndex == 0;
        }

        public bool QueryPipe(byte AltSettingNumber, byte PipeIndex, out WINUSB_PIPE_INFORMATION PipeInformation)
        {
            // The pipe layout is fixed here: bulk IN 0x81 and OUT 0x02, with 64-byte packets. Any
            // other PipeIndex fails. libusbK reports what the device declares.
            PipeInformation = new WINUSB_PIPE_INFORMATION { PipeType = USBD_PIPE_TYPE.UsbdPipeTypeBulk, MaximumPacketSize = 64 };
            if (!Alive || AltSettingNumber != 0 || PipeIndex > 1) return false;
            PipeInformation.PipeId = PipeIndex == 0 ? PIPE_IN : PIPE_OUT;
            return true;
        }

        /// <summary>
        /// The arguments are ignored and only liveness is reported. libusbK sends the alternate
        /// setting to the device.
        /// </summary>
        public bool SetAltInterface(byte NumberOrIndex, bool IsIndex, byte AltSettingNumber) { return Alive; }

        public bool GetDescriptor(byte DescriptorType, byte Index, int LanguageID, Array Buffer, uint BufferLength, out uint LengthTransferred)
        {
            GCHandle pinned = GCHandle.Alloc(Buffer, GCHandleType.Pinned);
            try { return GetDescriptor(DescriptorType, Index, LanguageID, pinned.AddrOfPinnedObject(), BufferLength, out LengthTransferred); }
            finally { pinned.Free(); }
        }

        public bool GetDescriptor(byte DescriptorType, byte Index, int LanguageID, IntPtr Buffer, uint BufferLength, out uint LengthTransferred)
        {
            LengthTransferred = 0;
            byte[] descriptor = Alive ? EmulatedDevice.Instance.GetDescriptor(DescriptorType, Index) : null;
            if (descriptor == null) return false;
            LengthTransferred = (uint)Math.Min(descriptor.Length, BufferLength);
            Marshal.Copy(descriptor, 0, Buffer, (int)LengthTransferred);
            return true;
        }

        public bool FlushPipe(byte PipeID) { if (Alive) EmulatedDevice.Instance.Flush(PipeID == PIPE_IN); return Alive; }

        public bool AbortPipe(byte PipeID) { return FlushPipe(PipeID); }
    }

    /// <summary>A stream on one pipe of an opened device: writes go to the device, reads return one reply each.</summary>
    public class StmK
    {
        private readonly KUSB_HANDLE _usb;
        private readonly int _timeout;
        private bool _freed;

        public StmK(KUSB_HANDLE UsbHandle, byte PipeID, int MaxTransferSize, int MaxPendingTransfers, int MaxPendingIO, ref KSTM_CALLBACK Callbacks, KSTM_FLAG Flags)
        {
            // PipeID, the transfer and pending sizes, and the callbacks are ignored here; only the
            // timeout bits of Flags are used. libusbK uses them to set up its transfer queue on
            // that pipe.
            _usb = UsbHandle;
            _timeout = (Flags & KSTM_FLAG.USE_TIMEOUT) != 0 ? (int)(Flags & KSTM_FLAG.TIMEOUT_MASK) : Timeout.Infinite;
        }

        private bool Alive => !_freed && UsbK.IsAlive(_usb);

        /// <summary>
        /// Start queues no transfers here and only checks that the device is still open and
        /// attached.
        /// </summary>
        public bool Start() { return Alive; }

        public bool Free() { _freed = true; return true; }

        public bool Write(IntPtr Buffer, int Offset, int Length, out uint TransferredLength)
        {
            TransferredLength = 0;
            if (!Alive) return false;
            byte[] data = new byte[Length];
            Marshal.Copy(IntPtr.Add(Buffer, Offset), data, 0, Length);
            // The data is passed straight to the emulated device in this call, with no queued
            // transfer.
            EmulatedDevice.Instance.Receive(data);
            TransferredLength = (uint)Length;
            return true;
        }

        public bool Read(IntPtr Buffer, int Offset, int Length, out uint TransferredLength)
        {
            TransferredLength = 0;
            byte[] reply = Alive ? EmulatedDevice.Instance.NextReply(_timeout, () => Alive) : null;
            if (reply == null) return false;
            int n = Math.Min(reply.Length, Length);
            Marshal.Copy(reply, 0, IntPtr.Add(Buffer, Offset), n);
            TransferredLength = (uint)n;
            return true;
        }
    }
}
