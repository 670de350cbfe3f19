/*
 * Singleton entry point that passes each tenant request on to the factory.
 */
using Abp.Dependency;
using Saas.Runtime.Session.SerialNo;
using Saas.SerialNo.Factory;

namespace Saas.SerialNo
{
    public class SerialNoSingle : ISerialNoSingle, ISingletonDependency
    {
        protected readonly INoGenerateOfTenantFactory _noGenerateOfTenantFactory;

        public SerialNoSingle(INoGenerateOfTenantFactory noGenerateOfTenantFactory)
        {
            _noGenerateOfTenantFactory = noGenerateOfTenantFactory;
        }


        /// <summary>
        /// 按租户获取编号生成 
        /// </summary>
        /// <param name="tenantId"></param>
        /// <returns></returns>
        public IMgSerialNoGenerate NoGenerateOfTenant(int tenantId) => _noGenerateOfTenantFactory.GetSerialNoGenerate(tenantId);

    }
}
