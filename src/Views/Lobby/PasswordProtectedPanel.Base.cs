/*
 * Declares the callback for a password check result and the popup page class.
 */
using System.Threading.Tasks;
using Rg.Plugins.Popup.Pages;

namespace BraroDex.Views.Lobby
{
    public delegate Task ProtectedTableCommandDelegate(bool IsPasswordOK);

    public partial class PasswordProtectedPanel : PopupPage
    {
    }
}
