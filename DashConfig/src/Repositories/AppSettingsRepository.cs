/*
 * Stores arbitrary settings objects as JSON text in one SQLite key/value table. The constructor
 * creates the table, SaveSettings serializes and upserts by key, LoadSettings reads one key back
 * into a chosen type, and GetAllSettings returns every key with its raw JSON. Failures never reach
 * the caller: they are logged or printed and turned into a default or null result.
 */
namespace DashConfig.Repositories
{
    using DashConfig.Data;

    using log4net;

    using System;
    using System.Collections.Generic;
    using System.Reflection;
    using System.Text.Json;

    public class AppSettingsRepository
    {
        private readonly DatabaseContext _db;

        public AppSettingsRepository(DatabaseContext db)
        {
            _db = db;
            // Runs before any other method can be called, so the AppSettings table exists for
            // every later save or load.
            Initialize();
        }

        private void Initialize()
        {
            try
            {
                var cmd = _db.OpenConnection().CreateCommand();
                cmd.CommandText = @"
                CREATE TABLE IF NOT EXISTS AppSettings (
                    Id INTEGER PRIMARY KEY AUTOINCREMENT,
                    Key TEXT UNIQUE NOT NULL,
                    JsonValue TEXT NOT NULL
                );";
                cmd.ExecuteNonQuery();
            }
            catch (Exception ex)
            {
                log.Error("Error initializing AppSettingsRepository", ex);
            }
        }

        /// <summary>
        /// Key is UNIQUE, so saving under an existing key replaces its JSON instead of adding a
        /// row; errors are logged and the save is lost silently.
        /// </summary>
        public void SaveSettings<T>(string key, T settings)
        {
            try
            {
                string json = JsonSerializer.Serialize(settings);
                var cmd = _db.OpenConnection().CreateCommand();
                cmd.CommandText = @"
                INSERT INTO AppSettings (Key, JsonValue)
                VALUES ($key, $json)
                ON CONFLICT(Key) DO UPDATE SET JsonValue = $json;";
                cmd.Parameters.AddWithValue("$key", key);
                cmd.Parameters.AddWithValue("$json", json);
                cmd.ExecuteNonQuery();
            }
            catch (Exception ex)
            {
                log.Error("Error saving settings", ex);
            }
        }

        public T LoadSettings<T>(string key)
        {
            try
            {
                var cmd = _db.OpenConnection().CreateCommand();
                cmd.CommandText = "SELECT JsonValue FROM AppSettings WHERE Key = $key;";
                cmd.Parameters.AddWithValue("$key", key);

                var result = cmd.ExecuteScalar() as string;
                // A missing key makes ExecuteScalar return null and so gives default(T); for
                // example LoadSettings<int>("x") with no row returns 0, the same as a stored 0.
                return result == null ? default : JsonSerializer.Deserialize<T>(result);
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex);
            }
            return default;
        }

        /// <summary>
        /// Returns an empty dictionary for an empty table but null if the query fails, so callers
        /// must tell the two apart.
        /// </summary>
        public Dictionary<string, string> GetAllSettings()
        {
            try
            {
                var cmd = _db.OpenConnection().CreateCommand();
                cmd.CommandText = "SELECT Key, JsonValue FROM AppSettings;";

                var results = new Dictionary<string, string>();
                var reader = cmd.ExecuteReader();

                while (reader.Read())
                {
                    var key = reader.GetString(0);
                    var json = reader.GetString(1);
                    results[key] = json;
                }

                return results;
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex);
            }
            return null;
        }

        private static readonly ILog log = LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);
    }
}
