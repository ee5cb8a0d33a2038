/*
 * Has no members, so an instance carries no data of its own.
 */
namespace BraroDex.Models
{
    public class UploadKYCDocument_Requests
    {
    }
}
