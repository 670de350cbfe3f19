namespace Saas.SerialNo.Service
{
    /// <summary>
    /// 流水号
    /// </summary>
    public interface IBillSerialSni
    {
        /// <summary>
        /// Row key that the increment targets. It must come from a row already stored.
        /// </summary>
        int Id { get; }

        /// <summary>
        /// 流水分组
        /// </summary>
        string Group { get; }

        /// <summary>
        /// 周期
        /// </summary>
        int YearMoth { get; }

        /// <summary>
        /// 当前流水
        /// </summary>
        int Serial { get; set; }
    }
}
