/*
 * Shared contract for reading the installed app's version text, implemented per platform.
 */
namespace BraroDex.Models
{
    public interface AppVersionBuild
    {
        string GetVersionNumber();
    }
}
