/*
 * Checks the no-tenant generator behind IBillNoGenerate against the format: prefix, then period
 * digits, then a zero-padded serial. Each test seeds its own rules with AddRule on the fresh
 * database that SerialNoTestBase creates, so all counters start empty.
 */
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Saas.SerialNo.Service.Share;
using Xunit;

namespace Saas.SerialNo.Tests
{
    public class BillNoGenerateTests : SerialNoTestBase
    {
        [Fact]
        public void NewSerialNo_counts_up_and_starts_again_each_period()
        {
            AddRule(null, "SO", SerialNoReRule.月);
            var billNoGenerate = Resolve<IBillNoGenerate>();

            Assert.Equal("SO2026120001", billNoGenerate.NewSerialNo("SO", new DateTime(2026, 12, 10)));
            Assert.Equal("SO2026120002", billNoGenerate.NewSerialNo("SO", new DateTime(2026, 12, 10)));
            // A bill date in the next month changes the monthly period, so the serial restarts at
            // 0001.
            Assert.Equal("SO2027010001", billNoGenerate.NewSerialNo("SO", new DateTime(2027, 1, 5)));
        }

        [Fact]
        public void Concurrent_calls_get_different_numbers()
        {
            AddRule(null, "SO", SerialNoReRule.月);
            var billNoGenerate = Resolve<IBillNoGenerate>();
            // The barrier releases all 20 long-running tasks at once so their calls overlap. If
            // the counter handed out a value twice, Distinct would shrink the count.
            var barrier = new Barrier(20);
            var billNos = Task.WhenAll(Enumerable.Range(0, barrier.ParticipantCount).Select(i => Task.Factory.StartNew(() =>
            {
                barrier.SignalAndWait();
                return billNoGenerate.NewSerialNo("SO", new DateTime(2026, 12, 10));
            }, TaskCreationOptions.LongRunning))).Result;

            Assert.Equal(billNos.Length, billNos.Distinct().Count());
        }

        [Fact]
        public void SetSerialNo_writes_the_number_into_the_bill()
        {
            AddRule(null, "SO", SerialNoReRule.日);
            var bill = new Bill { Type = "SO", BillDate = new DateTime(2026, 12, 10) };

            Resolve<IBillNoGenerate>().SetSerialNo(bill);

            // With the day rule the head also carries the day digits before the four-digit serial.
            Assert.Equal("SO202612100001", bill.BillNo);
        }

        [Fact]
        public void A_bill_type_without_a_rule_of_no_tenant_throws()
        {
            // The only rule belongs to tenant 1, so the no-tenant lookup finds nothing and an
            // Exception with this message is expected.
            AddRule(1, "PO", SerialNoReRule.月);
            var billNoGenerate = Resolve<IBillNoGenerate>();

            var exception = Assert.Throws<Exception>(() => billNoGenerate.NewSerialNo("PO", new DateTime(2026, 12, 10)));
            Assert.Equal("找不到单据编号生成规则PO", exception.Message);
        }
    }
}
