namespace Saas.SerialNo.Service.Share
{
    /// <summary>
    /// 流水重置规则
    /// </summary>
    public enum SerialNoReRule
    {
        /// <summary>
        /// Stored as an int: 年 = 0, 月 = 1, 日 = 2. Reordering would change what stored rules mean.
        /// </summary>
        年,
        月,
        日
    }
}
