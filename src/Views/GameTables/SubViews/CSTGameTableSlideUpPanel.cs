/*
 * Builds a slide-up table-settings panel as a Grid. Row 0 holds a transparent tap area that raises
 * OnCloseSlideUp, and row 1 holds a background image covered by a small grid of option checkboxes.
 * The constructor must call AddParentGrid first, because it creates the image, the inner grid and
 * every checkbox that the later layout and flag code dereferences. Checkbox changes arrive through
 * one handler that maps each CheckID to a bool property. Each property setter goes through
 * SetProperty, which pushes the value back to its checkbox and raises this class's
 * PropertyChanged. Outside callers then adjust what is available through EnableDealOption,
 * SetDealCount and ADDONREBUY_Validations.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using Microsoft.Win32.SafeHandles;
using Xamarin.Forms;

namespace BraroDex.Views.GameTables.SubViews
{
    /// <summary>
    /// Signature of OnCloseSlideUp: it takes no arguments, so subscribers learn only that the area
    /// above the panel was tapped.
    /// </summary>
    public delegate void SlideUpMenuCloseEvent();

    /// <summary>
    /// Because INotifyPropertyChanged is listed again here, the interface maps to the
    /// PropertyChanged event this class declares with new, not to the one Grid inherits.
    /// </summary>
    internal class CSTGameTableSlideUpPanel : Grid, INotifyPropertyChanged, IDisposable
    {
        #region UI Objects
        Image BGImage;
        Grid TableSettingsGrid;
        BoxView BottomMenuBG;
        /// <summary>
        /// Straddle/Rebuy1 share one grid cell and RunTwice/Rebuy2 share another, so the tournament
        /// flag in the constructor decides which box of each pair is visible.
        /// </summary>
        CSTCheckBox chkStraddle, chkRebuy1, chkFoldToAnyBet, chkRunTwice, chkRebuy2, chkSitoutInNextHand, chkAutoAddOn, chkReadytodeal;
        /// <summary>
        /// Attached to BottomMenuBG; its Tapped handler is wired in the constructor and only calls
        /// OnBottomMenuBGTapped.
        /// </summary>
        TapGestureRecognizer BottomMenuBGRecognizer = new TapGestureRecognizer();
        #endregion
        #region"IsCheck Properties"        
        private bool isStraddle;
        /// <summary>
        /// Each flag below changes either through its checkbox via CSTCheckBox_OnCheckedChanged or
        /// through outside code; both paths run SetProperty, which keeps the field, the checkbox
        /// and listeners in step.
        /// </summary>
        public bool IsStraddle
        {
            get { return isStraddle; }
            set { SetProperty(ref isStraddle, value); }
        }
        private bool isRunItTwice;
        public bool IsRunItTwice
        {
            get { return isRunItTwice; }
            set { SetProperty(ref isRunItTwice, value); }
        }
        private bool isSitoutInNextHand;
        public bool IsSitoutInNextHand
        {
            get { return isSitoutInNextHand; }
            set { SetProperty(ref isSitoutInNextHand, value); }
        }
        private bool isFoldToAnyBet;
        public bool IsFoldToAnyBet
        {
            get { return isFoldToAnyBet; }
            set { SetProperty(ref isFoldToAnyBet, value); }
        }
        private bool _IsRebuy1;
        public bool IsRebuy1
        {
            get { return _IsRebuy1; }
            set { SetProperty(ref _IsRebuy1, value); }
        }
        private bool _IsRebuy2;
        public bool IsRebuy2
        {
            get { return _IsRebuy2; }
            set { SetProperty(ref _IsRebuy2, value); }
        }
        private bool _IsAutoAddOn;
        public bool IsAutoAddOn
        {
            get { return _IsAutoAddOn; }
            set { SetProperty(ref _IsAutoAddOn, value); }
        }
        private bool _IsReadyToDeal;
        public bool IsReadyToDeal
        {
            get { return _IsReadyToDeal; }
            set { SetProperty(ref _IsReadyToDeal, value); }
        }
        private bool _IsDealEnable;
        /// <summary>
        /// Has no checkbox of its own, so SetProperty only raises PropertyChanged for it; it
        /// mirrors chkReadytodeal.IsEnabled.
        /// </summary>
        public bool IsDealEnable
        {
            get { return _IsDealEnable; }
            set { SetProperty(ref _IsDealEnable, value); }
        }
        #endregion
        #region"Variables Objects"
        public int RebuyChips, AddonChips;
        /// <summary>
        /// Both start true and are only ever cleared, by ADDONREBUY_Validations, when the matching
        /// chip count is zero or less.
        /// </summary>
        public bool IsRebuyEnable = true, IsAddOnEnable = true;
        /// <summary>
        /// Set true by SetProperty each time IsReadyToDeal actually changes; nothing in this class
        /// sets it back to false.
        /// </summary>
        public bool DealPropertyChanged;
        SafeHandle handle = new SafeFileHandle(IntPtr.Zero, false);
        #endregion
        /// <summary>
        /// Raised from OnBottomMenuBGTapped when the transparent row-0 area is tapped.
        /// </summary>
        public event SlideUpMenuCloseEvent OnCloseSlideUp;
        /// <summary>
        /// IsRITTable only enables or dims the run-it-twice box; IsToureny chooses which checkboxes
        /// show and how tall the inner option rows are.
        /// </summary>
        public CSTGameTableSlideUpPanel(bool IsRITTable, bool IsToureny)
        {
            AddParentGrid();
            BottomMenuBGRecognizer.Tapped += (sender, e) => { OnBottomMenuBGTapped(); };
            BottomMenuBG = new BoxView()
            {
                IsVisible = true,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                BackgroundColor = Color.Transparent,
            };

            // Row 0 of the outer grid is the 80-unit strip above the panel, so a tap anywhere in
            // it raises OnCloseSlideUp.
            Grid.SetRow(BottomMenuBG, 0);
            Grid.SetColumn(BottomMenuBG, 0);
            Children.Add(BottomMenuBG);
            BottomMenuBG.GestureRecognizers.Add(BottomMenuBGRecognizer);


            // Children.Add(view, left, top) takes the column first, so both go to column 0, row 1;
            // the settings grid draws over the image because it is added after it.
            Children.Add(BGImage, 0, 1);
            Children.Add(TableSettingsGrid, 0, 1);
            // An eight-digit hex is read as ARGB, so the 0x99 alpha gives a semi-transparent dark
            // backdrop.
            BackgroundColor = Color.FromHex("#9907080A");
            HorizontalOptions = LayoutOptions.FillAndExpand;
            VerticalOptions = LayoutOptions.FillAndExpand;
            // "#f5f5f5" is full-opacity text, and "#88f5f5f5" is the same colour with 0x88 alpha;
            // that dimmed form marks every disabled box in this class.
            if (IsRITTable)
            {
                chkRunTwice.IsEnabled = true;
                chkRunTwice.CheckTextColor = "#f5f5f5";
            }
            else
            {
                chkRunTwice.IsEnabled = false;
                chkRunTwice.CheckTextColor = "#88f5f5f5";
            }

            // Tournament tables swap straddle and run-it-twice for the rebuy boxes in the same
            // cells and show row 3 (auto addon and make a deal) at 28 units.
            if (IsToureny)
            {
                chkStraddle.IsVisible = false;
                chkRunTwice.IsVisible = false;
                chkRebuy1.IsVisible = true;
                chkRebuy2.IsVisible = true;
                chkAutoAddOn.IsVisible = true;
                chkReadytodeal.IsVisible = true;
                // The deal box and IsDealEnable both start false here; only EnableDealOption sets
                // both to true.
                chkReadytodeal.IsEnabled = false;
                IsDealEnable = false;
                chkReadytodeal.CheckTextColor = "#88f5f5f5";
                TableSettingsGrid.RowDefinitions[1].Height = new GridLength(28, GridUnitType.Absolute);
                TableSettingsGrid.RowDefinitions[2].Height = new GridLength(28, GridUnitType.Absolute);
                TableSettingsGrid.RowDefinitions[3].Height = new GridLength(28, GridUnitType.Absolute);
            }
            else
            {
                chkStraddle.IsVisible = true;
                chkRunTwice.IsVisible = true;
                chkRebuy1.IsVisible = false;
                chkRebuy2.IsVisible = false;
                chkAutoAddOn.IsVisible = false;
                // Cash tables give the two visible rows 40 units each and collapse row 3 to zero
                // height, so chkReadytodeal stays visible but takes no space.
                TableSettingsGrid.RowDefinitions[1].Height = new GridLength(40, GridUnitType.Absolute);
                TableSettingsGrid.RowDefinitions[2].Height = new GridLength(40, GridUnitType.Absolute);
                TableSettingsGrid.RowDefinitions[3].Height = new GridLength(0, GridUnitType.Absolute);
            }

        }
        /// <summary>
        /// Inserts the outer layout at fixed indexes: row 0 of 80 units, row 1 of 20 units and a
        /// single 100-unit column, then builds the image, the inner grid and its checkboxes.
        /// </summary>
        public void AddParentGrid()
        {
            RowDefinitions.Insert(0, new RowDefinition { Height = new GridLength(80, GridUnitType.Absolute) });
            RowDefinitions.Insert(1, new RowDefinition { Height = new GridLength(20, GridUnitType.Absolute) });
            ColumnDefinitions.Insert(0, new ColumnDefinition { Width = new GridLength(100, GridUnitType.Absolute) });
            BGImage = new Image()
            {

                Source = "slider_panel_bg.png",
                Aspect = Aspect.AspectFill

            };
            TableSettingsGrid = new Grid()
            {
                RowSpacing = 5,
                ColumnSpacing = 0,
                HeightRequest = Device.RuntimePlatform == "iOS" ? 125 : 150,
                Padding = new Thickness(0, 0),

            };
            // Five rows: 8-unit top and bottom spacers around three 28-unit option rows at indexes
            // 1 to 3, which the constructor later resizes. The columns are 5-unit margins around
            // two 45-unit option columns.
            TableSettingsGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(8, GridUnitType.Absolute) });
            TableSettingsGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(28, GridUnitType.Absolute) });
            TableSettingsGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(28, GridUnitType.Absolute) });
            TableSettingsGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(28, GridUnitType.Absolute) });
            TableSettingsGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(8, GridUnitType.Absolute) });
            TableSettingsGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(5, GridUnitType.Absolute) });
            TableSettingsGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(45, GridUnitType.Absolute) });
            TableSettingsGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(45, GridUnitType.Absolute) });
            TableSettingsGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(5, GridUnitType.Absolute) });
            AddControlsToGrid();
        }

        /// <summary>
        /// Labels switch to Spanish when SettingsImplementationChanges.Lang is "es" and stay
        /// English for any other value.
        /// </summary>
        private void AddControlsToGrid()
        {
            try
            {

                chkStraddle = new CSTCheckBox()
                {
                    CheckID = "Straddle",
                    HorizontalOptions = LayoutOptions.Start,
                    VerticalOptions = LayoutOptions.Center,
                    CheckText = "Straddle",
                };
                chkRebuy1 = new CSTCheckBox()
                {
                    CheckID = "REBUY1",
                    HorizontalOptions = LayoutOptions.Start,
                    VerticalOptions = LayoutOptions.Center,
                    CheckText = BraroDex.UtilityClasses.SettingsImplementationChanges.Lang == "es" ? "Recompra X1" : "1x Rebuy",
                };
                chkFoldToAnyBet = new CSTCheckBox()
                {
                    CheckID = "FoldToAnyBet",
                    HorizontalOptions = LayoutOptions.Start,
                    VerticalOptions = LayoutOptions.Center,
                    CheckText = BraroDex.UtilityClasses.SettingsImplementationChanges.Lang == "es" ? "Pasar/No ir" : "Fold/Check To Any Bet",
                };
                chkRunTwice = new CSTCheckBox()
                {
                    CheckID = "RunItTwice",
                    HorizontalOptions = LayoutOptions.Start,
                    VerticalOptions = LayoutOptions.Center,
                    CheckText = BraroDex.UtilityClasses.SettingsImplementationChanges.Lang == "es" ? "Jugar 2 veces" : "Run It Twice",
                };
                chkRebuy2 = new CSTCheckBox()
                {
                    CheckID = "REBUY2",
                    HorizontalOptions = LayoutOptions.Start,
                    VerticalOptions = LayoutOptions.Center,
                    CheckText = BraroDex.UtilityClasses.SettingsImplementationChanges.Lang == "es" ? "Recompra X2" : "2x Rebuy",
                };
                chkSitoutInNextHand = new CSTCheckBox()
                {
                    CheckID = "SitoutInNextHand",
                    HorizontalOptions = LayoutOptions.Start,
                    VerticalOptions = LayoutOptions.Center,
                    CheckText = BraroDex.UtilityClasses.SettingsImplementationChanges.Lang == "es" ? "Salir sig. mano" : "Sitout In Next Hand",
                };
                chkAutoAddOn = new CSTCheckBox()
                {
                    CheckID = "AUTOADDON",
                    HorizontalOptions = LayoutOptions.Start,
                    VerticalOptions = LayoutOptions.Center,
                    CheckText = BraroDex.UtilityClasses.SettingsImplementationChanges.Lang == "es" ? "Addon automático" : "Auto Addon",
                };
                chkReadytodeal = new CSTCheckBox()
                {
                    CheckID = "READYTODEAL",
                    HorizontalOptions = LayoutOptions.Start,
                    VerticalOptions = LayoutOptions.Center,
                    CheckText = BraroDex.UtilityClasses.SettingsImplementationChanges.Lang == "es" ? "Hacer un trato" : "Make a Deal",
                };
                // All eight boxes forward to one handler, which tells them apart by matching the
                // first argument against the CheckID strings above; a new box needs a matching
                // case there.
                chkStraddle.OnCheckedChanged += (obj, obj2) => { CSTCheckBox_OnCheckedChanged(obj, obj2); };
                chkRebuy1.OnCheckedChanged += (obj, obj2) => { CSTCheckBox_OnCheckedChanged(obj, obj2); };
                chkFoldToAnyBet.OnCheckedChanged += (obj, obj2) => { CSTCheckBox_OnCheckedChanged(obj, obj2); };
                chkRunTwice.OnCheckedChanged += (obj, obj2) => { CSTCheckBox_OnCheckedChanged(obj, obj2); };
                chkRebuy2.OnCheckedChanged += (obj, obj2) => { CSTCheckBox_OnCheckedChanged(obj, obj2); };
                chkSitoutInNextHand.OnCheckedChanged += (obj, obj2) => { CSTCheckBox_OnCheckedChanged(obj, obj2); };
                chkAutoAddOn.OnCheckedChanged += (obj, obj2) => { CSTCheckBox_OnCheckedChanged(obj, obj2); };
                chkReadytodeal.OnCheckedChanged += (obj, obj2) => { CSTCheckBox_OnCheckedChanged(obj, obj2); };
                // Children.Add here takes column then row: Straddle and Rebuy1 both land in column
                // 1, row 1, and RunTwice and Rebuy2 both land in column 1, row 2.
                TableSettingsGrid.Children.Add(chkStraddle, 1, 1);
                TableSettingsGrid.Children.Add(chkRebuy1, 1, 1);
                TableSettingsGrid.Children.Add(chkFoldToAnyBet, 2, 1);
                TableSettingsGrid.Children.Add(chkRunTwice, 1, 2);
                TableSettingsGrid.Children.Add(chkRebuy2, 1, 2);
                TableSettingsGrid.Children.Add(chkSitoutInNextHand, 2, 2);
                // Spans columns 2 and 3, so the longer label can also use the 5-unit right margin
                // column.
                Grid.SetColumnSpan(chkSitoutInNextHand, 2);
                TableSettingsGrid.Children.Add(chkAutoAddOn, 1, 3);
                TableSettingsGrid.Children.Add(chkReadytodeal, 2, 3);

            }
            catch (Exception ex)
            {
                BraroDex.UtilityClasses.ModCommon.TraceLog("Error CSTGameTableSlideUpPanel AddControlsToGrid" + ex.Message + ex.StackTrace);
            }
        }

        /// <summary>
        /// Exceptions thrown by OnCloseSlideUp subscribers are caught and logged here instead of
        /// reaching the gesture recognizer.
        /// </summary>
        private void OnBottomMenuBGTapped()
        {
            try
            {
                OnCloseSlideUp?.Invoke();
            }
            catch (Exception ex)
            {
                BraroDex.UtilityClasses.ModCommon.TraceLog("Error CSTGameTableSlideUpPanel OnBottomMenuBGTapped " + ex.Message + ex.StackTrace);
            }
        }
        #region
        public void EnableDealOption()
        {
            try
            {
                // The outer try only covers queueing the work; the inner try catches failures that
                // occur later, when the lambda runs on the main thread. Queueing lets callers on
                // any thread use this method.
                Device.BeginInvokeOnMainThread(() =>
                {
                    try
                    {
                        IsDealEnable = true;
                        chkReadytodeal.IsEnabled = true;
                        chkReadytodeal.CheckTextColor = "#f5f5f5";
                    }
                    catch (Exception ex)
                    {
                        BraroDex.UtilityClasses.ModCommon.TraceLog("Error CSTGameTableSlideUpPanel EnableDealOption[INNER] " + ex.Message + ex.StackTrace);
                    }
                });
            }
            catch (Exception ex)
            {
                BraroDex.UtilityClasses.ModCommon.TraceLog("Error CSTGameTableSlideUpPanel EnableDealOption " + ex.Message + ex.StackTrace);
            }
        }
        /// <summary>
        /// Reads only ObjData[1]; for example {"a","3"} gives "Make a deal 3" in English. A null or
        /// one-element array throws inside the try, the error is logged and the label keeps its
        /// text. Unlike EnableDealOption, this runs on the caller's thread.
        /// </summary>
        public void SetDealCount(string[] ObjData)
        {
            try
            {
                chkReadytodeal.CheckText = string.Format(BraroDex.UtilityClasses.SettingsImplementationChanges.Lang == "es" ? "Hacer un trato {0}" : "Make a deal {0}", ObjData[1]);
            }
            catch (Exception ex)
            {
                BraroDex.UtilityClasses.ModCommon.TraceLog("Error CSTGameTableSlideUpPanel SetDealCount" + ex.Message + ex.StackTrace);
            }
        }
        #endregion
        /// <summary>
        /// The AddonChips parameter shadows the public field of the same name, so that field is
        /// neither read nor written here. This method only disables: for example, (0, 50) switches
        /// off both rebuy boxes and clears IsRebuyEnable while leaving auto addon untouched, and a
        /// later positive count does not turn anything back on.
        /// </summary>
        public void ADDONREBUY_Validations(int ReBuyChips, int AddonChips)
        {
            try
            {
                if (ReBuyChips <= 0)
                {
                    chkRebuy1.IsEnabled = false;
                    chkRebuy2.IsEnabled = false;
                    chkRebuy1.CheckTextColor = "#88f5f5f5";
                    chkRebuy2.CheckTextColor = "#88f5f5f5";
                    IsRebuyEnable = false;
                }
                if (AddonChips <= 0)
                {
                    chkAutoAddOn.IsEnabled = false;
                    chkAutoAddOn.CheckTextColor = "#88f5f5f5";
                    IsAddOnEnable = false;
                }
            }
            catch (Exception ex)
            {
                BraroDex.UtilityClasses.ModCommon.TraceLog("Error CSTGameTableSlideUpPanel ADDONREBUY_Validations" + ex.Message + ex.StackTrace);
            }
        }
        /// <summary>
        /// arg1 is compared with the CheckID strings and arg2 is the new checked state; an unknown
        /// id falls through to default and changes nothing.
        /// </summary>
        private void CSTCheckBox_OnCheckedChanged(string arg1, bool arg2)
        {
            try
            {
                switch (arg1)
                {
                    case "Straddle":
                        IsStraddle = arg2;
                        break;
                    case "FoldToAnyBet":
                        IsFoldToAnyBet = arg2;
                        break;
                    case "RunItTwice":
                        IsRunItTwice = arg2;
                        break;
                    case "SitoutInNextHand":
                        IsSitoutInNextHand = arg2;
                        break;
                    case "REBUY1":
                        IsRebuy1 = arg2;
                        break;
                    case "REBUY2":
                        IsRebuy2 = arg2;
                        break;
                    case "AUTOADDON":
                        IsAutoAddOn = arg2;
                        break;
                    case "READYTODEAL":
                        IsReadyToDeal = arg2;
                        break;
                    default:
                        break;
                }
            }
            catch (Exception ex)
            {
                BraroDex.UtilityClasses.ModCommon.TraceLog("Error CSTGameTableSlideUpPanel CSTCheckBox_OnCheckedChanged" + ex.Message + ex.StackTrace);
            }

        }
        #region PropertyChanged
        /// <summary>
        /// Returns false when value equals the stored one, and then nothing is written, no checkbox
        /// is touched and no event is raised. It returns true after a real change, and a logged
        /// exception also yields false. The compiler fills propertyName with the calling property's
        /// name, which picks the checkbox below.
        /// </summary>
        protected bool SetProperty<T>(ref T backingStore, T value, [CallerMemberNameAttribute]string propertyName = "", Action onChanged = null)
        {
            try
            {
                if (EqualityComparer<T>.Default.Equals(backingStore, value))
                    return false;
                // The field is assigned before the checkbox is touched. If setting IsChecked
                // raises OnCheckedChanged again, the re-entered setter therefore sees an equal
                // value and returns at once instead of looping.
                backingStore = value;

                if (onChanged != null)
                    onChanged();

                // These strings must match the property names exactly, because CallerMemberName
                // supplies them; IsDealEnable has no branch and only raises the event.
                if (propertyName == "IsFoldToAnyBet")
                {
                    chkFoldToAnyBet.IsChecked = IsFoldToAnyBet;
                }
                else if (propertyName == "IsSitoutInNextHand")
                {
                    chkSitoutInNextHand.IsChecked = IsSitoutInNextHand;
                }
                else if (propertyName == "IsRunItTwice")
                {
                    chkRunTwice.IsChecked = IsRunItTwice;
                }
                else if (propertyName == "IsStraddle")
                {
                    chkStraddle.IsChecked = IsStraddle;
                }
                else if (propertyName == "IsRebuy1")
                {
                    chkRebuy1.IsChecked = IsRebuy1;
                }
                else if (propertyName == "IsRebuy2")
                {
                    chkRebuy2.IsChecked = IsRebuy2;
                }
                else if (propertyName == "IsAutoAddOn")
                {
                    chkAutoAddOn.IsChecked = IsAutoAddOn;
                }
                else if (propertyName == "IsReadyToDeal")
                {
                    chkReadytodeal.IsChecked = IsReadyToDeal;
                    DealPropertyChanged = true;
                }
                OnPropertyChanged(propertyName);

                return true;
            }
            catch (Exception ex)
            {
                BraroDex.UtilityClasses.ModCommon.TraceLog("Error CSTGameTableSlideUpPanel SetProperty" + ex.Message + ex.StackTrace);
            }
            return false;
        }
        /// <summary>
        /// Declared with new, it hides the PropertyChanged inherited from Grid, so
        /// OnPropertyChanged notifies only handlers attached to this event.
        /// </summary>
        public new event PropertyChangedEventHandler PropertyChanged;
        protected void OnPropertyChanged([CallerMemberName] string propertyName = "")
        {
            try
            {
                // Copying the delegate to a local before the null check stops a handler removed on
                // another thread from turning the invoke into a null call.
                PropertyChangedEventHandler changed = PropertyChanged;
                if (changed == null)
                    return;

                changed.Invoke(this, new PropertyChangedEventArgs(propertyName));
            }
            catch (Exception ex)
            {
                BraroDex.UtilityClasses.ModCommon.TraceLog("Error CSTGameTableSlideUpPanel OnPropertyChanged" + ex.Message + ex.StackTrace);
            }
        }
        #endregion

        #region DisposeMethods
        bool disposed = false;
        /// <summary>
        /// The finalizer goes down the same path as a direct Dispose() call.
        /// </summary>
        ~CSTGameTableSlideUpPanel()
        {
            Dispose();
        }

        #region IDisposable Support
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Only sets the disposed flag; every call after the first returns at once.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (disposed)
                return;

            disposed = true;
        }
        #endregion

        #endregion
    }
}
