/*
 * Returns a new, unopened SQLite connection on every call. The caller owns and disposes it, and
 * Dapper opens and closes it around each command.
 */
using System.Data;
using Microsoft.Data.Sqlite;

namespace VelreVan.Data
{
    public class SqliteConnectionFactory : IDbConnectionFactory
    {
        private readonly string _connectionString;

        public SqliteConnectionFactory(string connectionString)
        {
            _connectionString = connectionString;
        }

        public IDbConnection GetConnection()
        {
            return new SqliteConnection(_connectionString);
        }
    }
}
