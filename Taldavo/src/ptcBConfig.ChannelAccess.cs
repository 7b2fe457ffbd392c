using System;

namespace Taldavo
{
    public partial class ptcBConfig : ICloneable
    {
        #region Acceso a canales

        /// <summary>
        /// Returns in cnf the configuration object stored for the channel (the same boxed object,
        /// not a copy). On an unknown id cnf is null and the result false.
        /// </summary>
        public bool GetConfig(string id, ref object cnf)
        {
            cnf = null;
            int[] ndx = null;
            if (!GetCH_Ids(id, ref ndx)) return false;
            cnf = block.value_cmp[ndx[0]].str[ndx[1]].lst_chn[ndx[2]].ch_cfg;
            return true;
        }

        /// <summary>
        /// Fills info from the channel [grupo, subgrupo, canal] and its monitor entry. Returns false,
        /// leaving info as it was, when any index is out of range.
        /// </summary>
        private bool GetInfoCH_Ids(int[] ids, ref ChannelInfo info)
        {
            if (ids == null || ids.Length < 3) return false;
            if (ids[0] < 0 || block.value_cmp == null || ids[0] >= block.value_cmp.Length) return false;
            SubGroupCH[] sgs = block.value_cmp[ids[0]].str;
            if (sgs == null || ids[1] < 0 || ids[1] >= sgs.Length) return false;
            SubGroupCH sg = sgs[ids[1]];
            if (sg.lst_chn == null || sg.monitor == null || ids[2] < 0 || ids[2] >= sg.lst_chn.Length || ids[2] >= sg.monitor.Length) return false;

            Channel ch = sg.lst_chn[ids[2]];
            ChMonitor mon = sg.monitor[ids[2]];
            info = new ChannelInfo();
            info.id = ch.id;
            info.status = ch.status;
            info.pin = ch.pin;
            info.f_muestreo = ch.f_muestreo;
            info.name = ch.name;
            info.unidad = ch.unidad;
            info.sts_cfg = ch.sts_cfg;
            info.value = mon.value;
            info.value_real = mon.value_real;
            info.time = mon.time;
            info.sts_mon = mon.status;
            info.mode_mon = mon.mode;
            info.type_cnf = ch.ch_cfg?.GetType();
            // Tipo del subgrupo (TYPE_CH_*), el mismo texto que CONFIG_ID_SUBG
            info.type_ch = sg.id;
            return true;
        }

        public bool GetInfoCH(string id, ref ChannelInfo info)
        {
            int[] ndx = null;
            if (!GetCH_Ids(id, ref ndx)) return false;
            return GetInfoCH_Ids(ndx, ref info);
        }

        /// <summary>
        /// n_ch-th channel of the sub-group whose type is type. The limit is GetCantCh, so alarms
        /// stop at CONFIG_CANT_ALARMS of the model rather than the sub-group size.
        /// </summary>
        public bool GetInfoCH(int n_ch, string type, ref ChannelInfo info)
        {
            if (n_ch < 0 || n_ch >= GetCantCh(type)) return false;
            for (int i = 0; i < 5; i++)
            {
                for (int j = 0; j < CANT_CONFIG_SUBG[_n_model][i]; j++)
                {
                    if (CONFIG_ID_SUBG[_n_model][i][j] == type)
                    {
                        int[] ids = { i, j, n_ch };
                        return GetInfoCH_Ids(ids, ref info);
                    }
                }
            }
            return false;
        }

        public bool GetInfoEventsCH(int n_ch, string type, ref ChannelInfo info)
        {
            for (int i = 0; i < LIST_TYPE_EVT_CH.Length; i++)
            {
                if (LIST_TYPE_EVT_CH[i] == type)
                {
                    if (n_ch < 0 || n_ch >= CONFIG_CANT_EVENTS_TYPE[_n_model][i]) return false;
                    // Eventos: grupo 3, subgrupo CONFIG_PROPIOS_EVT segun el modelo
                    int[] ids = { CONFIG_PROPIOS, CONFIG_PROPIOS_EVT, n_ch + CONFIG_OFF_EVENTS_TYPE[i] };
                    GetOffConfigRev(CONFIG_PROPIOS, ref ids[1]);
                    return GetInfoCH_Ids(ids, ref info);
                }
            }
            return false;
        }

        public bool GetInfoDashCH(int n_ch, string type, ref ChannelInfo info)
        {
            for (int i = 0; i < LIST_TYPE_DSH_CH.Length; i++)
            {
                if (LIST_TYPE_DSH_CH[i] == type)
                {
                    if (n_ch < 0 || n_ch >= CONFIG_CANT_DSH_TYPE[i]) return false;
                    // Dash: grupo 3, subgrupo CONFIG_PROPIOS_DASH segun el modelo
                    int[] ids = { CONFIG_PROPIOS, CONFIG_PROPIOS_DASH, n_ch + CONFIG_OFF_DSH_TYPE[i] };
                    GetOffConfigRev(CONFIG_PROPIOS, ref ids[1]);
                    return GetInfoCH_Ids(ids, ref info);
                }
            }
            return false;
        }

        /// <summary>
        /// Ids of the enabled channels (status on and valid config) whose monitor mode accepts
        /// writes, that is, mode_mon other than MODE_MONITOR_READ_ONLY.
        /// </summary>
        public byte GetListCHSimulator(ref string[] list_id)
        {
            return GetListCHEnabled(ref list_id, true);
        }

        /// <summary>
        /// Ids of the enabled channels (status on and valid config), the ones the device monitors.
        /// </summary>
        public byte GetListCHMonitor(ref string[] list_id)
        {
            return GetListCHEnabled(ref list_id, false);
        }

        private byte GetListCHEnabled(ref string[] list_id, bool writable)
        {
            string[] lst = new string[n_channel];
            byte cant = 0;
            ChannelInfo info = new ChannelInfo();
            for (int idx = 0; idx < n_channel; idx++)
            {
                if (GetInfoCH(idx, ref info) && info.status != 0 && info.sts_cfg && (!writable || info.mode_mon != MODE_MONITOR_READ_ONLY))
                    lst[cant++] = info.id;
            }
            Array.Resize(ref lst, cant);
            list_id = lst;
            return cant;
        }

        /// <summary>
        /// Info, with the current monitor values, of every channel of the sub-group type. An unknown
        /// type gives an empty list.
        /// </summary>
        public byte GetListCHMonitor(string type, ref ChannelInfo[] list_info)
        {
            byte n = GetCantCh(type);
            ChannelInfo[] lst = new ChannelInfo[n];
            byte cant = 0;
            for (int idx = 0; idx < n; idx++)
            {
                if (GetInfoCH(idx, type, ref lst[cant])) cant++;
            }
            Array.Resize(ref lst, cant);
            list_info = lst;
            return cant;
        }

        #endregion

        #region CAN: dispositivos y slots de canales

        /// <summary>
        /// Numero de slot disponible en el CAN: the first channel-ID slot (C17 to C74, returned as
        /// 17 to 74) that no device list (C01 to C16, RX or TX) references. -1 when all are taken.
        /// </summary>
        public int GetCAN_SlotAvailable()
        {
            int s = CONFIG_COMUNICACION_CAN;
            GetOffConfigRev(CONFIG_COMUNICACION, ref s);
            Channel[] chs = block.value_cmp[CONFIG_COMUNICACION].str[s].lst_chn;
            bool[] used = new bool[chs.Length];
            for (int k = CONFIG_OFF_CAN_SUBID; k < CONFIG_OFF_CAN_CH_ID; k++)
            {
                if (!(chs[k].ch_cfg is CHCANBus cb) || !(cb.config is CHCANBus_SubCH sub) || sub.cant_list == 0 || sub.ch_list == null) continue;
                foreach (CHCANBus_SubCHList lst in sub.ch_list)
                {
                    if (lst.lst_ch == null) continue;
                    foreach (CHCANBus_SID sid in lst.lst_ch)
                    {
                        int n;
                        if (sid.ch_in != null && sid.ch_in.Length == 3 && sid.ch_in[0] == CHAR_ID_CH_CAN &&
                            int.TryParse(sid.ch_in.Substring(1, 2), out n) && n >= CONFIG_OFF_CAN_CH_ID && n < chs.Length)
                            used[n] = true;
                    }
                }
            }
            for (int n = CONFIG_OFF_CAN_CH_ID; n < CONFIG_OFF_CAN_CH_ID + CONFIG_CANT_CAN_CH_ID && n < chs.Length; n++)
                if (!used[n]) return n;
            return -1;
        }

        /// <summary>
        /// Existencia de RX libre: id of the free channel-ID slot that a new receive entry
        /// (CHCANBus_SID.ch_in) can write to, for example "C17". Empty when none is free, which is
        /// what frmConfigCANBus.btnChAdd tests for.
        /// </summary>
        public string GetCAN_SidRXFree()
        {
            int n = GetCAN_SlotAvailable();
            if (n < 0) return "";
            return CHAR_ID_CH_CAN + n.ToString("00");
        }

        /// <summary>
        /// Re-derives the status of the CAN sub-channels after the device lists change: a device
        /// (C01 to C16) is on only while it has lists, and a channel-ID slot (C17 to C74) only while
        /// a list references it. Switching on goes through ChangeStatus, so it still needs a valid
        /// config and a name.
        /// </summary>
        public void UpdateCANSubStatus()
        {
            int s = CONFIG_COMUNICACION_CAN;
            GetOffConfigRev(CONFIG_COMUNICACION, ref s);
            Channel[] chs = block.value_cmp[CONFIG_COMUNICACION].str[s].lst_chn;
            bool[] used = new bool[chs.Length];
            for (int k = CONFIG_OFF_CAN_SUBID; k < CONFIG_OFF_CAN_CH_ID; k++)
            {
                if (!(chs[k].ch_cfg is CHCANBus cb) || !(cb.config is CHCANBus_SubCH sub) || sub.cant_list == 0 || sub.ch_list == null) continue;
                used[k] = true;
                foreach (CHCANBus_SubCHList lst in sub.ch_list)
                {
                    if (lst.lst_ch == null) continue;
                    foreach (CHCANBus_SID sid in lst.lst_ch)
                    {
                        int n;
                        if (sid.ch_in != null && sid.ch_in.Length == 3 && sid.ch_in[0] == CHAR_ID_CH_CAN &&
                            int.TryParse(sid.ch_in.Substring(1, 2), out n) && n >= CONFIG_OFF_CAN_CH_ID && n < chs.Length)
                            used[n] = true;
                    }
                }
            }
            for (int k = CONFIG_OFF_CAN_SUBID; k < chs.Length; k++)
            {
                if (used[k]) ChangeStatus(chs[k].id, true);
                else UpdateStatusCh(new int[] { CONFIG_COMUNICACION, s, k }, 0);
            }
        }

        #endregion

        #region Validaciones

        /// <summary>
        /// C00 is the master ('M', a CAN_BPS speed), C01 to C16 are devices ('C') and C17 up are
        /// channel IDs ('I', no config). A device body is 16 bytes (17 on model 4, with a 2-byte
        /// tx_rate) plus 7 per list and 14 per list entry, as SaveDataCAN writes it. A device
        /// without lists is Disable.
        /// </summary>
        private ConfigCodes ValidCAN(string id, ref CHCANBus cnf)
        {
            int n = Convert.ToInt16(id.Substring(1, 2));
            if (n == CONFIG_OFF_CAN_MASTER)
            {
                if (cnf.type != CAN_TYPE_MASTER) return ConfigCodes.Invalid;
                if (!(cnf.config is CHCANBus_Master m)) return ConfigCodes.Invalid;
                if (Array.IndexOf(CAN_BPS, m.velocidad) < 0) return ConfigCodes.Invalid;
                cnf.tam_cnf = 2;
                return ConfigCodes.Enable;
            }
            if (n >= CONFIG_OFF_CAN_CH_ID)
            {
                if (cnf.type != CAN_TYPE_CH_SID) return ConfigCodes.Invalid;
                if (cnf.config != null) return ConfigCodes.Invalid;
                cnf.tam_cnf = 0;
                return ConfigCodes.Enable;
            }
            if (cnf.type != CAN_TYPE_SUBID) return ConfigCodes.Invalid;
            if (!(cnf.config is CHCANBus_SubCH sub)) return ConfigCodes.Invalid;
            if (Array.IndexOf(CAN_DIR, sub.type_dir) < 0) return ConfigCodes.Invalid;
            // La mitad RX (C09 a C16) solo recibe
            if (n >= CONFIG_OFF_CAN_SUBID_RX && sub.type_dir != CAN_DIR_ENTRADA) return ConfigCodes.Invalid;
            if (Array.IndexOf(CAN_MODE, sub.modo) < 0) return ConfigCodes.Invalid;
            if (Array.IndexOf(CAN_ALIGN, sub.align) < 0) return ConfigCodes.Invalid;
            if (Array.IndexOf(CAN_TDATA, sub.type) < 0) return ConfigCodes.Invalid;
            // Fuera del modelo 4 el tx_rate se guarda en un byte
            if (_n_model != 4 && sub.tx_rate > 0xFF) return ConfigCodes.Invalid;
            if (sub.cant_list > CAN_MAX_LIST_PER_SUBID) return ConfigCodes.Invalid;
            cnf.tam_cnf = (ushort)(_n_model == 4 ? 17 : 16);
            if (sub.cant_list == 0) return ConfigCodes.Disable;
            if (sub.ch_list == null || sub.ch_list.Length != sub.cant_list) return ConfigCodes.Invalid;
            for (int i = 0; i < sub.cant_list; i++)
            {
                CHCANBus_SubCHList lst = sub.ch_list[i];
                // LoadDataCAN no acepta listas vacias ni de mas de 16 canales
                if (lst.n_ch < 1 || lst.n_ch > CAN_MAX_SID_PER_SUBID) return ConfigCodes.Invalid;
                if (lst.lst_ch == null || lst.lst_ch.Length != lst.n_ch) return ConfigCodes.Invalid;
                for (int j = 0; j < lst.n_ch; j++)
                {
                    if (lst.lst_ch[j].ch_in == null) lst.lst_ch[j].ch_in = "";
                    if (lst.lst_ch[j].ch_in != "" && !CheckCH_Exists(lst.lst_ch[j].ch_in)) return ConfigCodes.Invalid;
                }
                cnf.tam_cnf += (ushort)(7 + 14 * lst.n_ch);
            }
            return ConfigCodes.Enable;
        }

        /// <summary>
        /// The type must be the channel number (Y00 gear ... Y04 lambda), as LoadDataSystem checks.
        /// Gear and lambda without an input channel are Disable.
        /// </summary>
        private ConfigCodes ValidSytem(string id, ref CHSystem cnf)
        {
            if (cnf.type != Convert.ToInt16(id.Substring(1, 2))) return ConfigCodes.Invalid;
            switch (cnf.type)
            {
                case SYS_TYPE_GEAR:
                    if (!(cnf.config is CHSystem_Gear g)) return ConfigCodes.Invalid;
                    // Se guardan siempre 10 cambios
                    if (g.gears == null || g.gears.Length != 10) return ConfigCodes.Invalid;
                    if (g.cant_gear < SYS_GEARS_CANT_MIN || g.cant_gear > SYS_GEARS_CANT_MAX) return ConfigCodes.Invalid;
                    if (g.ch_in == null) g.ch_in = "";
                    if (g.ch_in != "" && !CheckCH_Exists(g.ch_in)) return ConfigCodes.Invalid;
                    cnf.config = g;
                    cnf.tam_cnf = 109;
                    return g.ch_in == "" ? ConfigCodes.Disable : ConfigCodes.Enable;
                case SYS_TYPE_RPM_LIMIT:
                    if (!(cnf.config is CHSystem_RPMLimit)) return ConfigCodes.Invalid;
                    cnf.tam_cnf = 4;
                    return ConfigCodes.Enable;
                case SYS_TYPE_LAPTIME_REF:
                    if (!(cnf.config is CHSystem_LapTimeRef)) return ConfigCodes.Invalid;
                    cnf.tam_cnf = 2;
                    return ConfigCodes.Enable;
                case SYS_TYPE_LAPTIME_DIF:
                    cnf.tam_cnf = 0;
                    return ConfigCodes.Enable;
                case SYS_TYPE_LAMBDA:
                    if (!(cnf.config is CHSystem_Lambda l)) return ConfigCodes.Invalid;
                    if (l.ch_in == null) l.ch_in = "";
                    if (l.ch_in != "" && !CheckCH_Exists(l.ch_in)) return ConfigCodes.Invalid;
                    cnf.config = l;
                    cnf.tam_cnf = 20;
                    return l.ch_in == "" ? ConfigCodes.Disable : ConfigCodes.Enable;
            }
            return ConfigCodes.Invalid;
        }

        /// <summary>
        /// F00 master (Disable while its mode is none), F01 to F04 shifts (Disable without an input
        /// channel), F05 to F08 valves. Sizes 14, 48 and 141, the forms SaveDataPShift writes.
        /// </summary>
        private ConfigCodes ValidPShift(string id, ref CHPShift cnf)
        {
            int n = Convert.ToInt16(id.Substring(1, 2));
            byte type = PSHF_TYPE_VALVES;
            if (n == CONFIG_OFF_SHF_MASTER) type = PSHF_TYPE_MASTER;
            else if (n < CONFIG_OFF_SHF_VALVES) type = PSHF_TYPE_SHIFTS;
            if (cnf.type != type) return ConfigCodes.Invalid;
            switch (type)
            {
                case PSHF_TYPE_MASTER:
                    if (!(cnf.config is CHPShift_Master m)) return ConfigCodes.Invalid;
                    if (Array.IndexOf(PSHF_MASTER_MODE, m.modo) < 0) return ConfigCodes.Invalid;
                    if (Array.IndexOf(GRAL_CNF_CMP, m.cmp_fault) < 0) return ConfigCodes.Invalid;
                    if (m.ch_fault == null) m.ch_fault = "";
                    if (m.ch_fault != "" && !CheckCH_Exists(m.ch_fault)) return ConfigCodes.Invalid;
                    cnf.config = m;
                    cnf.tam_cnf = 14;
                    return m.modo == PSHF_MASTER_MODE_NONE ? ConfigCodes.Disable : ConfigCodes.Enable;
                case PSHF_TYPE_SHIFTS:
                    if (!(cnf.config is CHPShift_Shifts sh)) return ConfigCodes.Invalid;
                    if (Array.IndexOf(GRAL_CNF_CMP, sh.type_activ) < 0) return ConfigCodes.Invalid;
                    if (Array.IndexOf(GRAL_CNF_CMP, sh.type_activ2) < 0) return ConfigCodes.Invalid;
                    if (sh.reint_up > PSHF_SHIFTS_REINT_MAX || sh.reint_down > PSHF_SHIFTS_REINT_MAX) return ConfigCodes.Invalid;
                    if (sh.inh == null || sh.inh.Length != PSHF_SHIFTS_INH_CANT) return ConfigCodes.Invalid;
                    for (int i = 0; i < sh.inh.Length; i++)
                    {
                        if (Array.IndexOf(GRAL_CNF_CMP, sh.inh[i].type_cmp) < 0) return ConfigCodes.Invalid;
                        if (sh.inh[i].ch_in == null) sh.inh[i].ch_in = "";
                        if (sh.inh[i].ch_in != "" && !CheckCH_Exists(sh.inh[i].ch_in)) return ConfigCodes.Invalid;
                    }
                    if (sh.ch_in2 == null) sh.ch_in2 = "";
                    if (sh.ch_in2 != "" && !CheckCH_Exists(sh.ch_in2)) return ConfigCodes.Invalid;
                    if (sh.ch_in == null) sh.ch_in = "";
                    if (sh.ch_in != "" && !CheckCH_Exists(sh.ch_in)) return ConfigCodes.Invalid;
                    cnf.config = sh;
                    cnf.tam_cnf = 48;
                    return sh.ch_in == "" ? ConfigCodes.Disable : ConfigCodes.Enable;
                default:
                    if (!(cnf.config is CHPShift_Valves v)) return ConfigCodes.Invalid;
                    if (Array.IndexOf(PSHF_VALVES_FUNC, v.function) < 0) return ConfigCodes.Invalid;
                    if (v.gears == null || v.gears.Length != 10) return ConfigCodes.Invalid;
                    for (int i = 0; i < v.gears.Length; i++)
                    {
                        if (Array.IndexOf(GRAL_CNF_CMP, v.gears[i].type_comp) < 0) return ConfigCodes.Invalid;
                        if (Array.IndexOf(PSHF_VALVE_MODE, v.gears[i].mode) < 0) return ConfigCodes.Invalid;
                        if (v.gears[i].ch_inh == null) v.gears[i].ch_inh = "";
                        if (v.gears[i].ch_inh != "" && !CheckCH_Exists(v.gears[i].ch_inh)) return ConfigCodes.Invalid;
                    }
                    cnf.tam_cnf = 141;
                    return ConfigCodes.Enable;
            }
        }

        /// <summary>
        /// The type follows the channel ranges (T00 control, T01-T02 state, T03-T07 generator,
        /// T08-T12 manual, T13-T17 simulation, T18-T22 source), as LoadDataMDriver checks. Every
        /// valid motor-driver channel is Enable, like InitMDriver leaves them.
        /// </summary>
        private ConfigCodes ValidMDriver(string id, ref CHMotoDriver cnf)
        {
            int n = Convert.ToInt16(id.Substring(1, 2));
            byte type = MDRV_TYPE_SOURCE;
            if (n == CONFIG_OFF_MDRV_CTRL) type = MDRV_TYPE_CTRL;
            else if (n < CONFIG_OFF_MDRV_GEN) type = MDRV_TYPE_STATE;
            else if (n < CONFIG_OFF_MDRV_MAN) type = MDRV_TYPE_GEN;
            else if (n < CONFIG_OFF_MDRV_SIM) type = MDRV_TYPE_MAN;
            else if (n < CONFIG_OFF_MDRV_SOURCE) type = MDRV_TYPE_SIM;
            if (cnf.type != type) return ConfigCodes.Invalid;
            switch (type)
            {
                case MDRV_TYPE_CTRL:
                    if (!(cnf.config is CHMotoDriver_Ctrl c)) return ConfigCodes.Invalid;
                    CHMotoDriver_Condition[] cond = { c.start, c.pause, c.stop, c.emergency };
                    for (int i = 0; i < cond.Length; i++)
                    {
                        if (Array.IndexOf(GRAL_CNF_CMP, cond[i].type_cmp) < 0) return ConfigCodes.Invalid;
                        if (cond[i].ch == null) cond[i].ch = "";
                        if (cond[i].ch != "" && !CheckCH_Exists(cond[i].ch)) return ConfigCodes.Invalid;
                    }
                    c.start = cond[0]; c.pause = cond[1]; c.stop = cond[2]; c.emergency = cond[3];
                    cnf.config = c;
                    cnf.tam_cnf = 36;
                    break;
                case MDRV_TYPE_GEN:
                    if (!(cnf.config is CHMotoDriver_Gen g)) return ConfigCodes.Invalid;
                    if (Array.IndexOf(MDRV_GEN_TYPE, g.type) < 0) return ConfigCodes.Invalid;
                    cnf.tam_cnf = 9;
                    break;
                case MDRV_TYPE_SIM:
                    if (!(cnf.config is CHMotoDriver_Sim s)) return ConfigCodes.Invalid;
                    if (Array.IndexOf(MDRV_SIM_TYPE, s.type) < 0) return ConfigCodes.Invalid;
                    if (s.ch_source == null) s.ch_source = "";
                    if (s.ch_source != "" && !CheckCH_Exists(s.ch_source)) return ConfigCodes.Invalid;
                    cnf.config = s;
                    cnf.tam_cnf = 21;
                    break;
                case MDRV_TYPE_SOURCE:
                    if (!(cnf.config is CHMotoDriver_Source src)) return ConfigCodes.Invalid;
                    string[] refs = { src.ch_ref ?? "", src.ch_gen ?? "", src.ch_man ?? "" };
                    foreach (string r in refs)
                        if (r != "" && !CheckCH_Exists(r)) return ConfigCodes.Invalid;
                    src.ch_ref = refs[0]; src.ch_gen = refs[1]; src.ch_man = refs[2];
                    cnf.config = src;
                    cnf.tam_cnf = 12;
                    break;
                default: // Estados y manuales sin configuracion
                    cnf.tam_cnf = 0;
                    break;
            }
            return ConfigCodes.Enable;
        }

        /// <summary>
        /// The type follows the channel ranges (U00 master, U01 tachometer, U02 lap time diff,
        /// U03-U29 generic, U30-U33 screen events) with the fixed sizes 3, 105, 5, 104 and 12 of
        /// SaveDataDash. Tachometer with no dial flag, and generic or screen event without an input
        /// channel, are Disable.
        /// </summary>
        private ConfigCodes ValidDash(string id, ref CHDash cnf)
        {
            int n = Convert.ToInt16(id.Substring(1, 2));
            byte type = DASH_TYPE_SCREEN;
            if (n == CONFIG_OFF_DSH_MASTER) type = DASH_TYPE_MASTER;
            else if (n == CONFIG_OFF_DSH_TACO) type = DASH_TYPE_TACH;
            else if (n == CONFIG_OFF_DSH_TIME_DIF) type = DASH_TYPE_LAPTIME_DIF;
            else if (n < CONFIG_OFF_DSH_SCREEN) type = DASH_TYPE_GENERIC;
            if (cnf.type != type) return ConfigCodes.Invalid;
            switch (type)
            {
                case DASH_TYPE_MASTER:
                    if (!(cnf.config is CHDash_Master m)) return ConfigCodes.Invalid;
                    // Brillo en porcentaje
                    if (m.backlight > 100) return ConfigCodes.Invalid;
                    cnf.tam_cnf = 3;
                    return ConfigCodes.Enable;
                case DASH_TYPE_TACH:
                    if (!(cnf.config is CHDash_Tachometer t)) return ConfigCodes.Invalid;
                    if (t.method > (DASH_TACH_DIAL_FLAG_CENTER | DASH_TACH_DIAL_FLAG_SHIFT | DASH_TACH_DIAL_FLAG_SCREEN | DASH_TACH_DIAL_FLAG_LOG))
                        return ConfigCodes.Invalid;
                    if (t.color == null || t.color.Length != 4) return ConfigCodes.Invalid;
                    if (t.gears == null || t.gears.Length != 10) return ConfigCodes.Invalid;
                    foreach (ushort[] gr in t.gears)
                        if (gr == null || gr.Length != DASH_GEAR_SECTOR_CANT_MAX) return ConfigCodes.Invalid;
                    cnf.tam_cnf = 105;
                    return t.method == DASH_TACH_DIAL_FLAG_OFF ? ConfigCodes.Disable : ConfigCodes.Enable;
                case DASH_TYPE_LAPTIME_DIF:
                    if (!(cnf.config is CHDash_LapTimeDiff)) return ConfigCodes.Invalid;
                    cnf.tam_cnf = 5;
                    return ConfigCodes.Enable;
                case DASH_TYPE_GENERIC:
                    if (!(cnf.config is CHDash_Generic g)) return ConfigCodes.Invalid;
                    if (Array.IndexOf(DASH_GENERIC_METHOD, g.method) < 0) return ConfigCodes.Invalid;
                    if (g.cond == null || g.cond.Length != 2) return ConfigCodes.Invalid;
                    for (int i = 0; i < g.cond.Length; i++)
                    {
                        if (Array.IndexOf(GRAL_CNF_CMP, g.cond[i].cmp) < 0) return ConfigCodes.Invalid;
                        if (g.cond[i].msg == null) g.cond[i].msg = "";
                        if (g.cond[i].ch_in == null) g.cond[i].ch_in = "";
                        if (g.cond[i].ch_in != "" && !CheckCH_Exists(g.cond[i].ch_in)) return ConfigCodes.Invalid;
                    }
                    if (g.ch_in == null) g.ch_in = "";
                    if (g.ch_in != "" && !CheckCH_Exists(g.ch_in)) return ConfigCodes.Invalid;
                    cnf.config = g;
                    cnf.tam_cnf = 104;
                    return g.ch_in == "" ? ConfigCodes.Disable : ConfigCodes.Enable;
                default:
                    if (!(cnf.config is CHDash_ScreenEvent s)) return ConfigCodes.Invalid;
                    if (Array.IndexOf(GRAL_CNF_CMP, s.type_comp) < 0) return ConfigCodes.Invalid;
                    if (Array.IndexOf(DASH_SCREEN_EVT, s.function) < 0) return ConfigCodes.Invalid;
                    if (s.ch_in == null) s.ch_in = "";
                    if (s.ch_in != "" && !CheckCH_Exists(s.ch_in)) return ConfigCodes.Invalid;
                    cnf.config = s;
                    cnf.tam_cnf = 12;
                    return s.ch_in == "" ? ConfigCodes.Disable : ConfigCodes.Enable;
            }
        }

        /// <summary>
        /// A module slot is either empty (MOD_TYPE_NONE, Disable) or a shift light, which is written
        /// in revision-3 form: 19 + 6 per LED + 8 + 10 per VU item + 13 per group bytes, as
        /// SaveDataMod computes it. Shift-light channel fields are a slot below
        /// MOD_SHIFTLIGHTS_CH_MAX or MOD_SHIFTLIGHTS_CH_DISABLED.
        /// </summary>
        private ConfigCodes ValidModule(string id, ref CHModule cnf)
        {
            if (cnf.type == MOD_TYPE_NONE)
            {
                cnf.tam_cnf = 0;
                return ConfigCodes.Disable;
            }
            if (cnf.type != MOD_TYPE_SHIFTLIGHT) return ConfigCodes.Invalid;
            if (!(cnf.config is CHModule_ShiftLight sl)) return ConfigCodes.Invalid;
            if (sl.brightness > MDRV_LIMIT_PWM_HIGH) return ConfigCodes.Invalid;
            CHModule_ShiftLight_VU vu = sl.vumeter;
            if (vu.leds_color == null || vu.leds_color.Length > MOD_SHIFTLIGHTS_VU_LEDS_MAX) return ConfigCodes.Invalid;
            if (vu.band_leds == null || vu.band_leds.Length != MOD_SHIFTLIGHTS_VU_BANDS) return ConfigCodes.Invalid;
            if (vu.items == null || vu.items.Length > MOD_SHIFTLIGHTS_VU_ITEMS_MAX) return ConfigCodes.Invalid;
            foreach (CHModule_ShiftLight_VU_Item it in vu.items)
                if (it.band == null || it.band.Length != MOD_SHIFTLIGHTS_VU_BANDS) return ConfigCodes.Invalid;
            if (sl.groups == null || sl.groups.Length > MOD_SHIFTLIGHTS_GROUP_MAX) return ConfigCodes.Invalid;
            byte[] chs = new byte[3 + sl.groups.Length];
            chs[0] = vu.ch_a; chs[1] = vu.ch_b; chs[2] = vu.ch_mode;
            for (int i = 0; i < sl.groups.Length; i++) chs[3 + i] = sl.groups[i].ch;
            foreach (byte ch in chs)
                if (ch >= MOD_SHIFTLIGHTS_CH_MAX && ch != MOD_SHIFTLIGHTS_CH_DISABLED) return ConfigCodes.Invalid;
            // Los colores de compensacion van sin cantidad propia: uno por LED
            if (vu.comp_leds_color == null || vu.comp_leds_color.Length != vu.leds_color.Length)
                Array.Resize(ref vu.comp_leds_color, vu.leds_color.Length);
            if (sl.revision < 3) sl.revision = 3;
            sl.vumeter = vu;
            cnf.config = sl;
            cnf.tam_cnf = (ushort)(19 + 3 * vu.leds_color.Length * 2 + 8 + (vu.items.Length * 10) + (13 * sl.groups.Length));
            return ConfigCodes.Enable;
        }

        /// <summary>
        /// The module record as the configuration stores it (SaveDataMod, low byte first), filled
        /// with zeros up to whole 8-byte blocks, the unit a module's configuration is sent in.
        /// </summary>
        public byte[] GetModuleRecord(CHModule module)
        {
            byte[] buf = null;
            ushort tam = 0;
            SaveDataMod(module, ref buf, ref tam, Convertion.FMT_INTEL);
            Array.Resize(ref buf, (tam + 7) / 8 * 8);
            return buf;
        }

        #endregion
    }
}
