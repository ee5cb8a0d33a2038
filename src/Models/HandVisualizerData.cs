using System.Collections.Generic;

namespace BraroDex.Models
{
    /// <summary>
    /// JSON model class for the hands returned by GetHandVisualizerData
    /// </summary>
    public class HandVisualizerData
    {
        public List<HandVisualizerDataList> ObjHandVisualizerList { get; set; }
    }
}
