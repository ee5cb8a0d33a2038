namespace BraroDex.Droid
{
    // The drawable ids the head uses (an Android build generates them from Resources/drawable; that folder is not in the tree).
    public partial class Resource
    {
        public partial class Drawable
        {
            public const int BombAnimation = 0x7f020000;
            public const int CockAnimation = 0x7f020001;
            public const int CoinAnimation = 0x7f020002;
            public const int DogAnimation = 0x7f020003;
            public const int GhostAnimation = 0x7f020004;
            public const int KissAnimation = 0x7f020005;
            public const int MoneyMakerAnimation = 0x7f020006;
            public const int RoseAnimation = 0x7f020007;
            public const int TomatoAnimation = 0x7f020008;
            public const int TurtleAnimation = 0x7f08026d;
            public const int WaterAnimation = 0x7f020009;
            public const int WinnerAnimation = 0x7f02000a;
        }
    }
}
