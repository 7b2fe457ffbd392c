// Stand-in for the USB device: one emulated AdDash (VID 0xFF10, PID 0x1000) behind the libusbK
// stand-in (libusbK.Stub.cs). It is not the real device and drives no hardware: it keeps the
// device's state in memory and answers ptcNG's frames (and the boot loader's packets) from it, so
// that the library's device jobs run here. What the host writes is what it later reads back.
// Its two recordings are computed, not canned: laps driven round one track, with GPS at 10 Hz.
// Activation, module and membership codes are always refused: no key is made or accepted.
// Attached by default; DASHCONFIG_NO_DEVICE=1 starts it detached. Plug/Unplug/Reset are for tests.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading;

namespace Taldavo.Emulation
{
    /// <summary>
    /// Receive appends the host's bytes to _rx and, under _lock, cuts out each whole request (a
    /// "**#" frame, or a raw boot-loader packet while BootMode is set) and queues one reply for it;
    /// NextReply waits on that same lock, waking at least every 100 ms, until a reply is queued,
    /// the timeout passes or alive() turns false. Answer routes a frame's fields by group letter. A
    /// null answer or a thrown exception becomes a flag_1 'F' reply, and DENY becomes flag_1 'S'
    /// with flag_2 'A'. Transfers spread over several frames are carried between calls by the
    /// flag_2 letters 'I', 'C' and 'E': uploads are collected in _uploads, while the file list and
    /// downloads keep their positions in _listPos, _filePos and _download. Reset and each attach
    /// increase Generation and wake all waiters. Restart, started by a switch to mode 'U' or by a
    /// firmware image that passes its checks, detaches and re-attaches on a background thread, and
    /// gives up if Reset has changed _epoch in the meantime.
    /// </summary>
    public sealed class EmulatedDevice
    {
        private static readonly List<byte[]> DENY = new List<byte[]>();
        private static readonly byte[] K = { (byte)'K' };
        /// <summary>The track: circuit 1 of the API stand-in (stubs/ApiServer/data/circuits.json),
        /// a closed loop whose first point is its line. Set before Instance, whose recordings run it.</summary>
        private static readonly double[] TRACK_LAT = {
            -34.692081, -34.691669, -34.691349, -34.691146, -34.691075, -34.691134, -34.691305, -34.691552, -34.691832, -34.692103, -34.692331, -34.692501,
            -34.692618, -34.692707, -34.692809, -34.692965, -34.693215, -34.693578, -34.694055, -34.694620, -34.695230, -34.695832, -34.696373, -34.696809,
            -34.697119, -34.697301, -34.697375, -34.697376, -34.697343, -34.697310, -34.697302, -34.697325, -34.697368, -34.697409, -34.697420, -34.697374,
            -34.697250, -34.697042, -34.696753, -34.696395, -34.695985, -34.695539, -34.695070, -34.694584, -34.694084, -34.693573, -34.693059, -34.692554 };
        private static readonly double[] TRACK_LON = {
            -58.450307, -58.450543, -58.451023, -58.451737, -58.452640, -58.453666, -58.454733, -58.455764, -58.456700, -58.457519, -58.458235, -58.458899,
            -58.459580, -58.460351, -58.461266, -58.462340, -58.463543, -58.464800, -58.466003, -58.467032, -58.467776, -58.468158, -58.468148, -58.467770,
            -58.467093, -58.466218, -58.465253, -58.464297, -58.463415, -58.462637, -58.461953, -58.461325, -58.460700, -58.460029, -58.459278, -58.458437,
            -58.457523, -58.456569, -58.455616, -58.454703, -58.453857, -58.453092, -58.452407, -58.451799, -58.451266, -58.450819, -58.450484, -58.450299 };

        public static readonly EmulatedDevice Instance = new EmulatedDevice();

        public const string ADMIN = "admin", TECHNICIAN = "tecnico", PASSWORD = "1234";
        private const string INSTANCE_ID = @"USB\VID_FF10&PID_1000\0001";
        private const ushort BCD_NORMAL = 0x0302, BCD_BOOT = 0x0002;     // "V3" boot loader, firmware ".fadsr"
        private const int FILE_BLOCK = 4096, LIST_PAGE = 8, REATTACH_MS = 1500;
        private const uint MEMORY = 256u << 20;

        private sealed class User { public string Name, Password; public uint Access; }
        private sealed class Recording { public byte[] Name, Data; public uint Duration; }

        private readonly object _lock = new object();
        private readonly Queue<byte[]> _replies = new Queue<byte[]>();
        private readonly List<byte> _rx = new List<byte>();
        private int _epoch;                         // bumped by Reset; cancels a pending re-attach
        private DateTime _attachedAt = DateTime.Now;

        // device state
        private string _protocol, _model, _serial, _firmware, _board;
        private char _mode;
        private List<User> _users;
        private int _user;
        private byte[] _config, _info, _codes;
        private TimeSpan _clockOffset;
        private uint _settings;
        private SortedDictionary<byte, int> _params;
        private List<byte[]> _circuits, _features;
        private Dictionary<string, float> _channels, _simulated;
        private List<Recording> _files;
        private readonly Dictionary<int, List<byte>> _uploads = new Dictionary<int, List<byte>>();
        private int _listPos, _filePos;
        private Recording _download;
        private List<byte> _flash;
        private uint _flashLength;
        private int _flashPackets;

        public event Action<bool> PlugChanged;
        public bool Present { get; private set; }
        public long Generation { get; private set; } = 1;
        public bool BootMode { get; private set; }

        // what the host sent that no read command returns (for tests)
        public byte[] EncryptedClock { get; private set; }
        public float? Calibration { get; private set; }
        public int LapClears { get; private set; }
        public byte? ScreenEvent { get; private set; }
        public int GraphicsBytes { get; private set; }
        public Dictionary<byte, int> LogoBytes { get; } = new Dictionary<byte, int>();
        public Dictionary<string, List<byte>> ModuleBytes { get; } = new Dictionary<string, List<byte>>();
        public byte[] Firmware { get; private set; }
        public int Cancels { get; private set; }

        private EmulatedDevice()
        {
            Reset();
            Present = Environment.GetEnvironmentVariable("DASHCONFIG_NO_DEVICE") != "1";
        }

        /// <summary>Restores every value to its default and leaves the device attached in normal
        /// mode, under a new handle generation (handles opened before stop working). No plug event
        /// is raised: call it while no session is open.</summary>
        public void Reset()
        {
            lock (_lock)
            {
                _epoch++;
                Generation++;
                Present = true;
                BootMode = false;
                _replies.Clear(); _rx.Clear(); _uploads.Clear();
                _attachedAt = DateTime.Now;
                _protocol = "7.00"; _model = ptcDevice.NAME_MODEL_AD_DASH; _serial = "AD000001"; _firmware = "5.00"; _board = "DEMO-BOARD";
                _mode = 'N';
                _users = new List<User> {
                    new User { Name = ADMIN, Password = PASSWORD, Access = (uint)ptcDef.AccessMask.SUPER_MASK },
                    new User { Name = TECHNICIAN, Password = PASSWORD, Access = (uint)ptcDef.AccessMask.TECH_MASK } };
                _user = 0;
                _config = DefaultConfig();
                _info = DefaultInfo();
                _codes = new byte[10];                                  // two functions, off, no test time
                _clockOffset = new DateTime(2024, 1, 1) - DateTime.Now;           // a clock never set
                _settings = 0;
                _params = new SortedDictionary<byte, int> { [(byte)ptcDef.ParamIdent.LAP_REFERENCE] = 0 };
                _circuits = new List<byte[]> { Circuit(1, "Circuito Demo", -34.6f, -58.4f) };
                _features = ptcDef.FEATURES_ADZ.Select(f => Feature(f, f == 0)).ToList();
                _channels = new Dictionary<string, float> { ["M00"] = 12.6f, ["R02"] = -34.6f, ["R03"] = -58.4f, ["R04"] = 0f };
                _simulated = new Dictionary<string, float>();
                _files = new List<Recording> { NewRecording(new DateTime(2024, 5, 17, 10, 30, 0), 1, 3), NewRecording(new DateTime(2024, 5, 18, 9, 0, 0), 2, 2) };
                _download = null; _flash = null;
                EncryptedClock = null; Calibration = null; LapClears = 0; ScreenEvent = null; GraphicsBytes = 0;
                LogoBytes.Clear(); ModuleBytes.Clear(); Firmware = null; Cancels = 0;
                Monitor.PulseAll(_lock);
            }
        }

        public void Plug() { SetPresent(true); }
        public void Unplug() { SetPresent(false); }

        private void SetPresent(bool present)
        {
            lock (_lock)
            {
                if (Present == present) return;
                Present = present;
                if (present) { Generation++; _attachedAt = DateTime.Now; }
                _replies.Clear(); _rx.Clear();
                Monitor.PulseAll(_lock);
            }
            PlugChanged?.Invoke(present);
        }

        /// <summary>Detaches, then attaches again in boot or normal mode, as the device does on
        /// its own when it restarts.</summary>
        private void Restart(bool boot)
        {
            int epoch = _epoch;
            new Thread(() =>
            {
                Thread.Sleep(300);                                     // the host reads the last reply first
                if (epoch != _epoch) return;
                SetPresent(false);
                Thread.Sleep(REATTACH_MS);                             // the old worker sees the removal first
                lock (_lock) { if (epoch != _epoch) return; BootMode = boot; }
                SetPresent(true);
            }) { IsBackground = true, Name = "EmulatedDevice restart" }.Start();
        }

        // ---- transport (called by the libusbK stand-in) ----

        public bool Matches(string pattern)
        {
            if (pattern == null) return false;
            return pattern.EndsWith("*") ? INSTANCE_ID.StartsWith(pattern.TrimEnd('*'), StringComparison.OrdinalIgnoreCase)
                                         : string.Equals(INSTANCE_ID, pattern, StringComparison.OrdinalIgnoreCase);
        }

        public byte[] GetDescriptor(byte type, byte index)
        {
            // Only the device descriptor (type 1) is answered here, and index is ignored. Every
            // other type gives null, including the configuration descriptor and the string
            // descriptors that the indices 1, 2 and 3 near the end of this descriptor point to,
            // whereas a USB device answers those requests as well.
            if (type != 1) return null;
            ushort bcd = BootMode ? BCD_BOOT : BCD_NORMAL;
            return new byte[] { 18, 1, 0x00, 0x02, 0xFF, 0, 0, 64, 0x10, 0xFF, 0x00, 0x10, (byte)bcd, (byte)(bcd >> 8), 1, 2, 3, 1 };
        }

        public void Flush(bool inPipe)
        {
            lock (_lock) { if (inPipe) _replies.Clear(); else _rx.Clear(); }
        }

        public void Receive(byte[] data)
        {
            lock (_lock)
            {
                _rx.AddRange(data);
                while (BootMode ? TakeBootPacket() : TakeFrame()) { }
                Monitor.PulseAll(_lock);
            }
        }

        /// <summary>One whole reply, or null after the timeout or as soon as the device goes.</summary>
        public byte[] NextReply(int timeout, Func<bool> alive)
        {
            DateTime end = timeout < 0 ? DateTime.MaxValue : DateTime.Now.AddMilliseconds(timeout);
            lock (_lock)
            {
                while (true)
                {
                    if (!alive()) return null;
                    if (_replies.Count > 0) return _replies.Dequeue();
                    double left = (end - DateTime.Now).TotalMilliseconds;
                    if (left <= 0) return null;
                    Monitor.Wait(_lock, (int)Math.Min(left, 100));
                }
            }
        }

        // ---- frames: "**#" n_msg(2) dir g_cmd cmd flag_1 flag_2 tam(2) [n_cmp {len(2) data}] xor(2) "#**" ----

        private bool TakeFrame()
        {
            while (_rx.Count >= 3 && !(_rx[0] == 0x2A && _rx[1] == 0x2A && _rx[2] == 0x23)) _rx.RemoveAt(0);
            if (_rx.Count < 12) return false;
            int len = 17 + (_rx[10] | _rx[11] << 8);
            if (_rx.Count < len) return false;
            byte[] f = _rx.GetRange(0, len).ToArray();
            _rx.RemoveRange(0, len);
            byte f1 = (byte)'A', f2 = (byte)'N';
            List<byte[]> reply;
            try
            {
                var fields = new List<byte[]>();
                for (int k = 13, i = 0; len > 17 && i < f[12]; i++)
                {
                    int n = f[k] | f[k + 1] << 8;
                    fields.Add(f.Skip(k + 2).Take(n).ToArray());
                    k += 2 + n;
                }
                reply = Answer((char)f[5], (char)f[6], f[7], (char)f[9], fields, ref f2);
            }
            catch (Exception) { reply = null; }                        // a malformed request is refused
            if (reply == null) { f1 = (byte)'F'; reply = new List<byte[]> { new[] { (byte)'F' } }; }
            else if (reply == DENY) { f1 = (byte)'S'; f2 = (byte)'A'; reply = new List<byte[]> { new[] { (byte)'S' } }; }
            _replies.Enqueue(Frame(f, f1, f2, reply));
            return true;
        }

        private static byte[] Frame(byte[] req, byte f1, byte f2, List<byte[]> fields)
        {
            int tam = fields.Count == 0 ? 0 : 1 + fields.Sum(x => 2 + x.Length);
            var b = new List<byte> { 0x2A, 0x2A, 0x23, req[3], req[4], req[5], req[6], req[7], f1, f2, (byte)tam, (byte)(tam >> 8) };
            if (tam > 0) b.Add((byte)fields.Count);
            foreach (byte[] x in fields) { b.Add((byte)x.Length); b.Add((byte)(x.Length >> 8)); b.AddRange(x); }
            byte xor = 0;
            foreach (byte c in b) xor ^= c;
            b.AddRange(new byte[] { xor, 0, 0x23, 0x2A, 0x2A });
            return b.ToArray();
        }

        private static List<byte[]> Ok(params byte[][] fields) { return fields.ToList(); }

        private bool Can(ptcDef.AccessMask right) { return (_users[_user].Access & (uint)right) != 0; }

        /// <summary>The fields of the reply (flag_2 may be set); null refuses the frame (flag_1 'F'), DENY denies access.</summary>
        private List<byte[]> Answer(char dir, char group, byte cmd, char flag2, List<byte[]> f, ref byte f2)
        {
            bool w = dir == 'W';
            switch (group)
            {
                case 'R':                                              // connection
                    if (cmd == 3 && !w) return Ok(Str(_protocol), Str(_model), Str(_serial), Str(_firmware), Str(_board));
                    if (cmd == 2 && !w) return Ok(Fixed(_users[_user].Name, 16), U32(_users[_user].Access));
                    if (cmd == 2)
                    {
                        int u = _users.FindIndex(x => x.Name == Text(f[0]) && x.Password == Text(f[1]));
                        if (u < 0) return DENY;
                        _user = u;
                        return Ok(K);
                    }
                    return null;
                case 'G':                                              // general
                    if (cmd == 1 && !w) return Ok(K);
                    if (cmd == 2 && !w) return Ok(new[] { (byte)_mode });
                    if (cmd == 2)
                    {
                        char mode = (char)f[0][0];
                        if (mode == 'U' && !Can(ptcDef.AccessMask.UPGRADE)) return DENY;
                        if (_mode == 'T' && mode != 'T') _simulated.Clear();
                        _mode = mode == 'U' ? 'N' : mode;
                        if (mode == 'U') Restart(true);
                        return Ok(new[] { (byte)mode });
                    }
                    if (cmd == 4 && w) { Cancels++; _download = null; _uploads.Clear(); return Ok(K); }
                    return null;
                case 'C':
                    return w ? WriteConfig(cmd, flag2, f) : ReadConfig(cmd);
                case 'T':                                              // test
                    if (cmd == 1 && !w)
                    {
                        var r = Ok(U32((uint)(DateTime.Now - _attachedAt).TotalMilliseconds));
                        if (f.Count > 0) return r;                     // CAN bus monitor: nothing on the bus
                        foreach (var ch in _channels.Concat(_simulated).GroupBy(c => c.Key))   // simulated values win
                            r.Add(Fixed(ch.Key, 4).Concat(new[] { (byte)'F' }).Concat(BitConverter.GetBytes(ch.Last().Value)).ToArray());
                        return r;
                    }
                    if (cmd == 1)
                    {
                        if (!Can(ptcDef.AccessMask.VALUE_CH)) return DENY;
                        if (f.Count % 2 != 0) return null;
                        // A module channel (X..) takes its configuration bytes in any mode; the
                        // other channels take simulated values in test mode only.
                        if (f.Count == 2 && Text(f[0])[0] == ptcBConfig.CHAR_ID_CH_MODULE)
                        {
                            if (!ModuleBytes.TryGetValue(Text(f[0]), out List<byte> got)) ModuleBytes[Text(f[0])] = got = new List<byte>();
                            got.AddRange(f[1]);
                            return Ok(K);
                        }
                        if (_mode != 'T') return null;
                        for (int i = 0; i < f.Count; i += 2) _simulated[Text(f[i])] = BitConverter.ToSingle(f[i + 1], 0);
                        return Ok(K);
                    }
                    if (cmd == 4 && w) { ScreenEvent = f[0][0]; return Ok(K); }
                    return null;
                case 'A':
                    return Acquisition(w, cmd, flag2, f, ref f2);
            }
            return null;
        }

        private List<byte[]> ReadConfig(byte cmd)
        {
            switch (cmd)
            {
                case 0x01: return Ok(_config);
                case 0x02: return Ok(_info);
                case 0x03: { var b = new byte[7]; Convertion.FH_to_Byte(DateTime.Now + _clockOffset, ref b, 0, 0); return Ok(b); }
                case 0x04: return Ok(_codes);
                case 0x07:
                    var r = Ok(new[] { (byte)_users.Count });
                    foreach (User u in _users) { r.Add(Fixed(u.Name, 16)); r.Add(U32(u.Access)); }
                    return r;
                case 0x0E: return Ok(U32(_settings));
                case 0x10: return _params.Select(p => new[] { p.Key }.Concat(BitConverter.GetBytes(p.Value)).ToArray()).ToList();
                case 0x13: return _features.ToList();
                case 0x14: return _circuits.ToList();
            }
            return null;
        }

        /// <summary>
        /// The API stand-in's clock answer: Unix milliseconds (big-endian) and the first 8 bytes of a
        /// SHA-256 of model, serial and those milliseconds. One that matches this device sets the clock.
        /// </summary>
        private void ServerClock(byte[] b)
        {
            long ms = 0;
            for (int i = 0; i < 8; i++) ms = (ms << 8) | b[i];
            byte[] hash;
            using (var sha = System.Security.Cryptography.SHA256.Create())
                hash = sha.ComputeHash(Encoding.UTF8.GetBytes(_model + "|" + _serial + "|" + ms));
            if (hash.Take(8).SequenceEqual(b.Skip(8)))
                _clockOffset = DateTimeOffset.FromUnixTimeMilliseconds(ms).LocalDateTime - DateTime.Now;
        }

        private List<byte[]> WriteConfig(byte cmd, char flag2, List<byte[]> f)
        {
            switch (cmd)
            {
                case 0x01:                                             // configuration, in chunks
                case 0x02:                                             // info block, in chunks
                    if (!Can(cmd == 1 ? ptcDef.AccessMask.CONFIG : ptcDef.AccessMask.INFO)) return DENY;
                    List<byte> img = Upload(cmd, flag2, f[0]);
                    if (img.Count >= 14 && img.Count >= 14 + BitConverter.ToUInt32(img.ToArray(), 10) + (cmd == 1 ? 62 : 0))
                    {
                        if (cmd == 1) _config = img.ToArray(); else _info = img.ToArray();
                        _uploads.Remove(cmd);
                    }
                    return Ok(K);
                case 0x03:                                             // clock: a date, or 16 bytes kept as received
                    if (!Can(ptcDef.AccessMask.RTC)) return DENY;
                    if (f[0].Length == 16) { EncryptedClock = f[0]; ServerClock(f[0]); return Ok(K); }
                    DateTime t = new DateTime();
                    if (f[0].Length != 7 || !Convertion.Byte_to_FH(f[0], 0, ref t, 0)) return null;
                    _clockOffset = t - DateTime.Now;
                    return Ok(K);
                case 0x04: return null;                                // activation / module code: always refused
                case 0x12: return null;                                // membership code: always refused
                case 0x05:
                    if (!Can(ptcDef.AccessMask.DEFAULT)) return DENY;
                    _config = DefaultConfig();
                    return Ok(K);
                case 0x06:
                    if (!Can(ptcDef.AccessMask.NSERIE)) return DENY;
                    _serial = Text(f[0]);
                    return Ok(K);
                case 0x07:                                             // [num][pass] or [num][user][pass][access]
                    int n = f[0][0];
                    if (n >= _users.Count) return null;
                    if (!Can(f.Count == 2 ? ptcDef.AccessMask.USER_PASS : ptcDef.AccessMask.USERS)) return DENY;
                    if (f.Count == 2) { _users[n].Password = Text(f[1]); return Ok(K); }
                    _users[n] = new User { Name = Text(f[1]), Password = Text(f[2]), Access = BitConverter.ToUInt32(f[3], 0) };
                    return Ok(K);
                case 0x08:
                    if (!Can(ptcDef.AccessMask.BOARD)) return DENY;
                    _board = Text(f[0]);
                    return Ok(K);
                case 0x0C:                                             // graphics file: chunks, then an empty end frame
                case 0x0F:                                             // logo / category: [slot][chunk], then [slot][] end
                    if (!Can(ptcDef.AccessMask.GRAPHICS)) return DENY;
                    byte[] chunk = f[f.Count - 1];
                    List<byte> data = Upload(cmd, flag2, chunk);
                    if (flag2 == 'E')
                    {
                        if (cmd == 0x0C) GraphicsBytes = data.Count; else LogoBytes[f[0][0]] = data.Count;
                        _uploads.Remove(cmd);
                    }
                    return Ok(K);
                case 0x0D:
                    if (!Can(ptcDef.AccessMask.CALIB_AD)) return DENY;
                    Calibration = BitConverter.ToSingle(f[0], 1);
                    return Ok(K);
                case 0x0E:
                    if (!Can(ptcDef.AccessMask.CONFIG)) return DENY;
                    _settings = BitConverter.ToUInt32(f[0], 0);
                    return Ok(K);
                case 0x10:
                    _params[f[0][0]] = BitConverter.ToInt32(f[0], 1);
                    return Ok(K);
                case 0x11:
                    if (f[0][0] != (byte)ptcDef.ParamCmdLap.CLEAR) return null;
                    LapClears++;
                    return Ok(K);
                case 0x14:
                    if (f[0].Length != 49) return null;
                    byte[] c = (byte[])f[0].Clone();
                    if (c[0] == 0) c[0] = (byte)(_circuits.Count == 0 ? 1 : _circuits.Max(x => x[0]) + 1);
                    int at = _circuits.FindIndex(x => x[0] == c[0]);
                    if (at < 0) _circuits.Add(c); else _circuits[at] = c;
                    return Ok(K);
            }
            return null;
        }

        private List<byte> Upload(int key, char flag2, byte[] chunk)
        {
            if (flag2 == 'I' || !_uploads.ContainsKey(key)) _uploads[key] = new List<byte>();
            _uploads[key].AddRange(chunk);
            return _uploads[key];
        }

        private List<byte[]> Acquisition(bool w, byte cmd, char flag2, List<byte[]> f, ref byte f2)
        {
            switch (cmd)
            {
                case 0x01 when !w:                                     // list, in pages of 24-byte entries
                    if (flag2 != 'C') _listPos = 0;
                    var page = _files.Skip(_listPos).Take(LIST_PAGE)
                        .Select(r => U32((uint)r.Data.Length).Concat(r.Name).Concat(U32(r.Duration)).ToArray()).ToList();
                    _listPos += page.Count;
                    if (_listPos < _files.Count) f2 = (byte)'C';
                    return page;                                       // no fields: no (more) files
                case 0x02 when !w:                                     // download a part, block by block
                    if (!Can(ptcDef.AccessMask.DONWLOAD)) return DENY;
                    if (flag2 != 'C' || _download == null)
                    {
                        _download = _files.FirstOrDefault(r => r.Name.SequenceEqual(f[0]));
                        _filePos = 0;
                        if (_download == null) return null;
                    }
                    int n = Math.Min(FILE_BLOCK, _download.Data.Length - _filePos);
                    byte[] block = _download.Data.Skip(_filePos).Take(n).ToArray();
                    _filePos += n;
                    if (_filePos >= _download.Data.Length) { f2 = (byte)'E'; _download = null; }
                    return Ok(block);
                case 0x03 when w:
                    if (!Can(ptcDef.AccessMask.DEL_FILES)) return DENY;
                    _files.Clear();
                    return Ok(K);
                case 0x04 when w:
                    if (!Can(ptcDef.AccessMask.DEL_FILES)) return DENY;
                    return _files.RemoveAll(r => r.Name.SequenceEqual(f[0])) > 0 ? Ok(K) : null;
                case 0x05 when !w:
                    uint used = (uint)_files.Sum(r => r.Data.Length);
                    return Ok(U32(MEMORY), U32(MEMORY), U16(0), new byte[0], U16(0), U16(2047), U32(MEMORY - used));
            }
            return null;
        }

        // ---- boot loader: raw packets 24 01 (start), 24 02 (data), 24 03 (end), 24 04 (info) ----

        private bool TakeBootPacket()
        {
            while (_rx.Count > 0 && _rx[0] != 0x24) _rx.RemoveAt(0);
            if (_rx.Count < 2) return false;
            int len = _rx[1] == 0x04 ? 3 : _rx[1] == 0x02 ? (_rx.Count < 8 ? int.MaxValue : 11 + (_rx[6] | _rx[7] << 8)) : 8;
            if (_rx.Count < len) return false;
            byte[] p = _rx.GetRange(0, len).ToArray();
            _rx.RemoveRange(0, len);
            _replies.Enqueue(BootAnswer(p));
            return true;
        }

        private byte[] BootAnswer(byte[] p)
        {
            byte[] ok = { 0x24, 0x00 }, bad = { 0x24, 0x01 };
            switch (p[1])
            {
                case 0x04:
                    string[] v = _firmware.Split('.');
                    return new byte[] { 0x24, 0x05, byte.Parse(v[0]), byte.Parse(v[1]) }.Concat(Encoding.ASCII.GetBytes(_serial.PadRight(8).Substring(0, 8))).ToArray();
                case 0x01:
                    _flash = new List<byte>(); _flashLength = BitConverter.ToUInt32(p, 4); _flashPackets = 0;
                    return ok;
                case 0x02:
                    if (_flash == null) return bad;
                    byte xor = 0; ushort sum = 0;
                    for (int i = 2; i < p.Length - 3; i++) { xor ^= p[i]; sum += p[i]; }
                    if (xor != p[p.Length - 3] || sum != BitConverter.ToUInt16(p, p.Length - 2)) return bad;
                    _flash.AddRange(p.Skip(8).Take(p.Length - 11));
                    _flashPackets++;
                    return ok;
                case 0x03:                                             // the image's CRC-32 is checked before it is kept
                    if (_flash == null || _flash.Count != _flashLength || BitConverter.ToUInt16(p, 2) != _flashPackets
                        || BitConverter.ToUInt32(p, 4) != Utils.CRC_Calculate(_flash.ToArray())) return bad;
                    Firmware = _flash.ToArray();
                    _flash = null;
                    Restart(false);
                    return ok;
            }
            return bad;
        }

        // ---- default content, built with the library's own code ----

        /// <summary>The default configuration; a recording's also holds the lap cut (S01) it was
        /// driven with.</summary>
        private static byte[] DefaultConfig(float cutLatitude = 0, float cutLongitude = 0)
        {
            byte[] img = null;
            var ident = new ptcBConfig.ConfigIdent { model = ptcDevice.NAME_MODEL_AD_DASH, firmware = "5.00" };
            var cfg = new ptcBConfig(ptcDevice.DevCodes.AD_DASH);
            object cut = null;
            if (!cfg.GetConfig(ptcBConfig.ID_CH_RUN_LAP_TIME, ref cut))
                throw new InvalidOperationException("default configuration");
            var s01 = (ptcBConfig.CHSpecial)cut;
            s01.value_ref1 = cutLatitude; s01.value_ref2 = cutLongitude;
            if (!cfg.SetConfig(ptcBConfig.ID_CH_RUN_LAP_TIME, s01) || cfg.GenConfig(ref img, 0, ident) != ptcBConfig.ReturnCodes.OK)
                throw new InvalidOperationException("default configuration");
            return img;
        }

        private byte[] DefaultInfo()
        {
            byte[] info = null;
            new ptcBInfo().GenInfo(ref info, 0);
            var ro = new Dictionary<string, string> { ["MODELO EQ"] = _model, ["N_SERIE"] = _serial, ["FIRMWARE"] = _firmware, ["PROTOCOLO"] = _protocol };
            for (int i = 0; i < ptcBInfo.INFO_GRAL_ID_CMP.Length; i++)         // 15 fields of 89 bytes after a 15-byte head
                if (ro.TryGetValue(ptcBInfo.INFO_GRAL_ID_CMP[i], out string value))
                    Convertion.String_to_Byte(value, ref info, 15 + 89 * i + 29, ptcBInfo.FADQ_BINFO_TAM_CMP);
            return info;
        }

        /// <summary>A recording as the device stores it: "$$" size blocks "$$" with the info and
        /// configuration blocks (its lap cut on the track's line), the laps driven (<see cref="Drive"/>):
        /// RPM (S00) and the GPS latitude, longitude, speed and course (R02-R05) at 10 Hz and the GPS
        /// time (R01, seconds of the day) at 1 Hz, and an empty result block.</summary>
        private Recording NewRecording(DateTime start, byte seq, int laps)
        {
            List<float[]> fixes = Drive(laps);
            uint duration = (uint)fixes.Count * 100;
            var fh = new byte[7];
            Convertion.FH_to_Byte(start, ref fh, 0, 0);
            string[] gps = { "R02", "R03", "R04", "R05" };
            byte time = GpsChannel("R01").sub_id;
            byte[] sub = gps.Select(id => GpsChannel(id).sub_id).ToArray();
            var channels = new List<byte> { (byte)(2 + gps.Length) };
            channels.AddRange(Fixed("S00", 4)); channels.Add(200);
            channels.AddRange(Fixed("RPM", 15)); channels.AddRange(Fixed("rpm", 7)); channels.AddRange(U16(10)); channels.Add((byte)'F');
            foreach (string id in new[] { "R01" }.Concat(gps))
            {
                ptcBConfig.CHInfoAdq ch = GpsChannel(id);
                channels.AddRange(Fixed(id, 4)); channels.Add(ch.sub_id);
                channels.AddRange(Fixed(ch.name, 15)); channels.AddRange(Fixed(ch.unity, 7)); channels.AddRange(U16((ushort)(id == "R01" ? 1 : 10))); channels.Add((byte)'F');
            }
            var samples = new List<byte>();
            for (int k = 0; k < fixes.Count; k++)
            {
                samples.AddRange(U32((uint)k * 100)); samples.Add((byte)(k % 10 == 0 ? 2 + gps.Length : 1 + gps.Length));
                samples.Add(200); samples.AddRange(BitConverter.GetBytes(1000f + 100 * (k % 100)));
                if (k % 10 == 0) { samples.Add(time); samples.AddRange(BitConverter.GetBytes((float)start.TimeOfDay.TotalSeconds + k / 10)); }
                for (int c = 0; c < gps.Length; c++) { samples.Add(sub[c]); samples.AddRange(BitConverter.GetBytes(fixes[k][c])); }
            }
            var adq = new List<byte> { 4 };
            adq.AddRange(Field("CANALES", channels)); adq.AddRange(Field("FH_INICIO", fh));
            adq.AddRange(Field("DURACION", U32(duration))); adq.AddRange(Field("DATOS", samples));
            byte[] config = DefaultConfig((float)TRACK_LAT[0], (float)TRACK_LON[0]);
            var blocks = new List<byte>();
            blocks.AddRange(_info);
            blocks.AddRange(config.Take(config.Length - 62));
            blocks.AddRange(Fixed("MUESTREO", 10)); blocks.AddRange(U32((uint)adq.Count)); blocks.AddRange(adq);
            blocks.AddRange(Fixed("RESULT", 10)); blocks.AddRange(U32(1)); blocks.Add(0);
            var data = new List<byte> { (byte)'$', (byte)'$' };
            data.AddRange(U32((uint)(blocks.Count + 9))); data.Add(4); data.AddRange(blocks); data.Add((byte)'$'); data.Add((byte)'$');
            byte[] name = new[] { start.Year % 100, start.Month, start.Day, start.Hour, start.Minute, start.Second }.Select(x => (byte)x)
                .Concat(Encoding.ASCII.GetBytes("00000001")).Concat(new byte[] { 0, seq }).ToArray();
            return new Recording { Name = name, Data = data.ToArray(), Duration = duration };
        }

        /// <summary>The GPS channel as ptcBAdq names it (the AdDash channel table): sub_id, name, unit.</summary>
        private static ptcBConfig.CHInfoAdq GpsChannel(string id)
        {
            return ptcBConfig.GetValuesCHPredef(id, (int)ptcDevice.DevCodes.AD_DASH, 5f);
        }

        /// <summary>
        /// GPS fixes at 10 Hz {latitude, longitude, speed km/h, course ° from north} of a car that
        /// starts half a lap before the line, drives the laps and stops half a lap after it, on a
        /// whole second. It runs straight from track point to track point, at a speed that drops
        /// with how sharply the track turns at the point (55 m/s less 1.2 m/s a degree, at least 15).
        /// Positions are metres east and north of the line on a 6371 km sphere (ptcBAdq.CalculeLaps's).
        /// </summary>
        private static List<float[]> Drive(int laps)
        {
            int n = TRACK_LAT.Length;
            double m = Math.PI / 180 * 6371000, cos = Math.Cos(TRACK_LAT[0] * Math.PI / 180);
            double[] x = new double[n], y = new double[n], len = new double[n], course = new double[n], v = new double[n];
            for (int i = 0; i < n; i++) { x[i] = (TRACK_LON[i] - TRACK_LON[0]) * m * cos; y[i] = (TRACK_LAT[i] - TRACK_LAT[0]) * m; }
            for (int i = 0; i < n; i++)
            {
                int j = (i + 1) % n;
                len[i] = Math.Sqrt((x[j] - x[i]) * (x[j] - x[i]) + (y[j] - y[i]) * (y[j] - y[i]));
                course[i] = (Math.Atan2(x[j] - x[i], y[j] - y[i]) * 180 / Math.PI + 360) % 360;
            }
            for (int i = 0; i < n; i++)
                v[i] = Math.Max(15, 55 - 1.2 * Math.Abs((course[i] - course[(i + n - 1) % n] + 540) % 360 - 180));
            double lap = len.Sum(), s = lap / 2, d = s, end = lap / 2 + (laps + 1) * lap;
            int at = 0;
            while (d >= len[at]) d -= len[at++];
            var fixes = new List<float[]>();
            while (s < end || fixes.Count % 10 != 0)
            {
                int j = (at + 1) % n;
                double f = d / len[at], speed = v[at] + (v[j] - v[at]) * f;
                fixes.Add(new[] { (float)(TRACK_LAT[0] + (y[at] + (y[j] - y[at]) * f) / m), (float)(TRACK_LON[0] + (x[at] + (x[j] - x[at]) * f) / m / cos),
                                  (float)(speed * 3.6), (float)course[at] });
                s += speed / 10; d += speed / 10;
                while (d >= len[at]) { d -= len[at]; at = (at + 1) % n; }
            }
            return fixes;
        }

        private static IEnumerable<byte> Field(string id, IEnumerable<byte> data)
        {
            byte[] d = data.ToArray();
            return Fixed(id, 10).Concat(Fixed(id, 15)).Concat(U32((uint)d.Length)).Concat(d);
        }

        private static byte[] Circuit(byte reference, string name, float lat, float lon)
        {
            var c = new byte[49];
            c[0] = reference;
            Fixed(name, 32).CopyTo(c, 1);
            BitConverter.GetBytes((double)lat).CopyTo(c, 33);
            BitConverter.GetBytes((double)lon).CopyTo(c, 41);
            return c;
        }

        private static byte[] Feature(byte code, bool enabled)
        {
            var f = new byte[15];
            f[0] = code;
            f[1] = (byte)(enabled ? ptcDef.FeatureState.ENABLED : ptcDef.FeatureState.DISABLED);
            f[2] = (byte)(enabled ? ptcDef.FeatureMode.PERMANENT : ptcDef.FeatureMode.DISABLED);
            BitConverter.GetBytes(enabled ? 0 : -1).CopyTo(f, 3);
            return f;
        }

        private static byte[] Str(string s) { return Fixed(s, s.Length + 1); }
        private static byte[] Fixed(string s, int size) { var b = new byte[size]; Convertion.String_to_Byte(s, ref b, 0, size); return b; }
        private static string Text(byte[] b) { int n = Array.IndexOf(b, (byte)0); return Encoding.ASCII.GetString(b, 0, n < 0 ? b.Length : n); }
        private static byte[] U16(ushort v) { return BitConverter.GetBytes(v); }
        private static byte[] U32(uint v) { return BitConverter.GetBytes(v); }
    }
}
