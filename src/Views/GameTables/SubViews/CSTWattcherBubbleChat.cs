/*
 * Shows a watcher's chat message as a rounded bubble that fades in, stays about three and a half
 * seconds and fades out. The name and message labels bind to the control's own UserName and
 * MessageText, so setting those properties updates the text. Setting IsVisible to true starts the
 * fade cycle, and the cycle sets it back to false at the end so that the next true starts a new
 * one. A semaphore shared by every bubble makes these cycles run one after another across all
 * instances.
 */
using System;
using System.Threading;
using System.Threading.Tasks;

using Xamarin.Forms;
using BraroDex.Models;
using BraroDex.Services;
using BraroDex.UtilityClasses;
using Plugin.SimpleAudioPlayer;

namespace BraroDex.Views.GameTables.SubViews
{
    public class CSTWattcherBubbleChat : Frame
    {
        // Chat Bindable Properties
        public static readonly BindableProperty UserNameProperty =
         BindableProperty.Create("UserName", typeof(string), typeof(CSTWattcherBubbleChat),
         defaultValue: string.Empty,
         BindingMode.TwoWay);

        public string UserName
        {
            get { return (string)GetValue(UserNameProperty); }
            set { SetValue(UserNameProperty, value); }
        }

        public static readonly BindableProperty MessageTextProperty =
     BindableProperty.Create("MessageText", typeof(string), typeof(CSTWattcherBubbleChat),
     defaultValue: string.Empty,
     propertyChanged: OnMessageTextChanged,
     defaultBindingMode: BindingMode.TwoWay);

        public string MessageText
        {
            get { return (string)GetValue(MessageTextProperty); }
            set { SetValue(MessageTextProperty, value); }
        }

        /// <summary>
        /// Created under the name IsVisible, this is a separate property from the one the base view
        /// uses, so setting it does not hide the view; showing and hiding work through Opacity
        /// instead.
        /// </summary>
        public static readonly BindableProperty IsVisibleProperty =
         BindableProperty.Create("IsVisible", typeof(bool), typeof(CSTWattcherBubbleChat),
         defaultValue: false,
         propertyChanged: OnVisibilityChanged,
         defaultBindingMode: BindingMode.TwoWay);

        public bool IsVisible
        {
            get { return (bool)GetValue(IsVisibleProperty); }
            set { SetValue(IsVisibleProperty, value); }
        }

        private Label _nameLabel;
        private Label _messageLabel;
        /// <summary>
        /// Static, so one gate serves every bubble: a second bubble made visible waits until the
        /// first finishes its cycle of roughly 4.5 seconds (500 + 3500 + 500 ms).
        /// </summary>
        private static SemaphoreSlim _messageQueue = new SemaphoreSlim(1, 1);

        public CSTWattcherBubbleChat()
        {

            try
            {
                CornerRadius = 10;
                BackgroundColor = Color.LightGray;
                Padding = new Thickness(10);
                // Starts fully transparent and lets touches pass through, so the bubble stays
                // unseen and out of the way until a cycle fades it in.
                Opacity = 0;


                HorizontalOptions = LayoutOptions.Center;
                VerticalOptions = LayoutOptions.Start;
                InputTransparent = true;

                _nameLabel = new Label
                {
                    TextColor = Color.Green,
                    FontAttributes = FontAttributes.Bold,
                    HorizontalTextAlignment = TextAlignment.Center
                };
                _nameLabel.SetBinding(Label.TextProperty, new Binding(nameof(UserName), source: this));

                _messageLabel = new Label
                {
                    TextColor = Color.Black,
                    LineBreakMode = LineBreakMode.TailTruncation,
                    HorizontalTextAlignment = TextAlignment.Center,
                    VerticalTextAlignment = TextAlignment.Center
                };
                _messageLabel.SetBinding(Label.TextProperty, new Binding(nameof(MessageText), source: this));

                var messageStack = new StackLayout()
                {
                    Spacing = 2
                };
                messageStack.Children.Add(_nameLabel);
                messageStack.Children.Add(_messageLabel);

                Content = messageStack;
            }
            catch (Exception)
            {

            }
        }

        /// <summary>
        /// Only a change to true runs the cycle, and setting true while the value is already true
        /// raises no change, so no new cycle starts. Resetting to false at the end raises this
        /// handler again, which waits for the gate, finds false and just releases it.
        /// </summary>
        private static async void OnVisibilityChanged(BindableObject bindable, object oldValue, object newValue)
        {
            try
            {
                await _messageQueue.WaitAsync();

                var control = (CSTWattcherBubbleChat)bindable;

                if ((bool)newValue)
                {
                    control.Opacity = 0;
                    await control.FadeTo(1, 500);
                    await Task.Delay(3500);
                    await control.FadeTo(0, 500);
                    control.IsVisible = false;
                }
            }
            catch (Exception)
            {
                
            } 
            finally
            {
                _messageQueue.Release();
            }
        
        }

        private static void OnMessageTextChanged(BindableObject bindable, object oldValue, object newValue)
        {
        }
    }
}
