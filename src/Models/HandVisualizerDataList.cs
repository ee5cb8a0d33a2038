using System.Collections.Generic;

namespace BraroDex.Models
{
    /// <summary>
    /// JSON model class for one hand of the hand visualizer: the table it was played on and the table commands to replay
    /// </summary>
    public class HandVisualizerDataList
    {
        public string HandID { get; set; }
        public string WinnerName { get; set; }
        public double PotValue { get; set; }
        public string WinnerCards { get; set; }
        public string GameID { get; set; }
        public int tableid { get; set; }
        public string TableName { get; set; }
        public int Maxplayers { get; set; }
        public bool IsAnonymous { get; set; }
        public string Blinds { get; set; }
        public int SessionId { get; set; }
        public int TourneyID { get; set; }
        public string TourneyName { get; set; }
        public List<string> HandCommands { get; set; }
    }
}
