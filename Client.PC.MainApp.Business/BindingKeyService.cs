/*
 * Gets the key list and the function list for key binding from the API server. Each method sends a
 * POST with no body and turns the JSON reply into an observable collection. The two methods share
 * no state, build their own client on each call, and can be called in any order.
 */
using Common.Extends;
using Common.Models;
using static Common.Models.KeyBindingModel;
using Newtonsoft.Json;
using RestSharp;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace Client.PC.MainApp.Business
{
    public  class BindingKeyService
    {
        #region MineMethod

        /// <summary>
        /// 获取键位列表信息
        /// </summary>
        /// <returns></returns>
        public ObservableCollection<KeyModel> GetKeyModelList()
        {
            var client = new RestClient("http://api-server.example:5002/api/KeyBinding/GetKeyModelList");
            // RestSharp takes this timeout in milliseconds, so a reply that takes longer than two
            // seconds counts as a failure.
            client.Timeout = 2000;
            var request = new RestRequest(Method.POST);
            var response = client.Execute(request);
            // A transport error or an empty body returns null, not an empty collection, so callers
            // must check for null. A reply with an HTTP error status that still has a body goes on
            // to deserialization.
            if (response.ErrorException != null || string.IsNullOrEmpty(response.Content))
            {
                return null;
            }
            return new ObservableCollection<KeyModel>(JsonConvert.DeserializeObject<List<KeyModel>>(response.Content));
        }

        /// <summary>
        /// 获取功能列表信息
        /// </summary>
        /// <returns></returns>
        public ObservableCollection<FunctionModel> GetFunctionList()
        {
            var client = new RestClient("http://api-server.example:5002/api/KeyBinding/GetFunctionModelList");
            client.Timeout = 2000;
            var request = new RestRequest(Method.POST);
            var response = client.Execute(request);
            if (response.ErrorException != null || string.IsNullOrEmpty(response.Content))
            {
                return null;
            }
            return new ObservableCollection<FunctionModel>(JsonConvert.DeserializeObject<List<FunctionModel>>(response.Content));
        }
        #endregion
    }
}
