using System;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;
using Newtonsoft.Json;
using BraroDex.UtilityClasses;

namespace BraroDex.WebCall
{
    /// <summary>
    /// The web API client: POSTs the payload as JSON to ModCommon.WebAPi + method and returns the reply's body,
    /// which the callers deserialize.
    /// </summary>
    public static class WebServiceCall
    {
        private static readonly HttpClient _httpClient = new HttpClient { Timeout = TimeSpan.FromSeconds(30) };

        public static async Task<string> GetDataFromAPI(string method, object payload)
        {
            string jsonData = JsonConvert.SerializeObject(payload);
            var content = new StringContent(jsonData, Encoding.UTF8, "application/json");
            var response = await _httpClient.PostAsync(ModCommon.WebAPi + method, content);
            response.EnsureSuccessStatusCode();
            return await response.Content.ReadAsStringAsync();
        }
    }
}
