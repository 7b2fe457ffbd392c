/*
 * Persists circuits and their reference points in two SQLite tables. The constructor first creates
 * both tables, then adds the UpdatedAt, City and Province columns to Circuits if they are missing,
 * so the save and load queries can name them. Circuits and references are upserted by Id, read
 * back with defaults for nullable columns, and deleted separately: removing a circuit does not
 * remove its references, so a caller deletes those by circuit id first. Every method catches and
 * logs its own errors, returning an empty or partial list rather than throwing.
 */
namespace DashConfig.Repositories
{
    using DashConfig.Data;
    using DashConfig.Models;

    using log4net;
    using Newtonsoft.Json;

    using System;
    using System.Collections.Generic;
    using System.Data.SQLite;

    public class CircuitRepository
    {
        private readonly DatabaseContext _db;

        public CircuitRepository(DatabaseContext db)
        {
            _db = db;
            Initialize();
            // Must follow Initialize, because the migration reads the Circuits column list, which
            // needs the table to exist.
            MigrateCircuitsTable();
        }

        private void Initialize()
        {
            try
            {
                using var conn = _db.OpenConnection();
                using var cmd = conn.CreateCommand();
                // Circuits is created here without UpdatedAt, City and Province, which
                // MigrateCircuitsTable adds; CircuitReferences points at Circuits through
                // CircuitId.
                cmd.CommandText = @"
                    CREATE TABLE IF NOT EXISTS Circuits (
                        Id INTEGER PRIMARY KEY,
                        Name TEXT NOT NULL,
                        Description TEXT,
                        Longitudes TEXT,
                        Latitudes TEXT,
                        Cogs TEXT
                    );
                    CREATE TABLE IF NOT EXISTS CircuitReferences (
                        Id INTEGER PRIMARY KEY,
                        CircuitId INTEGER NOT NULL,
                        Name TEXT NOT NULL,
                        Latitude REAL,
                        Longitude REAL,
                        Description TEXT,
                        UpdatedAt TEXT,
                        FOREIGN KEY(CircuitId) REFERENCES Circuits(Id)
                    );";
                cmd.ExecuteNonQuery();
            }
            catch (Exception ex)
            {
                log.Error("Error initializing Circuits table", ex);
            }
        }

        /// <summary>
        /// Running it again changes nothing once all three columns exist; a failure is logged and
        /// leaves any columns already added in place.
        /// </summary>
        public void MigrateCircuitsTable()
        {
            try
            {
                using var conn = _db.OpenConnection();
                using var cmd = conn.CreateCommand();
                cmd.CommandText = "PRAGMA table_info(Circuits);";
                using var reader = cmd.ExecuteReader();
                bool hasUpdatedAt = false;
                bool hasCity = false;
                bool hasProvince = false;
                while (reader.Read())
                {
                    string colName = reader["name"].ToString();
                    if (colName.Equals("UpdatedAt", StringComparison.OrdinalIgnoreCase)) hasUpdatedAt = true;
                    if (colName.Equals("City", StringComparison.OrdinalIgnoreCase)) hasCity = true;
                    if (colName.Equals("Province", StringComparison.OrdinalIgnoreCase)) hasProvince = true;
                }
                // The reader is closed before the same command is reused for the ALTER statements.
                reader.Close();

                // SQLite's ALTER TABLE adds one column per statement, so each missing column gets
                // its own command; existing rows get NULL in the new column, which is why
                // GetAllCircuits checks columns 6 to 8 for NULL.
                if (!hasUpdatedAt)
                {
                    cmd.CommandText = "ALTER TABLE Circuits ADD COLUMN UpdatedAt TEXT;";
                    cmd.ExecuteNonQuery();
                }
                if (!hasCity)
                {
                    cmd.CommandText = "ALTER TABLE Circuits ADD COLUMN City VARCHAR(50);";
                    cmd.ExecuteNonQuery();
                }
                if (!hasProvince)
                {
                    cmd.CommandText = "ALTER TABLE Circuits ADD COLUMN Province VARCHAR(50);";
                    cmd.ExecuteNonQuery();
                }
            }
            catch (Exception ex)
            {
                log.Error("Error migrating Circuits table", ex);
            }
        }

        /// <summary>
        /// Upserts every circuit inside one transaction: if any insert throws, Commit is skipped
        /// and disposing the transaction rolls the whole batch back, so either all circuits are
        /// saved or none. An existing Id has all its other columns overwritten.
        /// </summary>
        public void SaveCircuits(IEnumerable<Circuit> circuits)
        {
            try
            {
                using var conn = _db.OpenConnection();
                using var trans = conn.BeginTransaction();
                foreach (var circuit in circuits)
                {
                    using var cmd = conn.CreateCommand();
                    cmd.CommandText = @"
                            INSERT INTO Circuits (Id, Name, Description, Longitudes, Latitudes, Cogs, UpdatedAt, City, Province)
                            VALUES ($id, $name, $desc, $long, $lat, $cog, $updatedAt, $city, $province)
                            ON CONFLICT(Id) DO UPDATE SET
                                Name = $name,
                                Description = $desc,
                                Longitudes = $long,
                                Latitudes = $lat,
                                Cogs = $cog,
                                UpdatedAt = $updatedAt,
                                City = $city,
                                Province = $province;";
                    cmd.Parameters.AddWithValue("$id", circuit.Id);
                    // Null strings are stored as empty text, which lets GetAllCircuits read
                    // columns 1 to 5 with GetString and no null check.
                    cmd.Parameters.AddWithValue("$name", circuit.Name ?? "");
                    cmd.Parameters.AddWithValue("$desc", circuit.Description ?? "");
                    cmd.Parameters.AddWithValue("$long", circuit.Longitudes ?? "");
                    cmd.Parameters.AddWithValue("$lat", circuit.Latitudes ?? "");
                    cmd.Parameters.AddWithValue("$cog", circuit.Cogs ?? "");
                    // The round-trip "o" format keeps the DateTime Kind, and GetAllCircuits parses
                    // it back with RoundtripKind so both the value and its Kind survive.
                    cmd.Parameters.AddWithValue("$updatedAt", circuit.UpdatedAt.ToString("o"));
                    cmd.Parameters.AddWithValue("$city", circuit.City ?? "");
                    cmd.Parameters.AddWithValue("$province", circuit.Province ?? "");
                    cmd.ExecuteNonQuery();
                }
                trans.Commit();
            }
            catch (Exception ex)
            {
                log.Error("Error saving circuits", ex);
            }
        }

        /// <summary>
        /// Returns an empty list when the table is empty; if a row fails to read, the error is
        /// logged and the circuits read before it are returned.
        /// </summary>
        public List<Circuit> GetAllCircuits()
        {
            var circuits = new List<Circuit>();
            try
            {
                using var conn = _db.OpenConnection();
                using var cmd = conn.CreateCommand();
                cmd.CommandText = "SELECT Id, Name, Description, Longitudes, Latitudes, Cogs, UpdatedAt, City, Province FROM Circuits;";
                using var reader = cmd.ExecuteReader();
                while (reader.Read())
                {
                    // Columns 1 to 5 are read without NULL checks, so they must hold text; the
                    // migrated columns 6 to 8 fall back to DateTime.MinValue and empty strings
                    // when NULL.
                    circuits.Add(new Circuit
                    {
                        Id = reader.GetInt32(0),
                        Name = reader.GetString(1),
                        Description = reader.GetString(2),
                        Longitudes = reader.GetString(3),
                        Latitudes = reader.GetString(4),
                        Cogs = reader.GetString(5),
                        UpdatedAt = reader.IsDBNull(6) ? DateTime.MinValue : DateTime.Parse(reader.GetString(6), null, System.Globalization.DateTimeStyles.RoundtripKind),
                        City = reader.IsDBNull(7) ? "" : reader.GetString(7),
                        Province = reader.IsDBNull(8) ? "" : reader.GetString(8)
                    });
                }
            }
            catch (Exception ex)
            {
                log.Error("Error loading circuits", ex);
            }
            return circuits;
        }

        /// <summary>
        /// Deletes each circuit by Id with its own command and its own try, without a transaction:
        /// one failed delete is logged and the rest still run, and deletes done before a failure
        /// stay done. Reference rows are not touched.
        /// </summary>
        public void DeleteCircuits(IEnumerable<Circuit> circuits)
        {
            // A null list is a no-op; an empty one opens the connection and does nothing.
            if (circuits == null) return;

            try
            {
                using var conn = _db.OpenConnection();
                foreach (var circuit in circuits)
                {
                    try
                    {
                        using var cmd = conn.CreateCommand();
                        cmd.CommandText = "DELETE FROM Circuits WHERE Id = @Id";
                        cmd.Parameters.AddWithValue("@Id", circuit.Id);
                        cmd.ExecuteNonQuery();
                    }
                    catch (Exception ex)
                    {
                        log.Error($"Error deleting circuit Id={circuit.Id}", ex);
                    }
                }
            }
            catch (Exception ex)
            {
                log.Error("Error opening connection or deleting circuits", ex);
            }
        }

        /// <summary>
        /// Upserts the given references in one transaction, all or none. The circuitId argument,
        /// not anything on the reference, sets CircuitId, and on an Id conflict the existing
        /// reference is moved to that circuit.
        /// </summary>
        public void SaveCircuitReferences(List<CircuitReference> references, int circuitId)
        {
            // A null list returns at once; an empty list commits an empty transaction.
            if (references == null) return;

            try
            {
                using var conn = _db.OpenConnection();
                using var trans = conn.BeginTransaction();

                foreach (var reference in references)
                {
                    using var cmd = conn.CreateCommand();
                    cmd.CommandText = @"
                            INSERT INTO CircuitReferences (Id, CircuitId, Name, Latitude, Longitude, Description, UpdatedAt)
                            VALUES ($id, $circuitId, $name, $lat, $long, $desc, $updatedAt)
                            ON CONFLICT(Id) DO UPDATE SET
                                Name = $name,
                                Latitude = $lat,
                                Longitude = $long,
                                Description = $desc,
                                UpdatedAt = $updatedAt,
                                CircuitId = $circuitId;";
                    cmd.Parameters.AddWithValue("$id", reference.Id);
                    cmd.Parameters.AddWithValue("$circuitId", circuitId);
                    cmd.Parameters.AddWithValue("$name", reference.Name ?? "");
                    cmd.Parameters.AddWithValue("$lat", reference.Latitude);
                    cmd.Parameters.AddWithValue("$long", reference.Longitude);
                    cmd.Parameters.AddWithValue("$desc", reference.Description ?? "");
                    // Stored in the round-trip "o" format that GetCircuitReferences parses with
                    // RoundtripKind.
                    cmd.Parameters.AddWithValue("$updatedAt", reference.UpdatedAt.ToString("o"));
                    cmd.ExecuteNonQuery();
                }
                trans.Commit();
            }
            catch (Exception ex)
            {
                log.Error("Error saving circuit references", ex);
            }
        }

        /// <summary>
        /// Removes every reference of one circuit; a circuit with none is not an error.
        /// </summary>
        public void DeleteCircuitReferences(int circuitId)
        {
            try
            {
                using var conn = _db.OpenConnection();
                using var cmd = conn.CreateCommand();
                cmd.CommandText = "DELETE FROM CircuitReferences WHERE CircuitId = $circuitId";
                cmd.Parameters.AddWithValue("$circuitId", circuitId);
                cmd.ExecuteNonQuery();
            }
            catch (Exception ex)
            {
                log.Error($"Error deleting circuit references for CircuitId={circuitId}", ex);
            }
        }

        /// <summary>
        /// Returns the references of one circuit, or an empty list when there are none or the query
        /// fails; NULL coordinates become 0, a NULL description becomes an empty string and a NULL
        /// UpdatedAt becomes DateTime.MinValue.
        /// </summary>
        public List<CircuitReference> GetCircuitReferences(int circuitId)
        {
            var list = new List<CircuitReference>();
            try
            {
                using var conn = _db.OpenConnection();
                using var cmd = conn.CreateCommand();
                cmd.CommandText = @"
                        SELECT Id, Name, Latitude, Longitude, Description, UpdatedAt
                        FROM CircuitReferences
                        WHERE CircuitId = $circuitId;";
                cmd.Parameters.AddWithValue("$circuitId", circuitId);
                using var reader = cmd.ExecuteReader();
                while (reader.Read())
                {
                    list.Add(new CircuitReference
                    {
                        Id = reader.GetInt32(0),
                        Name = reader.GetString(1),
                        Latitude = reader.IsDBNull(2) ? 0 : reader.GetDouble(2),
                        Longitude = reader.IsDBNull(3) ? 0 : reader.GetDouble(3),
                        Description = reader.IsDBNull(4) ? "" : reader.GetString(4),
                        UpdatedAt = reader.IsDBNull(5) ? DateTime.MinValue : DateTime.Parse(reader.GetString(5), null, System.Globalization.DateTimeStyles.RoundtripKind)
                    });
                }
            }
            catch (Exception ex)
            {
                log.Error("Error loading circuit references", ex);
            }
            return list;
        }

        private static readonly ILog log = LogManager.GetLogger(typeof(CircuitRepository));
    }
}
