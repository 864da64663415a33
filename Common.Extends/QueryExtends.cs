/*
 * Resolves a host string to an IPv4 endpoint for a QueryMaster Server and queries its info; any
 * exception on the way, from resolution or the query, yields null instead of propagating.
 */
using QueryMaster;
using System;
using System.Linq;
using System.Net;

namespace Common.Extends
{
    /// <summary>
    /// 游戏服务器查询扩展
    /// </summary>
    public static class QueryExtends
    {
        /// <summary>
        /// 主机和端口对应的服务器；主机无法解析时为null
        /// </summary>
        public static Server GetServer(this string host, ushort port)
        {
            try
            {
                // A literal IP, IPv6 included, is used as given; a host name takes its first IPv4
                // address, and one with none gives null.
                IPAddress address = IPAddress.TryParse(host, out var ip) ? ip
                    : Dns.GetHostAddresses(host).FirstOrDefault(x => x.AddressFamily == System.Net.Sockets.AddressFamily.InterNetwork);
                return address == null ? null : new Server(new IPEndPoint(address, port));
            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// 服务器信息；主机无法解析或无应答时为null
        /// </summary>
        public static ServerInfo GetServerInfo(this string host, ushort port)
        {
            try
            {
                return host.GetServer(port)?.GetInfo();
            }
            catch (Exception)
            {
                return null;
            }
        }
    }
}
