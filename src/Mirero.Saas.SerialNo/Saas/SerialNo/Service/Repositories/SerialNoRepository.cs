/*
 * Gives tenant-scoped storage for bill numbering. It reads a tenant's rule for a bill type, finds
 * or creates the counter row for a group and period, and bumps that counter by Id. Each method
 * opens its own SQLite connection through CreateConnection and disposes it before returning, so
 * calls share no connection or transaction. Every statement filters on TenantId, so only the given
 * tenant's rows are read or changed.
 */
using Abp.Dependency;
using Abp.Domain.Uow;
using Dapper;
using Microsoft.Data.Sqlite;
using Mirero.BillSerialNo;
using System.Threading.Tasks;

namespace Saas.SerialNo.Service.Repositories
{
    /// <summary>
    /// 编号仓储(按租户)
    /// </summary>
    public class SerialNoRepository : ISerialNoRepository, ITransientDependency
    {
        protected readonly IConnectionStringResolver _connectionStringResolver;

        public SerialNoRepository(IConnectionStringResolver connectionStringResolver)
        {
            _connectionStringResolver = connectionStringResolver;
        }

        /// <summary>
        /// Returns null when the tenant has no rule for the bill type. If several rows match, it
        /// takes the first row returned.
        /// </summary>
        public virtual async Task<IBillSerial> GetNoGenerateGroupAsync(string billType, int tenantId)
        {
            using (var connection = CreateConnection())
            {
                return await connection.QueryFirstOrDefaultAsync<WeltenexBillSerialEntity>(
                    "SELECT Id, BillType, \"Group\", Code, Rule, Size FROM WeltenexBillSerial WHERE TenantId = @tenantId AND BillType = @billType",
                    new { billType, tenantId });
            }
        }

        /// <summary>
        /// serialNumber is compared with YearMoth, the period key, such as 202612 for a monthly
        /// rule. The result is null until a counter exists for that period.
        /// </summary>
        public virtual async Task<IBillSerialSni> GetSerialNumberAsync(string group, int serialNumber, int tenantId)
        {
            using (var connection = CreateConnection())
            {
                return await connection.QueryFirstOrDefaultAsync<WeltenexBillSerialSniEntity>(
                    "SELECT Id, \"Group\", YearMoth, Serial FROM WeltenexBillSerialSni WHERE TenantId = @tenantId AND \"Group\" = @group AND YearMoth = @serialNumber",
                    new { group, serialNumber, tenantId });
            }
        }

        /// <summary>
        /// If INSERT OR IGNORE skips the insert on a conflict, the SELECT in the same command still
        /// returns the stored row for this tenant, group and period. QuerySingle throws unless
        /// exactly one row matches.
        /// </summary>
        public virtual async Task<IBillSerialSni> InitSerialAsync(IBillSerialSni serialNoEntity, int tenantId)
        {
            using (var connection = CreateConnection())
            {
                return await connection.QuerySingleAsync<WeltenexBillSerialSniEntity>(
                    "INSERT OR IGNORE INTO WeltenexBillSerialSni (TenantId, \"Group\", YearMoth, Serial) VALUES (@tenantId, @Group, @YearMoth, @Serial);" +
                    "SELECT Id, \"Group\", YearMoth, Serial FROM WeltenexBillSerialSni WHERE TenantId = @tenantId AND \"Group\" = @Group AND YearMoth = @YearMoth",
                    new { tenantId, serialNoEntity.Group, serialNoEntity.YearMoth, serialNoEntity.Serial });
            }
        }

        /// <summary>
        /// Incrementing and reading happen in one UPDATE ... RETURNING statement, so concurrent
        /// callers never read the same value. For example, a row holding 3 becomes 4 and 4 is
        /// returned. Dapper yields 0 when no row of this tenant has that Id.
        /// </summary>
        public virtual async Task<int> UpNextSerialNumberAsync(int id, int tenantId)
        {
            using (var connection = CreateConnection())
            {
                return await connection.ExecuteScalarAsync<int>(
                    "UPDATE WeltenexBillSerialSni SET Serial = Serial + 1 WHERE TenantId = @tenantId AND Id = @id RETURNING Serial",
                    new { id, tenantId });
            }
        }

        protected virtual SqliteConnection CreateConnection()
        {
            var connection = new SqliteConnection(_connectionStringResolver.GetNameOrConnectionString(new ConnectionStringResolveArgs()));
            connection.Open();
            // busy_timeout takes milliseconds while DefaultTimeout is in seconds. With the timeout
            // set, a locked database is waited on instead of failing at once, so concurrent
            // increments queue up.
            connection.Execute("PRAGMA busy_timeout = " + connection.DefaultTimeout * 1000);
            return connection;
        }
    }
}
