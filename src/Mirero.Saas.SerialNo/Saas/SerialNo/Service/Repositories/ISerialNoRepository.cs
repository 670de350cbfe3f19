/*
 * Async storage contract for rules and serial records, with the tenant id passed explicitly to
 * every call.
 */
using Abp.Domain.Repositories;
using Abp.Domain.Uow;
using Mirero.BillSerialNo;
using Saas.SerialNo.Service.Share;
using System.Threading.Tasks;

namespace Saas.SerialNo.Service.Repositories
{
    /// <summary>
    /// 编号仓储
    /// </summary>
    public interface ISerialNoRepository 
    {
        /// <summary>
        /// 编号生成规则
        /// </summary>
        /// <param name="billType"></param>
        /// <returns></returns>
   Task<IBillSerial> GetNoGenerateGroupAsync(string billType, int tenantId);
        Task<IBillSerialSni> GetSerialNumberAsync(string group, int serialNumber, int tenantId);
        Task<IBillSerialSni> InitSerialAsync(IBillSerialSni serialNoEntity, int tenantId);
       /// <summary>
       /// Takes the record's Id and returns the new counter value, which the caller stores as
       /// Serial.
       /// </summary>
       Task<int> UpNextSerialNumberAsync(int id, int tenantId);
    }
}
