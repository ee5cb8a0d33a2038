using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using Newtonsoft.Json;
using BraroDex.Models;
using BraroDex.UtilityClasses;
using BraroDex.WebCall;
using LanmeRen.UtilityClasses;
using Xamarin.Forms;

namespace BraroDex.ViewModels.DailyRewards
{
    class DailyRewardsViewModel : INotifyPropertyChanged
    {
        DailyLoginRewards ObjRewards;
        public int consecutiveLoginDay;
        public string _Chips;
        public string _CollectedChips;

        JsonSerializerSettings JSonSettings = new JsonSerializerSettings
        {
            NullValueHandling = NullValueHandling.Ignore
        };

        public DailyRewardsViewModel()
        {
        }

        /// <summary>
        /// SetConsecutiveDay runs first because the day number is sent in the filter's UserId
        /// field. On failure the last loaded list is returned, which is null on a first call.
        /// </summary>
        public async Task<DailyLoginRewards> ShowDailyRewardsList()
        {
            try
            {
                SetConsecutiveDay();
                var SomeData = new CommonFilter
                {
                    SkinId = App.objMainUserViewModel.SkinID,
                    UserId = ConsecutiveLoginDay
                };

                var ObjList = await WebServiceCall.GetDataFromAPI("GetDailyLoginRewardsList", SomeData);
                ObjRewards = JsonConvert.DeserializeObject<DailyLoginRewards>(ObjList, JSonSettings);
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error Rewards-ShowDailyRewardsList Update " + ex.Message);
            }
            return ObjRewards;
        }

        /// <summary>
        /// Needs ShowDailyRewardsList first, because GetDayChips reads ObjRewards. With nothing
        /// loaded, Chips is "" and no request is sent.
        /// </summary>
        public async Task<object> SaveDailyLoginChips()
        {
            object Result = "";
            try
            {
                Chips = GetDayChips();
                if (Chips != "")
                {
                    var SomeData = new SaveDailyLoginRewards
                    {
                        SkinId = App.objMainUserViewModel.SkinID,
                        FromType = "ADMIN",
                        ToType = "PLAYER",
                        ToID = App.objMainUserViewModel.UserId,
                        TransType = "S",
                        CreditAmount = Convert.ToDouble(Chips),
                        Details = "Daily rewards from Admin",
                        IP = ModCommon.MyIPAddress,
                        ToCurrentCredit = App.objMainUserViewModel.PlayerChip,
                        LoginDay = ConsecutiveLoginDay.ToString(),
                    };

                    var ObjList = await WebServiceCall.GetDataFromAPI("SaveDailyRewardsChips", SomeData);
                    Result = JsonConvert.DeserializeObject(ObjList.ToString());

                    // CREDITINFO goes to the DB socket after the save. SendAsync is not awaited,
                    // so the result returns without waiting for it.
                    var credit = string.Format("CREDITINFO\n");
                    AppServices.DBSocketManager.SendAsync(credit);
                }
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error Rewards-SaveDailyLoginChips Update " + ex.Message);
            }
            return Result;
        }

        /// <summary>
        /// LoginDay -1 gives day 1; a positive n gives n + 1, e.g. 3 -&gt; 4. Zero or any other
        /// negative value leaves ConsecutiveLoginDay unchanged.
        /// </summary>
        public void SetConsecutiveDay()
        {
            try
            {
                if (App.objMainUserViewModel.LoginDay == -1)
                {
                    ConsecutiveLoginDay = 1;
                }
                else if (App.objMainUserViewModel.LoginDay > 0)
                {
                    ConsecutiveLoginDay = App.objMainUserViewModel.LoginDay + 1;
                }
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error Rewards-SetConsecutiveDay Update " + ex.Message);
            }
        }

        public string GetDayChips()
        {
            string Result = "";
            try
            {
                // Days match by Contains, so for day 1 an entry whose Day is "11" also matches.
                // The first match in list order wins.
                List<string> ChipsList = ObjRewards.ObjRewardsList
                    .Where(x => x.Day.Contains(ConsecutiveLoginDay.ToString()))
                    .Select(x => x.Chips)
                    .ToList();
                if (ChipsList.Count > 0)
                {
                    Result = ChipsList[0];
                }
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error Rewards-GetDayChips Update " + ex.Message);
            }
            return Result;
        }

        /// <summary>
        /// Same day match as GetDayChips. ChipsImage raises no change notification.
        /// </summary>
        public void GetChipsImage()
        {
            try
            {
                List<string> ChipsList = ObjRewards.ObjRewardsList
                    .Where(x => x.Day.Contains(ConsecutiveLoginDay.ToString()))
                    .Select(x => x.ChipImage)
                    .ToList();
                if (ChipsList.Count > 0)
                {
                    ChipsImage = ChipsList[0];
                }
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error Rewards-GetChipsImage Update " + ex.Message);
            }
        }

        public int ConsecutiveLoginDay
        {
            get { return consecutiveLoginDay; }
            set
            {
                SetProperty(ref consecutiveLoginDay, value, "ConsecutiveLoginDay");
            }
        }

        public string Chips
        {
            get { return _Chips; }
            set
            {
                SetProperty(ref _Chips, value, "Chips");
            }
        }

        public string CollectedChips
        {
            get { return _CollectedChips; }
            set
            {
                SetProperty(ref _CollectedChips, value, "CollectedChips");
            }
        }

        public string ChipsImage { get; set; }

        // property change handlers -----------------------------
        protected bool SetProperty<T>(ref T backingStore, T value, [System.Runtime.CompilerServices.CallerMemberName] string propertyName = "", Action onChanged = null)
        {
            if (EqualityComparer<T>.Default.Equals(backingStore, value))
            {
                return false;
            }

            backingStore = value;
            onChanged?.Invoke();

            OnPropertyChanged(propertyName);
            return true;
        }

        public event PropertyChangedEventHandler PropertyChanged;

        protected void OnPropertyChanged([System.Runtime.CompilerServices.CallerMemberName] string propertyName = "")
        {
            // The handler is copied first so an unsubscribe between the check and the call can't
            // leave it null.
            var changed = PropertyChanged;
            if (changed == null)
            {
                return;
            }

            changed.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
