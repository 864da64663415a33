using Common.Models;

namespace Client.PC.MainApp.Models
{
    /// <summary>
    /// 资源模型
    /// </summary>
    public class ResourceModel : BaseResourceModel
    {
    }
}
