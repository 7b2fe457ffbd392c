using System;
using System.Windows.Forms;

namespace DashConfig
{
  /// <summary>
  /// The main 'MDI parent' form is 'MainForm'.
  /// This is the main parent window that holds the child window opened by the user.
  /// This class is used to define the behaviors that all children windows should have.
  /// </summary>
  public class MainChildForm : Form
  {
    /// <summary>
    /// Stays null unless a derived form assigns it; every use here checks for null first.
    /// </summary>
    protected Taldavo.ptcNG _dev;
    protected bool _loadingConfig;
    protected bool _savingConfig;

    /// <summary>
    /// The parent of this window if it is open by: ChildListForm,
    /// </summary>
    public ChildListForm ListParent { get; set; }

    /// <summary>
    /// Configuration history is saved once the form is first displayed, after OnLoad has loaded it,
    /// and only if a device is attached.
    /// </summary>
    protected override void OnShown(EventArgs e)
    {
      base.OnShown(e);

      // Historial
      if (_dev != null)
        _dev.ConfigHistorySave();
    }

    /// <summary>
    /// When the Form is first loaded we load the configuration from the Global Device and update the GUI
    /// </summary>
    /// <param name="e"></param>
    protected override void OnLoad(EventArgs e)
    {
      base.OnLoad(e);

      // Runs before the device checks, so LoadConfiguration is called even when _dev is null;
      // overrides must handle a missing device.
      LoadConfiguration();

      if (_dev != null)
      {
        // Controls are enabled or disabled only when a device exists; with no device they keep
        // their designer state.
        enableDeviceComponents(Utils.DeviceIsReady(_dev));
        UpdateMode(_dev.dev_mode_code);
      }

    } // OnLoad().



    /// <summary>
    /// This function is used to sync the Taldavo global settings with the Form.
    /// </summary>
    public virtual void LoadConfiguration()
    {
    } // LoadComponentsDeviceValues()



    /// <summary>
    /// This function is used to sync the Form settings with the Global Device.
    /// </summary>
    protected virtual bool ChangeConfig()
    {
      // Si no estamos cargando cambios podemos guardarlos
      if (_dev != null && !_loadingConfig)
      {
        // Only set here and never cleared in this class; a true return tells the caller the form
        // may push its values into the device.
        _savingConfig = true;
        // Updating Configuration values comes from the Control Panel of the
        // descendant Forms. Many configuration options can come in
        // several Forms so we cannot know withing the descendant.
        // The job goes here.
        return true;
      }
      // Also returned while _loadingConfig is set, so control events fired by LoadConfiguration do
      // not write values back to the device.
      return false;
    } // ChangeConfig()



    /// <summary>
    /// This function is called just before another chanel is switched
    /// so the configuration history is saved.
    /// </summary>
    public virtual void ChangeChannel(string ch_id)
    {
      // Historial
      if (_dev != null)
        _dev.ConfigHistorySave();
    }



    /// <summary>
    /// Cause the parent list form to load the configuration.
    /// </summary>
    protected bool ListLoadConfiguracion()
    {
      if (ListParent != null)
      {
        ListParent.LoadConfiguration();
      }
      // Always returns true, whether or not a list parent exists.
      return true;
    } // ListLoadConfiguracion()

    // ---------- // ----------- // ----------- // ----------- // ----------
    // Events I have to write down inside the class to overwrite the
    // ones in the Form

    /// <summary>
    /// This one is used when the device is connected and is ready to work
    /// </summary>
    /// <param name="enabled"></param>
    public virtual void enableDeviceComponents(bool enabled)
    {
    }

    /// <summary>
    /// Updates the value of the channels in GUI according to the global
    /// configuration ptcNG._dev.channel.
    /// </summary>
    public virtual void UpdateChannelsValue()
    {


    } // UpdateChannelsValue()

    /// <summary>
    /// Given a mode change all the names in the GUI.
    /// </summary>
    public virtual void UpdateMode(Taldavo.ptcDef.ModeCodes mode)
    {
    }

  } // MainChildForm
} // namespace DashConfig
