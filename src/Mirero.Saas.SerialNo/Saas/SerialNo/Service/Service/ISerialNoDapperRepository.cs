/*
 * Synchronous storage contract that BillNoGenerate uses for rules, serial records and counter
 * advances, with no tenant parameter.
 */
namespace Saas.SerialNo.Service
{
    public interface ISerialNoDapperRepository
    {
        IBillSerialSni GetSerialNo(string group, int yearMoth);

        IBillSerial GetSerialNoGroup(string billType);

        IBillSerial GetSerialNoGroupByCode(string code);
        int UpNextSerialNo(IBillSerialSni serialNo);

        IBillSerialSni CreateNodeSerialNo(IBillSerialSni serialNoEntity);
    }
}
