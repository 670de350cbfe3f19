/*
 * Synchronous bill-number contract, by entity or by bill type and date.
 */
using System;
using Saas.Dapper.Entities;

namespace Saas.SerialNo
{
       public interface IBillNoGenerate
    {


        IMayAutoBillNo SetSerialNo(IMayAutoBillNo entity);


        string NewSerialNo(string billType, DateTime billDate);
    }
}
