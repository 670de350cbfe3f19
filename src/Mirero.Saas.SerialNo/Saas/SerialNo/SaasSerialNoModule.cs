/*
 * ABP module that registers this assembly's classes marked with ABP dependency interfaces into the
 * container, and depends on the core module.
 */
using System.Reflection;
using Abp.Dependency;
using Abp.Modules;
using SaasCore;

namespace Saas.SerialNo
{
    /// <summary>
    /// 编号生成
    /// </summary>
    [DependsOn(typeof(MireroSaasCoreModule))]
    public class SaasSerialNoModule : AbpModule
    {
        public override void Initialize()
        {
           IocManager.RegisterAssemblyByConvention(Assembly.GetExecutingAssembly());
        }
    }
}
