/*
 * Fills in an entity's bill number, either as an awaitable call or as a blocking one.
 */
using System.Threading.Tasks;

namespace Saas.Runtime.Session.SerialNo
{
    public interface IMgSerialNoGenerate
    {


        Task<T> SetSerialNoAsync<T>(T entity) where T : Dapper.Entities.IMayAutoBillNo;


        T SetSerialNo<T>(T entity) where T : Dapper.Entities.IMayAutoBillNo;
    }
}
