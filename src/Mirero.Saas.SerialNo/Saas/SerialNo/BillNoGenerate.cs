/*
 * Builds bill numbers synchronously through the Dapper repository. NewSerialNo loads the rule for
 * a bill type and builds a head from the rule's code and a date part. It then finds or creates the
 * serial record keyed by the rule group and the numeric date key, asks the repository for the next
 * counter value, and appends that value zero-padded. SetSerialNo writes the result into the
 * entity's BillNo. A missing rule throws instead of leaving the number blank.
 */
using Abp.Dependency;
using Saas.Dapper.Entities;
using Saas.SerialNo.Help;
using System;

namespace Saas.SerialNo
{
    public class BillNoGenerate : Abp.AbpServiceBase, IBillNoGenerate, ITransientDependency
    {

        protected readonly Service.ISerialNoDapperRepository _serialNoDapperRepository;

        public BillNoGenerate(Service.ISerialNoDapperRepository serialNoDapperRepository)
        {
            _serialNoDapperRepository = serialNoDapperRepository;
        }

        public virtual IMayAutoBillNo SetSerialNo(IMayAutoBillNo entity)
        {
            var serialNo = NewSerialNo(entity.BillType(), entity.BillDate);
            entity.BillNo = serialNo;
            return entity;
        }


        public virtual string NewSerialNo(string billType, DateTime billDate)
        {
            var generateRule = _serialNoDapperRepository.GetSerialNoGroup(billType);
            // The exception message ends with the bill type. SerialNoGenerate, by contrast,
            // silently returns the entity when no rule is found.
            if (generateRule == null)
            {
                throw new Exception("找不到单据编号生成规则" + billType);
            }

            var heads = generateRule.HeadFront(billDate);
            // The counter is keyed by this date number, so every year, month or day (depending on
            // Rule) starts its own sequence.
            var serialNumber = generateRule.Rule.SerialNumber(billDate);
            var serialNo = GainSerialNo(generateRule, serialNumber);


            // Whatever the repository returns replaces Serial and becomes the suffix. For example,
            // a returned 7 with Size 4 gives "0007".
            serialNo.Serial = _serialNoDapperRepository.UpNextSerialNo(serialNo);
            var suffix = serialNo.Serial.CountToSuffix(generateRule.Size);

            return heads + suffix;
        }


        protected virtual Service.IBillSerialSni GainSerialNo(Service.IBillSerial generateRule, int serialNumber)
        {
            var serialNo = _serialNoDapperRepository.GetSerialNo(generateRule.Group, serialNumber);
            if (serialNo == null)
            {
                serialNo = CreateSerialNo(generateRule, serialNumber);
            }
            return serialNo;
        }

        /// <summary>
        /// 创建编号
        /// </summary>
        /// <param name="generateRule"></param>
        /// <param name="yearMoth"></param>
        /// <returns></returns>
        protected virtual Service.IBillSerialSni CreateSerialNo(Service.IBillSerial generateRule,int yearMoth)
        {
            // New records start at Serial 0; NewSerialNo then asks the repository for the next
            // value before formatting.
            var serialNoEntity = new Mirero.BillSerialNo.WeltenexBillSerialSniEntity()
            {
                Group = generateRule.Group,
                YearMoth = yearMoth,
                Serial = 0
            };
           return _serialNoDapperRepository.CreateNodeSerialNo(serialNoEntity);
        }

    }
}
