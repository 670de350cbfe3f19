/*
 * Creates a bill-number generator already bound to a tenant.
 */
using Saas.Runtime.Session.SerialNo;

namespace Saas.SerialNo.Factory
{
    public interface INoGenerateOfTenantFactory
    {
        Service.ISerialNoGenerate GetSerialNoGenerate(int tenantId);
    }
}
