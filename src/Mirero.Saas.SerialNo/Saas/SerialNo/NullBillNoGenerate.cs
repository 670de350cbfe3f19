/*
 * Do-nothing IBillNoGenerate shared through one Instance: both methods return null and touch no
 * storage.
 */
using System;
using Saas.Dapper.Entities;

namespace Saas.SerialNo
{
    public sealed class NullBillNoGenerate : IBillNoGenerate
    {
        public static NullBillNoGenerate Instance { get; } = new NullBillNoGenerate();

        public string NewSerialNo(string billType, DateTime billDate) => null;

        public IMayAutoBillNo SetSerialNo(IMayAutoBillNo entity) => null;
    }
}
