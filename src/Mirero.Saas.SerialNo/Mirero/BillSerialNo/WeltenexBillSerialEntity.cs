/*
 * Maps a WeltenexBillSerial row through Dapper by column name. The row gives a bill type its
 * prefix, counter group, reset period and digit count; Id comes from Entity.
 */
using Abp.Domain.Entities;
using Saas.SerialNo.Service;
using Saas.SerialNo.Service.Share;

namespace Mirero.BillSerialNo
{
    /// <summary>
    /// 编号生成规则
    /// </summary>
    public class WeltenexBillSerialEntity : Entity, IBillSerial
    {
        public virtual string BillType { get; set; }

        public virtual string Group { get; set; }

        public virtual string Code { get; set; }

        public virtual SerialNoReRule Rule { get; set; }

        public virtual int Size { get; set; }
    }
}
