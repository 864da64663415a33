/*
 * Fetches the file list for a given update version from the update server and returns it as an
 * observable collection, or null when the call fails or returns nothing.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Common.Models;
using Newtonsoft.Json;
using RestSharp;

namespace Client.PC.UpdateApp.Business
{
    public class FileService
    {
        public ObservableCollection<FileModel> GetUpdateFiles(int VersionID)
        {
            var client = new RestClient("http://updates.example:5002/api/Download/GetUpdateFiles");
            client.Timeout = 2000;
            var request = new RestRequest(Method.POST);
            request.AddHeader("Content-Type", "application/x-www-form-urlencoded");
            // VersionID is sent as a form field, which is why the body is form-urlencoded.
            request.AddParameter("VersionID", VersionID);
            var response = client.Execute(request);
            // A transport error or empty body yields null, so callers must check for null before
            // using the result.
            if (response.ErrorException != null || string.IsNullOrEmpty(response.Content))
            {
                return null;
            }
            return new ObservableCollection<FileModel>(JsonConvert.DeserializeObject<List<FileModel>>(response.Content));
        }
    }
}
