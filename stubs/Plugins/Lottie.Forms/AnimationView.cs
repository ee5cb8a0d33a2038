// Stand-in for Lottie.Forms: AnimationView, a view that would play a Lottie JSON animation (kept as set, not drawn).
using Xamarin.Forms;

namespace Lottie.Forms
{
    public class AnimationView : View
    {
        /// <summary>The animation file name (e.g. "winneranim.json").</summary>
        public string Animation { get; set; }
        public bool Loop { get; set; }
        public bool AutoPlay { get; set; }

        public void Play()
        {
        }

        public void Pause()
        {
        }
    }
}
