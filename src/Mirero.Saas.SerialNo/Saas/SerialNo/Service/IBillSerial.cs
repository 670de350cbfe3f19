using Saas.SerialNo.Service.Share;

namespace Saas.SerialNo.Service
{
    /// <summary>
    /// 编号生成规则
    /// </summary>
    public interface IBillSerial
    {
        /// <summary>
        /// 流水分组
        /// </summary>
        string Group { get; }

        /// <summary>
        /// 编号前缀
        /// </summary>
        string Code { get; }

        /// <summary>
        /// 流水重置周期
        /// </summary>
        SerialNoReRule Rule { get; }

        /// <summary>
        /// 流水位数
        /// </summary>
        int Size { get; }
    }
}
