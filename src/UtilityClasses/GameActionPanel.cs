/*
 * Names the action panels a game table can show. The underlying values follow declaration order
 * from 0, so reordering changes any number stored or cast from them.
 */
namespace BraroDex.UtilityClasses
{
    public enum GameActionPanel
    {
        HIDEPANEL,
        INPANEL,
        OUTPANEL,
        INFOPANEL,
        CONFIRMPANEL,
        ALLINBUTTONSHOW,
        SITBACKPANEL,
        IAMBACKPANEL,
        NEWGAMEPANEL,
        WATTINGPLAYERSPANEL,
        INVITEFRIENDPANEL,
        SHOWMUCKPANEL,
        RITPANEL,
        POSTSBBLINDPANEL,
        POSTBBBLINDPANEL,
        POSTMISBBLINDPANEL,
        POSTMISSBLINDPANEL,
        REUBUYPANEL,
        ADDONPANEL,
        JOINWAITLISTPANEL,
        WAITRANKPANEL,
        WININGPANEL
    }
}
