/*
 * Extension helpers that turn a rule and a bill date into the parts of a bill number: a head, the
 * numeric key of the serial sequence, and a zero-padded suffix.
 */
using Mirero.BillSerialNo;
using Saas.SerialNo.Service;
using Saas.SerialNo.Service.Share;
using System;

namespace Saas.SerialNo.Help
{
    public static class SerialNoHelp
    {
        /// <summary>
        /// 单据编号头
        /// </summary>
        /// <param name="billSerial"></param>
        /// <param name="billDate"></param>
        /// <returns></returns>
        public static string HeadFront(this IBillSerial billSerial, DateTime billDate)
        {
            // For example, Code "PO" with a month rule gives "PO" followed by the yyyyMM digits.
            return billSerial.Code + billSerial.Rule.DateFront(billDate);
        }

        /// <summary>
        /// 流水号
        /// </summary>
        /// <param name="rule"></param>
        /// <param name="billDate"></param>
        /// <returns></returns>
        public static int SerialNumber(this SerialNoReRule rule, DateTime billDate)
        {
            // Parses the same date text the head uses, so the sequence key changes exactly when
            // the head's date part changes. Eight yyyyMMdd digits always fit in an int.
            return Convert.ToInt32(rule.DateFront(billDate));
        }

        /// <summary>
        /// 流水头
        /// </summary>
        /// <param name="rule"></param>
        /// <param name="billDate"></param>
        /// <returns></returns>
        public static string DateFront(this SerialNoReRule rule, DateTime billDate)
        {
            // Any rule value other than the three handled cases falls back to the yearly format.
            switch (rule)
            {
                case SerialNoReRule.年:
                    return billDate.ToString("yyyy");
                case SerialNoReRule.月:
                    return billDate.ToString("yyyyMM");
                case SerialNoReRule.日:
                    return billDate.ToString("yyyyMMdd");
                default:
                    return billDate.ToString("yyyy");
            }
        }
        /// <summary>
        /// 数量前面补0
        /// </summary>
        /// <param name="serialNo">编号</param>
        /// <param name="length">位数</param>
        /// <returns></returns>
        public static string CountToSuffix(this int serialNo, int length = 4)
        {
            // PadLeft only widens: 7 with length 4 gives "0007", while 12345 stays "12345".
            return serialNo.ToString().PadLeft(length, '0');
        }
    }
}
