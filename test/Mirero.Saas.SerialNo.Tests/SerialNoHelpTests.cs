/*
 * Checks the helper extensions with no database. HeadFront joins Code and the period digits,
 * SerialNumber gives the period as an int for each rule, and CountToSuffix left-pads with zeros.
 */
using System;
using Mirero.BillSerialNo;
using Saas.SerialNo.Help;
using Saas.SerialNo.Service.Share;
using Xunit;

namespace Saas.SerialNo.Tests
{
    public class SerialNoHelpTests
    {
        [Theory]
        [InlineData(SerialNoReRule.年, "SO2026", 2026)]
        [InlineData(SerialNoReRule.月, "SO202612", 202612)]
        [InlineData(SerialNoReRule.日, "SO20261205", 20261205)]
        public void Head_and_period_follow_the_rule(SerialNoReRule rule, string head, int period)
        {
            var billDate = new DateTime(2026, 12, 5);
            var billSerial = new WeltenexBillSerialEntity { Code = "SO", Rule = rule };

            Assert.Equal(head, billSerial.HeadFront(billDate));
            Assert.Equal(period, rule.SerialNumber(billDate));
        }

        [Fact]
        public void CountToSuffix_pads_with_zeros()
        {
            // With no width the pad is four digits, the same size as the seeded rules; 12 with
            // width 6 becomes 000012.
            Assert.Equal("0007", 7.CountToSuffix());
            Assert.Equal("000012", 12.CountToSuffix(6));
        }
    }
}
