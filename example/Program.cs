/*
 * Runs the numbering module end to end against a fresh SQLite file. It deletes any earlier
 * example.db, builds the schema from SerialNo.sql, and seeds two SO rules, one with no tenant and
 * one for tenant 1, both monthly with four digits. It then boots ABP with ExampleModule. It prints
 * two numbers from the no-tenant generator and one from tenant 1's generator, which runs inside a
 * unit of work.
 */
using System;
using System.IO;
using Abp;
using Abp.Domain.Uow;
using Abp.Modules;
using Dapper;
using Microsoft.Data.Sqlite;
using Saas.Dapper.Entities;
using Saas.Runtime.Session.SerialNo;
using Saas.SerialNo;

namespace SerialNoExample
{
    /// <summary>
    /// 宿主模块:指向示例数据库
    /// </summary>
    [DependsOn(typeof(SaasSerialNoModule))]
    public class ExampleModule : AbpModule
    {
        /// <summary>
        /// Must be set before the bootstrapper initializes, because PreInitialize copies it into
        /// the default connection string.
        /// </summary>
        public static string ConnectionString { get; set; }

        public override void PreInitialize()
        {
            Configuration.DefaultNameOrConnectionString = ConnectionString;
        }
    }

    public class Bill : IMayAutoBillNo
    {
        public string BillNo { get; set; }

        public DateTime BillDate { get; set; }

        public string BillType() => "SO";
    }

    public static class Program
    {
        public static void Main()
        {
            var file = Path.Combine(AppContext.BaseDirectory, "example.db");
            File.Delete(file);
            ExampleModule.ConnectionString = "Data Source=" + file;
            using (var connection = new SqliteConnection(ExampleModule.ConnectionString))
            {
                connection.Execute(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "SerialNo.sql")));
                // Rule 1 is the month value of SerialNoReRule and Size 4 pads serials to four
                // digits; Group and Code both equal the bill type.
                connection.Execute("INSERT INTO WeltenexBillSerial (TenantId, BillType, \"Group\", Code, Rule, Size) VALUES (NULL, 'SO', 'SO', 'SO', 1, 4), (1, 'SO', 'SO', 'SO', 1, 4)");
            }

            using (var bootstrapper = AbpBootstrapper.Create<ExampleModule>())
            {
                bootstrapper.Initialize();
                var billDate = new DateTime(2026, 12, 10);
                var billNoGenerate = bootstrapper.IocManager.Resolve<IBillNoGenerate>();
                Console.WriteLine("NewSerialNo: " + billNoGenerate.NewSerialNo("SO", billDate));
                // This is the second SO number from the no-tenant counter in the same month, so it
                // ends in 0002.
                Console.WriteLine("SetSerialNo: " + billNoGenerate.SetSerialNo(new Bill { BillDate = billDate }).BillNo);

                using (var unitOfWork = bootstrapper.IocManager.Resolve<IUnitOfWorkManager>().Begin())
                {
                    // Tenant 1 has its own counter, so its first number ends in 0001 again.
                    var serialNoGenerate = bootstrapper.IocManager.Resolve<ISerialNoSingle>().NoGenerateOfTenant(1);
                    Console.WriteLine("tenant 1 SetSerialNo: " + serialNoGenerate.SetSerialNo(new Bill { BillDate = billDate }).BillNo);
                    unitOfWork.Complete();
                }
            }
        }
    }
}
