using System;
using Microsoft.Win32;

namespace Taldavo
{
    #region Class ptcBConfig

    public partial class ptcBConfig : ICloneable
    {
        /// <summary>
        /// Updates the shiftlights VU item[] array, with a rational amount of items
        /// and removing empty items.
        /// 
        /// Needs to be called every time the original shiftlight or gear is modified or updated.
        /// </summary>
        public void UpdateVumeterShiftLight()
        {
            // Each channel is fetched as a boxed object by ID, edited, and written back with
            // SetConfig; changes to the unpacked copies only take effect once they are stored
            // again.
            object oVuMeter = new object();
            GetConfig(ID_CH_MOD_SHIFTLIGHT, ref oVuMeter);           // Get ShiftLights
            object oDash = new object();
            GetConfig(ID_CH_DASH_TACH, ref oDash);                   // Get Tach chan info
            object oRPM = new object();
            GetConfig(ID_CH_RPM, ref oRPM);                         // Get RPM
            object oGear = new object();
            GetConfig(ID_CH_GEAR, ref oGear);                       // Get Gear System Channel

            if (oVuMeter != null && oDash != null)
            {
                int channel_rpm = Convert.ToInt32(((CHSpecial)oRPM).value_ref1);
                CHModule vumeter_mod = (CHModule)oVuMeter;
                CHModule_ShiftLight vumeter = (CHModule_ShiftLight)vumeter_mod.config;
                CHDash_Tachometer tacho_mod = (CHDash_Tachometer)((CHDash)oDash).config;
                CHSystem_Gear gear_mod = (CHSystem_Gear)((CHSystem)oGear).config;

                // A shift light with ch_a of 255 always keeps exactly one item. Otherwise it gets
                // one item per gear whose number is zero or more, for example five forward gears
                // plus neutral at 0 and reverse at -1 gives 6.
                int len = 1 ;
                if (vumeter.vumeter.ch_a != 255) {
                    len = 0;
                    for (int i=0; i< gear_mod.cant_gear; i++)
                    {
                        if (gear_mod.gears[i].number >= 0)
                        {
                            len++;
                        }
                    }
                    // With no gear numbered zero or more, the count stays at 1 so the items array
                    // never becomes empty.
                    if (len == 0)
                    {
                        len = 1;
                    }
                }

                // Array.Resize keeps existing items up to the new length, so shrinking drops the
                // last entries and growing adds default ones.
                if (len != (int)vumeter.vumeter.items.Length)
                {
                    Array.Resize(ref vumeter.vumeter.items, len);
                }
                // The config is assigned back before SetConfig so the changed items array is
                // stored.
                vumeter_mod.config = vumeter;
                SetConfig(ID_CH_MOD_SHIFTLIGHT, vumeter_mod);
            }
        }

        /// <summary>
        /// Updates RPM limiter control and the shiftlight leds
        /// </summary>
        public void UpdateRPMLimit(float limit, float? cutouff_filter = null)
        {
            object oRPM = new object();
            // Change RPM First
            GetConfig(ID_CH_RPM, ref oRPM);                           // Get RPM
            if (oRPM != null)
            {
                CHSpecial rpm = (CHSpecial)oRPM;
                rpm.value_ref1 = limit;
                // Restore the cut'off filter if any
                if (cutouff_filter != null)
                {
                    rpm.value_ref2 = (float)(cutouff_filter);
                }
                SetConfig(ID_CH_RPM, rpm);
            }

            // Lets modify the RPM limiter
            object oChan = new object();
            // Change RPM Limiter
            GetConfig(ID_CH_RPM_LIMIT, ref oChan);                    // Get RPM Limit
            if (oChan != null)
            {
                CHSystem speed_rpm_limit = (CHSystem)oChan;
                CHSystem_RPMLimit rpm_limit = (CHSystem_RPMLimit)(speed_rpm_limit.config);
                // Change the limit
                rpm_limit.value = limit;
                speed_rpm_limit.config = rpm_limit;
                SetConfig(ID_CH_RPM_LIMIT, speed_rpm_limit);
                // The limiter channel is set to RPM units and enabled every time it is found, not
                // only when the limit changes.
                ChangeUnidad(ID_CH_RPM_LIMIT, "RPM");
                ChangeStatus(ID_CH_RPM_LIMIT, true);
            }
        }

    }
    #endregion
}
