/*
 * Bindable state for a chat panel: one observable collection for player messages, one for admin
 * messages, the text being typed, and font size and player colour settings, each raising change
 * notification by explicit name through SetProperty. The constructor creates both collections, so
 * bindings start on empty lists rather than null. The two commands and MySeatNo are plain
 * properties with no notification.
 */
using System.Collections.ObjectModel;

using BraroDex.Models;

namespace BraroDex.ViewModels.Chat
{
    public class MainChatViewModel : ChangePropertyClass
    {
        private ObservableCollection<Message> messages;
        private ObservableCollection<AdminMessage> adminMessages;

        public ObservableCollection<Message> Messages
        {
            get { return this.messages; }
            set
            {
                this.SetProperty(ref messages, value, "Messages");
            }
        }

        public ObservableCollection<AdminMessage> AdminMessages
        {
            get { return this.adminMessages; }
            set
            {
                this.SetProperty(ref adminMessages, value, "AdminMessages");
            }
        }

        private string outgoingText = string.Empty;

        public string OutGoingText
        {
            get { return this.outgoingText; }
            set
            {
                this.SetProperty(ref outgoingText, value, "OutGoingText");
            }
        }

        public System.Windows.Input.ICommand SendCommand { get; set; }

        public System.Windows.Input.ICommand LocationCommand { get; set; }
        public int MySeatNo { get; set; }

        /// <summary>
        /// These backing fields are public, so writing them directly skips the change notification
        /// the matching properties raise.
        /// </summary>
        public string _ChatFontSize;
        public string _PlayerChatColor;

        public MainChatViewModel()
        {
            this.Messages = new ObservableCollection<Message>();
            this.AdminMessages = new ObservableCollection<AdminMessage>();
        }

        public string ChatFontSize
        {
            get { return _ChatFontSize; }
            set
            {
                SetProperty(ref _ChatFontSize, value, "ChatFontSize");
            }
        }

        public string PlayerChatColor
        {
            get { return _PlayerChatColor; }
            set
            {
                SetProperty(ref _PlayerChatColor, value, "PlayerChatColor");
            }
        }
    }
}
