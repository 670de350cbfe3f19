/*
 * Hands out a bill-number generator bound to one tenant id.
 */
namespace Saas.Runtime.Session.SerialNo
{
    public interface ISerialNoSingle
    {
        IMgSerialNoGenerate NoGenerateOfTenant(int tenantId);
    }
}
