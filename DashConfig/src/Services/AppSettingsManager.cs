/*
 * Keeps the settings in memory and writes them back through the repository: the constructor reads
 * the stored object once, the properties hand out its parts, and each Save method swaps in one
 * part and stores the whole object again.
 */
namespace DashConfig.Services
{
    using DashConfig.Models;
    using DashConfig.Repositories;
    using System.Collections.Generic;
    using static DashConfig.Models.AppSettings;

    /// <summary>
    /// The program's settings, kept as one AppSettings object under one key of the settings
    /// store. Each Save replaces its part and writes the whole object.
    /// </summary>
    public class AppSettingsManager
    {
        private const string KEY = "AppSettings";
        private readonly AppSettingsRepository _repository;
        private readonly AppSettings _settings;

        public AppSettingsManager(AppSettingsRepository repository)
        {
            _repository = repository;
            // When nothing is stored under the key, a fresh AppSettings is used, so the properties
            // below read a non-null object.
            _settings = _repository.LoadSettings<AppSettings>(KEY) ?? new AppSettings();
        }

        /// <summary>
        /// A returned list is the held one, so changes made to it are stored only by a later Save
        /// call.
        /// </summary>
        public List<FormSetting> Forms => _settings.Forms;
        public MonitorSetting Monitor => _settings.Monitor;
        public SimulatorSetting Simulator => _settings.Simulator;
        public List<Files> ConfigFilesList => _settings.ConfigFilesList;
        public AcquisitionSetting Acquisition => _settings.Acquisition;

        public void SaveForms(List<FormSetting> forms) { _settings.Forms = forms; Save(); }
        public void SaveMonitor(MonitorSetting monitor) { _settings.Monitor = monitor; Save(); }
        public void SaveSimulator(SimulatorSetting simulator) { _settings.Simulator = simulator; Save(); }
        public void SaveConfigFiles(List<Files> files) { _settings.ConfigFilesList = files; Save(); }
        public void SaveAcquisition(AcquisitionSetting acquisition) { _settings.Acquisition = acquisition; Save(); }

        private void Save()
        {
            _repository.SaveSettings(KEY, _settings);
        }
    }
}
