/*
 * Asks the update server for the client version with a body-less POST that times out after 2000
 * ms, and turns the JSON reply into a ClientVersionModel.
 */
using Common.Models;
using Newtonsoft.Json;
using RestSharp;

namespace Client.PC.UpdateApp.Business
{
    public class ClientServerService
    {
        public ClientVersionModel GetAPIClientVersion()
        {
            var client = new RestClient("http://updates.example:5002/api/version/GetClientVersion");
            client.Timeout = 2000;
            var request = new RestRequest(Method.POST);
            var response = client.Execute(request);
            return JsonConvert.DeserializeObject<ClientVersionModel>(response.Content);
        }
    }
}
