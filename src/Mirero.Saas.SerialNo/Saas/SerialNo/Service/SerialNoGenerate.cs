/*
 * Generates tenant-scoped bill numbers asynchronously. After SetTenantId, SetSerialNoAsync loads
 * the rule for the entity's bill type and builds the head and the date key. It then fetches or
 * initializes the serial record for that key, advances its counter through the repository, and
 * writes head plus padded counter into BillNo. Storage calls run inside a unit-of-work tenant
 * scope for TenantId. A blank bill type or a missing rule leaves the entity unchanged instead of
 * throwing.
 */
using Abp.Dependency;
using Abp.Domain.Uow;
using Saas.Dapper.Entities;
using Saas.Runtime.Session.SerialNo;
using Saas.SerialNo.Help;
using Saas.SerialNo.Service.Repositories;
using Saas.SerialNo.Service.Share;
using System;
using System.Threading.Tasks;
using Mirero.BillSerialNo;

namespace Saas.SerialNo.Service
{
    public class SerialNoGenerate : ISerialNoGenerate, IMgSerialNoGenerate, ITransientDependency
    {
        protected readonly IUnitOfWorkManager _unitOfWorkManager;
        protected readonly ISerialNoRepository _serialNoRepository;

        public SerialNoGenerate(ISerialNoRepository serialNoRepository, IUnitOfWorkManager unitOfWorkManager)
        {
            _serialNoRepository = serialNoRepository;
            _unitOfWorkManager = unitOfWorkManager;
        }




        /// <summary>
        /// 租户Id
        /// </summary>
        public int TenantId { get; protected set; }


        /// <summary>
        /// Blocks on the async path, so results and edge cases match it exactly.
        /// </summary>
        public virtual T SetSerialNo<T>(T entity) where T : IMayAutoBillNo => SetSerialNoAsync(entity).GetAwaiter().GetResult();

        public virtual async Task<T> SetSerialNoAsync<T>(T entity) where T : IMayAutoBillNo
        {
            if (string.IsNullOrWhiteSpace(entity.BillType())) return entity;

            var generateRule =await GetGenerateRuleAsync(entity.BillType());
            if (generateRule == null) return entity;

            var billNoHead = generateRule.HeadFront(entity.BillDate);
            var serialNumber = generateRule.Rule.SerialNumber(entity.BillDate);

            var serialNo =await GainSerialNoAsync(generateRule, serialNumber);
           await NextSerialNoAsync(serialNo);
            var suffix =serialNo.Serial.CountToSuffix(generateRule.Size);
            entity.BillNo = billNoHead + suffix;
            return entity;
        }




        protected virtual async Task NextSerialNoAsync(IBillSerialSni serialNo)
        {
            // Current is used directly, so an ambient unit of work must be active. Disposing the
            // scope restores the previous tenant filter.
            using (_unitOfWorkManager.Current.SetTenantId(TenantId))
            {
                // The returned value overwrites Serial on the same object that SetSerialNoAsync
                // then pads into the suffix.
                serialNo.Serial = await _serialNoRepository.UpNextSerialNumberAsync(serialNo.Id, TenantId);
            
            }
        }



        protected virtual async Task<IBillSerial> GetGenerateRuleAsync(string billType)
        {
           return await _serialNoRepository.GetNoGenerateGroupAsync(billType, TenantId);
        }

        /// <summary>
        /// 获取流水号
        /// </summary>
        /// <param name="generateRule"></param>
        /// <returns></returns>
        protected virtual async Task<IBillSerialSni> GainSerialNoAsync(IBillSerial generateRule, int serialNumber)
        {
            // Lookup and possible creation share this tenant scope; the nested scope in
            // InitSerialNumberAsync sets the same id.
            using (_unitOfWorkManager.Current.SetTenantId(TenantId))
            { 
             var serialNo =await _serialNoRepository.GetSerialNumberAsync(generateRule.Group, serialNumber, TenantId);
            if (serialNo == null)
            {
                serialNo =await InitSerialNumberAsync(generateRule.Group, serialNumber);
            }

            return serialNo;

            }
        }

        /// <summary>
        /// 初始化流水
        /// </summary>
        /// <param name="serialNoGroup"></param>
        /// <param name="serialNumber"></param>
        /// <returns></returns>
        protected virtual async Task<IBillSerialSni> InitSerialNumberAsync(string serialNoGroup, int serialNumber)
        {
            using (_unitOfWorkManager.Current.SetTenantId(TenantId))
            {
                // Only Group and YearMoth are set here; the starting Serial is left to the
                // entity's default and to the repository.
                var serialNoEntity = new WeltenexBillSerialSniEntity()
                {
                    Group = serialNoGroup,
                    YearMoth = serialNumber
                };
          return await _serialNoRepository.InitSerialAsync(serialNoEntity, TenantId);

            }
        }




        /// <summary>
        /// TenantId stays 0 until this runs; the factory calls it right after resolving the
        /// instance.
        /// </summary>
        public virtual void SetTenantId(int tenantId)
        {
            TenantId = tenantId;
        }





    }
}
