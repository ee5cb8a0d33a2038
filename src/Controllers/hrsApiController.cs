/*
 * Fetches club player notes: the filter object goes to WebServiceCall.GetDataFromAPI under the
 * GetClubPlayerNote name and the raw string result is returned as is.
 */
using System;
using System.Threading.Tasks;
using BraroDex.UtilityClasses;
using BraroDex.WebCall;

namespace BraroDex.Controllers
{
    public class hrsApiController
    {
        public async Task<string> GetClubPlayerNoteApi(object objPlayerNoteFilter)
        {
            try
            {
                return await WebServiceCall.GetDataFromAPI("GetClubPlayerNote", objPlayerNoteFilter);
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error hrsApiController-GetClubPlayerNoteApi " + ex.Message);
                // A failure is logged and reported as an empty string, so callers see the same
                // value as an empty response.
                return string.Empty;
            }
        }
    }
}
