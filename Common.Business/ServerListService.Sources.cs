/*
 * Server-list sources for ServerListService: one POSTs to a fixed endpoint and deserializes the
 * JSON array of servers, falling back to GetDefaultServerList on a failed request or empty body;
 * the other always returns null.
 */
using Common.Models;
using Newtonsoft.Json;
using RestSharp;
using System.Collections.Generic;

namespace Common.Business
{
    public partial class ServerListService
    {
        /// <summary>
        /// 从接口获取服务器列表；接口不可用时用内置列表，因为GetGameServerDatas直接筛选结果
        /// </summary>
        private List<GameServerInfo> GetAPIServerList()
        {
            var client = new RestClient("http://launcher.example:5002/api/ServerList/GetServerList");
            // Milliseconds: after 2 s without an answer the request counts as unsuccessful, so the
            // built-in list is used.
            client.Timeout = 2000;
            var request = new RestRequest(Method.POST);
            var response = client.Execute(request);
            if (!response.IsSuccessful || string.IsNullOrEmpty(response.Content))
            {
                return GetDefaultServerList();
            }
            return JsonConvert.DeserializeObject<List<GameServerInfo>>(response.Content);
        }

        /// <summary>
        /// 本地文件缓存还不存在，所以没有文件列表；调用方会改用内置列表
        /// </summary>
        private List<GameServerInfo> GetFileServerList()
        {
            return null;
        }
    }
}
