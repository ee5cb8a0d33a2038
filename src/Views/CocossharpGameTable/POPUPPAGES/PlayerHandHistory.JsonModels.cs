/*
 * Plain data classes hold a player's hand history as JSON models: a root object wraps a list of
 * status entries, and each entry carries one action plus a list of per-player details. No logic
 * runs here, and no attribute renames anything, so each property name must match its JSON key for
 * values to bind.
 */
using Newtonsoft.Json;
using BraroDex.Helpers;
using BraroDex.PostModels.Game;
using BraroDex.ResponseModels;
using BraroDex.ResponseModels.Game;
using BraroDex.Views.CocossharpGameTable.POPUPPAGES;
using System;
using System.Collections.Generic;
using System.Net.Http;
using TouchTracking;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;


namespace BraroDex.Views.CocossharpGameTable.POPUPPAGES
{
    public partial class PlayerHandHistory : Rg.Plugins.Popup.Pages.PopupPage, IDisposable
    {
     
    }


    public class HandHistoryDetails
    {
        /// <summary>
        /// Because HandLevelDetails derives from List, this property binds to a JSON array, not an
        /// object.
        /// </summary>
        public HandLevelDetails ObjGamestatus { get; set; }
    }
    /// <summary>
    /// JSON model class for hand history details
    /// </summary>
    public class HandLevelDetails : System.Collections.Generic.List<HandHDetails>
    {
    }
    /// <summary>
    /// JSON model class for hand history details
    /// </summary>
    public class HandHDetails
    {
        public string GameStatus { get; set; }
        public string ActionValues { get; set; }
        /// <summary>
        /// Held as double, so amounts are binary floating point and may not be exact decimals.
        /// </summary>
        public double ActionAmount { get; set; }
        /// <summary>
        /// Kept as the raw string; no date parsing happens here.
        /// </summary>
        public string TransDate { get; set; }
        /// <summary>
        /// Per-player snapshots for this entry; left null if the JSON omits the key.
        /// </summary>
        public List<HandPlayerDetails> GHH { get; set; }
    }
    /// <summary>
    /// JSON model class for hand history details
    /// </summary>
    public class HandPlayerDetails
    {
        public string Userid { get; set; }
        public string Nickname { get; set; }
        public string PlayerPosition { get; set; }
        public double PlayerCurrentCredit { get; set; }
        public string ActionType { get; set; }
        public double ActionAmount { get; set; }
    }
}
