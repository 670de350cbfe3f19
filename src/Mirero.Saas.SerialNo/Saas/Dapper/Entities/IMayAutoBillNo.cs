using System;

namespace Saas.Dapper.Entities
{
    /// <summary>
    /// 可自动生成单据编号的单据
    /// </summary>
    public interface IMayAutoBillNo
    {
        /// <summary>
        /// 单据编号
        /// </summary>
        string BillNo { get; set; }

        /// <summary>
        /// 单据日期
        /// </summary>
        DateTime BillDate { get; }

        /// <summary>
        /// 单据类型
        /// </summary>
        /// <returns></returns>
        string BillType();
    }
}
