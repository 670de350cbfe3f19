using Abp.Modules;

namespace SaasCore
{
    /// <summary>
    /// Saas 核心
    /// </summary>
    public class MireroSaasCoreModule : AbpModule
    {
    }
}
