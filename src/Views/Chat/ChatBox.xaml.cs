/*
 * Backs a popup chat panel with two tabs: player chat (Messages) and a dealer/admin log
 * (AdminMessages), both held in one MainChatViewModel bound to the page. Incoming player chat goes
 * through ReceiveChat and game text through AddMessagesToChat. Both raise ChatMsgUpdate, which
 * this page handles itself by appending to AdminMessages and, on Android, trimming the oldest
 * entry. Outgoing text is passed to whoever subscribes to ChatCommand as a "SENDCHAT" command
 * array. On Android, collection-change handlers keep each list scrolled to its newest item.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using BraroDex.LanguageHelpers;
using BraroDex.Models;
using BraroDex.UtilityClasses;
using BraroDex.ViewModels.Chat;
using Rg.Plugins.Popup.Animations;
using Rg.Plugins.Popup.Enums;
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration.iOSSpecific;
using Xamarin.Forms.Xaml;

namespace BraroDex.Views.Chat
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ChatBox : PopupPage, IDisposable
    {
        /// <summary>
        /// Raised with the command array built in OnMessageSend; with no subscriber the send is
        /// silently dropped.
        /// </summary>
        public event ChatCommandDelegate ChatCommand;

        /// <summary>
        /// Cleared in OnDisappearing; nothing in this class sets it to true.
        /// </summary>
        public bool IsPageOpen;
        
        /// <summary>
        /// Subscribed by the constructor to ChatBox_ChatMsgUpdate, so every admin-list entry is
        /// routed through that handler.
        /// </summary>
        public event ChatAddDelegate ChatMsgUpdate;

        /// <summary>
        /// Only assigned on Android, where it drives MaxMsgCount.
        /// </summary>
        private double MaxScreenHeight;

        /// <summary>
        /// Stays 0 off Android, which turns off trimming in ChatBox_ChatMsgUpdate.
        /// </summary>
        private int MaxMsgCount;
        public HandStrengthLangConvertr HandStrengthLangConveter = new HandStrengthLangConvertr();

        MainChatViewModel vm = new MainChatViewModel();

        /// <summary>
        /// Set while the oldest admin message is removed, so the Android scroll handler ignores the
        /// removal event.
        /// </summary>
        private bool isUpdatingCollection = false;

        public ChatBox()
        {
            // Font size and colour are copied from settings before the view model becomes the
            // binding context, so the first bind uses them.
            vm.ChatFontSize = SettingsImplementationChanges.ChatFontSize;
            vm.PlayerChatColor = SettingsImplementationChanges.PColor;
            this.BindingContext = vm;
            ChatMsgUpdate += ChatBox_ChatMsgUpdate;
            InitializeComponent();
            if (Device.RuntimePlatform == Device.Android)
            {
                // Scrolls to the last message without animation; this is marshalled to the main
                // thread because the change may be raised off it.
                vm.Messages.CollectionChanged += (s, e) =>
                {
                    Device.BeginInvokeOnMainThread(() =>
                    {
                        try
                        {
                            var lastItem = vm.Messages.LastOrDefault();
                            MessagesListView.ScrollTo(lastItem, ScrollToPosition.MakeVisible, false);
                        }
                        catch (Exception ex)
                        {
                            ModCommon.TraceLog("Error Messages CollectionChanged " + ex.Message.ToString() + ex.StackTrace);
                        }
                    });
                };

                vm.AdminMessages.CollectionChanged += (s, e) =>
                {
                    // Skipped during trimming; the Add that came just before already fired this
                    // handler and scrolled.
                    if (isUpdatingCollection) { return; }
                    Device.BeginInvokeOnMainThread(() =>
                    {
                        try
                        {
                            if (vm.AdminMessages != null && vm.AdminMessages.Count > 0)
                            {
                                var lastItem = vm.AdminMessages.LastOrDefault();
                                AdminChatListView.ScrollTo(lastItem, ScrollToPosition.MakeVisible, false);
                            }
                        }
                        catch (Exception ex)
                        {
                            ModCommon.TraceLog("Error ChatBox CollectionChanged " + ex.Message.ToString() + ex.StackTrace);
                        }
                    });
                };

                MaxScreenHeight = App.DisplayScreenHeight / App.DSF;
                // Integer division keeps about two rows per 20 units of height, e.g. a height of
                // 800 gives 800 / 20 * 2 = 80 messages.
                MaxMsgCount = (int)MaxScreenHeight / 20 * 2;
            }

        }

        /// <summary>
        /// Adds the message first, then removes at most one item from the front. The list therefore
        /// settles at MaxMsgCount once full. The flag is reset in finally even if the removal
        /// throws.
        /// </summary>
        private Task ChatBox_ChatMsgUpdate(AdminMessage aMessage)
        {
            try
            {
                vm.AdminMessages.Add(aMessage);
                isUpdatingCollection = true;

                try
                {
                    if (MaxMsgCount > 0)
                        if (vm.AdminMessages.Count > MaxMsgCount)
                            vm.AdminMessages.Remove(vm.AdminMessages.ElementAt(0));
                }
                catch (Exception ex) { ModCommon.TraceLog("Error ChatBox ChatBox_ChatMsgUpdate[INNER] " + ex.Message.ToString() + ex.StackTrace); }


            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error ChatBox ChatBox_ChatMsgUpdate " + ex.Message.ToString() + ex.StackTrace);
            }
            finally
            {
                isUpdatingCollection = false;
            }

            // The work is synchronous, so an already completed task is returned.
            return Task.CompletedTask;
        }
        protected override void OnAppearing()
        {
            base.OnAppearing();

            Device.BeginInvokeOnMainThread(() =>
            {
                try
                {
                    // The dealer tab counts as selected while its background is fully opaque, and
                    // this restores its list's visibility when the page reappears.
                    if (ImgDealerChatTabBG.Opacity == 1)// Default Select Tab
                    {
                        ImgDealerChatTabBG.Opacity = 1;
                        ImgPlayerChatTabBG.Opacity = 0;
                        MessagesListView.IsVisible = false;
                        AdminChatListView.IsVisible = true;
                    }
                    // Both lists are scrolled on every appearance, even the hidden one, so
                    // switching tabs shows the newest item.
                    if (vm.Messages.Count > 0)
                    {
                        var lastItem = vm.Messages[vm.Messages.Count - 1];
                        MessagesListView.ScrollTo(lastItem, ScrollToPosition.MakeVisible, false);
                    }
                    if (vm.AdminMessages.Count > 0)
                    {
                        var lastItem = vm.AdminMessages[vm.AdminMessages.Count - 1];
                        AdminChatListView.ScrollTo(lastItem, ScrollToPosition.MakeVisible, false);
                    }
                }
                catch (Exception ex) { ModCommon.TraceLog("Error Chatbox OnAppearing " + ex.Message.ToString() + ex.StackTrace); }
            });
        }
        public void OnMessageSend(object sender, EventArgs args)
        {
            try
            {
                // Whitespace-only text is not sent, but the box is still cleared below.
                if (!string.IsNullOrEmpty(vm.OutGoingText.ToString().Trim()))
                {
                    // Newlines are replaced with the literal "//n" before sending.
                    if (vm.OutGoingText.Contains("\n"))
                        vm.OutGoingText = vm.OutGoingText.Replace("\n", "//n");

                    ChatCommand?.Invoke(new string[] { "SENDCHAT", vm.OutGoingText.ToString().Trim() });
                }
                vm.OutGoingText = string.Empty;
            }
            catch (Exception ex) { ModCommon.TraceLog("Error OnMessageSend " + ex.Message.ToString() + ex.StackTrace); }
        }
        /// <summary>
        /// Expects cmdArray[0] to be the sender, [1] the text and [2] the avatar. A shorter array
        /// throws and is only logged.
        /// </summary>
        public void ReceiveChat(string[] cmdArray)
        {
            try
            {
                bool incomming = false; string datetime = string.Empty;
                // A sender equal to the current user's email marks the message as outgoing and
                // shows only the time. Other senders get the time plus their name, e.g. "14:05
                // alice".
                if (App.objMainUserViewModel.UserEmail == cmdArray[0].ToString().Trim())
                {
                    incomming = false;
                    datetime = string.Format("{0:HH:mm}", DateTime.Now);
                }
                else
                {
                    incomming = true;
                    datetime = string.Format("{0:HH:mm}   {1}", DateTime.Now, cmdArray[0].Trim());
                }
                Message newMessage = new Message
                {
                    Text = cmdArray[1].ToString(), IsIncoming = incomming,
                    TimeNPlayerName = datetime, PlayerAvatar = cmdArray[2],
                    ChatFontSize = SettingsImplementationChanges.ChatFontSize, PlayerChatColor = SettingsImplementationChanges.PColor,
                };
                vm.Messages.Add(newMessage);

                // The same chat line is copied into the admin log as "sender : text" in the player
                // colour, so it shows in both tabs.
                AdminMessage aMessage = new AdminMessage
                {
                    TimeNPlayerName = cmdArray[0].Trim(),
                    Text = cmdArray[0].Trim() + " : " + cmdArray[1].ToString(),
                    IsAdminMessage = false, MessageColor = SettingsImplementationChanges.PColor, AdminMessageFontSize = SettingsImplementationChanges.ChatFontSize
                };
                ChatMsgUpdate?.Invoke(aMessage);
            }
            catch (Exception ex) { ModCommon.TraceLog("Error ChatBox-ReceiveChat " + ex.Message.ToString()); }
        }
        /// <summary>
        /// Picks a colour by substring, checked in order. "Dealing" without '*', or any "shows",
        /// uses the dealer colour. Otherwise "win" or "won" uses the win colour. Anything else uses
        /// the player colour. So "Dealing *flop" with "won" in it gets the win colour.
        /// </summary>
        public void AddMessagesToChat(string message)
        {
            try
            {
                AdminMessage aMessage = new AdminMessage();

                if ((message.Contains("Dealing") && !message.Contains('*')) || message.Contains("shows"))
                {
                    aMessage.MessageColor = SettingsImplementationChanges.DColor;
                }
                else if (message.Contains("win") || message.Contains("won"))
                {
                    aMessage.MessageColor = SettingsImplementationChanges.WColor;
                }
                else
                {
                    aMessage.MessageColor = SettingsImplementationChanges.PColor;
                }
                aMessage.AdminMessageFontSize = SettingsImplementationChanges.ChatFontSize;
                aMessage.AdminText = message;
                aMessage.Text = message;
                aMessage.IsAdminMessage = true;

                ChatMsgUpdate?.Invoke(aMessage);
            }
            catch (Exception ex) { ModCommon.TraceLog("Error ChatBox-AddMessagesToChat " + ex.Message.ToString()); }
        }
        private async void OnBtnClosePopup(object sender, EventArgs args)
        {
            try
            {
                
                // Closes every popup on the stack, not only this one.
                if (PopupNavigation.Instance.PopupStack.Any())
                {
                    await PopupNavigation.Instance.PopAllAsync(true);
                }
            }
            catch (Exception ex) { ModCommon.TraceLog("Error ChatBox-OnBtnClosePopup " + ex.Message.ToString()); }
        }

        /// <summary>
        /// Tabs are switched by swapping background opacity and list visibility; OnAppearing reads
        /// the opacity back as the selection.
        /// </summary>
        private void PlayerChat_Clicked(object sender, EventArgs e)
        {
            try
            {
                ImgPlayerChatTabBG.Opacity = 1;
                ImgDealerChatTabBG.Opacity = 0;
                MessagesListView.IsVisible = true;
                AdminChatListView.IsVisible = false;
            }
            catch (Exception ex) { }
        }

        private void AdminChat_Clicked(object sender, EventArgs e)
        {
            try
            {
                ImgDealerChatTabBG.Opacity = 1;
                ImgPlayerChatTabBG.Opacity = 0;
                MessagesListView.IsVisible = false;
                AdminChatListView.IsVisible = true;
            }
            catch (Exception ex) { }
        }

        private void TxtMessage_TextChanged(object sender, TextChangedEventArgs e)
        {
            try 
            {
                // Keeps only the first 65 characters. Setting the trimmed text raises this event
                // again with length 65, which then changes nothing.
                if(e.NewTextValue != null && e.NewTextValue.Length > 65)
                {
                    vm.OutGoingText = vm.OutGoingText.Remove(65);
                }
            }catch(Exception ex) { ModCommon.TraceLog("Error ChatBox-TxtMessage_TextChanged " + ex.Message.ToString()); }
        }

        protected override bool OnBackButtonPressed()
        {
            // Returns false, so the back press is not marked as handled here.
            return false;
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            IsPageOpen = false;
        }

        /// <summary>
        /// Runs the same Dispose path as an explicit call; after that, Dispose(bool) only sets the
        /// flag.
        /// </summary>
        ~ChatBox()
        {
            Dispose();
        }

        private bool disposed = false;

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Only records that disposal happened; repeat calls return straight away.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (disposed)
                return;
            disposed = true;
        }
    }
}
