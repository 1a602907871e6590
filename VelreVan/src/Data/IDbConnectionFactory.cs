/*
 * Hands out database connections and leaves the provider and connection details to the
 * implementation.
 */
using System.Data;

namespace VelreVan.Data
{
    public interface IDbConnectionFactory
    {
        IDbConnection GetConnection();
    }
}
