#pragma warning disable 649
namespace libusbK
{
    using System;
    using System.Runtime.InteropServices;
    using System.Security;


    public static class AllKConstants
    {
        public const int KLST_STRING_MAX_LEN = 256;

        public const string LIBUSBK_DLL = "libusbK.dll";

        /// <summary>
        /// Selects the top two bits, 6 and 7, of a configuration descriptor's bmAttributes.
        /// </summary>
        public const byte USB_CONFIG_POWERED_MASK = 0xc0;

        /// <summary>
        /// Bit 7 of an endpoint address is set for IN (device-to-host) endpoints, e.g. 0x81 &amp;
        /// 0x80 = 0x80.
        /// </summary>
        public const byte USB_ENDPOINT_DIRECTION_MASK = 0x80;

        /// <summary>
        /// The low four bits give the endpoint number, e.g. 0x81 &amp; 0x0f = 1.
        /// </summary>
        public const byte USB_ENDPOINT_ADDRESS_MASK = 0x0f;
    }

    /// <summary>
    /// Each value is a single bit, so options can be ORed together; NONE (0) means no option is
    /// set.
    /// </summary>
    [Flags]
    public enum KHOT_FLAG
    {
        NONE = 0,
        PLUG_ALL_ON_INIT = 0x0001,
        PASS_DUPE_INSTANCE = 0x0002,
        POST_USER_MESSAGE = 0x0004,
    }

    public static class AllKOptions
    {
        /// <summary>
        /// Mutable static with no initializer, so it stays null until something assigns it.
        /// </summary>
        public static string LIBUSBK_FULLPATH_TO_ALTERNATE_DLL;
    }

    /// <summary>Windows values for device erros. Actually all error values for USB in Windows are generated from these error values.</summary>
    /// <remarks></remarks>
    public static class ErrorCodes
    {
        /// <summary>
        /// Windows system error numbers written in hex, e.g. IoPending 0x3E5 is 997 and NoMoreItems
        /// 0x103 is 259.
        /// </summary>
        public const int Success = 0x00;
        public const int AccessDenied = 0x05;
        public const int InvalidHandle = 0x06;
        public const int NotEnoughMemory = 0x08;
        public const int NotSupported = 0x32;
        public const int InvalidParameter = 0x57;
        public const int SemTimeout = 0x79;
        public const int Busy = 0xAA;
        public const int TooManyModules = 0xD6;
        public const int MoreData = 0xEA;
        public const int NoMoreItems = 0x103;
        public const int ThreadNotInProcess = 0x236;
        public const int ThreadWasSuspended = 0x2BB;
        public const int OperationAborted = 0x3E3;
        public const int IoIncomplete = 0x3E4;
        public const int IoPending = 0x3E5;
        public const int NotFound = 0x490;
        public const int Cancelled = 0x4C7;
        public const int Empty = 0x10D2;
        public const int ResourceNotAvailable = 0x138E;
        public const int ResourceNotFound = 0x138F;
    }

    public enum DeviceInformationType
    {
        DEVICE_SPEED = 0x01,
    }

    /// <summary>
    /// These three enums hold unshifted field values of the USB bmRequestType byte: direction goes
    /// in bit 7, type in bits 5-6 and recipient in bits 0-4. For example, DEVICE_TO_HOST, VENDOR
    /// and INTERFACE give (1&lt;&lt;7)|(2&lt;&lt;5)|1 = 0xC1.
    /// </summary>
    public enum BMREQUEST_DIR
    {
        HOST_TO_DEVICE = 0,
        DEVICE_TO_HOST = 1
    }

    public enum BMREQUEST_TYPE
    {
        STANDARD = 0,
        CLASS = 1,
        VENDOR = 2,
    }

    public enum BMREQUEST_RECIPIENT
    {
        DEVICE = 0,
        INTERFACE = 1,
        ENDPOINT = 2,
        OTHER = 3,
    }

    /// <summary>
    /// Takes 5 bytes with Pack = 1, and wTotalLength sits at offset 2 with no padding before it.
    /// wTotalLength covers this header plus every capability descriptor that follows it.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct BOS_DESCRIPTOR
    {
        public byte bLength;
        public byte bDescriptorType;
        public ushort wTotalLength;
        public byte bNumDeviceCaps;
    }

    /// <summary>
    /// The 3-byte header that starts every capability descriptor; bDevCapabilityType tells which
    /// fuller struct matches the bytes.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct BOS_DEV_CAPABILITY_DESCRIPTOR
    {
        public byte bLength;
        public byte bDescriptorType;
        public byte bDevCapabilityType;
        // followed by device-specific fields that vary depending on the type of USB device
    }

    /// <summary>
    /// Only the first five members have explicit values, and the rest count on from PLATFORM, so
    /// BOS_POWER_DELIVERY_CAPABILITY is 6 and BOS_CONFIGURATION_SUMMARY is 16. Inserting or
    /// reordering a member shifts every value after it.
    /// </summary>
    public enum BOS_CAPABILITY_TYPE
    {
        WIRELESS_USB_DEVICE_CAPABILITY = 0x1,
        USB_2_0_EXTENSION = 0x2,
        SS_USB_DEVICE_CAPABILITY = 0x3,
        CONTAINER_ID = 0x4,
        PLATFORM = 0x5,
        // wireless extensions -- wUSB r1.0 [6.5.1]
        BOS_POWER_DELIVERY_CAPABILITY,
        BOS_BATTERY_INFO_CAPABILITY,
        BOS_PD_CONSUMER_PORT_CAPABILITY,
        BOS_PD_PROVIDER_PORT_CAPABILITY,

        // USB 3.1 capabilities
        BOS_SUPERSPEED_PLUS,
        BOS_PRECISION_TIME_MEASUREMENT,
        BOS_WIRELESS_USB_EXT,
        BOS_BILLBOARD,
        BOS_AUTHENTICATION,
        BOS_BILLBOARD_EX,
        BOS_CONFIGURATION_SUMMARY,
    }

    /// <summary>
    /// Takes 8 bytes: a 4-byte version, a 2-byte length and two single-byte codes, packed with no
    /// gaps.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct BOS_WINDOWS_PLATFORM_VERSION
    {
        public uint dwWindowsVersion;
        public ushort wMSOSDescriptorSetTotalLength;
        public byte bMS_VendorCode;
        public byte bAltEnumCode;
    }

    /// <summary>
    /// Takes 20 bytes: the 4 header bytes, then a 16-byte UUID marshalled inline rather than as a
    /// pointer, because of ByValArray with SizeConst = 16.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct BOS_PLATFORM_DESCRIPTOR
    {
        public byte bLength;
        public byte bDescriptorType;
        public byte bDevCapabilityType;
        public byte bReserved;

        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 16)]
        public byte[] PlatformCapabilityUUID;
    }

    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct BOS_CONTAINER_ID_DESCRIPTOR
    {
        public byte bLength;
        public byte bDescriptorType;
        public byte bDevCapabilityType;
        public byte bReserved;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 16)]
        public byte[] ContainerID;
    }

    /// <summary>
    /// Takes 7 bytes; with Pack = 1 the 4-byte bmAttributes starts at the unaligned offset 3, as in
    /// the descriptor.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct BOS_USB_2_0_EXTENSION_DESCRIPTOR
    {
        public byte bLength;
        public byte bDescriptorType;
        public byte bDevCapabilityType;
        public uint bmAttributes;
    }

    /// <summary>
    /// Takes 10 bytes; bU2DevExitLat is 2 bytes wide despite its prefix, and changing its type
    /// would change the struct's size.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct BOS_SS_USB_DEVICE_CAPABILITY_DESCRIPTOR
    {
        public byte bLength;
        public byte bDescriptorType;
        public byte bDevCapabilityType;
        public byte bmAttributes;
        public ushort wSpeedSupported;
        public byte bFunctionalitySupport;
        public byte bU1DevExitLat;
        public ushort bU2DevExitLat;
    }

    /// <summary>
    /// The low two bits of an endpoint's bmAttributes select the type. MASK equals INTERRUPT (3),
    /// so attributes &amp; MASK yields one of the four types, but formatting the value 3 as text
    /// cannot tell those two names apart.
    /// </summary>
    public enum EndpointType
    {
        CONTROL = 0,
        ISOCHRONOUS = 1,
        BULK = 2,
        INTERRUPT = 3,
        MASK = 3
    }

    /// <summary>
    /// Common surface of a wrapped library handle: its raw native pointer, its handle type, a user
    /// context pointer and a cleanup callback.
    /// </summary>
    public interface IKLIB_HANDLE
    {
        KLIB_HANDLE_TYPE HandleType { get; }

        IntPtr Pointer { get; }

        IntPtr GetContext();

        bool SetContext(IntPtr UserContext);

        bool SetCleanupCallback(KLIB_HANDLE_CLEANUP_CB CleanupCallback);
    }

    /// <summary>
    /// Hot-plug callback type, called with the Winapi convention and ANSI strings. A delegate
    /// instance handed to native code must stay referenced for as long as native code may call it,
    /// or the garbage collector can reclaim it.
    /// </summary>
    [UnmanagedFunctionPointer(CallingConvention.Winapi, CharSet = CharSet.Ansi, SetLastError = true)]
    public delegate void KHOT_PLUG_CB([In] KHOT_HANDLE HotHandle, [In] KLST_DEVINFO_HANDLE DeviceInfo, KLST_SYNC_FLAG PlugType);
}
#pragma warning restore 649
