/*
 * Gives the same numbering storage as the tenant repository, but for rows whose TenantId is NULL,
 * through synchronous Dapper calls. Rules can be found by bill type or by their Code prefix.
 * Counters are looked up by group and period, created with CreateNodeSerialNo and advanced with
 * UpNextSerialNo. Each call opens and disposes its own connection.
 */
using Abp.Dependency;
using Abp.Domain.Uow;
using Dapper;
using Microsoft.Data.Sqlite;
using Mirero.BillSerialNo;

namespace Saas.SerialNo.Service
{
    /// <summary>
    /// 编号仓储(无租户)
    /// </summary>
    public class SerialNoDapperRepository : ISerialNoDapperRepository, ITransientDependency
    {
        protected readonly IConnectionStringResolver _connectionStringResolver;

        public SerialNoDapperRepository(IConnectionStringResolver connectionStringResolver)
        {
            _connectionStringResolver = connectionStringResolver;
        }

        /// <summary>
        /// TenantId IS NULL is required because a comparison with NULL using = never matches in
        /// SQL. The result is null when the period has no counter yet.
        /// </summary>
        public virtual IBillSerialSni GetSerialNo(string group, int yearMoth)
        {
            using (var connection = CreateConnection())
            {
                return connection.QueryFirstOrDefault<WeltenexBillSerialSniEntity>(
                    "SELECT Id, \"Group\", YearMoth, Serial FROM WeltenexBillSerialSni WHERE TenantId IS NULL AND \"Group\" = @group AND YearMoth = @yearMoth",
                    new { group, yearMoth });
            }
        }

        /// <summary>
        /// Returns null when no rule without a tenant exists for the bill type; tenant rules for
        /// the same type are ignored.
        /// </summary>
        public virtual IBillSerial GetSerialNoGroup(string billType)
        {
            using (var connection = CreateConnection())
            {
                return connection.QueryFirstOrDefault<WeltenexBillSerialEntity>(
                    "SELECT Id, BillType, \"Group\", Code, Rule, Size FROM WeltenexBillSerial WHERE TenantId IS NULL AND BillType = @billType",
                    new { billType });
            }
        }

        /// <summary>
        /// Matches on Code, the prefix, instead of BillType; the result is null if no rule without
        /// a tenant has that code.
        /// </summary>
        public virtual IBillSerial GetSerialNoGroupByCode(string code)
        {
            using (var connection = CreateConnection())
            {
                return connection.QueryFirstOrDefault<WeltenexBillSerialEntity>(
                    "SELECT Id, BillType, \"Group\", Code, Rule, Size FROM WeltenexBillSerial WHERE TenantId IS NULL AND Code = @code",
                    new { code });
            }
        }

        /// <summary>
        /// Only serialNo.Id is used; the argument's Group and YearMoth play no part. One UPDATE ...
        /// RETURNING both bumps and reads the serial, so concurrent callers get different values.
        /// The result is 0 if no row without a tenant has that Id.
        /// </summary>
        public virtual int UpNextSerialNo(IBillSerialSni serialNo)
        {
            using (var connection = CreateConnection())
            {
                return connection.ExecuteScalar<int>(
                    "UPDATE WeltenexBillSerialSni SET Serial = Serial + 1 WHERE TenantId IS NULL AND Id = @Id RETURNING Serial",
                    new { serialNo.Id });
            }
        }

        /// <summary>
        /// TenantId is written as NULL so the row matches the IS NULL filters of the other methods.
        /// When the insert is ignored, the SELECT returns the stored row, and QuerySingle throws
        /// unless exactly one row matches.
        /// </summary>
        public virtual IBillSerialSni CreateNodeSerialNo(IBillSerialSni serialNoEntity)
        {
            using (var connection = CreateConnection())
            {
                return connection.QuerySingle<WeltenexBillSerialSniEntity>(
                    "INSERT OR IGNORE INTO WeltenexBillSerialSni (TenantId, \"Group\", YearMoth, Serial) VALUES (NULL, @Group, @YearMoth, @Serial);" +
                    "SELECT Id, \"Group\", YearMoth, Serial FROM WeltenexBillSerialSni WHERE TenantId IS NULL AND \"Group\" = @Group AND YearMoth = @YearMoth",
                    new { serialNoEntity.Group, serialNoEntity.YearMoth, serialNoEntity.Serial });
            }
        }

        protected virtual SqliteConnection CreateConnection()
        {
            var connection = new SqliteConnection(_connectionStringResolver.GetNameOrConnectionString(new ConnectionStringResolveArgs()));
            connection.Open();
            // As in the tenant repository, seconds are scaled to milliseconds so a locked database
            // is waited on instead of failing.
            connection.Execute("PRAGMA busy_timeout = " + connection.DefaultTimeout * 1000);
            return connection;
        }
    }
}
