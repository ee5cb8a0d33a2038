/*
 * Builds a fixed-size Xamarin.Forms grid panel that reports a player's tournament result, with a
 * background image, a rank icon and a formatted message label. The constructor lays out the grid
 * once through AddPanel. AddMessage later chooses the icon and fills the label on the main thread.
 * For any rank other than "1" it schedules HideWinnerControl ten seconds later. The panel is its
 * own binding context, so the icon follows the WinnerImageSource property, and DealDataClass is a
 * separate holder of four string fields describing one player's row.
 */
using BraroDex.UtilityClasses;
using System;
using System.Text;
using System.Threading.Tasks;
using Xamarin.Forms;
using System.Runtime.InteropServices;
using Microsoft.Win32.SafeHandles;


namespace BraroDex.Views.GameTables.SubViews
{
  /// <summary>
  /// Plain data holder: all four values are strings, including the serial number and payout, and
  /// nothing here parses or checks them.
  /// </summary>
  public class DealDataClass
    {
        public string PlayerSrNo { get; set; }
        public string PlayerName { get; set; }
        public string PlayerPayout { get; set; }
        public string PlayerColor { get; set; }

        public DealDataClass()
        {
              

        }
    }

    public class TourneyWinnerPanel : Grid, IDisposable
    {
      CurrencyConverter ObjCurrencyConverter = new CurrencyConverter();
      public TourneyWinnerPanel()
      {
        // Makes the panel its own binding context, so the WinIcon binding to "WinnerImageSource"
        // reads this instance's bindable property.
        this.BindingContext = this;
        AddPanel();
        // Fixes the panel at 560 by 600 pixels, converted to dp, which matches the background
        // image's requested size.
        this.HeightRequest = App.ConvertHeightPixelsToDp(600);
        this.WidthRequest = App.ConvertWidthPixelsToDp(560);
      
      }

      /// <summary>
      /// Defaults to the neutral icon; AddMessage resets to this same value before choosing a rank
      /// icon.
      /// </summary>
      public static readonly BindableProperty WinnerImageSourceProperty =
       BindableProperty.Create(nameof(WinnerImageSource), typeof(string), typeof(TourneyWinnerPanel), "TourneyWinnerDefault.png", BindingMode.TwoWay);
      
      public string WinnerImageSource
      {
        get => (string)GetValue(WinnerImageSourceProperty);
        set => SetValue(WinnerImageSourceProperty, value);
      }


      Image WinIcon;
      Label lblMessage;
      public void AddPanel()
      {
        // These rows are star-sized, so the converted 206, 25 and 369 pixel values act as weights
        // and the rows share the height in that proportion; the three sum to the panel's 600
        // pixels.
        RowDefinitions.Insert(0, new RowDefinition { Height = new GridLength(App.ConvertHeightPixelsToDp(206), GridUnitType.Star) });
        RowDefinitions.Insert(1, new RowDefinition { Height = new GridLength(App.ConvertHeightPixelsToDp(25), GridUnitType.Star) });
        RowDefinitions.Insert(2, new RowDefinition { Height = new GridLength(App.ConvertHeightPixelsToDp(369), GridUnitType.Star) }); //369

        ColumnDefinitions.Insert(0, new ColumnDefinition { Width = new GridLength(100, GridUnitType.Star) });

        Image img = new Image
        {
          
          Source = "TourneyWinnerBG.png",
          HorizontalOptions = LayoutOptions.CenterAndExpand,
          VerticalOptions = LayoutOptions.CenterAndExpand,
          Aspect = Aspect.AspectFill,
          HeightRequest = App.ConvertHeightPixelsToDp(600),
          WidthRequest = App.ConvertWidthPixelsToDp(560)
        };
        // The background spans all three rows and is added first, so the icon and label, added
        // later, draw on top of it.
        Grid.SetRow(img, 0);
        Grid.SetRowSpan(img, 3);
        Grid.SetColumn(img, 0);
        Children.Add(img);

        //Icons
        this.WinIcon = new Image()
        {
          Source = "TourneyWinnerDefault.png",
          Aspect = Aspect.AspectFit,
          HorizontalOptions = LayoutOptions.StartAndExpand,
          VerticalOptions = LayoutOptions.StartAndExpand,
          HeightRequest = App.ConvertHeightPixelsToDp(194),
          WidthRequest = App.ConvertWidthPixelsToDp(140)
        };
        // Once bound, the displayed icon comes from WinnerImageSource rather than the literal
        // Source set above.
        this.WinIcon.SetBinding(Image.SourceProperty, new Binding("WinnerImageSource"));
        Grid.SetRow(WinIcon, 0);
        Grid.SetColumn(WinIcon, 0);
        Children.Add(WinIcon);

        // Control
        this.lblMessage = new Label { HorizontalTextAlignment = TextAlignment.Center, VerticalTextAlignment = TextAlignment.Center };
        // The negative top margin lifts the message 5 units up toward the thin middle row.
        this.lblMessage.Margin = new Thickness(App.ConvertWidthPixelsToDp(30), -5, App.ConvertWidthPixelsToDp(30),0);
        Grid.SetRow(lblMessage, 2);
        Grid.SetColumn(lblMessage, 0);
        this.Children.Add(lblMessage);
      
       }

      /// <summary>
      /// Posts all work to the main thread because it changes UI, so the method returns before the
      /// label or icon updates. The tests compare strings exactly: only WinningAmount equal to "0"
      /// counts as no prize, so "0.00" is treated as a prize. For example, rank "2" with amount
      /// "150" shows TourneyWinner2.png, adds the prize and ticket spans, and hides the panel after
      /// ten seconds.
      /// </summary>
      public void AddMessage(string Tourname, string WinningAmount, string MyRank)
      {
      
        Device.BeginInvokeOnMainThread(() =>
        {
          try
          {
            // Resetting first stops a rank icon from an earlier call from staying up for a
            // non-prize result or a rank above 3.
            WinnerImageSource = "TourneyWinnerDefault.png";
            if (WinningAmount != "0")
            {
                if (MyRank == "1")
                {
                    WinnerImageSource = "TourneyWinner1.png";
                }else if (MyRank == "2")
                {
                    WinnerImageSource = "TourneyWinner2.png";
                }
                else if (MyRank == "3")
                {
                    WinnerImageSource = "TourneyWinner3.png";
                }
            }
                

                    // Spans are appended in reading order: greeting with the user's email, thanks,
                    // tournament name, placement text, then the rank.
                    var frmtstr = new FormattedString();
                    frmtstr.Spans.Add(new Span()
                    {
                        Text = App.translateExtension.TranslateTextValue("TourWinnerDear") + App.objMainUserViewModel.UserEmail + "\n\n",
                        TextColor = Color.FromHex("#FFD00A"),
                        FontSize = App.DefaultFontSize12
                    });

                    frmtstr.Spans.Add(new Span()
                    {
                        Text = App.translateExtension.TranslateTextValue("TourWinnerThankYou"),
                        TextColor = Color.White,
                        FontSize = App.DefaultFontSize11
                    });

                    frmtstr.Spans.Add(new Span()
                    {
                        Text = " " + Tourname,
                        TextColor = Color.FromHex("#289FF2"),
                        FontSize = App.DefaultFontSize11
                    });

                    frmtstr.Spans.Add(new Span()
                    {
                        Text = " " + App.translateExtension.TranslateTextValue("TourWinnerYouplaced") + " ",
                        TextColor = Color.White,
                        FontSize = App.DefaultFontSize11
                    });

                    frmtstr.Spans.Add(new Span()
                    {
                        Text = MyRank,
                        TextColor = Color.FromHex("#289FF2"),
                        FontSize = App.DefaultFontSize11
                    });

                    if (WinningAmount != "0")
                    {
                        frmtstr.Spans.Add(new Span()
                        {
                            Text = " " + App.translateExtension.TranslateTextValue("TourWinnerIntheTour"),
                            TextColor = Color.White,
                            FontSize = App.DefaultFontSize11
                        });


                        // Rewrites the text "PRIZE OF [" in the amount before passing it to the
                        // converter, then appends App.CurrencySymbol to the cast result.
                        frmtstr.Spans.Add(new Span()
                        {
                          Text = " " + (string)ObjCurrencyConverter.Convert(WinningAmount.Replace("PRIZE OF [", "Premio del dia ["), typeof(string), null, App.CustCultureInfo) + App.CurrencySymbol,
                            TextColor = Color.FromHex("#289FF2"),
                            FontSize = App.DefaultFontSize11
                        });

                        frmtstr.Spans.Add(new Span()
                        {
                            Text = " " + App.translateExtension.TranslateTextValue("TourWinnerYUnTicket"),
                            TextColor = Color.White,
                            FontSize = App.DefaultFontSize11
                        });

                        frmtstr.Spans.Add(new Span()
                        {
                            Text = " " + App.translateExtension.TranslateTextValue("TourWinnerDepositAccount"),
                            TextColor = Color.White,
                            FontSize = App.DefaultFontSize11
                        });
                    }
                    else
                    {
                        // A zero amount replaces all the prize spans with a single better-luck
                        // message.
                        frmtstr.Spans.Add(new Span()
                        {
                            Text = " " + App.translateExtension.TranslateTextValue("TourWinnerInTourBetterluckNextTime"),
                            TextColor = Color.White,
                            FontSize = App.DefaultFontSize11
                        });
                    }
                    this.lblMessage.FormattedText = frmtstr;


                   // The rank-1 panel is never auto-hidden here. The delay is not cancelled, so
                   // each call to AddMessage schedules its own hide.
                   if (MyRank != "1")
                   {
                       Task.Delay(10000).ContinueWith((t) =>
                       {
                           this.HideWinnerControl();
                       });
                   }
                   

          }
          catch (Exception ex)
          {
          // Only the exception message is logged; the label keeps whatever state it had before the
          // failure.
          ModCommon.TraceLog("Error TournamentWinnerView-AddMessage " + ex.Message.ToString());
          }
        });

      }

      /// <summary>
      /// Runs a one-millisecond linear animation whose callback sets IsVisible to false. Nothing in
      /// this class sets it back to true. Starting another animation under the same
      /// "HIDEWINNERPANEL" name replaces the one already running.
      /// </summary>
      public void HideWinnerControl()
      {
        try
        {
          var myAnimation = new Animation(v =>
          {
              this.IsVisible = false;

          }, 0, 1);
          this.Animate("HIDEWINNERPANEL", myAnimation, length: 1, rate: 1, easing: Easing.Linear);
        }
        catch (Exception ex)
        {
          ModCommon.TraceLog("Error HideWinnerControl " + ex.Message.ToString() + ex.StackTrace);
        }

      }

      #region IDisposable Support
      /// <summary>
      /// Set once disposal has run, so later calls to Dispose(bool) return at once.
      /// </summary>
      private bool disposed;

      /// <summary>
      /// Wraps a zero handle with ownsHandle false, so disposing it releases no native resource.
      /// </summary>
      private SafeHandle handle = new SafeFileHandle(IntPtr.Zero, false);

      /// <summary>
      /// The finalizer goes through the public Dispose and so takes the same path as an explicit
      /// call.
      /// </summary>
      ~TourneyWinnerPanel()
      {
        Dispose();
      }

      public void Dispose()
      {
        Dispose(true);
        // Keeps the finalizer from running again once the object has been disposed explicitly.
        GC.SuppressFinalize(this);
      }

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
      #endregion
    }



}
