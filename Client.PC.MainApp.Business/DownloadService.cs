using Client.PC.MainApp.Models;
using Common.Extends;
using Common.Models;
using Newtonsoft.Json;
using RestSharp;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Threading;
using System.Threading.Tasks;

namespace Client.PC.MainApp.Business
{
    /// <summary>
    /// 下载中心服务
    /// </summary>
    public class DownloadService
    {
        #region ApiMethod

        /// <summary>
        /// 获取资源服务器列表
        /// 显示下载中心能下载的服务器
        /// </summary>
        /// <returns></returns>
        public ObservableCollection<ComboBoxModel> GetResourceServerList()
        {
            var client = new RestClient("http://api-server.example:5002/api/Download/GetResourceServerList");
            client.Timeout = 2000;
            var request = new RestRequest(Method.POST);
            var response = client.Execute(request);
            // An error status is a failure too, so a non-JSON error body gives null instead of
            // throwing from the deserialization below.
            if (!response.IsSuccessful || string.IsNullOrEmpty(response.Content))
            {
                return null;
            }
            List<ComboBoxModel> list = JsonConvert.DeserializeObject<List<ComboBoxModel>>(response.Content);
            return new ObservableCollection<ComboBoxModel>(list);
        }

        /// <summary>
        /// 获取资源文件的类型列表
        /// 用于界面筛选
        /// </summary>
        /// <returns></returns>
        public ObservableCollection<ComboBoxModel> GetResourceFileType()
        {
            var client = new RestClient("http://api-server.example:5002/api/Download/GetResourceFileType");
            client.Timeout = 2000;
            var request = new RestRequest(Method.POST);
            var response = client.Execute(request);
            // An error status is a failure too, so a non-JSON error body gives null instead of
            // throwing from the deserialization below.
            if (!response.IsSuccessful || string.IsNullOrEmpty(response.Content))
            {
                return null;
            }
            List<ComboBoxModel> list = JsonConvert.DeserializeObject<List<ComboBoxModel>>(response.Content);
            return new ObservableCollection<ComboBoxModel>(list);
        }

        /// <summary>
        /// Zero for either filter is sent to the server as is; the shown code gives it no special
        /// meaning. This call uses the async RestSharp execute, unlike the other methods here.
        /// </summary>
        public async Task<ObservableCollection<ResourceModel>> GetResourceList(int ServerID = 0, int FileType = 0)
        {
            var client = new RestClient(string.Format("http://api-server.example:5002/api/Download/GetResourceList?ServerID={0}&FileTypeID={1}", ServerID, FileType));
            client.Timeout = 2000;
            var request = new RestRequest(Method.POST);
            var response = await client.ExecuteAsync(request);
            if (!response.IsSuccessful || string.IsNullOrEmpty(response.Content))
            {
                return null;
            }
            return new ObservableCollection<ResourceModel>(JsonConvert.DeserializeObject<List<ResourceModel>>(response.Content));
        }

        /// <summary>
        /// 获取地图下载列表
        /// </summary>
        public List<DownloadMapXMLModel> GetDownloadMapList(string mapname,string gamename)
        {
            // The map name is escaped, so names with spaces, & or # stay one query value.
            var client = new RestClient("http://maps.example/map_dl.php?map=" + Uri.EscapeDataString(mapname));
            client.Timeout = 2000;
            var request = new RestRequest(Method.POST);
            var response = client.Execute(request);
            if (response.ErrorException != null || string.IsNullOrEmpty(response.Content))
            {
                return null;
            }
            // The body is XML, not JSON; gamename is used when parsing it.
            return DownloadMapXMLModel.LoadXML(response.Content, gamename);
        }
        #endregion
    }
}
