/*
 * Resolves a generator from the container and binds it to the requested tenant before returning
 * it.
 */
using Abp.Dependency;
using Saas.Runtime.Session.SerialNo;
using Saas.SerialNo.Service;
using Saas.SerialNo.Service.Repositories;
using Saas.SerialNo.Service.Share;
using System;
using Abp.Domain.Uow;
using Saas.Dapper.Entities;
using Saas.SerialNo.Help;
using Abp.Threading;
using Mirero.BillSerialNo;

namespace Saas.SerialNo.Factory
{
    public class NoGenerateOfTenantFactory : INoGenerateOfTenantFactory, ISingletonDependency
    {
        protected readonly IIocManager _iocManager;

        public NoGenerateOfTenantFactory(IIocManager iocManager)
        {
            _iocManager = iocManager;
        }


        public ISerialNoGenerate GetSerialNoGenerate(int tenantId)
        {
            // Tenant 0 is refused, because the generator feeds its id into every query and
            // unit-of-work filter.
            if (tenantId == 0)
            {
                throw new Exception("获取不到租户信息!");
            }
            // SerialNoGenerate is transient, so each call gets its own instance and the tenant set
            // next stays private to this caller.
            var serial = _iocManager.Resolve<SerialNoGenerate>();
            serial.SetTenantId(tenantId);

            return serial;

        }

    }
}
