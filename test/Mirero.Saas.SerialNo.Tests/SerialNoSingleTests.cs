/*
 * Checks per-tenant numbering through ISerialNoSingle.NoGenerateOfTenant, which gives a generator
 * for one tenant. Each tenant's counters are kept apart from other tenants and from the no-tenant
 * counter, and tenant calls run inside a unit of work from IUnitOfWorkManager. The tests also
 * cover the rejection of tenant 0 and bills that keep their old BillNo when no number can be made.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using Abp.Domain.Uow;
using Saas.Runtime.Session.SerialNo;
using Saas.SerialNo.Service.Share;
using Xunit;

namespace Saas.SerialNo.Tests
{
    public class SerialNoSingleTests : SerialNoTestBase
    {
        [Fact]
        public async Task Each_tenant_has_its_own_running_numbers()
        {
            AddRule(null, "SO", SerialNoReRule.月);
            AddRule(1, "SO", SerialNoReRule.月);
            AddRule(2, "SO", SerialNoReRule.月);
            // A no-tenant number is issued first to show that it does not advance tenant 1, which
            // still starts at 0001.
            Resolve<IBillNoGenerate>().NewSerialNo("SO", new DateTime(2026, 12, 10));
            var serialNoSingle = Resolve<ISerialNoSingle>();

            using (var unitOfWork = Resolve<IUnitOfWorkManager>().Begin())
            {
                Assert.Equal("SO2026120001", serialNoSingle.NoGenerateOfTenant(1).SetSerialNo(NewBill("SO")).BillNo);
                // The async path shares tenant 1's counter with the sync path, so it yields 0002.
                Assert.Equal("SO2026120002", (await serialNoSingle.NoGenerateOfTenant(1).SetSerialNoAsync(NewBill("SO"))).BillNo);
                // Tenant 2 keeps its own counter, so it starts at 0001.
                Assert.Equal("SO2026120001", serialNoSingle.NoGenerateOfTenant(2).SetSerialNo(NewBill("SO")).BillNo);
                unitOfWork.Complete();
            }
        }

        [Fact]
        public async Task Concurrent_calls_of_a_tenant_get_different_numbers()
        {
            AddRule(1, "SO", SerialNoReRule.月);

            var billNos = await Task.WhenAll(Enumerable.Range(0, 20).Select(i => Task.Factory.StartNew(() =>
            {
                // Each task begins and completes its own unit of work; twenty concurrent tenant-1
                // calls must still give twenty distinct numbers.
                using (var unitOfWork = Resolve<IUnitOfWorkManager>().Begin())
                {
                    var billNo = Resolve<ISerialNoSingle>().NoGenerateOfTenant(1).SetSerialNo(NewBill("SO")).BillNo;
                    unitOfWork.Complete();
                    return billNo;
                }
            }, TaskCreationOptions.LongRunning)));

            Assert.Equal(billNos.Length, billNos.Distinct().Count());
        }

        [Fact]
        public void Tenant_0_throws()
        {
            // NoGenerateOfTenant throws this itself, before any bill is numbered.
            var exception = Assert.Throws<Exception>(() => Resolve<ISerialNoSingle>().NoGenerateOfTenant(0));
            Assert.Equal("获取不到租户信息!", exception.Message);
        }

        [Fact]
        public void A_bill_without_type_or_rule_keeps_its_number()
        {
            // Only tenant 2 has a rule, so tenant 1's generator finds none.
            AddRule(2, "SO", SerialNoReRule.月);
            var serialNoGenerate = Resolve<ISerialNoSingle>().NoGenerateOfTenant(1);

            using (var unitOfWork = Resolve<IUnitOfWorkManager>().Begin())
            {
                // An empty bill type and a type with no rule both leave BillNo unchanged instead
                // of throwing, unlike the no-tenant generator.
                Assert.Equal("old", serialNoGenerate.SetSerialNo(NewBill("")).BillNo);
                Assert.Equal("old", serialNoGenerate.SetSerialNo(NewBill("SO")).BillNo);
                unitOfWork.Complete();
            }
        }

        /// <summary>
        /// BillNo starts as old so an untouched bill can be detected.
        /// </summary>
        private static Bill NewBill(string type) => new Bill { Type = type, BillDate = new DateTime(2026, 12, 10), BillNo = "old" };
    }
}
