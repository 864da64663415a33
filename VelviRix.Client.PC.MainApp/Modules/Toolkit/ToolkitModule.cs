/*
 * Prism module with empty registration and initialization hooks, so loading it adds no types or
 * views.
 */
using Prism.Ioc;
using Prism.Modularity;

namespace VelviRix.Client.PC.MainApp.Modules.Toolkit
{
    /// <summary>
    /// 工具箱模块：还没有视图，不注册任何内容
    /// </summary>
    public class ToolkitModule : IModule
    {
        public void OnInitialized(IContainerProvider containerProvider)
        {
        }

        public void RegisterTypes(IContainerRegistry containerRegistry)
        {
        }
    }
}
