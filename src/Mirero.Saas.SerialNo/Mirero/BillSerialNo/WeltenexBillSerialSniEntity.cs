/*
 * Maps a WeltenexBillSerialSni row: the last serial issued for one group and period, addressed by
 * its Id.
 */
using Abp.Domain.Entities;
using Saas.SerialNo.Service;

namespace Mirero.BillSerialNo
{
    /// <summary>
    /// 流水号
    /// </summary>
    public class WeltenexBillSerialSniEntity : Entity, IBillSerialSni
    {
        public virtual string Group { get; set; }

        public virtual int YearMoth { get; set; }

        public virtual int Serial { get; set; }
    }
}
