using System;
using System.Windows.Forms;
using Taldavo;

namespace DashConfig
{
	public partial class frmConfigRPMGear
	{
		public override void LoadConfiguration()
		{
			// Skipped while a save is in progress. ChangeConfig clears _savingConfig before
			// calling this.
			if (this._savingConfig) return;
			// Read first: the nupRPMLimit change below clears it through CellEndEdit.
			bool editing = this.isCellEditing;
			this._loadingConfig = this.ctlMainChInfo.loadingConfig = this.ctlInputChLink1.loadingConfig =
				this.ctlMainChInfoRPM.loadingConfig = this.ctlInputChLinkRPMIn.loadingConfig = true;

			// RPM (S00)
			this.ctlMainChInfoRPM.RefreshChData();
			ptcBConfig.CHSpecial chSpecial = (ptcBConfig.CHSpecial)this.ctlMainChInfoRPM.chConfig;
			this.ctlInputChLinkRPMIn.RefreshChData(chSpecial.ch_ref1);
			this.nupRPMLimit.Value = Convert.ToInt32(chSpecial.value_ref1);
			this.nupCutoffFilter.Value = Convert.ToInt32(chSpecial.value_ref2);

			// Gear (Y00)
			this.ctlMainChInfo.RefreshChData();
			ptcBConfig.CHSystem_Gear chSystem_Gear = (ptcBConfig.CHSystem_Gear)((ptcBConfig.CHSystem)this.ctlMainChInfo.chConfig).config;
			this.ctlInputChLink1.RefreshChData(chSystem_Gear.ch_in);
			this.lblToleranceUnit.Text = this.ctlInputChLink1.chInfo.unidad;
			this.cmbGear.SelectedIndex = chSystem_Gear.cant_gear - 6;
			frmConfigGear.LoadTolerance(this.txtTolerance, chSystem_Gear.v_tolerance);

			// A reload from a cell edit runs inside CellEndEdit, where the grid cannot drop its
			// rows, so the grid waits for the timer.
			if (editing)
			{
				Timer tmrOnce = new Timer();
				tmrOnce.Tick += this.tmrOnce_Tick;
				tmrOnce.Start();
			}
			else
				this.UpdateCalibrationGrid();

			this._loadingConfig = this.ctlMainChInfo.loadingConfig = this.ctlInputChLink1.loadingConfig =
				this.ctlMainChInfoRPM.loadingConfig = this.ctlInputChLinkRPMIn.loadingConfig = false;
		}

		private void UpdateCalibrationGrid()
		{
			frmConfigGear.FillCalibrationGrid(this._dev, this.ctlMainChInfo.chId, this.gridCalibration, Convert.ToInt32(this.nupRPMLimit.Value));
		}

		/// <summary>
		/// Shows the live value of the gear input channel, which btnSetValue copies into the grid.
		/// </summary>
		public override void UpdateChannelsValue()
		{
			float value;
			string unit, type;
			if (this._dev.GetValueCH(this.ctlInputChLink1.chId, out value, out unit, out type))
				this.lblGearValue.Text = value.ToString();
		}
	}
}
