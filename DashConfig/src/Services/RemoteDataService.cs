/*
 * Pulls circuit data from a remote API into the local circuit store and wraps two device calls.
 * SyncCircuitsAsync fetches the circuit list, deletes local circuits the server no longer lists,
 * and upserts new or changed ones. It then refetches each of those by id so the full record is
 * saved, and finally replaces the stored references of every local circuit. HTTP failures and
 * exceptions come back as null or false, not as thrown errors.
 */
namespace DashConfig.Services
{
  using DashConfig.Repositories;
  using log4net;
  using Newtonsoft.Json;
  using System;
  using System.Collections.Generic;
  using System.Linq;
  using System.Net.Http;
  using System.Reflection;
  using System.Threading.Tasks;

  public class RemoteDataService
  {
    private readonly ApiService _apiService;
    private readonly CircuitRepository _circuitRepo;

    public RemoteDataService(ApiService apiService, CircuitRepository circuitRepo)
    {
      _apiService = apiService;
      _circuitRepo = circuitRepo;
    }

    /// <summary>
    /// Returns true only when the list was fetched and every reference fetch succeeded; a failed
    /// list request, a null list or any exception returns false. Example: local circuits 1 and 2,
    /// remote 2 and 3 with 2 unchanged: circuit 1 and its references are deleted, 3 is saved and
    /// refetched, and references are refetched for 2 and 3.
    /// </summary>
    public async Task<bool> SyncCircuitsAsync()
    {
      try
      {
        var response = await _apiService.GetAsync($"/api/v1/circuits", true);
        if (!response.IsSuccessStatusCode)
        {
          return false;
        }

        var json = await response.Content.ReadAsStringAsync();
        var circuits = JsonConvert.DeserializeObject<List<Circuit>>(json);

        if (circuits != null)
        {
          var localCircuits = _circuitRepo.GetAllCircuits();
          var localDict = new Dictionary<int, Circuit>();
          foreach (var lc in localCircuits) localDict[lc.Id] = lc;

          var circuitsToSync = new List<Circuit>();
          foreach (var remote in circuits)
          {
            if (localDict.TryGetValue(remote.Id, out var local))
            {
              // A changed circuit keeps the local Latitudes, Longitudes and Cogs when it is first
              // saved from the list; circuits whose UpdatedAt matches are left alone.
              if (local.UpdatedAt != remote.UpdatedAt)
              {
                remote.Latitudes = local.Latitudes;
                remote.Longitudes = local.Longitudes;
                remote.Cogs = local.Cogs;
                circuitsToSync.Add(remote);
              }
            }
            else
            {
              circuitsToSync.Add(remote);
            }
          }

          // Delete circuits that exist locally but not remotely
          var remoteIds = new HashSet<int>(circuits.ConvertAll(c => c.Id));
          var circuitsToDelete = new List<Circuit>();
          foreach (var lc in localCircuits)
          {
            if (!remoteIds.Contains(lc.Id)) circuitsToDelete.Add(lc);
          }

          if (circuitsToDelete.Count > 0)
          {
            // References go first, since DeleteCircuits removes only Circuits rows.
            foreach (var c in circuitsToDelete)
              _circuitRepo.DeleteCircuitReferences(c.Id);
            _circuitRepo.DeleteCircuits(circuitsToDelete);
          }

          if (circuitsToSync.Count > 0)
          {
            _circuitRepo.SaveCircuits(circuitsToSync);

            foreach (var c in circuitsToSync)
            {
              // Its result is ignored; when this fetch fails, the row saved from the list stays as
              // it is.
              await GetCircuitByIdAsync(c.Id);
            }
          }

          // Sync References for all circuits
          var updatedLocalCircuits = _circuitRepo.GetAllCircuits();
          var referencesSynced = true;
          foreach (var circuit in updatedLocalCircuits)
          {
            var references = await GetCircuitReferencesAsync(circuit.Id);
            // A failed reference fetch keeps the stored references and the sync reports failure;
            // an empty reference fetch leaves the circuit with no references.
            if (references == null)
            {
              referencesSynced = false;
              continue;
            }
            _circuitRepo.DeleteCircuitReferences(circuit.Id);
            if (references.Count > 0)
            {
              _circuitRepo.SaveCircuitReferences(references, circuit.Id);
            }
          }

          return referencesSynced;
        }
      }
      catch (Exception ex)
      {
        log.Error("Error SyncCircuitsAsync", ex);
      }
      return false;
    }

    /// <summary>
    /// Fetches one circuit and upserts it locally on success; returns null on a non-success status,
    /// a JSON null body or an error, saving nothing.
    /// </summary>
    public async Task<Circuit> GetCircuitByIdAsync(int id)
    {
      try
      {
        var response = await _apiService.GetAsync($"/api/v1/circuits/{id}", true);
        if (!response.IsSuccessStatusCode)
        {
          return null;
        }

        var json = await response.Content.ReadAsStringAsync();
        var circuit = JsonConvert.DeserializeObject<Circuit>(json);

        if (circuit != null)
        {
          _circuitRepo.SaveCircuits(new List<Circuit> { circuit });
        }

        return circuit;
      }
      catch (Exception ex)
      {
        log.Error($"Error GetCircuitByIdAsync (id={id})", ex);
      }
      return null;
    }

    /// <summary>
    /// Returns null on a non-success status, an error or a JSON null body; the sync tells that
    /// apart from an empty list.
    /// </summary>
    public async Task<List<DashConfig.Models.CircuitReference>> GetCircuitReferencesAsync(int circuitId)
    {
      try
      {
        var response = await _apiService.GetAsync($"/api/v1/circuits/{circuitId}/references", true);
        if (!response.IsSuccessStatusCode)
        {
          return null;
        }

        var json = await response.Content.ReadAsStringAsync();
        var references = JsonConvert.DeserializeObject<List<DashConfig.Models.CircuitReference>>(json);

        return references;
      }
      catch (Exception ex)
      {
        log.Error($"Error GetCircuitReferencesAsync (circuitId={circuitId})", ex);
      }
      return null;
    }

    /// <summary>
    /// Posts the model and serial as a JSON object and returns the rtc field of the reply, or null
    /// on a non-success status or an error.
    /// </summary>
    public async Task<string> GetDeviceRtcAsync(string model, string serial)
    {
      try
      {
        var payload = new
        {
          model = model,
          serial = serial
        };

        var response = await _apiService.PostAsync($"/api/v1/devices/rtc", payload, true);
        if (!response.IsSuccessStatusCode)
        {
          return null;
        }

        var json = await response.Content.ReadAsStringAsync();
        var result = JsonConvert.DeserializeAnonymousType(json, new { rtc = "" });

        return result?.rtc;
      }
      catch (Exception ex)
      {
        log.Error($"Error GetDeviceRtcAsync (model={model}, serial={serial})", ex);
      }
      return null;
    }

    /// <summary>
    /// Swallows every exception without logging, so a false result can mean either a rejected
    /// request or a thrown error.
    /// </summary>
    public async Task<bool> SendDeviceTelemetryAsync(DashConfig.Models.DeviceTelemetryDto telemetry)
    {
      try
      {
        var response = await _apiService.PostAsync($"/api/v1/device-telemetry", telemetry, false);
        return response.IsSuccessStatusCode;
      }
      catch
      {
        return false;
      }
    }

    private static readonly ILog log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);
  }
}
