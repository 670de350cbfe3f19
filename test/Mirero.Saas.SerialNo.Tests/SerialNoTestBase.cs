/*
 * Gives each test instance its own ABP container and SQLite database. SerialNoTestModule creates a
 * uniquely named temp file, runs SerialNo.sql on it during PreInitialize, and points the default
 * connection string at it. SerialNoTestBase boots that module in its constructor, lets tests
 * resolve services and seed rules, and on Dispose shuts down and deletes the file. Bill is a
 * document whose type can be set.
 */
using System;
using System.IO;
using Abp;
using Abp.Configuration.Startup;
using Abp.Dependency;
using Abp.Modules;
using Dapper;
using Microsoft.Data.Sqlite;
using Saas.Dapper.Entities;
using Saas.SerialNo.Service.Share;

namespace Saas.SerialNo.Tests
{
    /// <summary>
    /// 测试宿主:新建 SQLite 文件,套用 SerialNo.sql
    /// </summary>
    [DependsOn(typeof(SaasSerialNoModule))]
    public class SerialNoTestModule : AbpModule
    {
        public override void PreInitialize()
        {
            // xUnit builds a new instance for each test, and the new GUID gives each one a
            // separate file, so counters never carry over between tests.
            var connectionString = "Data Source=" + Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".db");
            using (var connection = new SqliteConnection(connectionString))
            {
                connection.Execute(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "SerialNo.sql")));
            }
            Configuration.DefaultNameOrConnectionString = connectionString;
        }
    }

    public abstract class SerialNoTestBase : IDisposable
    {
        /// <summary>
        /// A new IocManager instead of the default shared one keeps each test's registrations
        /// separate.
        /// </summary>
        protected readonly AbpBootstrapper _bootstrapper = AbpBootstrapper.Create<SerialNoTestModule>(options => options.IocManager = new IocManager());

        protected SerialNoTestBase()
        {
            _bootstrapper.Initialize();
        }

        protected T Resolve<T>() => _bootstrapper.IocManager.Resolve<T>();

        /// <summary>
        /// Group and Code are both set to the bill type and Size to 4, so an SO rule gives SO plus
        /// the period plus four digits. A null tenantId stores a rule with no tenant.
        /// </summary>
        protected void AddRule(int? tenantId, string billType, SerialNoReRule rule)
        {
            using (var connection = new SqliteConnection(Resolve<IAbpStartupConfiguration>().DefaultNameOrConnectionString))
            {
                connection.Execute(
                    "INSERT INTO WeltenexBillSerial (TenantId, BillType, \"Group\", Code, Rule, Size) VALUES (@tenantId, @billType, @billType, @billType, @rule, 4)",
                    new { tenantId, billType, rule });
            }
        }

        public void Dispose()
        {
            // The connection string is read before disposal because Resolve needs the live
            // container.
            var connectionString = Resolve<IAbpStartupConfiguration>().DefaultNameOrConnectionString;
            _bootstrapper.Dispose();
            // Pooled connections keep the file open, so the pools are cleared before File.Delete.
            SqliteConnection.ClearAllPools();
            File.Delete(new SqliteConnectionStringBuilder(connectionString).DataSource);
        }
    }

    public class Bill : IMayAutoBillNo
    {
        public string BillNo { get; set; }

        public DateTime BillDate { get; set; }

        public string Type { get; set; }

        public string BillType() => Type;
    }
}
