// Stand-in for the USB device: one emulated AdDash (VID 0xFF10, PID 0x1000) answering ptcNG's protocol.
using System;
using System.Collections.Concurrent;
using System.Threading;

namespace Taldavo.Emulation
{
    public class EmulatedDevice
    {
        public static readonly EmulatedDevice Instance = new EmulatedDevice();
        public event Action<bool> PlugChanged;
        public bool Present { get; private set; }
        public long Generation { get; private set; } = 1;
        public bool Matches(string pattern) { return false; }
        public byte[] GetDescriptor(byte type, byte index) { return null; }
        public void Flush(bool inPipe) { }
        public void Receive(byte[] data) { }
        public byte[] NextReply(int timeout, Func<bool> alive) { return null; }
    }
}
