/*
 * Shows a popup listing details of one tournament. Each time the page appears, OnSetTourneyData
 * asks GetTourneyInfoData to fetch the tournament record for TourneyId from the web service. It
 * then turns the record's fields into header/value rows and binds them to TourneyInfoList, with
 * Spanish headers when the language setting is "es" and English headers otherwise. TourneyId and
 * MyRank are public fields that must be set before the page appears, because both are read during
 * that load. The close button pops the top popup, and disposal releases a single handle field
 * once.
 */
using System;
using System.Runtime.InteropServices;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Rg.Plugins.Popup.Services;
using System.Collections.ObjectModel;
using BraroDex.Models;
using BraroDex.UtilityClasses;
using BraroDex.WebCall;
using Newtonsoft.Json;
using System.Threading.Tasks;

namespace BraroDex.Views.CocossharpGameTable.POPUPPAGES
{
    [XamlCompilation(XamlCompilationOptions.Compile)]

    public partial class TourneyInfo : Rg.Plugins.Popup.Pages.PopupPage, IDisposable
    {
        /// <summary>
        /// Rows bound to the list view. The collection is cleared and refilled on each load, so
        /// showing the page again does not duplicate rows.
        /// </summary>
        ObservableCollection<TourneyListClass> TourneyDatalist = new ObservableCollection<TourneyListClass>();
        /// <summary>
        /// Set to false in OnDisappearing; nothing in this class sets it to true.
        /// </summary>
        public bool IsPageOpen = false;
        public string TourneyId = string.Empty;
        /// <summary>
        /// Raw rank text; only the part after its first five characters is displayed.
        /// </summary>
        public string MyRank = string.Empty;
        private bool disposed = false;
        readonly CurrencyConverter ObjCurrencyConverter = new CurrencyConverter();
        /// <summary>
        /// Wraps a zero pointer without owning it; it is the one resource that Dispose(bool)
        /// releases.
        /// </summary>
        private readonly SafeHandle handle = new Microsoft.Win32.SafeHandles.SafeFileHandle(global::System.IntPtr.Zero, false);

        public TourneyInfo()
        {
            InitializeComponent();
        }
        protected override void OnAppearing()
        {
            base.OnAppearing();
            // Runs on every appearance, so the data is fetched again each time the popup is shown.
            OnSetTourneyData();
        }
        /// <summary>
        /// Being async void, the caller does not wait for the fetch: the page shows first and the
        /// rows appear when the request finishes. Any exception is logged rather than propagated.
        /// </summary>
        public async void OnSetTourneyData()
        {
            try
            {
                // Emptying first stops earlier rows from staying when the same instance is shown
                // again.
                TourneyDatalist.Clear();
                GetTourneyData ObjTourneyInfo = await GetTourneyInfoData();
                // A null result, such as a service reply that deserializes to null, leaves the
                // list empty and ItemsSource unchanged.
                if (ObjTourneyInfo != null)
                {
                    TourneyDatalist.Add(new TourneyListClass
                    {
                        HeaderName = SettingsImplementationChanges.Lang == "es" ? "ID del Torneo : " : "Tournament ID : ",
                        Value = TourneyId
                    });
                    TourneyDatalist.Add(new TourneyListClass
                    {
                        HeaderName = SettingsImplementationChanges.Lang == "es" ? "Tipo : " : "Type : ",
                        Value = ObjTourneyInfo.Gametype
                    });
                    TourneyDatalist.Add(new TourneyListClass
                    {
                        HeaderName = SettingsImplementationChanges.Lang == "es" ? "Límite : " : "Limit : ",
                        Value = ObjTourneyInfo.Limit
                    });
                    TourneyDatalist.Add(new TourneyListClass
                    {
                        HeaderName = SettingsImplementationChanges.Lang == "es" ? "Tiempo acción : " : "Action Time : ",
                        Value = ObjTourneyInfo.MoveTime
                    });
                    TourneyDatalist.Add(new TourneyListClass
                    {
                        HeaderName = SettingsImplementationChanges.Lang == "es" ? "Banco de timpo : " : "Time Bank : ",
                        Value = ObjTourneyInfo.BonusTime
                    });
                    TourneyDatalist.Add(new TourneyListClass
                    {
                        HeaderName = SettingsImplementationChanges.Lang == "es" ? "Mi posición : " : "My Position : ",
                        Value = MyRank != null && MyRank.Length >= 5 ? MyRank.Substring(5) : "-"
                    });
                    TourneyDatalist.Add(new TourneyListClass
                    {
                        HeaderName = SettingsImplementationChanges.Lang == "es" ? "Nivel Actual : " : "Current Level : ",
                        Value = ObjTourneyInfo.CurrentLevel
                    });
                    TourneyDatalist.Add(new TourneyListClass
                    {
                        HeaderName = SettingsImplementationChanges.Lang == "es" ? "Próximo Nivel : " : "Next Level : ",
                        Value = ObjTourneyInfo.NextLevel
                    });
                    TourneyDatalist.Add(new TourneyListClass
                    {
                        HeaderName = SettingsImplementationChanges.Lang == "es" ? "Puestos Pagos : " : "Places Paid : ",
                        Value = ObjTourneyInfo.CurrentPlacesPaid
                    });
                    TourneyDatalist.Add(new TourneyListClass
                    {
                        HeaderName = SettingsImplementationChanges.Lang == "es" ? "Bote de Premios : " : "Prize Pool : ",
                        Value = (string)ObjCurrencyConverter.Convert(ObjTourneyInfo.TotalPrize, typeof(string), "WithoutSymbol", App.CustCultureInfo)
                    });
                    TourneyDatalist.Add(new TourneyListClass
                    {
                        HeaderName = SettingsImplementationChanges.Lang == "es" ? "Pila más alta : " : "Highest Stack : ",
                        Value = ObjTourneyInfo.LargestStack
                    });
                    TourneyDatalist.Add(new TourneyListClass
                    {
                        HeaderName = SettingsImplementationChanges.Lang == "es" ? "Pila promedio : " : "Average Stack : ",
                        Value = ObjTourneyInfo.AverageStack
                    });
                    // Assigned after all rows are added; later loads reuse the same collection.
                    TourneyInfoList.ItemsSource = TourneyDatalist;
                }
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog(string.Format("Hand TourneyInfo OnSetTourneyData() {0} {1}", ex.Message, ex.StackTrace));
            }
        }
        /// <summary>
        /// Sends the tournament id to the GetTourneyInfoData API and deserializes the JSON reply.
        /// If the call or the parsing throws, the error is logged and the empty object created
        /// first is returned, so the caller still builds rows with unset values.
        /// </summary>
        async Task<GetTourneyData> GetTourneyInfoData()
        {
            GetTourneyData ObjTourneyInfo = new GetTourneyData();
            try
            {
                TourneyLobbyFilter ObjTourneyFilter = new TourneyLobbyFilter
                {
                    TourId = TourneyId
                };
                ObjTourneyInfo = JsonConvert.DeserializeObject<GetTourneyData>(await WebServiceCall.GetDataFromAPI("GetTourneyInfoData", ObjTourneyFilter));
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error TourneyInfo-GetTourneyInfoData " + ex.Message.ToString());
            }
            return ObjTourneyInfo;
        }
        void OnBtnClosePopup(object sender, EventArgs args)
        {
            // Pops only when the stack is non-empty. The pop is not awaited, so the handler
            // returns before the animation ends.
            if (PopupNavigation.Instance.PopupStack.Count > 0)
            {
                PopupNavigation.Instance.PopAsync(true);
            }
        }

        /// <summary>
        /// The finalizer goes through the public Dispose, which also suppresses further
        /// finalization.
        /// </summary>
        ~TourneyInfo()
        {
            Dispose();
        }

        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            // After the first call, repeated calls do nothing.
            if (disposed)
                return;
            if (disposing)
                this.handle.Dispose();
            disposed = true;
        }
        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            IsPageOpen = false;
        }
        protected override bool OnBackButtonPressed()
        {
            // Reports the back press as unhandled, so the default back handling proceeds.
            return false;
        }
    }
}
