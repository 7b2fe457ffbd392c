/*
 * Reads and edits the per-channel settings of a configuration block made of fields (groups),
 * subgroups and channels, and converts that block to and from a byte buffer. The lookup methods
 * turn a type name plus a channel number, a channel name, or an id into an index triple [group,
 * subgroup, channel], which GetInfoCH_Ids turns into a ChannelInfo. GetOffConfigRev and
 * GetOffConfig convert between a fixed logical subgroup offset and that subgroup's position in the
 * current model. SetConfig is where a channel's settings object is type-checked, validated and
 * stored; the diagnostic-channel helpers and LoadConfig both write through it. LoadConfig parses
 * and checks a whole buffer into a temporary block before changing the live one, and GenConfig
 * writes the same layout back, trimmed for older model/firmware targets, followed by a CRC and a
 * name field.
 */
using System;
using System.Globalization;

namespace Taldavo
{
    public partial class ptcBConfig : ICloneable
    {
        #region Interfaces de Acceso

        /// <summary>
        /// Looks up tipo in LIST_TYPE_SHF_CH. nch counts from 0 within that type, must be below the
        /// type's CONFIG_CANT_SHF_TYPE entry, and is shifted by CONFIG_OFF_SHF_TYPE to give the
        /// channel's position in the subgroup. Example: with a count of 4 and an offset of 10, nch
        /// 2 becomes channel 12, while nch 4 returns false. Group 3, logical offset 8 is the slot
        /// that SetConfig handles as CHPShift. An unknown tipo returns false.
        /// </summary>
        public bool GetInfoPShiftCH(int nch, string tipo, ref ChannelInfo info)
        {
            for (int i = 0; i < LIST_TYPE_SHF_CH.Length; i++)
            {
                if (LIST_TYPE_SHF_CH[i] == tipo)
                {
                    if (nch >= CONFIG_CANT_SHF_TYPE[i]) return false;
                    else
                    {
                        nch += CONFIG_OFF_SHF_TYPE[i];
                        int _off = 8;
                        int[] ids = { 3, _off, nch };
                        // GetOffConfigRev replaces the logical offset in ids[1] with that
                        // subgroup's position for the current model, so the triple can index the
                        // block directly.
                        GetOffConfigRev(3, ref ids[1]);
                        return GetInfoCH_Ids(ids, ref info);
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Same lookup as GetInfoPShiftCH, but it uses the CONFIG_*_MDRV_TYPE tables and logical
        /// offset 9, which is the slot SetConfig handles as CHMotoDriver.
        /// </summary>
        public bool GetInfoMDriverCH(int nch, string tipo, ref ChannelInfo info)
        {
            for (int i = 0; i < LIST_TYPE_MDRV_CH.Length; i++)
            {
                if (LIST_TYPE_MDRV_CH[i] == tipo)
                {
                    if (nch >= CONFIG_CANT_MDRV_TYPE[i]) return false;
                    else
                    {
                        nch += CONFIG_OFF_MDRV_TYPE[i];
                        int _off = 9;
                        int[] ids = { 3, _off, nch };
                        GetOffConfigRev(3, ref ids[1]);
                        return GetInfoCH_Ids(ids, ref info);
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Models 5 and 6 have 20 diagnostic channels, addressed directly by nch. Other models have
        /// 8, stored from position 12 of the subgroup, so nch 3 maps to channel 15 there. Logical
        /// offset 6 in group 3 is the slot SetConfig handles as CHErrores. The loop bounds in the
        /// four diagnostic helpers below must match these limits.
        /// </summary>
        public bool GetInfoDiagGralCH(int nch, ref ChannelInfo info)
        {
            if (_n_model == 5 || _n_model == 6)
            {
                if (nch >= 20) return false;
            }
            else if (nch >= 8) return false;
            else nch += 12;
            int _off = 6;
            int[] ids = { 3, _off, nch };
            GetOffConfigRev(3, ref ids[1]);
            return GetInfoCH_Ids(ids, ref info);
        }

        /// <summary>
        /// Searches the diagnostic channels for one whose CHErrores.ch_input equals ch_input and
        /// returns its id. While it scans, it remembers the first channel whose ch_input is empty.
        /// With only_req the result is the match or null. Otherwise, when nothing matches, it falls
        /// back to that free id, or null if no channel is free. Channels whose lookup or GetConfig
        /// fails are skipped. The settings stored for each diagnostic channel must be a CHErrores,
        /// or the cast throws.
        /// </summary>
        public string GetChDiag(string ch_input, bool only_req)
        {
            ChannelInfo info = new ChannelInfo();
            string id_libre = null;
            object cfg = new object();
            int n = 8;
            if (_n_model == 5 || _n_model == 6)
                n = 20;
            for (int i = 0; i < n; i++)
            {
                if (GetInfoDiagGralCH(i, ref info) && GetConfig(info.id, ref cfg))
                {
                    CHErrores dCfg = (CHErrores)cfg;
                    // An existing assignment wins over a free channel found earlier. Example: if
                    // channel 0 is free and channel 5 already holds ch_input, channel 5's id is
                    // returned.
                    if (dCfg.ch_input == ch_input) return info.id;
                    else if (id_libre == null && dCfg.ch_input == "")
                        id_libre = info.id;
                }
            }
            if (only_req) return null;
            return id_libre;
        }

        /// <summary>
        /// Releases the channel assigned to ch_input by clearing ch_input on the first matching
        /// diagnostic channel and storing it back through SetConfig, which re-validates it and
        /// updates sts_cfg. Unlike GetChDiag, it only considers channels whose status is nonzero.
        /// It does nothing when no channel matches.
        /// </summary>
        public void FreeChDiag(string ch_input)
        {
            ChannelInfo info = new ChannelInfo();
            object cfg = new object();
            CHErrores dCfg = new CHErrores();
            int n = 8;
            if (_n_model == 5 || _n_model == 6)
                n = 20;
            for (int i = 0; i < n; i++)
            {
                if (GetInfoDiagGralCH(i, ref info) && info.status != 0 && GetConfig(info.id, ref cfg))
                {
                    dCfg = (CHErrores)cfg;
                    if (dCfg.ch_input == ch_input)
                    {
                        dCfg.ch_input = "";
                        // cfg is reassigned from the edited dCfg so that the cleared field is what
                        // SetConfig receives.
                        cfg = dCfg;
                        SetConfig(info.id, cfg);
                        // Only the first match is cleared; any later channel with the same
                        // ch_input keeps it.
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Like GetChDiag, except that a match needs both ch_input equal to id_alm and the same
        /// limit. A channel holding the same alarm with another limit is neither a match nor free,
        /// and the same fallback to the first empty ch_input applies.
        /// </summary>
        public string GetChDiagToAlarm(string id_alm, byte limit, bool only_req)
        {
            ChannelInfo info = new ChannelInfo();
            string id_libre = null;
            object cfg = new object();
            CHErrores dCfg = new CHErrores();
            int n = 8;
            if (_n_model == 5 || _n_model == 6)
                n = 20;
            for (int i = 0; i < n; i++)
            {
                if (GetInfoDiagGralCH(i, ref info) && GetConfig(info.id, ref cfg))
                {
                    dCfg = (CHErrores)cfg;
                    if (dCfg.ch_input == id_alm && dCfg.limit == limit) return info.id;
                    else if (id_libre == null && dCfg.ch_input == "")
                        id_libre = info.id;
                }
            }
            if (only_req) return null;
            return id_libre;
        }

        /// <summary>
        /// Clears the first enabled diagnostic channel whose ch_input and limit both match, and
        /// stores it through SetConfig. Channels for the same alarm with other limits are left
        /// unchanged.
        /// </summary>
        public void FreeChDiagToAlarm(string id_alm, byte limit)
        {
            ChannelInfo info = new ChannelInfo();
            object cfg = new object();
            CHErrores dCfg = new CHErrores();
            int n = 8;
            if (_n_model == 5 || _n_model == 6)
                n = 20;
            for (int i = 0; i < n; i++)
            {
                if (GetInfoDiagGralCH(i, ref info) && info.status != 0 && GetConfig(info.id, ref cfg))
                {
                    dCfg = (CHErrores)cfg;
                    if (dCfg.ch_input == id_alm && dCfg.limit == limit)
                    {
                        dCfg.ch_input = "";
                        cfg = dCfg;
                        SetConfig(info.id, cfg);
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Maps a CAN channel id to its type name. The two characters after the first are parsed as
        /// the channel number, and each type's count in CONFIG_CANT_CAN_TYPE is subtracted in turn
        /// until the number falls within a type. Example: with counts 4 and 8, number 6 passes the
        /// first type (6 − 4 = 2) and lands in the second. A null or empty id, or a number beyond
        /// all types, gives "". An id shorter than three characters makes Substring throw, and
        /// non-numeric characters there make Convert.ToInt32 throw.
        /// </summary>
        public string GetTypeCANCH(string id)
        {
            if (id == null || id == "") return "";
            int n = Convert.ToInt32(id.Substring(1, 2));
            for (int i = 0; i < LIST_TYPE_CAN_CH.Length; i++)
            {
                if (n < CONFIG_CANT_CAN_TYPE[i]) return LIST_TYPE_CAN_CH[i];
                else n -= CONFIG_CANT_CAN_TYPE[i];
            }
            return "";
        }

        /// <summary>
        /// Lookup for CAN channels by type and relative number, the inverse of GetTypeCANCH. It
        /// uses group 2 and logical offset 1, the slot SetConfig handles as CHCANBus, and shifts
        /// nch by the type's CONFIG_OFF_CAN_TYPE entry.
        /// </summary>
        public bool GetInfoCANCH(int nch, string tipo, ref ChannelInfo info)
        {
            for (int i = 0; i < LIST_TYPE_CAN_CH.Length; i++)
            {
                if (LIST_TYPE_CAN_CH[i] == tipo)
                {
                    if (nch >= CONFIG_CANT_CAN_TYPE[i]) return false;
                    else
                    {
                        nch += CONFIG_OFF_CAN_TYPE[i];
                        int _off = 1;
                        int[] ids = { 2, _off, nch };
                        GetOffConfigRev(2, ref ids[1]);
                        return GetInfoCH_Ids(ids, ref info);
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Resolves a channel by its name through GetCH_IdsName. A null or unknown name returns
        /// false and leaves info unchanged.
        /// </summary>
        public bool GetInfoCHpName(String name, ref ChannelInfo info)
        {
            if (name == null) return false;
            int[] ndx = null;
            if (!GetCH_IdsName(name, ref ndx)) return false;
            return GetInfoCH_Ids(ndx, ref info);
        }

        public string GetIDCHpName(String name)
        {
            if (name == null) return "";
            int[] ndx = null;
            if (!GetCH_IdsName(name, ref ndx)) return "";
            // The triple indexes field, subgroup and channel in turn, the same addressing
            // SetConfig and LoadConfig use.
            return block.value_cmp[ndx[0]].str[ndx[1]].lst_chn[ndx[2]].id;
        }

        /// <summary>
        /// nch is a channel number across the whole block and must be below _n_ch. GetCH_Ids(int)
        /// turns it into the index triple.
        /// </summary>
        public bool GetInfoCH(int nch, ref ChannelInfo info)
        {
            if (nch >= this._n_ch) return false;
            int[] ndx = null;
            if (!GetCH_Ids(nch, ref ndx)) return false;
            return GetInfoCH_Ids(ndx, ref info);
        }

        /// <summary>
        /// Returns the runtime class of the settings object stored for id, which is the class
        /// SetConfig will cast to for that channel. A null or unknown id returns null.
        /// </summary>
        public Type GetTypeConfig(string id)
        {
            if (id == null) return null;
            int[] ndx = null;
            if (!GetCH_Ids(id, ref ndx)) return null;
            return block.value_cmp[ndx[0]].str[ndx[1]].lst_chn[ndx[2]].ch_cfg.GetType();
        }

        /// <summary>
        /// Stores a settings object for channel id. It resolves the triple, picks the expected
        /// class from the field and the logical offset, and requires the object's ch_id to equal
        /// id. It then runs the slot's validator. Invalid sets _exception and returns false. Enable
        /// marks sts_cfg true. Any other code clears sts_cfg and calls UpdateStatusCh with 0. In
        /// every successful case cnf, possibly adjusted by the validator, replaces the channel's
        /// ch_cfg.
        /// </summary>
        public bool SetConfig(string id, object cnf)
        {
            if (id == null) return false;
            int[] ndx = null;
            if (!GetCH_Ids(id, ref ndx)) return false;
            ConfigCodes err = ConfigCodes.Invalid;
            // ndx[1] is the subgroup's position. GetOffConfig turns it into the fixed logical
            // offset used by the case labels, the inverse of GetOffConfigRev.
            int _off = ndx[1];
            GetOffConfig(ndx[0], ref _off);
            switch (ndx[0])
            {
                case 0://EntradasFisicas
                    // A field/offset pair with no case leaves err as Invalid, so the call fails
                    // with a recorded exception.
                    switch (_off)
                    {
                        case 0:
                            CHMixerIN mixin = new CHMixerIN();
                            // The cast throws InvalidCastException when cnf is not the class this
                            // slot expects. It is not caught here; LoadConfig's catch handles it
                            // for loaded channels.
                            mixin = (CHMixerIN)cnf;
                            // A settings object whose ch_id names another channel is refused
                            // without setting _exception, unlike a failed validation.
                            if (id != mixin.ch_id)
                                return false;
                            // Each Valid* method takes the object by ref and may adjust it. The
                            // adjusted value replaces cnf, so the validated version is what gets
                            // stored.
                            if ((err = ValidMixin(id, ref mixin)) != ConfigCodes.Invalid)
                                cnf = mixin;
                            break;
                        case 1:
                            CHPulseIN pulse = new CHPulseIN();
                            pulse = (CHPulseIN)cnf;
                            if (id != pulse.ch_id)
                                return false;
                            if ((err = ValidPulsein(id, ref pulse)) != ConfigCodes.Invalid)
                                cnf = pulse;
                            break;
                        case 2:
                            CHLogicIN login = new CHLogicIN();
                            login = (CHLogicIN)cnf;
                            if (id != login.ch_id)
                                return false;
                            if ((err = ValidLogicin(id, ref login)) != ConfigCodes.Invalid)
                                cnf = login;
                            break;
                    }
                    break;
                case 1://SalidasFisicas
                    switch (_off)
                    {
                        case 0:
                            CHOutLog log = new CHOutLog();
                            log = (CHOutLog)cnf;
                            if (id != log.ch_id)
                                return false;
                            if ((err = ValidLogicOut(id, ref log)) != ConfigCodes.Invalid)
                                cnf = log;
                            break;
                        case 1:
                            CHOutPWM pwm = new CHOutPWM();
                            pwm = (CHOutPWM)cnf;
                            if (id != pwm.ch_id)
                                return false;
                            if ((err = ValidPWMOut(id, ref pwm)) != ConfigCodes.Invalid)
                                cnf = pwm;
                            break;
                    }
                    break;
                case 2://Buses
                    switch (_off)
                    {
                        case 1:
                            CHCANBus can = new CHCANBus();
                            can = (CHCANBus)cnf;
                            if (id != can.ch_id)
                                return false;
                            if ((err = ValidCAN(id, ref can)) != ConfigCodes.Invalid)
                                cnf = can;
                            break;
                        case 0:
                            CHRS232 rs232 = new CHRS232();
                            rs232 = (CHRS232)cnf;
                            if (id != rs232.ch_id)
                                return false;
                            if ((err = ValidRS232(id, ref rs232)) != ConfigCodes.Invalid)
                                cnf = rs232;
                            break;
                        case 2:
                            CHOBD2 obd2 = new CHOBD2();
                            obd2 = (CHOBD2)cnf;
                            if (id != obd2.ch_id)
                                return false;
                            if ((err = ValidOBD2(id, ref obd2)) != ConfigCodes.Invalid)
                                cnf = obd2;
                            break;
                    }
                    break;
                case 3://Procesos
                    switch (_off)
                    {
                        case 5:
                            CHAlarm alarm = new CHAlarm();
                            alarm = (CHAlarm)cnf;
                            if (id != alarm.ch_id)
                                return false;
                            if ((err = ValidAlarms(id, ref alarm)) != ConfigCodes.Invalid)
                                cnf = alarm;
                            break;
                        case 3:
                            CHCalendar calendar = new CHCalendar();
                            calendar = (CHCalendar)cnf;
                            if (id != calendar.ch_id)
                                return false;
                            if ((err = ValidCalendar(id, ref calendar)) != ConfigCodes.Invalid)
                                cnf = calendar;
                            break;
                        case 6:
                            CHErrores diag = new CHErrores();
                            diag = (CHErrores)cnf;
                            if (id != diag.ch_id)
                                return false;
                            if ((err = ValidErrors(id, ref diag)) != ConfigCodes.Invalid)
                                cnf = diag;
                            break;
                        case 2:
                            CHEvent sta_run = new CHEvent();
                            sta_run = (CHEvent)cnf;
                            if (id != sta_run.ch_id)
                                return false;
                            if ((err = ValidEvents(id, ref sta_run)) != ConfigCodes.Invalid)
                            {
                                // For models 0, 2, 3, 5 and 6, saving the scoring channel's event
                                // also updates channel statuses. The eight channels in the event
                                // subgroup, with ids made of its prefix followed by 01 to 08, get
                                // ChangeStatus with false. Then the ch_out of each of the first
                                // n_band bands gets ChangeStatus with true. Because the reset runs
                                // first, a band output that is also one of those eight channels
                                // ends with true.
                                if (_n_model == 0 || _n_model == 2 || _n_model == 3 || _n_model == 5 || _n_model == 6)
                                {
                                    if (id == ID_CH_SCORING)
                                    {
                                        // For the scoring channel, str must hold a CHEventEval, or
                                        // the cast throws.
                                        CHEventEval eval_scr = (CHEventEval)sta_run.str;
                                        // Logical offset 2 is the CHEvent slot. It is mapped to
                                        // its subgroup position to pick this model's id prefix for
                                        // group 3 from CONFIG_IDCH_SUBG.
                                        int _of = 2;
                                        GetOffConfigRev(3, ref _of);
                                        for (byte i = 1; i <= 8; i++)
                                            ChangeStatus(CONFIG_IDCH_SUBG[_n_model][3][_of].ToString() + i.ToString("00"), false);
                                        for (int i = 0; i < eval_scr.n_band; i++)
                                            ChangeStatus(eval_scr.bandas[i].ch_out, true);
                                    }
                                }
                                cnf = sta_run;
                            }
                            break;
                        case 0:
                            CHEmpty empty = new CHEmpty();
                            empty = (CHEmpty)cnf;
                            if (id != empty.ch_id)
                                return false;
                            // Empty and peripheral slots have no validator: a matching ch_id is
                            // enough, and the slot is marked configured with Enable.
                            err = ConfigCodes.Enable;
                            break;
                        case 1:
                            CHPeripherical perip = new CHPeripherical();
                            perip = (CHPeripherical)cnf;
                            if (id != perip.ch_id)
                                return false;
                            err = ConfigCodes.Enable;
                            break;
                        case 4:
                            CHSpecial spec = new CHSpecial();
                            spec = (CHSpecial)cnf;
                            if (id != spec.ch_id)
                                return false;
                            if ((err = ValidSpecial(id, ref spec)) != ConfigCodes.Invalid)
                                cnf = spec;
                            break;
                        case 7:
                            CHSystem system = new CHSystem();
                            system = (CHSystem)cnf;
                            if (id != system.ch_id)
                                return false;
                            if ((err = ValidSytem(id, ref system)) != ConfigCodes.Invalid)
                                cnf = system;
                            break;
                        case 8:
                            CHPShift pshift = new CHPShift();
                            pshift = (CHPShift)cnf;
                            if (id != pshift.ch_id)
                                return false;
                            if ((err = ValidPShift(id, ref pshift)) != ConfigCodes.Invalid)
                                cnf = pshift;
                            break;
                        case 9:
                            CHMotoDriver mdriver = new CHMotoDriver();
                            mdriver = (CHMotoDriver)cnf;
                            if (id != mdriver.ch_id)
                                return false;
                            if ((err = ValidMDriver(id, ref mdriver)) != ConfigCodes.Invalid)
                                cnf = mdriver;
                            break;
                        case 10:
                            CHDash dash = new CHDash();
                            dash = (CHDash)cnf;
                            if (id != dash.ch_id)
                                return false;
                            if ((err = ValidDash(id, ref dash)) != ConfigCodes.Invalid)
                                cnf = dash;
                            break;
                        case 11:
                            CHCalibration calib = new CHCalibration();
                            calib = (CHCalibration)cnf;
                            if (id != calib.ch_id)
                                return false;
                            if ((err = ValidCalib(id, ref calib)) != ConfigCodes.Invalid)
                                cnf = calib;
                            break;
                    }
                    break;
                case 4:
                    switch (_off)
                    {
                        case 0:
                            CHModule mod = new CHModule();
                            mod = (CHModule)cnf;
                            if (id != mod.ch_id)
                                return false;
                            if ((err = ValidModule(id, ref mod)) != ConfigCodes.Invalid)
                                cnf = mod;
                            break;
                    }
                    break;
            }
            // The status is updated before the object is stored. A failed validation leaves both
            // sts_cfg and ch_cfg as they were.
            if (err == ConfigCodes.Invalid)
            {
                _exception = new Exception(id + ": Configuración Inválida");
                return false;
            }
            else if (err == ConfigCodes.Enable)
                block.value_cmp[ndx[0]].str[ndx[1]].lst_chn[ndx[2]].sts_cfg = true;
            else
            {
                // UpdateStatusCh gets the same triple and 0, so a channel whose settings are not
                // fully enabled has its status changed along with sts_cfg.
                block.value_cmp[ndx[0]].str[ndx[1]].lst_chn[ndx[2]].sts_cfg = false;
                UpdateStatusCh(ndx, 0);
            }
            block.value_cmp[ndx[0]].str[ndx[1]].lst_chn[ndx[2]].ch_cfg = cnf;
            return true;
        }
        #endregion

        #region Interfaces del protocolo
        /// <summary>
        /// Linear search of a subgroup array by id. It returns the position, or 255 as the
        /// not-found marker that LoadConfig checks for.
        /// </summary>
        private byte GetIdSubGroup(SubGroupCH[] sg, string id)
        {
            for (int i = 0; i < sg.Length; i++)
                if (sg[i].id == id)
                    return (byte)i;
            return 255;
        }
        /// <summary>
        /// Loads a serialized block into the current one. The layout is a 10-byte id, a 4-byte size
        /// and a 1-byte field count. Each field has a 10-byte id, a 15-byte name, a 4-byte size and
        /// a subgroup count. Each subgroup has a 10-byte id, a 15-byte name, a 2-byte size and a
        /// channel count. Each channel has a 4-byte id, a status byte, 2-byte sampling, a 15-byte
        /// name, a 7-byte unit, a 2-byte size and that many settings bytes. Parsing and checking
        /// finish before this.block changes. Returns OK or ERR.
        /// </summary>
        public ReturnCodes LoadConfig(byte[] buf_src, int off_src, int tam_src, byte align, byte align_cnf)
        {
            BConfig temp = new BConfig();
            if (buf_src == null) return ReturnCodes.ERR;
            if (off_src < 0) return ReturnCodes.ERR;
            int off_ini = off_src;
            // Buffers shorter than 3000 bytes are rejected before any field is read.
            if (tam_src < 3000) return ReturnCodes.ERR;
            if ((buf_src.Length) < (off_src + tam_src)) return ReturnCodes.ERR;
            try
            {
                // Each text field takes one byte more than the characters read (9 read, 10
                // skipped). These widths match what GenConfig writes.
                temp.ID_Block = Convertion.Byte_to_String(buf_src, off_src, 9);
                off_src += 9 + 1;
                if (temp.ID_Block != this.block.ID_Block) return ReturnCodes.ERR;
                Convertion.Byte_to_UInt32(buf_src, off_src, ref temp.tam_block, align);
                off_src += 4;
                // tam_block counts everything after the 14-byte header (the 10-byte id plus the
                // 4-byte size), so it must equal tam_src minus 14.
                if (temp.tam_block + 14 != tam_src) return ReturnCodes.ERR;
                byte n_campos = buf_src[off_src++];
                temp.n_campos = n_campos;
                // The field count is rejected here only when it differs from the current block's
                // and is below 4. Per field, indexing into this.block's arrays then applies. A
                // count above the current one makes that indexing throw, which the catch turns
                // into ERR.
                if ((temp.n_campos != this.block.n_campos) && (n_campos < 4))
                    return ReturnCodes.ERR;
                temp.id_cmp = new String[n_campos];
                temp.name_cmp = new String[n_campos];
                temp.tam_cmp = new UInt32[n_campos];
                temp.value_cmp = new GroupCH[n_campos];
                for (byte i = 0; i < n_campos; i++)
                {
                    temp.id_cmp[i] = Convertion.Byte_to_String(buf_src, off_src, 9);
                    off_src += 9 + 1;
                    if (temp.id_cmp[i] != this.block.id_cmp[i])
                        return ReturnCodes.ERR;
                    temp.name_cmp[i] = Convertion.Byte_to_String(buf_src, off_src, 14);
                    off_src += 14 + 1;
                    Convertion.Byte_to_UInt32(buf_src, off_src, ref temp.tam_cmp[i], align);
                    off_src += 4;
                    // A field's declared size may not exceed the bytes left in tam_src after that
                    // field's header.
                    if (temp.tam_cmp[i] > (tam_src - (off_src - off_ini))) return ReturnCodes.ERR;
                    temp.value_cmp[i].n_subg = buf_src[off_src++];
                    if (temp.value_cmp[i].n_subg > this.block.value_cmp[i].n_subg) return ReturnCodes.ERR;
                    byte LmtSG = temp.value_cmp[i].n_subg;
                    byte LmSG = this.block.value_cmp[i].n_subg;
                    // str is sized to the current block's subgroup count, but only the first
                    // n_subg entries are filled from the buffer.
                    temp.value_cmp[i].str = new SubGroupCH[LmSG];
                    for (int j = 0; j < LmtSG; j++)
                    {
                        SubGroupCH sgs = temp.value_cmp[i].str[j];
                        sgs.id = Convertion.Byte_to_String(buf_src, off_src, 9);
                        off_src += 9 + 1;
                        // Subgroups are matched by id, not position, so the buffer may list them
                        // in another order. The channel count is then checked against the matched
                        // subgroup.
                        int ndx_grp = GetIdSubGroup(this.block.value_cmp[i].str, sgs.id);
                        if (ndx_grp == 255)
                            return ReturnCodes.ERR;
                        sgs.name = Convertion.Byte_to_String(buf_src, off_src, 14);
                        off_src += 14 + 1;
                        Convertion.Byte_to_UInt16(buf_src, off_src, ref sgs.tam, align);
                        off_src += 2;
                        byte LmtC = buf_src[off_src];
                        off_src++;
                        sgs.n_ch = LmtC;
                        if (LmtC > this.block.value_cmp[i].str[ndx_grp].n_ch) return ReturnCodes.ERR;
                        sgs.lst_chn = new Channel[LmtC];

                        for (byte k = 0; k < LmtC; k++)
                        {
                            Channel nfo = sgs.lst_chn[k];
                            nfo.id = Convertion.Byte_to_String(buf_src, off_src, 3);
                            off_src += 3 + 1;
                            // Within a subgroup, channels must appear in the same order as in the
                            // current block: the id at position k must equal the id of current
                            // channel k.
                            if (nfo.id != this.block.value_cmp[i].str[ndx_grp].lst_chn[k].id)
                                return ReturnCodes.ERR;
                            // Any nonzero status byte is normalized to 1, so loaded channels
                            // always have status 0 or 1.
                            nfo.status = buf_src[off_src++];
                            if (nfo.status != 0)
                                nfo.status = 1;
                            Convertion.Byte_to_UInt16(buf_src, off_src, ref nfo.f_muestreo, align);
                            off_src += 2;
                            // A sampling value that CheckSampling rejects fails the whole load.
                            if (!CheckSampling(nfo.f_muestreo))
                                return ReturnCodes.ERR;
                            nfo.name = Convertion.Byte_to_String(buf_src, off_src, 14);
                            off_src += 14 + 1;
                            nfo.unidad = Convertion.Byte_to_String(buf_src, off_src, 6);
                            off_src += 6 + 1;
                            Convertion.Byte_to_UInt16(buf_src, off_src, ref nfo.tam, align);
                            off_src += 2;
                            nfo.config = null;
                            if (nfo.tam > 0)
                            {
                                nfo.config = new Byte[nfo.tam];
                                Buffer.BlockCopy(buf_src, off_src, nfo.config, 0, nfo.tam);
                            }
                            // Decodes the raw settings bytes into ch_cfg using align_cnf. When tam
                            // is 0, config stays null and that is passed on. A decode failure
                            // fails the whole load.
                            if (!LoadConfigCh(nfo.id, nfo.config, nfo.tam, ref nfo.ch_cfg, align_cnf, -1))
                                return ReturnCodes.ERR;
                            // The offset moves past the settings bytes only after they are copied
                            // and decoded.
                            off_src += nfo.tam;

                            // The filled record is written back into the array, so the later
                            // passes read the parsed values.
                            sgs.lst_chn[k] = nfo;
                        }
                        temp.value_cmp[i].str[j] = sgs;
                    }
                }
                // Second pass, reached only after the whole buffer has parsed and passed its
                // checks. It copies names, sizes and per-channel metadata into this.block,
                // locating subgroups by id again, since their order may differ.
                this.block.tam_block = temp.tam_block;
                for (byte i = 0; i < temp.n_campos; i++)
                {
                    this.block.name_cmp[i] = temp.name_cmp[i];
                    this.block.tam_cmp[i] = temp.tam_cmp[i];
                    byte LmtSG = temp.value_cmp[i].n_subg;
                    for (int j = 0; j < LmtSG; j++)
                    {
                        int ndx_grp = GetIdSubGroup(this.block.value_cmp[i].str, temp.value_cmp[i].str[j].id);
                        if (ndx_grp == 255)
                            return ReturnCodes.ERR;
                        this.block.value_cmp[i].str[ndx_grp].name = temp.value_cmp[i].str[j].name;
                        this.block.value_cmp[i].str[ndx_grp].tam = temp.value_cmp[i].str[j].tam;
                        byte LmtC = temp.value_cmp[i].str[j].n_ch;
                        for (byte k = 0; k < LmtC; k++)
                        {
                            this.block.value_cmp[i].str[ndx_grp].lst_chn[k].status = temp.value_cmp[i].str[j].lst_chn[k].status;
                            this.block.value_cmp[i].str[ndx_grp].lst_chn[k].f_muestreo = temp.value_cmp[i].str[j].lst_chn[k].f_muestreo;
                            this.block.value_cmp[i].str[ndx_grp].lst_chn[k].name = temp.value_cmp[i].str[j].lst_chn[k].name;
                            this.block.value_cmp[i].str[ndx_grp].lst_chn[k].unidad = temp.value_cmp[i].str[j].lst_chn[k].unidad;
                            this.block.value_cmp[i].str[ndx_grp].lst_chn[k].tam = temp.value_cmp[i].str[j].lst_chn[k].tam;
                        }
                    }
                }
                // Third pass, run after all metadata is in place. Each decoded settings object is
                // stored through SetConfig, which validates it and updates sts_cfg and status. The
                // first refusal ends the load with ERR.
                for (byte i = 0; i < temp.n_campos; i++)
                {
                    byte LmtSG = temp.value_cmp[i].n_subg;
                    for (int j = 0; j < LmtSG; j++)
                    {
                        byte LmtC = temp.value_cmp[i].str[j].n_ch;
                        for (byte k = 0; k < LmtC; k++)
                        {
                            if (!SetConfig(temp.value_cmp[i].str[j].lst_chn[k].id, temp.value_cmp[i].str[j].lst_chn[k].ch_cfg))
                            {
                                return ReturnCodes.ERR;
                            }
                        }
                    }
                }
                // The acquisition list is rebuilt once, after every channel has been applied.
                UpdateListAdq();
                return ReturnCodes.OK;
            }
            catch (Exception ex)
            {
                // Any exception during parsing, such as an out-of-range read or a failed cast in
                // SetConfig, is recorded with the "RdCfg: " prefix and reported as ERR.
                _exception = new Exception("RdCfg: " + ex.Message);
                return ReturnCodes.ERR;
            }
        }

        /// <summary>
        /// Recomputes the CRC the same way GenConfig writes it. The seed is 0xFFFF, the bytes after
        /// the 14-byte header go first, then the header itself, and the result is compared with
        /// crc_src. tam_src must include the 14 header bytes.
        /// </summary>
        public bool CheckConfigCRC(byte[] buf_src, int off_src, int tam_src, ushort crc_src)
        {
            ushort tcrc = 0xFFFF;
            ptcDef.CalculeCRC(buf_src, off_src + 14, tam_src - 14, ref tcrc);
            ptcDef.CalculeCRC(buf_src, off_src, 14, ref tcrc);
            if (tcrc != crc_src) return false;
            return true;
        }

        public bool LoadConfigFull(byte[] buf_src, int off_src, int tam_src, byte align, ptcDef.HeaderFiles enc)
        {
            // Files for another model are refused unless either side's model is "AdDash" or "ADZ".
            // Example: a file for model X loads into model X, or into "ADZ", but not into model Y.
            if (_header.model != enc.model && _header.model != "AdDash" && _header.model != "ADZ" && enc.model != "AdDash" && enc.model != "ADZ")
                return false;
            // The CRC is checked only when the file's model is neither "AdDash" nor "ADZ".
            if (enc.model != "AdDash" && enc.model != "ADZ" && !CheckConfigCRC(buf_src, off_src, tam_src, enc.crc))
            {
                _exception = new Exception("Configuración incorreta");
                return false;
            }
            try
            {
                // The firmware string is parsed with the invariant culture, so "." is the decimal
                // separator whatever the system locale. A parse failure lands in the catch and
                // returns false without setting _exception.
                float version = Convert.ToSingle(enc.firmware, System.Globalization.CultureInfo.InvariantCulture.NumberFormat);
                // The first and third entries of the model's firmware row are the accepted minimum
                // and maximum. The block is loaded only after both checks pass.
                if (version < ptcDef.SUPPORT_MODELS_FIRMWARE[_n_model][0])
                    return false;
                if (version > ptcDef.SUPPORT_MODELS_FIRMWARE[_n_model][2])
                    return false;
                // The same align value is used for both the block layout and the per-channel
                // settings.
                if (LoadConfig(buf_src, off_src, tam_src, align, align) != ReturnCodes.OK)
                    return false;
                // The header's firmware is only ever raised to the loaded file's version, never
                // lowered.
                if (Convert.ToSingle(_header.firmware, System.Globalization.CultureInfo.InvariantCulture.NumberFormat) < version)
                    _header.firmware = enc.firmware;
            }
            catch { return false; }
            // The header's CRC, name and model are updated only after the load has succeeded.
            this._header.crc = enc.crc;
            this._header.name = enc.name;
            this._header.model = enc.model;
            return true;
        }
        /// <summary>
        /// Serializes the block in the layout LoadConfig reads, for the model and firmware
        /// described by strinfo. UpdateSizeCfg recomputes the sizes first so the header and the
        /// size fields match the target. On success buf_dst holds the header, the body, a 2-byte
        /// CRC and a 60-byte name field, and _header.crc is updated.
        /// </summary>
        public ReturnCodes GenConfig(ref byte[] buf_dst, byte align, ConfigIdent strinfo)
        {
            int _off = 0;
            // buf_dst is cleared first, so a caller that gets ERR from the early checks sees null.
            buf_dst = null;
            ConfigIdentNumber cfg = new ConfigIdentNumber();
            if (!ConvertConfigIdent(strinfo, ref cfg)) return ReturnCodes.ERR;
            if (UpdateSizeCfg(align, cfg) != ReturnCodes.OK)
                return ReturnCodes.ERR;
            // The buffer holds the 14-byte header, tam_block body bytes, 60 bytes for the name and
            // 2 for the CRC. The CRC is written at the end of the body, followed by the name.
            buf_dst = new byte[14 + block.tam_block + 60 + 2];
            try
            {
                Convertion.String_to_Byte(block.ID_Block, ref buf_dst, _off, 10); _off += 10;
                Convertion.UInt32_to_Byte(block.tam_block, ref buf_dst, _off, align); _off += 4;

                byte LmCpo = block.n_campos;
                buf_dst[_off++] = LmCpo;
                for (byte i = 0; i < LmCpo; i++)
                {
                    Convertion.String_to_Byte(block.id_cmp[i], ref buf_dst, _off, 10); _off += 10;
                    Convertion.String_to_Byte(block.name_cmp[i], ref buf_dst, _off, 15); _off += 15;
                    Convertion.UInt32_to_Byte(block.tam_cmp[i], ref buf_dst, _off, align); _off += 4;
                    byte LmSG = block.value_cmp[i].n_subg;
                    // Older targets get fewer subgroups. Model 0 below firmware 7 writes only the
                    // first 2 subgroups of field 2. Model 5 below firmware 3 writes no subgroups
                    // for field 0 and only the first 7 for field 3.
                    if (cfg.n_model == 0)
                    {
                        if (cfg.n_firm < 7f && i == 2)
                            LmSG = 2;
                    }
                    else if (cfg.n_model == 5 && cfg.n_firm < 3f)
                    {
                        if (i == 0)
                            LmSG = 0;
                        else if (i == 3)
                            LmSG = 7;
                    }
                    buf_dst[_off++] = LmSG;
                    for (int j = 0; j < LmSG; j++)
                    {
                        SubGroupCH sgs = block.value_cmp[i].str[j];
                        Convertion.String_to_Byte(sgs.id, ref buf_dst, _off, 10); _off += 10;
                        Convertion.String_to_Byte(sgs.name, ref buf_dst, _off, 15); _off += 15;
                        Convertion.UInt16_to_Byte(sgs.tam, ref buf_dst, _off, align); _off += 2;
                        byte LmCn = sgs.n_ch;
                        // For model 5 below firmware 3, subgroup 6 of field 3 loses its last 4
                        // channels when it has more than 30. Example: 34 channels are written as
                        // 30.
                        if (cfg.n_model == 5 && cfg.n_firm < 3f && i == 3 && j == 6 && block.value_cmp[i].str[j].n_ch > 30)
                        {
                            LmCn -= 4;
                        }
                        buf_dst[_off++] = LmCn;
                        for (byte k = 0; k < LmCn; k++)
                        {
                            Channel nfo = sgs.lst_chn[k];
                            // nfo is a local copy used for writing. The beacon and distance
                            // channels are always written with a nonzero status.
                            if (nfo.id == ID_CH_BEACON || nfo.id == ID_CH_DISTANCE)
                            {//Forzar habilitados
                                if (nfo.status == 0)
                                    nfo.status = 1;
                            }
                            // These lap and distance channels are written with sampling 1 when
                            // they are enabled but have sampling 0, so an enabled channel never
                            // goes out with zero sampling.
                            if (nfo.id == ID_CH_BEACON || nfo.id == ID_CH_RUN_LAP_TIME || nfo.id == ID_CH_LAP_TIME || nfo.id == ID_CH_DISTANCE)
                            {
                                if (nfo.status != 0 && nfo.f_muestreo == 0)
                                    nfo.f_muestreo = 1;
                            }
                            Convertion.String_to_Byte(nfo.id, ref buf_dst, _off, 4); _off += 4;
                            buf_dst[_off++] = nfo.status;
                            Convertion.UInt16_to_Byte(nfo.f_muestreo, ref buf_dst, _off, align); _off += 2;
                            Convertion.String_to_Byte(nfo.name, ref buf_dst, _off, 15); _off += 15;
                            Convertion.String_to_Byte(nfo.unidad, ref buf_dst, _off, 7); _off += 7;
                            Convertion.UInt16_to_Byte(nfo.tam, ref buf_dst, _off, align); _off += 2;
                            // Copies tam raw settings bytes, so config must hold at least tam
                            // bytes whenever tam is nonzero.
                            if (nfo.tam > 0)
                                Buffer.BlockCopy(nfo.config, 0, buf_dst, _off, nfo.tam);
                            _off += nfo.tam;
                        }
                    }
                }
            }
            catch (Exception e)
            {
                _exception = e;
                // The failing line number is printed to the console. The exception itself is kept
                // in _exception.
                Console.WriteLine("Err: {0:d}", Utils.GetLineNumber(e));
                return ReturnCodes.ERR;
            }
            // The CRC is reset to 0xFFFF and covers exactly the bytes written: the body up to _off
            // first, then the 14-byte header, matching CheckConfigCRC.
            _header.crc = 0xFFFF;
            ptcDef.CalculeCRC(buf_dst, 14, _off - 14, ref _header.crc);
            ptcDef.CalculeCRC(buf_dst, 0, 14, ref _header.crc);
            // The CRC goes right after the last channel, followed by name_config_full in a 60-byte
            // field.
            Convertion.UInt16_to_Byte(_header.crc, ref buf_dst, _off, align); _off += 2;
            Convertion.String_to_Byte(name_config_full, ref buf_dst, _off, 60);
            return ReturnCodes.OK;
        }
        #endregion
    }
}
