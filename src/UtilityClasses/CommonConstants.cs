namespace BraroDex.UtilityClasses
{
    /// <summary>
    /// Names of the game table animations (the animation handles passed to Animate/AnimationIsRunning).
    /// </summary>
    public static class CommonConstants
    {
        /// <summary>
        /// Values follow declaration order starting at 0, so reordering members changes any value
        /// that is stored or compared as an integer.
        /// </summary>
        public enum TableCardAnim
        {
            TABLECARD1,
            TABLECARD2,
            TABLECARD3,
            TABLECARD4,
            TABLECARD5
        }

        public enum MainPotAnimations
        {
            MovePotToWinner
        }
    }
}
