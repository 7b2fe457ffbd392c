/*
 * Lets channel configuration forms read and write one channel through the device held in _dev and
 * show the result in WinForms controls. The UpdateChInfo overloads read a channel from the device
 * into a ChannelInfo and its controls. The Change and Validate methods push single edits, and
 * SaveCh writes name, status, unit and config in that order. Changes to the status icon also
 * reload the list parent, when one is set. The helpers call _dev without checking for null, so it
 * has to be assigned before them.
 */
using System;
using System.Windows.Forms;
using static Taldavo.ptcBConfig;

namespace DashConfig
{
  public class ChildForm : MainChildForm
  {
    /// <summary>
    /// When this is null, ChangeChannel only runs the base behaviour; when set, it is reset and
    /// reloaded for each new non-empty channel id.
    /// </summary>
    protected ChannelInfoConfig chData;

    /// <summary>
    /// todos los buson tienen el device para poder consulta    
    /// </summary>
    public void LinkDevice(ref Taldavo.ptcNG dev)
    {
      _dev = dev;
    }

    public override void ChangeChannel(string ch_id)
    {
      base.ChangeChannel(ch_id);
      if (chData != null)
      {
        if (ch_id != "")
        {
          chData.id = ch_id;
          // New info and config objects drop the previous channel's data before LoadConfiguration
          // fills them again.
          chData.info = new ChannelInfo();
          chData.config = new object();
          this.LoadConfiguration();
        }
      }
    }

    protected void UpdateChStatus(ref ChannelInfo chinfo, PictureBox pic)
    {
      // The icon is disabled when the channel is unconfigured or the device rejects its name;
      // otherwise status 1 shows on and any other value, such as 0 or 2, shows off.
      if (!chinfo.sts_cfg || !_dev.CheckNameCH(chinfo.id, chinfo.name))
      {
        pic.Image = DashConfig.Properties.Resources.sw_dis;
      }
      else
      {
        if (chinfo.status == 1)
        {
          pic.Image = DashConfig.Properties.Resources.sw_on;
        }
        else
        {
          pic.Image = DashConfig.Properties.Resources.sw_off;
        }
      }
      // The parent list is reloaded so it reflects the status just drawn.
      if (ListParent != null)
      {
        ListParent.LoadConfiguration();
      }
    }

    protected void UpdateChInfo(string ch_id, ref ChannelInfo chinfo, PictureBox status_pic, Label id_lbl, TextBox name_txt, TextBox unit_txt = null)
    {
      _dev.GetInfoCH(ch_id, ref chinfo);
      this.UpdateChStatus(ref chinfo, status_pic);
      id_lbl.Text = chinfo.id;
      name_txt.Text = chinfo.name;
      if (unit_txt != null)
      {
        unit_txt.Text = chinfo.unidad;
      }
    }

    protected void UpdateChInfo(string ch_id, ref ChannelInfo chinfo, PictureBox status_pic, Label id_lbl, Label name_lbl)
    {
      _dev.GetInfoCH(ch_id, ref chinfo);
      this.UpdateChStatus(ref chinfo, status_pic);
      id_lbl.Text = chinfo.id;
      name_lbl.Text = chinfo.name;
    }

    /// <summary>
    /// This overload never touches a status icon, so it does not trigger the list parent reload.
    /// </summary>
    protected void UpdateChInfo(string ch_id, ref ChannelInfo chinfo, Label id_lbl, Label name_lbl)
    {
      _dev.GetInfoCH(ch_id, ref chinfo);
      id_lbl.Text = chinfo.id;
      name_lbl.Text = chinfo.name;
    }

    protected void ChangeChStatus(ref ChannelInfo chinfo, PictureBox status_pic)
    {
      // The status is toggled, but an unconfigured channel is always forced off: configured 0
      // becomes 1, while 1 or 2 becomes 0.
      if (!chinfo.sts_cfg)
      {
        chinfo.status = 0;
      }
      else
      {
        if (chinfo.status == 0)
        {
          chinfo.status = 1;
        }
        else
        {
          chinfo.status = 0;
        }
      }
      _dev.SetStatusCH(chinfo.id, Convert.ToBoolean(chinfo.status));
      // The value is read back so the icon shows what the device actually holds, not only what was
      // requested.
      _dev.GetInfoCH(chinfo.id, ref chinfo);
      this.UpdateChStatus(ref chinfo, status_pic);
    }
    protected void ValidateChName(ref ChannelInfo chinfo, TextBox name_txt, PictureBox status_pic)
    {
      // The name is stored even when invalid. An invalid name sets status 0 only in chinfo and
      // writes nothing to the device.
      chinfo.name = name_txt.Text;
      if (_dev.CheckNameCH(chinfo.id, chinfo.name))
      {
        name_txt.ForeColor = System.Drawing.Color.Black;
      }
      else
      {
        name_txt.ForeColor = System.Drawing.Color.Red;
        chinfo.status = 0;
      }
      this.UpdateChStatus(ref chinfo, status_pic);
    }
    protected bool SaveCh(ref ChannelInfo chinfo, object config)
    {
      // This snapshot is used for rollback. If it cannot be read, nothing is written and false is
      // returned.
      ChannelInfo backup_info = new ChannelInfo();
      if (!_dev.GetInfoCH(chinfo.id, ref backup_info))
      {
        return false;
      }
      bool error = false;
      if (!_dev.SetNameCH(chinfo.id, chinfo.name))
      {
        error = true;
      }
      if (!error)
      {
        // A failed status write counts as an error only when enabling with status 1; a failed
        // disable is ignored.
        if (!_dev.SetStatusCH(chinfo.id, Convert.ToBoolean(chinfo.status)))
        {
          if (chinfo.status == 1)
          {
            error = true;
          }
        }
      }
      if (!error)
      {
        if (!_dev.SetUnityCH(chinfo.id, chinfo.unidad))
        {
          error = true;
        }
      }
      if (!error)
      {
        if (!_dev.SetConfigCH(chinfo.id, config))
        {
          error = true;
        }
      }
      if (error)
      {
        // The rollback writes back unit, name and status from the snapshot; config is not among
        // them.
        _dev.SetUnityCH(backup_info.id, backup_info.unidad);
        _dev.SetNameCH(backup_info.id, backup_info.name);
        _dev.SetStatusCH(backup_info.id, Convert.ToBoolean(backup_info.status));
        System.Windows.Forms.MessageBox.Show("Verifique los datos ingresados", "Configuración Incorrecta", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
        return false;
      }
      return true;
    }
    protected void ChangeChUnit(ref ChannelInfo chinfo, TextBox unit_txt)
    {
      // The result is ignored, and chinfo.unidad is left unchanged.
      _dev.SetUnityCH(chinfo.id, unit_txt.Text);
    }


    protected void ChangeChName(ref ChannelInfo chinfo, TextBox name_txt, PictureBox status_pic)
    {
      if (_dev.SetNameCH(chinfo.id, name_txt.Text))
      {
        name_txt.ForeColor = System.Drawing.Color.Black;
        chinfo.name = name_txt.Text;
        // An empty name that the device accepts still switches the channel off on the device.
        if (name_txt.Text == "")
        {
          chinfo.status = 0;
          _dev.SetStatusCH(chinfo.id, Convert.ToBoolean(chinfo.status));
        }

      }
      else
      {
        name_txt.ForeColor = System.Drawing.Color.Red;
        chinfo.status = 0;
        _dev.SetStatusCH(chinfo.id, Convert.ToBoolean(chinfo.status));
      }
      UpdateChStatus(ref chinfo, status_pic);
    }
    /// <summary>
    /// Both overloads return true exactly when SetConfigCH succeeds.
    /// </summary>
    protected bool ChangeChConfig(ref ChannelInfo chinfo, object config)
    {
      bool error = false;
      if (!_dev.SetConfigCH(chinfo.id, config))
      {
        error = true;
      }
      return !error;
    }
    protected bool ChangeChConfig(string chid, object config)
    {
      bool error = false;
      if (!_dev.SetConfigCH(chid, config))
      {
        error = true;
      }
      return !error;
    }
    protected void SaveCompleted()
    {
      _dev.ReportConfigChangeEnd();
    }
  }
}
