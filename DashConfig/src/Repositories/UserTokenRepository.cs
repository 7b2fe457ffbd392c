/*
 * Keeps user access tokens in a SQLite User table keyed by the user's Guid as text. The
 * constructor creates the table and then adds the Username column where an existing table lacks
 * it. SaveToken upserts a user's token, expiry and name; LoadToken reads one user back,
 * LoadLastToken reads whichever row the query returns first, and DeleteToken removes one user.
 * Errors are logged, never thrown, and the load methods then return null.
 */
namespace DashConfig.Repositories
{
    using DashConfig.Data;
    using DashConfig.Models;

    using log4net;

    using System;
    using System.Reflection;
    using System.Data.SQLite;

    public class UserTokenRepository
    {
        private readonly DatabaseContext _db;

        public UserTokenRepository(DatabaseContext db)
        {
            _db = db;
            Initialize();
            // Must run after Initialize, since it inspects the User table's columns.
            MigrateUserTable();
        }

        private void Initialize()
        {
            try
            {
                using var conn = _db.OpenConnection();
                using var cmd = conn.CreateCommand();
                cmd.CommandText = @"
                    CREATE TABLE IF NOT EXISTS User (
                        Id TEXT PRIMARY KEY,
                        AccessToken TEXT NOT NULL,
                        Expiration TEXT NOT NULL,
                        Username TEXT NOT NULL
                    );";
                cmd.ExecuteNonQuery();
            }
            catch (Exception ex)
            {
                log.Error("Error initializing UserTokenRepository", ex);
            }
        }

        public void MigrateUserTable()
        {
            try
            {
                using var conn = _db.OpenConnection();
                using var cmd = conn.CreateCommand();
                // Lists the table's columns; the loop stops at the first column named Username,
                // compared without case.
                cmd.CommandText = "PRAGMA table_info(User);";
                using var reader = cmd.ExecuteReader();
                bool hasUsername = false;
                while (reader.Read())
                {
                    if (reader["name"].ToString().Equals("Username", StringComparison.OrdinalIgnoreCase))
                    {
                        hasUsername = true;
                        break;
                    }
                }
                reader.Close();

                if (!hasUsername)
                {
                    // SQLite only allows adding a NOT NULL column when it has a non-null default,
                    // so existing rows get an empty Username.
                    cmd.CommandText = "ALTER TABLE User ADD COLUMN Username TEXT NOT NULL DEFAULT '';";
                    cmd.ExecuteNonQuery();
                }
            }
            catch (Exception ex)
            {
                log.Error("Error migrating User table", ex);
            }
        }

        /// <summary>
        /// An existing Id has its token, expiration and username replaced, so each user has at most
        /// one row. A null Username is stored as empty text; AccessToken has no such fallback, so a
        /// null one is rejected by the NOT NULL column, the error is logged and nothing is saved.
        /// </summary>
        public void SaveToken(UserTokenInfo tokenInfo)
        {
            try
            {
                using var conn = _db.OpenConnection();
                using var cmd = conn.CreateCommand();
                cmd.CommandText = @"
                    INSERT INTO User (Id, AccessToken, Expiration, Username)
                    VALUES ($id, $token, $exp, $username)
                    ON CONFLICT(Id) DO UPDATE SET AccessToken = $token, Expiration = $exp, Username = $username;";
                // The Guid's default string form is the key, so LoadToken and DeleteToken must
                // format the id the same way to match it.
                cmd.Parameters.AddWithValue("$id", tokenInfo.UserId.ToString());
                cmd.Parameters.AddWithValue("$token", tokenInfo.AccessToken);
                // Written in the round-trip "o" format so the load methods can parse it back with
                // RoundtripKind and keep its Kind.
                cmd.Parameters.AddWithValue("$exp", tokenInfo.Expiration.ToString("o"));
                cmd.Parameters.AddWithValue("$username", tokenInfo.Username ?? "");
                cmd.ExecuteNonQuery();
            }
            catch (Exception ex)
            {
                log.Error("Error saving token", ex);
            }
        }

        /// <summary>
        /// Returns null when the user has no row or the read fails; UserId is copied from the
        /// argument, not read from the table.
        /// </summary>
        public UserTokenInfo LoadToken(Guid userId)
        {
            try
            {
                using var conn = _db.OpenConnection();
                using var cmd = conn.CreateCommand();
                cmd.CommandText = "SELECT AccessToken, Expiration, Username FROM User WHERE Id = $id;";
                cmd.Parameters.AddWithValue("$id", userId.ToString());

                using var reader = cmd.ExecuteReader();
                if (reader.Read())
                {
                    return new UserTokenInfo
                    {
                        UserId = userId,
                        AccessToken = reader.GetString(0),
                        Expiration = DateTime.Parse(reader.GetString(1), null, System.Globalization.DateTimeStyles.RoundtripKind),
                        Username = reader.GetString(2)
                    };
                }
            }
            catch (Exception ex)
            {
                log.Error("Error loading token", ex);
            }
            return null;
        }

        /// <summary>
        /// AuthService keeps one user's row, which this returns.
        /// </summary>
        public UserTokenInfo LoadLastToken()
        {
            try
            {
                using var conn = _db.OpenConnection();
                using var cmd = conn.CreateCommand();
                // LIMIT 1 without ORDER BY does not define which row comes back when the table
                // holds more than one.
                cmd.CommandText = "SELECT Id, AccessToken, Expiration, Username FROM User LIMIT 1;";
                using var reader = cmd.ExecuteReader();
                // A stored Id that is not a valid Guid makes Guid.Parse throw, which is logged and
                // yields null.
                if (reader.Read())
                {
                    return new UserTokenInfo
                    {
                        UserId = Guid.Parse(reader.GetString(0)),
                        AccessToken = reader.GetString(1),
                        Expiration = DateTime.Parse(reader.GetString(2), null, System.Globalization.DateTimeStyles.RoundtripKind),
                        Username = reader.GetString(3)
                    };
                }
            }
            catch (Exception ex)
            {
                log.Error("Error loading last token", ex);
            }
            return null;
        }

        /// <summary>
        /// Deleting an id that has no row changes nothing and is not an error.
        /// </summary>
        public void DeleteToken(Guid userId)
        {
            try
            {
                using var conn = _db.OpenConnection();
                using var cmd = conn.CreateCommand();
                cmd.CommandText = "DELETE FROM User WHERE Id = $id;";
                cmd.Parameters.AddWithValue("$id", userId.ToString());
                cmd.ExecuteNonQuery();
            }
            catch (Exception ex)
            {
                log.Error("Error deleting token", ex);
            }
        }

        private static readonly ILog log = LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);
    }
}
