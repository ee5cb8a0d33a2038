/*
 * Declares an awaitable delegate that receives one AdminMessage.
 */
using System.Threading.Tasks;
using BraroDex.Models;

namespace BraroDex.Views.Chat
{
    public delegate Task ChatAddDelegate(AdminMessage aMessage);
}
