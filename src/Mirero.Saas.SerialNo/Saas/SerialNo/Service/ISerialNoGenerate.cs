/*
 * Tenant-aware generator contract: it redeclares the base methods and adds SetTenantId, which must
 * run before any generation.
 */
using System.Threading.Tasks;
using Saas.Dapper.Entities;

namespace Saas.SerialNo.Service
{
    public interface ISerialNoGenerate : Saas.Runtime.Session.SerialNo.IMgSerialNoGenerate
    {

        new Task<T> SetSerialNoAsync<T>(T entity) where T : IMayAutoBillNo;

     
        new T SetSerialNo<T>(T entity) where T : IMayAutoBillNo;

        void SetTenantId(int tenantId);
    }
}
