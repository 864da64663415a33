/*
 * Fetches launcher data over HTTP and supplies fixed local values for the client version, server
 * status and announcements. The two network methods each build a new RestClient for a single POST
 * and turn a transport failure or an empty body into null rather than an exception, so callers
 * must check for null. The other methods return hard-coded values, with a new list built on every
 * call.
 */
using Common.Enum;
using Common.Extends;
using Common.Models;
using Newtonsoft.Json;
using RestSharp;
using System;
using System.Collections.Generic;

namespace Common.Business
{
    public class ClientServerService
    {
        /// <summary>
        /// 获取服务器最新的客户端版本
        /// </summary>
        /// <returns></returns>
        public ClientVersionModel GetAPIClientVersion()
        {
            var client = new RestClient("http://launcher.example:5002/api/version/GetClientVersion");
            // RestSharp reads this timeout in milliseconds, so the request gives up after one
            // second and the failure shows up in ErrorException.
            client.Timeout = 1000;
            var request = new RestRequest(Method.POST);
            var response = client.Execute(request);
            // Only transport failures and empty bodies return null; an HTTP error status that
            // still has a body goes on to deserialization, and a body that is not valid JSON makes
            // JsonConvert throw.
            if (response.ErrorException != null || string.IsNullOrEmpty(response.Content))
            {
                return null;
            }
            return JsonConvert.DeserializeObject<ClientVersionModel>(response.Content);
        }

        /// <summary>
        /// 读取本地客户端版本
        /// </summary>
        /// <returns></returns>
        public string GetDefaultClientVersion()
        {
            return "1.9.7";
        }

        /// <summary>
        /// 获取版本更新日志
        /// </summary>
        /// <returns></returns>
        public List<ClientUpdateLog> GetClientUpdateLogs(int VersionID)
        {
            var client = new RestClient("http://launcher.example:5002/api/Download/GetUpldateLogs");
            client.Timeout = 2000;
            var request = new RestRequest(Method.POST);
            // With this content type, RestSharp sends VersionID as a form field in the POST body.
            request.AddHeader("Content-Type", "application/x-www-form-urlencoded");
            request.AddParameter("VersionID", VersionID);
            var response = client.Execute(request);
            if (response.ErrorException != null || string.IsNullOrEmpty(response.Content))
            {
                // Same null result as the version call, but with a two-second timeout.
                return null;
            }
            return JsonConvert.DeserializeObject<List<ClientUpdateLog>>(response.Content);
        }

        /// <summary>
        /// 获取服务器在线状态
        /// </summary>
        public List<ServerALiveInfo> GetServerALiveInfos()
        {
            return new List<ServerALiveInfo>()
            {
                new ServerALiveInfo()
                {
                    Name= "敬请期待",
                    RowNumber = 0,
                    Status = 0,
                    Tag = "敬请期待！"
                }
            };
        }

        /// <summary>
        /// 获取服务器公告信息
        /// </summary>
        public List<ServerAnnouncement> GetServerAnnouncements()
        {
            return new List<ServerAnnouncement>
            {
                new ServerAnnouncement
                {
                    Title ="DDOS登录器服务器的人亲马暴毙",
                    Url = "",
                },
                new ServerAnnouncement
                {
                    Title ="登录器都不放过，实属成分有问题",
                    Url = "",
                },
                new ServerAnnouncement
                {
                    Title ="如因服务器被D导致无法更新，Q群:123456789",
                    Url = "",
                }
            };
        }
    }
}
