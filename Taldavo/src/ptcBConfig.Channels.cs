/*
 * Builds and edits the in-memory channel configuration for one device model: a block of five
 * groups, each holding typed subgroups, whose channels carry a config record and a monitor record.
 * The constructor walks the per-model tables (CANT_CONFIG_SUBG, CONFIG_ID_SUBG, CONFIG_NCH_SUBG,
 * CONFIG_IDCH_SUBG) to create every channel, add up block sizes and fill default names, pins and
 * configs through the Init* helpers, and then calls UpdateListAdq. A channel id is its subgroup's
 * letter plus a two-digit index. The lookups turn an id into a [group, subgroup, index] triple or
 * a flat offset, which the setters use to reach one channel. Changes to status or sampling call
 * UpdateListAdq again so the acquisition list follows the block, while CAN and calendar snapshots
 * sit in fields that their getters read back.
 */
using System;
using log4net;

using System.Globalization;  //necesario NumberFormat

namespace Taldavo
{
	//------------------------------------------------------------------------------------
	//	Clase Taldavo
	//------------------------------------------------------------------------------------
	public partial class ptcBConfig : ICloneable
	{//Inicio clase
		/// <summary>
		/// Builds a CHInfoAdq for an id under a given model and firmware. sub_id is the flat offset
		/// found by GetCH_nch, or 255 when no offset is found. name and unity come from the model's
		/// CH_PREDEF_NAME row for the id, and stay empty when there is no such row.
		/// </summary>
		public static CHInfoAdq GetValuesCHPredef(string id, int model, float firm)
		{
			CHInfoAdq cinfo = new CHInfoAdq();
			cinfo.id = id;
			cinfo.name = "";
			int outp = 0; 
			// 255 is left in place when GetCH_nch fails, which also covers a null id, a
			// wrong-length id or a model outside 0..6.
			cinfo.sub_id = 255;
			if (ptcBConfig.GetCH_nch(id, ref outp, model, firm))
			{
				cinfo.sub_id = (byte)outp;
			}
			cinfo.unity = "";
			// These range checks keep the CH_PREDEF_NAME[model] index valid; an out-of-range model
			// returns with empty name and unit and sub_id 255.
			if (model >= 7) return cinfo;
			if (model < 0) return cinfo;
			// Each row is [id, name, unit], and the first row whose id matches wins.
			for (int i = 0; i < ptcBConfig.CH_PREDEF_NAME[model].Length; i++) 
			{
				if (ptcBConfig.CH_PREDEF_NAME[model][i][0] == id)
				{
					cinfo.name = ptcBConfig.CH_PREDEF_NAME[model][i][1];
					cinfo.unity = ptcBConfig.CH_PREDEF_NAME[model][i][2];
					break;
				}
			}

			return cinfo;
		}
		//--------------------------------------------------------------------------------
		//	Access
		//--------------------------------------------------------------------------------
		public Exception exception { get {return _exception;}}
		//--------------------------------------------------------------------------------
		public void ClearException() {_exception = null;}
		//--------------------------------------------------------------------------------
		public string name_config 
		{
			get {return _header.name;}
			set 
			{
				string t = value;
				// An empty value is ignored and the previous name kept; a longer one is cut to
				// TAM_NAME_FILE_TEXT characters.
				if (t.Length > 0)
				{
					if (t.Length > ptcBConfig.TAM_NAME_FILE_TEXT) 
					{
						_header.name = t.Substring(0, (int)ptcBConfig.TAM_NAME_FILE_TEXT);
					}
					else
					{
						_header.name = t;
					}
				}
			}
		}

		//--------------------------------------------------------------------------------
		public string name_config_full
		{
			// Appends the CRC as at least four uppercase hex digits, e.g. name "Default" with crc
			// 0x1A2 gives "Default_01A2".
			get {return _header.name + "_" + _header.crc.ToString("X4");}
		}

		//--------------------------------------------------------------------------------
		public ptcDef.HeaderFiles header_config {get {return _header;}}
		/// <summary>
		/// Cleared to 0 by InitMonitorCH together with the monitor values.
		/// </summary>
		public uint time_mon {get {return _time_mon;} set{_time_mon=value;}}
		

		//--------------------------------------------------------------------------------
		public object Clone()
		{
			// MemberwiseClone copies fields one level deep, so each block array is then replaced
			// by its own copy, and the nested subgroup, monitor, channel and per-channel config
			// byte arrays are copied level by level below; other references such as ch_cfg are
			// kept as MemberwiseClone left them.
			ptcBConfig obj=(ptcBConfig)this.MemberwiseClone();

			if(this.block.id_cmp != null) 
				obj.block.id_cmp = (string[])this.block.id_cmp.Clone();

			if(this.block.name_cmp != null) 
				obj.block.name_cmp = (string[])this.block.name_cmp.Clone();

			if(this.block.tam_cmp != null) 
				obj.block.tam_cmp = (UInt32[])this.block.tam_cmp.Clone();

			if(this.block.value_cmp != null) 
				obj.block.value_cmp = (GroupCH[])this.block.value_cmp.Clone();

			// With no group array there are no nested arrays to copy.
			if(this.block.value_cmp == null) return obj;

			for(int i=0;i<this.block.value_cmp.Length;i++)
			{
				if(this.block.value_cmp[i].str != null) 
				{
					// The copy is written into the clone while the source arrays are read from
					// this instance, so the inner loops overwrite entries of the fresh subgroup
					// array only.
					obj.block.value_cmp[i].str = (SubGroupCH[])(this.block.value_cmp[i].str.Clone());
					for(int j=0;j<this.block.value_cmp[i].str.Length;j++)
					{
						if(this.block.value_cmp[i].str[j].monitor != null) 
							obj.block.value_cmp[i].str[j].monitor = (ChMonitor[])this.block.value_cmp[i].str[j].monitor.Clone();

						if(this.block.value_cmp[i].str[j].lst_chn != null) 
						{
							obj.block.value_cmp[i].str[j].lst_chn = (Channel[])this.block.value_cmp[i].str[j].lst_chn.Clone();
							for(int k=0;k<this.block.value_cmp[i].str[j].lst_chn.Length;k++)
							{
								if(this.block.value_cmp[i].str[j].lst_chn[k].config != null) 
									obj.block.value_cmp[i].str[j].lst_chn[k].config = (byte[])this.block.value_cmp[i].str[j].lst_chn[k].config.Clone();
							}
						}
					}
				}
			}

			return obj;
		}

		/// <summary>
		/// Subgroup type strings indexed [model][group][subgroup], for models 0 to 6. Entries are
		/// read only inside loops bounded by CANT_CONFIG_SUBG, so that table has to agree with
		/// these lengths, including the groups that are empty or left out.
		/// </summary>
		public readonly string[][][] CONFIG_ID_SUBG = new string[][][] {
			new string[][] {new string[] {ptcBConfig.TYPE_CH_MIXER_IN,ptcBConfig.TYPE_CH_COUNT},
							new string[] {ptcBConfig.TYPE_CH_LOGICOS,ptcBConfig.TYPE_CH_PWM},
							new string[] {ptcBConfig.TYPE_CH_RS232,ptcBConfig.TYPE_CH_CAN,ptcBConfig.TYPE_CH_OBD},
							new string[] {ptcBConfig.TYPE_CH_MONITOR,ptcBConfig.TYPE_CH_PERIPHERICAL,ptcBConfig.TYPE_CH_EVENTOS,ptcBConfig.TYPE_CH_DATE,ptcBConfig.TYPE_CH_SPECIAL,ptcBConfig.TYPE_CH_ALARM,ptcBConfig.TYPE_CH_ERRORS}},
			new string[][] {new string[] {ptcBConfig.TYPE_CH_MIXER_IN,ptcBConfig.TYPE_CH_COUNT},
							new string[] {ptcBConfig.TYPE_CH_LOGICOS,ptcBConfig.TYPE_CH_PWM},
							new string[] {ptcBConfig.TYPE_CH_RS232,ptcBConfig.TYPE_CH_CAN},
							new string[] {ptcBConfig.TYPE_CH_MONITOR,ptcBConfig.TYPE_CH_PERIPHERICAL,ptcBConfig.TYPE_CH_EVENTOS,ptcBConfig.TYPE_CH_SPECIAL,ptcBConfig.TYPE_CH_ALARM,ptcBConfig.TYPE_CH_ERRORS,ptcBConfig.TYPE_CH_SYSTEM,ptcBConfig.TYPE_CH_PSHIFT},
							new string[] {}},
			new string[][] {new string[] {ptcBConfig.TYPE_CH_MIXER_IN,ptcBConfig.TYPE_CH_COUNT},
							new string[] {ptcBConfig.TYPE_CH_LOGICOS,ptcBConfig.TYPE_CH_PWM},
							new string[] {ptcBConfig.TYPE_CH_RS232,ptcBConfig.TYPE_CH_CAN},
							new string[] {ptcBConfig.TYPE_CH_MONITOR,ptcBConfig.TYPE_CH_PERIPHERICAL,ptcBConfig.TYPE_CH_EVENTOS,ptcBConfig.TYPE_CH_DATE,ptcBConfig.TYPE_CH_SPECIAL,ptcBConfig.TYPE_CH_ALARM,ptcBConfig.TYPE_CH_ERRORS},
							new string[] {}},
			new string[][] {new string[] {ptcBConfig.TYPE_CH_MIXER_IN,ptcBConfig.TYPE_CH_COUNT},
							new string[] {ptcBConfig.TYPE_CH_LOGICOS,ptcBConfig.TYPE_CH_PWM},
							new string[] {ptcBConfig.TYPE_CH_RS232,ptcBConfig.TYPE_CH_CAN},
							new string[] {ptcBConfig.TYPE_CH_MONITOR,ptcBConfig.TYPE_CH_PERIPHERICAL,ptcBConfig.TYPE_CH_EVENTOS,ptcBConfig.TYPE_CH_DATE,ptcBConfig.TYPE_CH_SPECIAL,ptcBConfig.TYPE_CH_ALARM,ptcBConfig.TYPE_CH_ERRORS,ptcBConfig.TYPE_CH_SYSTEM,ptcBConfig.TYPE_CH_PSHIFT},
							new string[] {}},
			new string[][] {new string[] {ptcBConfig.TYPE_CH_MIXER_IN,ptcBConfig.TYPE_CH_COUNT},
							new string[] {ptcBConfig.TYPE_CH_LOGICOS,ptcBConfig.TYPE_CH_PWM},
							new string[] {ptcBConfig.TYPE_CH_CAN},
							new string[] {ptcBConfig.TYPE_CH_MONITOR,ptcBConfig.TYPE_CH_PERIPHERICAL,ptcBConfig.TYPE_CH_EVENTOS,ptcBConfig.TYPE_CH_DATE,ptcBConfig.TYPE_CH_SPECIAL,ptcBConfig.TYPE_CH_ALARM,ptcBConfig.TYPE_CH_ERRORS,ptcBConfig.TYPE_CH_MDRIVER},
							new string[] {}},
			new string[][] {new string[] {ptcBConfig.TYPE_CH_LOGIC_IN},
							new string[] {},
							new string[] {ptcBConfig.TYPE_CH_RS232,ptcBConfig.TYPE_CH_CAN},
							new string[] {ptcBConfig.TYPE_CH_MONITOR,ptcBConfig.TYPE_CH_EVENTOS,ptcBConfig.TYPE_CH_SPECIAL,ptcBConfig.TYPE_CH_ALARM,ptcBConfig.TYPE_CH_ERRORS,ptcBConfig.TYPE_CH_SYSTEM,ptcBConfig.TYPE_CH_DASH,ptcBConfig.TYPE_CH_CALIB},
							new string[] {ptcBConfig.TYPE_CH_MODULE}},
			new string[][] {new string[] {ptcBConfig.TYPE_CH_LOGIC_IN},
							new string[] {},
							new string[] {ptcBConfig.TYPE_CH_RS232,ptcBConfig.TYPE_CH_CAN},
							new string[] {ptcBConfig.TYPE_CH_MONITOR,ptcBConfig.TYPE_CH_EVENTOS,ptcBConfig.TYPE_CH_SPECIAL,ptcBConfig.TYPE_CH_ALARM,ptcBConfig.TYPE_CH_ERRORS,ptcBConfig.TYPE_CH_SYSTEM,ptcBConfig.TYPE_CH_DASH,ptcBConfig.TYPE_CH_CALIB},
							new string[] {ptcBConfig.TYPE_CH_MODULE}}
		};
		//--------------------------------------------------------------------------------
		public ptcBConfig(ptcDevice.DevCodes n_model)
		{
			// Any model code outside 0..6 falls back to TALDAVO_NG, so every table lookup below
			// stays in range.
			if ((int)n_model >= 7) n_model = ptcDevice.DevCodes.TALDAVO_NG;
			else if ((int)n_model < 0) n_model = ptcDevice.DevCodes.TALDAVO_NG;
			// _n_ch starts at 0 and is increased by each subgroup's channel count while the block
			// is built below.
			_exception = null;
			_n_ch  = 0;
			_n_model = (int)n_model;
			//format header config
			_header.model = ptcDef.SUPPORT_MODELS_NAME[_n_model];
			_header.name  = "Default";
			// The invariant culture keeps a dot as the decimal separator whatever the machine's
			// locale is.
			_header.firmware = Convert.ToString(ptcDef.SUPPORT_MODELS_FIRMWARE[_n_model][1], CultureInfo.InvariantCulture.NumberFormat);
			_header.crc   = 0;

			//init calendar config
			_calendar = new CHCalendarMon();

			//init CAN config
			_canbus = new CHCANBusMon();
			_canbus.data = new byte[8];
			// Status 255 means no CAN frame is waiting; GetCANBusMonitor reports false while it
			// holds 255 and puts it back to 255 after a read.
			_canbus.status = 255;

			//------Init list adquisition
			_listadq = new ListCHAdq();

			//Format block config
			block.ID_Block     = "CONFIG";
			// Sizes are summed bottom-up: tam_block starts at 1 and adds 29 plus tam_cmp for each
			// group, tam_cmp starts at 1 and adds each subgroup's tam, and a subgroup's tam starts
			// at 1 and adds 31 plus the config size per channel. E.g. one subgroup with two mixer
			// inputs (config 19 each) gives tam 1+2*50=101 and tam_cmp 102, so the group adds 131
			// to tam_block.
			block.n_campos     = 5;
			block.id_cmp       = new string[block.n_campos];
			block.name_cmp     = new string[block.n_campos];
			block.tam_cmp      = new UInt32[block.n_campos];
			block.value_cmp    = new GroupCH[block.n_campos];
			block.tam_block    = 1;
			//FIJO el tamaño de los canales del config.pro

			for(int i=0;i<5;i++)
			{
				block.tam_block   += 29;
				block.id_cmp[i]    = CONFIG_ID_CMP[i];
				block.name_cmp[i]  = CONFIG_NAME_CMP[i];
				block.tam_cmp[i]   = 1;
				// CANT_CONFIG_SUBG sets how many subgroups the group gets, and the loop below
				// indexes CONFIG_ID_SUBG, CONFIG_NAME_SUBG and CONFIG_NCH_SUBG with it.
				block.value_cmp[i].n_subg = CANT_CONFIG_SUBG[_n_model][i];
				block.value_cmp[i].str = new SubGroupCH[CANT_CONFIG_SUBG[_n_model][i]];
				// One SubGroupCH value is reused for every subgroup of this group; id, name, tam,
				// n_ch and both arrays are assigned again before each store, with tam reset to 1
				// so sizes don't carry over.
				SubGroupCH sbg = new SubGroupCH();
				for(int j=0;j<CANT_CONFIG_SUBG[_n_model][i];j++)
				{
					sbg.id      = CONFIG_ID_SUBG[_n_model][i][j];
					sbg.name    = CONFIG_NAME_SUBG[_n_model][i][j];
					sbg.tam     = 1;
					sbg.n_ch    = (byte)(CONFIG_NCH_SUBG[_n_model][i][j]);
					_n_ch += sbg.n_ch;

					sbg.lst_chn = new Channel[sbg.n_ch];
					sbg.monitor = new ChMonitor[sbg.n_ch];

					Channel chn   = new Channel();
					ChMonitor cmh = new ChMonitor();

					for(int k=0;k<sbg.n_ch;k++)
					{	chn.id = CONFIG_IDCH_SUBG[_n_model][i][j].ToString() + k.ToString("00");
						chn.name = "";
						chn.unidad = "";
						//autoset value acording model
						for(int v=0;v<CH_PREDEF_NAME[_n_model].Length;v++)
						{
							if(ptcBConfig.CH_PREDEF_NAME[_n_model][v][0] == chn.id)
							{
								chn.name = ptcBConfig.CH_PREDEF_NAME[_n_model][v][1];
								chn.unidad = ptcBConfig.CH_PREDEF_NAME[_n_model][v][2];
								break;
							}
						}

						chn.pin = "";
						// Pin names come from a single table shared by all models.
						for(int v=0;v<CH_PIN_NAME.Length;v++)
						{
							if(ptcBConfig.CH_PIN_NAME[v][0] == chn.id)
							{
								chn.pin = ptcBConfig.CH_PIN_NAME[v][1];
								break;
							}
						}

						// Defaults for every channel: sampling 0, status 0, no config, size 0,
						// monitor mode 1 with zero values; the type cases below change only what
						// differs.
						chn.f_muestreo = 0;
						chn.status     = 0;
						chn.sts_cfg    = false;
						chn.ch_cfg     = null;
						chn.config     = null;
						chn.tam    = 0;
						cmh.status = false;
						cmh.mode   = 1;
						cmh.value  = 0;
						cmh.value_real  = 0;
						cmh.time   = 0;

						// Each case builds the type's config through its Init* helper, whose
						// return value becomes the channel's config size. Helpers given ref
						// sts_cfg decide for themselves whether the channel counts as configured.
						// A type with no case keeps a null config and size 0.
						switch(CONFIG_ID_SUBG[_n_model][i][j])
						{
							case TYPE_CH_MIXER_IN:
								CHMixerIN mx_cnf = new CHMixerIN();
								chn.tam = InitMixerIN(chn.id,ref mx_cnf);
								chn.ch_cfg = mx_cnf;
								chn.sts_cfg = true;//init ok
								// Mixer inputs and peripherals are the types that start in monitor
								// mode 2.
								cmh.mode   = 2;
							break;
							case TYPE_CH_COUNT:
								CHPulseIN p_cnf = new CHPulseIN();
								chn.tam = InitPulseIN(chn.id,ref p_cnf);
								chn.ch_cfg = p_cnf;
								chn.sts_cfg = true;//init ok
							break;
							case TYPE_CH_LOGIC_IN:
								CHLogicIN l_cnf = new CHLogicIN();
								chn.tam = InitLogicIN(chn.id,ref l_cnf);
								chn.ch_cfg = l_cnf;
								chn.sts_cfg = true;//init ok
							break;
							case TYPE_CH_LOGICOS:
								CHOutLog o_cnf = new CHOutLog();
								chn.tam = InitLogicOut(chn.id,ref o_cnf);
								chn.ch_cfg = o_cnf;
							break;
							case TYPE_CH_PWM:
								CHOutPWM pwm = new CHOutPWM();
								chn.tam = InitPWMOut(chn.id,ref pwm);
								chn.ch_cfg = pwm;
							break;
							case TYPE_CH_RS232:
								CHRS232 rs_cnf = new CHRS232();
								chn.tam = InitRS232(chn.id,ref rs_cnf, ref chn.sts_cfg);
								chn.ch_cfg = rs_cnf;
							break;
							case TYPE_CH_CAN:
								CHCANBus can_cnf = new CHCANBus();
								chn.tam = InitCAN(chn.id,ref can_cnf, ref chn.sts_cfg);
								chn.ch_cfg = can_cnf;
								cmh.mode   = 1; //adq normal
							break;
							case TYPE_CH_OBD:
								CHOBD2 obd_cnf = new CHOBD2();
								chn.tam = InitODB(chn.id,ref obd_cnf, ref chn.sts_cfg);
								chn.ch_cfg = obd_cnf;
							break;
							case TYPE_CH_MONITOR:
								// Monitor channels carry only an empty config holding their id,
								// add nothing to the size, and start active even without a name.
								chn.ch_cfg = new CHEmpty(){ch_id = chn.id};
								chn.sts_cfg = true;
								chn.status = 1;
								break;
							case TYPE_CH_PERIPHERICAL:
								CHPeripherical peri_cnf = new CHPeripherical();
								chn.tam = InitPer(chn.id,ref peri_cnf);
								chn.ch_cfg = peri_cnf;
								chn.sts_cfg = true;
								chn.status = 1;
								cmh.mode   = 2;
							break;
							case TYPE_CH_EVENTOS:
								CHEvent evt_cnf = new CHEvent();
								chn.tam = InitEvents(chn.id,ref evt_cnf, ref chn.sts_cfg);
								chn.ch_cfg = evt_cnf;
								if (chn.id != ID_CH_SCORING) cmh.mode = 1; //adq normal
							break;
							case TYPE_CH_DATE:
								CHCalendar cal_cnf = new CHCalendar();
								chn.tam = InitDate(chn.id,ref cal_cnf);
								chn.ch_cfg = cal_cnf;
							break;
							case TYPE_CH_SPECIAL:
								CHSpecial spc_cnf = new CHSpecial();
								chn.tam = InitSpecial(chn.id,ref spc_cnf, ref chn.sts_cfg);
								chn.ch_cfg = spc_cnf;
								if (_n_model == 2)
								{
									if (chn.id == "S14") cmh.mode = 1;
									else if (chn.id == "S12") cmh.mode = 1;
									else if (chn.id == "S13") cmh.mode = 1;
								}
								else if (_n_model == 4)
								{
									if (chn.id == ID_CH_INIT_OPER) cmh.mode = 1;
								}
							break;
							case TYPE_CH_ALARM:
								CHAlarm alm_cnf = new CHAlarm();
								chn.tam = InitAlarms(chn.id,ref alm_cnf);
								chn.ch_cfg = alm_cnf;
								cmh.mode   = 1; //adq normal
							break;
							case TYPE_CH_ERRORS:
								CHErrores err_cnf = new CHErrores();
								chn.tam = InitErros(chn.id,ref err_cnf, ref chn.sts_cfg);
								chn.ch_cfg = err_cnf;
							break;
							case TYPE_CH_SYSTEM:
								CHSystem sys_cnf = new CHSystem();
								chn.tam = InitSystem(chn.id,ref sys_cnf, ref chn.sts_cfg);
								chn.ch_cfg = sys_cnf;
							break;
							case TYPE_CH_PSHIFT:
								CHPShift shf_cnf = new CHPShift();
								chn.tam = InitPShift(chn.id,ref shf_cnf, ref chn.sts_cfg);
								chn.ch_cfg = shf_cnf;
							break;
						case TYPE_CH_MDRIVER:
							CHMotoDriver mdrv_cnf = new CHMotoDriver();
							chn.tam = InitMDriver(chn.id, ref mdrv_cnf, ref chn.sts_cfg);
							chn.ch_cfg = mdrv_cnf;

							//Mode normal if is control or rpm source
							if (chn.id == ID_CH_MDRV_CTRL) cmh.mode = 1;
							else if (k >= 8 && k < 13) cmh.mode = 1;
							else if (k >= 18 && k < 23) cmh.mode = 1;

							// Renames T08–T12 and T18–T22 after InitMDriver. It runs before the
							// final status check, so these channels get a name and become active
							// when sts_cfg was set.
							AutoSetNameCH(ref chn);
							break;
						case TYPE_CH_DASH:
							CHDash dash_cnf = new CHDash();
							chn.tam = InitDash(chn.id, ref dash_cnf, ref chn.sts_cfg);
							chn.ch_cfg = dash_cnf;
							break;
						case TYPE_CH_CALIB:
							CHCalibration calib_cnf = new CHCalibration();
							chn.tam = InitCalib(chn.id, ref calib_cnf);
							chn.ch_cfg = calib_cnf;
							break;
						case TYPE_CH_MODULE:
							CHModule mod_cnf = new CHModule();
							chn.tam = InitModule(chn.id, ref mod_cnf, ref chn.sts_cfg); 
							chn.ch_cfg = mod_cnf;

							// The shift-light module channel starts active whatever its name or
							// sts_cfg.
							if (chn.id == ID_CH_MOD_SHIFTLIGHT) chn.status = 1;
							break;	
						}

						//only if valid name set status
						if ((chn.name != "") && (chn.sts_cfg)) chn.status = 1;

						//Copy channel inf to sbg
						sbg.lst_chn[k] = chn;
						sbg.monitor[k] = cmh;
						// Each channel adds 31 plus its config size to the subgroup size.
						sbg.tam       += (UInt16)(31 + chn.tam);
					}//Channel list

					// The subgroup is stored only after all its channels are filled, and its size
					// then feeds the group total.
					block.value_cmp[i].str[j] = sbg;
					block.tam_cmp[i] += sbg.tam;
				}

				block.tam_block += block.tam_cmp[i];
			}

			// Runs last so the acquisition list is built from the finished block with its final
			// statuses and sampling rates.
			UpdateListAdq();
		}

		private void AutoSetNameCH(ref Channel cinfo)
		{
			// Only ids starting with 'T' are touched; the two digits select the range, e.g. "T10"
			// gives idx 3 and "DrvCtrlMan 3", "T19" gives "DrvSource 2", and any other index
			// leaves the name as it was.
			if (cinfo.id.Substring(0,1) == 'T'.ToString())
			{
				int n_ch = System.Convert.ToInt16(cinfo.id.Substring(1, 2));
				if (n_ch >= 8 && n_ch < 13)
				{
					int idx = n_ch - 8;
					idx++;
					cinfo.name = "DrvCtrlMan " + idx.ToString();
				}
				else if (n_ch >= 18 && n_ch < 23)
				{
					int idx = n_ch - 18;
					idx++;
					cinfo.name = "DrvSource " + idx.ToString();
				}
			}
		}
		//------------------------------------------------------------------------------------
		//	Channels
		//------------------------------------------------------------------------------------
		public byte n_channel {get {return _n_ch;}}
		//--------------------------------------------------------------------------------
		bool GetCH_Ids(int nch, ref int [] ofch)
		{
			// Maps a flat channel index to [group, subgroup, index] by adding up subgroup sizes in
			// table order. E.g. with subgroup sizes 8 then 4, nch 9 fails after the first (acum 8)
			// and matches the second (acum 12) with index 9-(12-8)=1. Returns false, leaving ofch
			// untouched, when nch is at or past the total.
			int acum = 0;

			for(int i=0;i<5;i++)
			{
				for(int j=0;j<ptcBConfig.CANT_CONFIG_SUBG[_n_model][i];j++)
				{
					acum += ptcBConfig.CONFIG_NCH_SUBG[_n_model][i][j];

					if (nch < acum)
					{
						ofch = new int[3];
						ofch[0] = i;
						ofch[1] = j;
						ofch[2] = nch - (acum-ptcBConfig.CONFIG_NCH_SUBG[_n_model][i][j]);
						return true; 
					}
				}
			}

			return false;
		}
		//--------------------------------------------------------------------------------
		public static bool GetCH_nch(string id, ref int ofch, int model, float firm)
		{
			//chequeos iniciales
			if (id == null) return false;
			// The id must be exactly one letter plus two digits, and model must index the tables.
			if (id.Length != 3) return false;
			if (model >= 7) return false;
			if (model < 0) return false;

			// ofch is reset only after the argument checks, so an early false leaves the caller's
			// value as it was.
			ofch = 0;

			for(int i=0;i<5;i++)
			{
				// Group 4 is skipped for models other than 5 and 6 when the firmware is below 3.1
				// or in [4, 4.1), e.g. model 1 at 3.05 or 4.05 skips it and at 3.5 keeps it.
				// Skipped subgroups add nothing to the offset, so the offset follows the layout of
				// that firmware.
				if(i == 4 && model != 5 && model != 6 &&
				   ((firm < 3.1f) || ((firm >= 4) && (firm < 4.1f)))) continue;

				for(int j=0;j<ptcBConfig.CANT_CONFIG_SUBG[model][i];j++)
				{
					// Further firmware gates: group 2 subgroup 2 of model 0 needs firmware 7 or
					// later, and for model 5 group 0 and group 3 subgroup 11 need firmware 3 or
					// later.
					if (i == 2 && j == 2)
					{
						if (model == 0)
						{
							if (firm < 7) continue;
						}
				    }
					else if (i == 0)
					{
						if (model == 5)
						{
							if (firm < 3) continue;
						}
					}
					else if (i == 3 && j == 11)
					{
						if (model == 5)
						{
							if (firm < 3) continue;
						}
					}

					//Chequeo de nombre de canal
					if (id[0] == ptcBConfig.CONFIG_IDCH_SUBG[model][i][j])
					{
						// The first subgroup whose letter matches decides: an index within its
						// size returns the running offset plus the index, and any other index
						// returns false without trying later subgroups.
						int n_ch = System.Convert.ToInt16(id.Substring(1, 2));
						if (n_ch < ptcBConfig.CONFIG_NCH_SUBG[model][i][j])
						{
							ofch = ofch + n_ch;
							// For model 5 below firmware 3, channels of group 3 subgroup 10 are
							// placed 4 positions lower.
							if (i == 3 && j == 10 && model == 5)
							{
								if (firm < 3) ofch = ofch - 4;
							}
							return true;
						}
						else return false;
					}
					ofch = ofch + ptcBConfig.CONFIG_NCH_SUBG[model][i][j];
				}
			}
			// No subgroup letter matched; ofch then holds the number of channels counted.
			return false;
		}
		//--------------------------------------------------------------------------------
		public bool GetCH_Ids(string id, ref int [] ofch)
		{
			int k;

			//chequeos iniciales
			if (id == null) return false;
			if (id.Length != 3) return false;

			// Like GetCH_nch but without firmware gating, returning [group, subgroup, index] for
			// the live block; the first subgroup with the same letter decides, and ofch is
			// replaced only on success.
			for(int i=0;i<5;i++)
			{
				for(int j=0;j<ptcBConfig.CANT_CONFIG_SUBG[_n_model][i];j++)
				{
					if (id[0] == ptcBConfig.CONFIG_IDCH_SUBG[_n_model][i][j])
					{
						k = System.Convert.ToInt16(id.Substring(1, 2));
						if (k < ptcBConfig.CONFIG_NCH_SUBG[_n_model][i][j])
						{
							ofch = new int[3];
							ofch[0] = i;
							ofch[1] = j;
							ofch[2] = k;
							return true;
						}
						else return false;
					}
				}
			}

			return false;
		}
		//--------------------------------------------------------------------------------
		bool GetCH_IdsName(string name, ref int [] ofch)
		{
			//chequeos iniciales
			if (name == null) return false;
			// Empty names are rejected, so unnamed channels can never match; otherwise the first
			// channel in table order whose name is equal wins.
			if (name.Length <1) return false;

			for(int i=0;i<5;i++)
			{
				for(int j=0;j<ptcBConfig.CANT_CONFIG_SUBG[_n_model][i];j++)
				{
					for(int k=0;k<ptcBConfig.CONFIG_NCH_SUBG[_n_model][i][j];k++)
					{
						if (block.value_cmp[i].str[j].lst_chn[k].name == name)
						{
							ofch = new int[3];
							ofch[0] = i;
							ofch[1] = j;
							ofch[2] = k;
							return true;
						}
					}
				}
			}

			return false;
		}
		//--------------------------------------------------------------------------------
		public byte GetCantCh(string tipo)
		{
			for(int i=0;i<5;i++)
			{
				for(int j=0;j<ptcBConfig.CANT_CONFIG_SUBG[_n_model][i];j++)
				{
					if (CONFIG_ID_SUBG[_n_model][i][j] == tipo) 
					{
						// Alarms return CONFIG_CANT_ALARMS for the model instead of the subgroup's
						// channel count; a type the model lacks returns 0.
						if (tipo == ptcBConfig.TYPE_CH_ALARM) return ptcBConfig.CONFIG_CANT_ALARMS[_n_model];
						else return ptcBConfig.CONFIG_NCH_SUBG[_n_model][i][j];
					}
				}
			}
			return 0;
		}
		//--------------------------------------------------------------------------------
		//Cantidad de canales de diagnostico general (bloque 4)
		public byte GetCantChDiagGral()
		{
			// Models 5 and 6 report 20, every other model 8.
			if (_n_model == 5 ||
		      _n_model == 6)
			{
				return 20;
			}

			return 8;
		}
		//--------------------------------------------------------------------------------
		public byte GetCantEventsCh(string tipo)
		{
			for(int i=0;i<ptcBConfig.LIST_TYPE_EVT_CH.Length;i++)
			{
				// LIST_TYPE_EVT_CH and CONFIG_CANT_EVENTS_TYPE[_n_model] are parallel, so position
				// i of the type list gives its count.
				if (ptcBConfig.LIST_TYPE_EVT_CH[i] == tipo){return ptcBConfig.CONFIG_CANT_EVENTS_TYPE[_n_model][i];}
			}
			return 0;
		}
		//--------------------------------------------------------------------------------
		public byte GetCantDashCh(string tipo)
		{
			// Unlike events, the dash, shift, motor-driver, CAN and OBD counts come from parallel
			// tables not indexed by model, and each lookup returns 0 for an unknown type.
			for(int i=0;i<ptcBConfig.LIST_TYPE_DSH_CH.Length;i++)
			{
				if (ptcBConfig.LIST_TYPE_DSH_CH[i] == tipo){return ptcBConfig.CONFIG_CANT_DSH_TYPE[i];}
			}
			return 0;
		}
		//--------------------------------------------------------------------------------
		public byte GetCantPShiftCh(string tipo)
		{
			for(int i=0;i<ptcBConfig.LIST_TYPE_SHF_CH.Length;i++)
			{
				if (ptcBConfig.LIST_TYPE_SHF_CH[i] == tipo){return ptcBConfig.CONFIG_CANT_SHF_TYPE[i];}
			}
			return 0;
		}
		//--------------------------------------------------------------------------------
		public byte GetCantMDriverCh(string tipo)
		{
			for(int i=0;i<ptcBConfig.LIST_TYPE_MDRV_CH.Length;i++)
			{
				if (ptcBConfig.LIST_TYPE_MDRV_CH[i] == tipo){return ptcBConfig.CONFIG_CANT_MDRV_TYPE[i];}
			}
			return 0;
		}
		//--------------------------------------------------------------------------------
		public byte GetCantCANCh(string tipo)
		{
			for(int i=0;i<ptcBConfig.LIST_TYPE_CAN_CH.Length;i++)
			{
				if (ptcBConfig.LIST_TYPE_CAN_CH[i] == tipo){return ptcBConfig.CONFIG_CANT_CAN_TYPE[i];}
			}
			return 0;
		}
		//--------------------------------------------------------------------------------
		public byte GetCantOBD2Ch(string tipo)
		{
			for(int i=0;i<ptcBConfig.LIST_TYPE_OBD_CH.Length;i++)
			{
				if (ptcBConfig.LIST_TYPE_OBD_CH[i] == tipo){return ptcBConfig.CONFIG_CANT_OBD_TYPE[i];}
			}
			return 0;
		}
		//--------------------------------------------------------------------------------
		bool CheckCH_Exists(string id)
		{
			//chequeos iniciales
			if (id == null) return false;
			if (id.Length != 3) return false;

			for(int i=0;i<5;i++)
			{
				for(int j=0;j<ptcBConfig.CANT_CONFIG_SUBG[_n_model][i];j++)
				{
					// Same letter-then-index rule as GetCH_Ids, returning only whether the channel
					// exists.
					if (id[0] == ptcBConfig.CONFIG_IDCH_SUBG[_n_model][i][j])
					{
						if (System.Convert.ToInt16(id.Substring(1, 2)) < ptcBConfig.CONFIG_NCH_SUBG[_n_model][i][j]) return true;
						else return false;
					}
				}
			}
			return false;
		}
		//--------------------------------------------------------------------------------
		public bool CheckNameCH(string id, string name)
		{
			//chequeos iniciales
			if (name == null) return false;
			// A null or empty name returns false, so ChangeName handles clearing a name without
			// this check.
			if (name == "") return false;

			for(int i=0;i<5;i++)
			{
				for(int j=0;j<ptcBConfig.CANT_CONFIG_SUBG[_n_model][i];j++)
				{
					for(int k=0;k<ptcBConfig.CONFIG_NCH_SUBG[_n_model][i][j];k++)
					{
						if (block.value_cmp[i].str[j].lst_chn[k].name != "")
						{
							// The channel with the same id is skipped, so giving a channel its
							// current name passes; matching is the ordinal, case-sensitive string
							// comparison.
							if (block.value_cmp[i].str[j].lst_chn[k].id != id)
							{
							   if (block.value_cmp[i].str[j].lst_chn[k].name == name)
							   {
								   return false;
							   }
							}
						}
					}
				}
			}
			return true;
		}
		//--------------------------------------------------------------------------------
		public void InitMonitorCH()
		{
			for(int i=0;i<5;i++)
			{
				for(int j=0;j<ptcBConfig.CANT_CONFIG_SUBG[_n_model][i];j++)
				{
					for(int k=0;k<ptcBConfig.CONFIG_NCH_SUBG[_n_model][i][j];k++)
					{
						// Only values, time and status are cleared; each channel's monitor mode is
						// kept.
						block.value_cmp[i].str[j].monitor[k].value      = 0;
						block.value_cmp[i].str[j].monitor[k].value_real = 0;
						block.value_cmp[i].str[j].monitor[k].time       = 0;
						block.value_cmp[i].str[j].monitor[k].status     = false;
					}
				}

			}
			_time_mon = 0;
			//init calendar config
			_calendar.avail_time = 0;
			_calendar.time_set   = 0;
			_calendar.value = 0;
			// The calendar date is set to the current local time rather than cleared.
			_calendar.fecha = DateTime.Now;
		}
		//--------------------------------------------------------------------------------
		public bool SetValuesCH(string id, float value,float value_real, uint time)
		{
			int [] offch = null;

			if (!GetCH_Ids(id,ref offch)) return false;

			// The entry is read, updated and stored back, which keeps the change in the array when
			// ChMonitor is a value type.
			ChMonitor m_ch = block.value_cmp[offch[0]].str[offch[1]].monitor[offch[2]];

			m_ch.status = true;
			m_ch.value_real = value_real;
			m_ch.value = value;
			m_ch.time  = time;
			block.value_cmp[offch[0]].str[offch[1]].monitor[offch[2]] = m_ch;
			return true;
		}
		//--------------------------------------------------------------------------------
		public void SetValueCanBus(uint time, byte status, uint id, byte len,byte [] data)
		{
			_canbus.time = time;
			_canbus.status = status;
			_canbus.id = id;
			_canbus.len = len;
			// The caller's array is kept as given, not copied, and a status of 255 leaves the
			// frame reported as not pending.
			_canbus.data = data;
		}
		//--------------------------------------------------------------------------------
		public void SetValueCalendar(DateTime date,byte dvalue,UInt16 dtset,UInt16 dtavail)
		{
			_calendar.fecha      = date; 
			_calendar.value      = dvalue;
			_calendar.time_set   = dtset;
			_calendar.avail_time = dtavail;
		}
		//--------------------------------------------------------------------------------
		public bool GetCalendarStatus(ref CHCalendarMon infoc)
		{
			//Status del evento
			infoc = _calendar;

			ChannelInfo c_inf = new ChannelInfo();

			// infoc is filled before this lookup, so callers get the calendar snapshot even when
			// false is returned; the result is the date channel's monitor flag.
			if (!GetInfoCH(ptcBConfig.ID_CH_DATE,ref c_inf)) return false;
			return c_inf.sts_mon;
		}
		//--------------------------------------------------------------------------------
		public bool GetCANBusMonitor(ref CHCANBusMon infomon)
		{
			infomon = _canbus;
			// Reads are one-shot: a filled snapshot is returned once, then status goes back to 255
			// and the next call returns false until SetValueCanBus stores a new frame.
			if (_canbus.status == 255) return false;

			_canbus.status = 255;
			return true;
		}
		//--------------------------------------------------------------------------------
		public bool ClearValuesCH(string id)
		{
			int [] offch = null;

			// Undoes SetValuesCH for one channel: status off, values and time zero.
			if (!GetCH_Ids(id,ref offch)) return false;

			ChMonitor m_ch = block.value_cmp[offch[0]].str[offch[1]].monitor[offch[2]];

			m_ch.status = false;
			m_ch.value_real = 0;
			m_ch.value = 0;
			m_ch.time  = 0;
			block.value_cmp[offch[0]].str[offch[1]].monitor[offch[2]] = m_ch;
			return true;

		}
		//--------------------------------------------------------------------------------
		public bool ChangeUnidad(string id, string unidad)
		{
			int [] offch = null;

			if (!GetCH_Ids(id,ref offch)) return false;

			if (unidad == null) unidad = "";
			// Null becomes empty and 7 or more characters are cut to 6, e.g. "meters/s" becomes
			// "meters".
			if (unidad.Length >= 7) unidad = unidad.Substring(0,6);
			block.value_cmp[offch[0]].str[offch[1]].lst_chn[offch[2]].unidad = unidad;
			return true;
		}
		//--------------------------------------------------------------------------------
		public bool ChangeName(string id,string name)
		{
			int [] offch = null;

			if (!GetCH_Ids(id,ref offch)) return false;

			if (name == null) name = "";
			// Names of 15 or more characters are cut to 14. A non-empty name must not belong to
			// another channel, or false is returned and the old name kept. An empty name first
			// forces status 0, because an unnamed channel may not be active.
			if (name.Length >= 15) name = name.Substring(0,14);
			//chequeo nombre repetido ----------
			if (name != "")
			{
				if (!CheckNameCH(id,name)) return false;
			}
			else
			{
				UpdateStatusCh(offch, (byte)0);
			}

			block.value_cmp[offch[0]].str[offch[1]].lst_chn[offch[2]].name = name;
			return true;
		}

		void UpdateStatusCh(int[] offch, byte sts)
		{
			// The acquisition list is rebuilt only when the status really changes.
			if (block.value_cmp[offch[0]].str[offch[1]].lst_chn[offch[2]].status != sts)
			{
				block.value_cmp[offch[0]].str[offch[1]].lst_chn[offch[2]].status = sts;
				UpdateListAdq();//canal cambio actualizada la lista de adq
			}
		}
		//--------------------------------------------------------------------------------
		public bool ChangeStatus(string id,bool sts)
		{
			int [] offch = null;

			if (!GetCH_Ids(id,ref offch)) return false;

			// Activation follows the constructor's rule: the channel must have been configured and
			// must have a name.
			if (!block.value_cmp[offch[0]].str[offch[1]].lst_chn[offch[2]].sts_cfg) return false;
			if (block.value_cmp[offch[0]].str[offch[1]].lst_chn[offch[2]].name == "") return false;
			///-----------------------------------
			byte act = 0;
			if (sts) act = 1;

			UpdateStatusCh(offch, act);

			return true;
		}
		//--------------------------------------------------------------------------------
		bool CheckSampling(UInt16 sampling)
		{
			for(int i=0;i<ptcBConfig.ADQ_SAMPLING.Length;i++)
			{
				if (sampling == ptcBConfig.ADQ_SAMPLING[i]) return true;
			}
			return false;
		}
		//--------------------------------------------------------------------------------
		public bool ChangeChSampling(string id, UInt16 sampling)
		{
			int [] offch = null;

			if (!GetCH_Ids(id,ref offch)) return false;
			if (!CheckSampling(sampling)) return false;
			//chequeos de sampling de scoring y beachon
			if ((id == ptcBConfig.ID_CH_BEACON) ||
		        (id == ptcBConfig.ID_CH_RUN_LAP_TIME) ||
			    (id == ptcBConfig.ID_CH_LAP_TIME))
			{
				// Beacon and lap-time channels can't be switched off: 0 becomes 1 after the
				// ADQ_SAMPLING check, so the 1 itself is not checked against that table.
				if (sampling == 0) sampling = 1;//set off imposible
			}

			block.value_cmp[offch[0]].str[offch[1]].lst_chn[offch[2]].f_muestreo = sampling;
			// The list is rebuilt on every accepted change, even when the rate is the same.
			UpdateListAdq();//canal cambio actualizada la lista de adq
			return true;
		}
		//--------------------------------------------------------------------------------
		UInt16 InitMixerIN(string id,ref CHMixerIN cnf)
		{
			cnf.ch_id = id;
			cnf.mode = 'L';
			cnf.polaridad = 0;
			cnf.resistor  = 0;
			cnf.n_tabla = 2;
			// Default calibration table of two rows, (0,0) and (5,5).
			cnf.tabla = new float[cnf.n_tabla][];
			for(int i=0;i<cnf.n_tabla;i++) cnf.tabla[i] = new float[2];
			cnf.tabla[0][0] = 0;
			cnf.tabla[0][1] = 0;
			cnf.tabla[1][0] = 5;
			cnf.tabla[1][1] = 5;

			// Size is 3 plus 8 per table row, giving 19 for the default two rows.
			return (UInt16)(3 + cnf.n_tabla*8);
		}
		//--------------------------------------------------------------------------------
		UInt16 InitPulseIN(string id,ref CHPulseIN cnf)
		{
			cnf.ch_id    = id;
			cnf.type     = 'L';
			cnf.diametro = 0;
			cnf.polarity = 0;
			cnf.pvuelta  = 1;
			return 5;
		}
		//--------------------------------------------------------------------------------
		UInt16 InitLogicIN(string id,ref CHLogicIN cnf)
		{
			cnf.ch_id = id;
			cnf.polaridad = 0;
			return 1;
		}
		//--------------------------------------------------------------------------------
		UInt16 InitLogicOut(string id,ref CHOutLog cnf)
		{
			cnf.ch_id = id;
			cnf.ch_ref = "";
			cnf.polarity = 0;
			//ver observacion en estructura solo version 5 tam calculado
			return 5;
		}
		//--------------------------------------------------------------------------------
		UInt16 InitPWMOut(string id,ref CHOutPWM cnf)
		{
			cnf.ch_id    = id;
			cnf.polarity = 0;
			cnf.ch_active = "";
			cnf.value_in = 0;
			cnf.type_comp = '=';
			cnf.ch_duty  = "";
			cnf.adder = 0;
			cnf.divisor = 1;
			cnf.multiplier = 0;
			cnf.frecuency = 0;
			cnf.type = 0;
			// Model 4 gets a PWM config size one larger than other models.
			if (_n_model == 4) return 23;
			return 22;
		}
	}//Clase
}
