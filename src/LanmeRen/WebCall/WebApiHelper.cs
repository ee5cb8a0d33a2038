/*
 * Sends HTTP requests to the service at MainAPIService_URL and returns the response body as a
 * string. GetDataDefaultAPI appends the relative URL to that base. For GET it turns the parameter
 * object's properties into an escaped query string through ToQueryString. For POST and PUT it
 * sends the object as a JSON body. Every call reuses one static HttpClient.
 */
using System;
using System.Threading.Tasks;
using System.Net.Http;
using System.Text;
using System.Collections.Generic;
using Newtonsoft.Json;
using static BraroDex.UtilityClasses.ModCommon;
using System.Runtime.CompilerServices;
using System.Reflection;

namespace LanmeRen.WebCall
{
    class WebApiHelper
    {
        private static readonly HttpClient _httpClient = new HttpClient();


        public static async Task<string> GetDataDefaultAPI(string relativeUrl, HttpMethod method, object parameters = null)
        {
            string apiUrl = MainAPIService_URL + relativeUrl;

            if (method == HttpMethod.Get && parameters != null)
            {
                // Uses "&" when the URL already has a query, else "?"; e.g. "x?a=1" plus {b=2}
                // gives "x?a=1&b=2".
                apiUrl += apiUrl.Contains("?") ? "&" : "?";
                apiUrl += ToQueryString(parameters);
            }

            var request = new HttpRequestMessage(method, apiUrl);

            if (method == HttpMethod.Post || method == HttpMethod.Put)
            {
                if (parameters != null)
                {
                    var jsonData = Newtonsoft.Json.JsonConvert.SerializeObject(parameters);
                    request.Content = new StringContent(jsonData, Encoding.UTF8, "application/json");
                }
            }
            var response = await _httpClient.SendAsync(request);
            // A non-success status throws here, so the caller gets no error body.
            response.EnsureSuccessStatusCode();

            return await response.Content.ReadAsStringAsync();
          
        }

        // Converts object to query string (for GET requests)
        private static string ToQueryString(object obj)
        {
            var properties = obj.GetType().GetProperties();
            var parameters = new List<string>();

            foreach (var property in properties)
            {
                var value = property.GetValue(obj);
                // Null properties are left out rather than sent as empty values.
                if (value != null)
                {
                    parameters.Add($"{Uri.EscapeDataString(property.Name)}={Uri.EscapeDataString(value.ToString())}");
                }
            }

            return string.Join("&", parameters);
        }


    }


}
