/*
 * Opens connections to one SQLite database file whose path is fixed at construction; each call
 * returns a new, already opened connection that the caller owns and must dispose.
 */
using System.Data.SQLite;

namespace DashConfig.Data
{
    public class DatabaseContext
    {
        private readonly string _dbPath;

        public DatabaseContext(string dbPath)
        {
            _dbPath = dbPath;
        }

        public SQLiteConnection OpenConnection()
        {
            SQLiteConnection conn = new SQLiteConnection($"Data Source={_dbPath};Version=3;");
            conn.Open();
            return conn;
        }
    }
}
