using BraroDex.Interfaces;
using BraroDex.UtilityClasses;
using System;
using System.Diagnostics;
using System.Linq;
using System.Runtime.InteropServices;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace BraroDex.Views.GameTables.SubViews
{
    /// <summary>
    /// Row of five pre-play toggles. At most one is selected at a time, and that choice is kept in
    /// PreplayActionType and PreplayActionValue.
    /// </summary>
    public class CSTPrePlayButton : Grid,IDisposable
    {
        public static readonly BindableProperty ActionTypeProperty =
            BindableProperty.Create("ActionType", typeof(string), typeof(CSTPrePlayButton), "");

        public static readonly BindableProperty ActionRadioButtonsProperty =
            BindableProperty.Create("ActionRadioButtons", typeof(string), typeof(CSTPrePlayButton), "");

        public static readonly BindableProperty PreplayActionTypeProperty =
           BindableProperty.Create("PreplayActionType", typeof(string), typeof(CSTPrePlayButton), "");

        public static readonly BindableProperty PreplayActionValueProperty =
           BindableProperty.Create("PreplayActionValue", typeof(double), typeof(CSTPrePlayButton), 0.0);


        StackLayout PREPLAYBUTTONS;
        public event ButtonClickDelegate OnButtonClickEvent;

        CSTPrePlayCheckbox chkFold, chkCheck, chkCall, chkCheckFold,chkCallAny;
        StringToBooleanConverter stringToBooleanConverter = new StringToBooleanConverter();
        StringToBooleanConverter2 stringToBooleanConverter2 = new StringToBooleanConverter2();
        private System.Runtime.InteropServices.SafeHandle handle = new Microsoft.Win32.SafeHandles.SafeFileHandle(IntPtr.Zero, false);

        public CSTPrePlayButton()
        {
            // The children's bindings to ActionType and ActionRadioButtons resolve against this
            // control's own properties.
            this.BindingContext = this;

            AddPrePlayButtons();

            this.Margin = new Thickness(5, 0, 5, 0);
            this.HorizontalOptions = LayoutOptions.FillAndExpand;
        }

        public void AddPrePlayButtons()
        {
            PREPLAYBUTTONS = new StackLayout
            {
                Spacing = 6,
                Orientation = StackOrientation.Horizontal,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.CenterAndExpand
            };

            chkFold = new CSTPrePlayCheckbox() { ButtonType = "FOLD", ButtonText = BraroDex.App.translateExtension.TranslateTextValue("lblFOLD"), ImageSource1 = "btnpreplayhover.png", ImageSource2 = "btnpreplay.png", WidthRequest = App.ConvertWidthPixelsToDp(260), HeightRequest = App.ConvertHeightPixelsToDp(110) };
            chkFold.OnRadioCheckedChanged += (obj, obj2) => OnRadioCheckedChanged(obj, obj2);
            PREPLAYBUTTONS.Children.Add(chkFold);

            chkCheck = new CSTPrePlayCheckbox() { ButtonType = "CHECK", ButtonText = BraroDex.App.translateExtension.TranslateTextValue("lblCHECK"), ImageSource1 = "btnpreplayhover.png", ImageSource2 = "btnpreplay.png", WidthRequest = App.ConvertWidthPixelsToDp(260), HeightRequest = App.ConvertHeightPixelsToDp(110) };
            // Check and C/F share the "K" condition and Call uses "L". Fold and Call Any have no
            // such binding, so they show whenever the row does.
            chkCheck.SetBinding(CSTPrePlayCheckbox.IsVisibleProperty, new Binding("ActionRadioButtons", converter: this.stringToBooleanConverter2, converterParameter: "K"));
            chkCheck.OnRadioCheckedChanged += (obj, obj2) => OnRadioCheckedChanged(obj, obj2);
            PREPLAYBUTTONS.Children.Add(chkCheck);

            chkCall = new CSTPrePlayCheckbox() { ButtonType = "CALL", ButtonText = BraroDex.App.translateExtension.TranslateTextValue("lblCALL"), ImageSource1 = "btnpreplayhover.png", ImageSource2 = "btnpreplay.png", WidthRequest = App.ConvertWidthPixelsToDp(260), HeightRequest = App.ConvertHeightPixelsToDp(110) };
            chkCall.SetBinding(CSTPrePlayCheckbox.IsVisibleProperty, new Binding("ActionRadioButtons", converter: this.stringToBooleanConverter2, converterParameter: "L"));
            chkCall.OnRadioCheckedChanged += (obj, obj2) => OnRadioCheckedChanged(obj, obj2);
            PREPLAYBUTTONS.Children.Add(chkCall);

            chkCheckFold = new CSTPrePlayCheckbox() { ButtonType = "C/F", ButtonText = BraroDex.App.translateExtension.TranslateTextValue("lblCF"), ImageSource1 = "btnpreplayhover.png", ImageSource2 = "btnpreplay.png", WidthRequest = App.ConvertWidthPixelsToDp(260), HeightRequest = App.ConvertHeightPixelsToDp(110), ChkTextFontSize = App.DefaultFontSize12 };
            chkCheckFold.SetBinding(CSTPrePlayCheckbox.IsVisibleProperty,  new Binding("ActionRadioButtons", converter: this.stringToBooleanConverter2, converterParameter: "K"));
            chkCheckFold.OnRadioCheckedChanged += (obj, obj2) => OnRadioCheckedChanged(obj, obj2);
            PREPLAYBUTTONS.Children.Add(chkCheckFold);

            chkCallAny = new CSTPrePlayCheckbox() { ButtonType = "CALL ANY", ButtonText = BraroDex.App.translateExtension.TranslateTextValue("lblCALLANY"), ImageSource1 = "btnpreplayhover.png", ImageSource2 = "btnpreplay.png", WidthRequest = App.ConvertWidthPixelsToDp(260), HeightRequest = App.ConvertHeightPixelsToDp(110), ChkTextFontSize = App.DefaultFontSize12 };
            chkCallAny.OnRadioCheckedChanged += (obj, obj2) => OnRadioCheckedChanged(obj, obj2);
            PREPLAYBUTTONS.Children.Add(chkCallAny);

            // The whole row's visibility follows ActionType via the "PREPLAY" parameter.
            PREPLAYBUTTONS.SetBinding(IsVisibleProperty,  new Binding("ActionType", converter: this.stringToBooleanConverter, converterParameter: "PREPLAY"));

            this.Children.Add(PREPLAYBUTTONS);
        }

        public string ActionType
        {
            get { return (string)GetValue(ActionTypeProperty); }
            set { SetValue(ActionTypeProperty, value); }
        }

        public string ActionRadioButtons
        {
            get { return (string)GetValue(ActionRadioButtonsProperty); }
            set { SetValue(ActionRadioButtonsProperty, value); }
        }

        public string PreplayActionType
        {
            get { return (string)GetValue(PreplayActionTypeProperty); }
            set { SetValue(PreplayActionTypeProperty, value); }
        }

        public double PreplayActionValue
        {
            get { return (double)GetValue(PreplayActionValueProperty); }
            set { SetValue(PreplayActionValueProperty, value); }
        }

        public void SetBaseTableEvent(BaseGameTable baseGameTable)
        {
            // Each call adds another subscription, so calling it twice on the same table runs the
            // handler twice per event.
            baseGameTable.UpdatePlayerControl += async (CmdEventArgs obj) => await BaseGameTable_UpdatePlayerControl(obj); ;
        }
        /// <summary>
        /// Runs synchronously and always returns a completed task. Failures are logged, not thrown.
        /// </summary>
        private Task BaseGameTable_UpdatePlayerControl(CmdEventArgs e)
        {
            try
            {
                ActionType = e.command;
                if (e.command == "PREPLAY")
                {

                    // A pending check/fold choice is dropped once the action string contains "L",
                    // e.g. "F,L,R". Only PreplayActionType is cleared here; the toggles themselves
                    // reset through the assignment below.
                    if (PreplayActionType == "C/F")
                    {
                        if (e.objCommandDetails[0].Contains("L"))
                        {
                            PreplayActionType = "";
                        }
                    }
                    // Setting ActionRadioButtons fires each checkbox's OnActionChanged, which
                    // deselects it. This happens only when the string differs from the checkbox's
                    // previous value, so repeating the same action string keeps the visible
                    // selection.
                    chkCheck.ActionRadioButtons = chkCall.ActionRadioButtons = chkCheckFold.ActionRadioButtons = chkCallAny.ActionRadioButtons = e.objCommandDetails[0];
                    ActionRadioButtons = e.objCommandDetails[0];
                    chkFold.ActionRadioButtons = "F";

                    try
                    {
                        // [1] is parsed only for "F,L,R", "F,L" and strings containing "F,L [".
                        // For "F,K,R" and other strings, chkCall keeps its previous value. A
                        // missing or non-numeric [1] is logged here, so the row is still shown.
                        switch (e.objCommandDetails[0])
                        {
                            case "F,L,R": chkCall.ButtonValue = Convert.ToDouble(e.objCommandDetails[1]);
                            break;

                            case "F,L":   chkCall.ButtonValue = Convert.ToDouble(e.objCommandDetails[1]);
                                break;

                            case "F,K,R":

                                break;
                            default:
                                if (e.objCommandDetails[0].Contains("F,L ["))
                                {
                                    chkCall.ButtonValue = Convert.ToDouble(e.objCommandDetails[1]);
                                }

                                break;
                        }
                    }
                    catch (Exception ex)
                    {
                        ModCommon.TraceLog("Error SetActionControl1[INNER] " + ex.Message.ToString() + ex.StackTrace);

                    }

                    // Visibility is set through a 1 ms animation, not assigned directly from this
                    // handler.
                    this.Animate("PREPLAYBTNANIMATION", new Animation(v => this.IsVisible = true), 1, 1);
                }
                else
                {
                    // Only an explicit "HIDEPREPLAY" detail clears the stored choice and action
                    // strings. Any other non-PREPLAY command hides the row but keeps
                    // PreplayActionType and PreplayActionValue.
                    if (e.objCommandDetails[0] == "HIDEPREPLAY")
                    {
                        PreplayActionType = "";
                        ActionRadioButtons = "";
                        chkFold.ActionRadioButtons = chkCheck.ActionRadioButtons = chkCall.ActionRadioButtons = chkCheckFold.ActionRadioButtons = chkCallAny.ActionRadioButtons = "";
                    }
                    ActionType = "HIDEPREPLAY";                  
                    this.Animate("PREPLAYBTNANIMATION1", new Animation(v => this.IsVisible = false), 1, 1);
                }
            }
            catch (Exception e1)
            {
                ModCommon.TraceLog("Error ActionButton - SetActionControl " + e1.Message.ToString() + e1.StackTrace);
            }
            return Task.CompletedTask;
        }
        /// <summary>
        /// The click event is raised first; the row is then hidden and all selections cleared
        /// through the default branch.
        /// </summary>
        public void OnButtonClickClicked(string ButtonType, double ButtonValue)
        {         
            OnButtonClickEvent?.Invoke(ButtonType, ButtonValue);
            ActionType = "HIDEPREPLAY";

            OnRadioCheckedChanged("HIDEPREPLAY", 0);     
        }
        /// <summary>
        /// Tapping the selected toggle deselects it and leaves an empty type, but still stores the
        /// value. Tapping another toggle selects it and clears the other four. Example: CALL with
        /// 50 gives "CALL"/50, and tapping it again gives ""/50. Unknown types, including
        /// "HIDEPREPLAY", clear everything and zero the value.
        /// </summary>
        void OnRadioCheckedChanged(string ButtonType, double ButtonValue)
        {
            switch (ButtonType.ToUpper())
            {
                // Checkboxes labelled "CALL [x]" report plain "CALL", so that case covers them.
                case "CALL ANY":
                    chkCallAny.IsSelected = !chkCallAny.IsSelected;
                    chkFold.IsSelected = false;
                    chkCall.IsSelected = false;
                    chkCheck.IsSelected = false;
                    chkCheckFold.IsSelected = false;
                    PreplayActionType = ((chkCallAny.IsSelected) ? ButtonType.ToUpper() : "");
                    PreplayActionValue = ButtonValue;
                    break;
                case "FOLD":
                    chkFold.IsSelected = !chkFold.IsSelected;
                    chkCall.IsSelected = false;
                    chkCheck.IsSelected = false;
                    chkCallAny.IsSelected = false;
                    chkCheckFold.IsSelected = false;
                    PreplayActionType = ((chkFold.IsSelected) ? ButtonType.ToUpper() : "");
                    PreplayActionValue = ButtonValue;
                    break;
                case "CHECK":
                    chkCheck.IsSelected = !chkCheck.IsSelected;
                    chkFold.IsSelected = false;
                    chkCall.IsSelected = false;
                    chkCallAny.IsSelected = false;
                    chkCheckFold.IsSelected = false;
                    PreplayActionType = ((chkCheck.IsSelected) ? ButtonType.ToUpper() : "");
                    PreplayActionValue = ButtonValue;
                    break;
                case "CALL":
                    chkCall.IsSelected = !chkCall.IsSelected;
                    chkFold.IsSelected = false;
                    chkCallAny.IsSelected = false;
                    chkCheck.IsSelected = false;
                    chkCheckFold.IsSelected = false;
                    PreplayActionType = ((chkCall.IsSelected) ? ButtonType.ToUpper() : "");
                    PreplayActionValue = ButtonValue;
                    break;
                case "C/F":
                    chkCheckFold.IsSelected = !chkCheckFold.IsSelected;
                    chkFold.IsSelected = false;
                    chkCallAny.IsSelected = false;
                    chkCheck.IsSelected = false;
                    chkCall.IsSelected = false;
                    PreplayActionType = ((chkCheckFold.IsSelected) ? ButtonType.ToUpper() : "");
                    PreplayActionValue = ButtonValue;
                    break;
                default:

                    chkCall.IsSelected = false;
                    chkCallAny.IsSelected = false;
                    chkCheck.IsSelected = false;
                    chkFold.IsSelected = false;
                    chkCheckFold.IsSelected = false;
                    PreplayActionType = "";
                    PreplayActionValue = 0;
                    break;
            }         
        }

        ~CSTPrePlayButton() => Dispose();
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
        bool disposed;
        protected virtual void Dispose(bool disposing)
        {         
            if (disposed)
                return;
            if (disposing)
            {
                handle.Dispose();
            }

            disposed = true;
        }
    }


}
