/*
 * Holds application settings as plain get/set properties: saved window placements, monitor and
 * simulator channel lists, named config files and an acquisition path, each group as a nested type
 * with no behavior of its own.
 */
namespace DashConfig.Models
{
  using Newtonsoft.Json;
  using System.Collections.Generic;
  using System.Drawing;
  using System.Windows.Forms;

  public class AppSettings
  {
    public List<FormSetting> Forms { get; set; }
    public MonitorSetting Monitor { get; set; }
    public SimulatorSetting Simulator { get; set; }
    public List<Files> ConfigFilesList { get; set; }
    public AcquisitionSetting Acquisition { get; set; }

    /// <summary>
    /// One window's saved placement: a System.Drawing Point and Size, a WinForms window state and a
    /// loaded flag, tied to the Reference string.
    /// </summary>
    public class FormSetting
    {
      public string Reference { get; set; }
      public Point Location { get; set; }
      public Size Size { get; set; }
      public bool Loaded { get; set; }
      public FormWindowState State { get; set; }
    }

    public class MonitorSetting
    {
      public List<Utils.ItemIdNameValue> Channels { get; set; }
    }

    public class SimulatorSetting
    {
      public List<Utils.SimChannel> Channels { get; set; }
    }

    public class Files
    {
      public string Name { get; set; }
      public string Filename { get; set; }
    }

    public class AcquisitionSetting
    {
      public string Path { get; set; }
    }
  }
}
