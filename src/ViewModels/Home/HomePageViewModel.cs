/*
 * Backs a home page. Three commands forward taps to Action delegates that the view assigns, and
 * GetPlayNowData sends the current user's skin, chips and id to the QuickPlayNow web call and
 * turns the JSON reply into a Table. SetProperty and OnPropertyChanged supply change notification
 * for bindable properties.
 */
using BraroDex.Models;
using BraroDex.UtilityClasses;
using BraroDex.WebCall;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.ComponentModel;
using System.Windows.Input;
using Xamarin.Forms;
using Newtonsoft.Json;
using System.Runtime.CompilerServices;

namespace BraroDex.ViewModels.Home
{
    class HomePageViewModel : INotifyPropertyChanged
    {
        Table ObjPlayNow;
        public ICommand OpenLobby { get; protected set; }
        public Action OpenGameLobby;

        public ICommand CreateClub { get; protected set; }
        public Action OpenCreateClub;

        public ICommand SearchClub { get; protected set; }
        public Action OpenSearchClub;

        bool _IsBackVisible;

        public HomePageViewModel()
        {
            // The Action fields are invoked with no null check, so the view must assign them
            // before any command can run.
            OpenLobby = new Command(OnOpenLobby);
            _IsBackVisible = false;
            CreateClub = new Command(OnCreateClub);
            SearchClub = new Command(OnSearchClub);
        }

        public void OnOpenLobby()
        {
            OpenGameLobby();
        }

        public void OnCreateClub()
        {
            OpenCreateClub();
        }

        public void OnSearchClub()
        {
            OpenSearchClub();
        }

        public async Task<Table> GetPlayNowData()
        {
            // A fresh Table is created before the request, so a failed call or parse returns this
            // empty instance instead of an earlier result.
            ObjPlayNow = new Table();
            try
            {
                PlayNowFilter ObjData = new PlayNowFilter
                {
                    SkinId = App.objMainUserViewModel.SkinID,
                    PlayerChips = App.objMainUserViewModel.PlayerChip,
                    UserId = App.objMainUserViewModel.UserId
                };

                var data = await WebServiceCall.GetDataFromAPI("QuickPlayNow", ObjData);
                ObjPlayNow = JsonConvert.DeserializeObject<Table>(data);
            }
            catch (Exception ex)
            {
                // The exception is logged and swallowed, so callers get the empty Table and cannot
                // tell failure from an empty result.
                ModCommon.TraceLog("Error Home-GetPlayNowData " + ex.Message.ToString());
            }
            return ObjPlayNow;
        }

        public bool IsBackVisible
        {
            get { return this._IsBackVisible; }
            set { this._IsBackVisible = value; }
        }

        protected bool SetProperty<T>(ref T backingStore, T value, [CallerMemberName]string propertyName = "", Action onChanged = null)
        {
            // An equal value returns false without running onChanged or notifying bindings.
            if (EqualityComparer<T>.Default.Equals(backingStore, value))
                return false;

            backingStore = value;
            onChanged?.Invoke();
            OnPropertyChanged(propertyName);
            return true;
        }

        public event PropertyChangedEventHandler PropertyChanged;

        protected void OnPropertyChanged([CallerMemberName] string propertyName = "")
        {
            // Copying the handler to a local keeps an unsubscribe on another thread from clearing
            // it between the null check and the invoke.
            var changed = PropertyChanged;
            if (changed == null)
            return;

            changed.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
