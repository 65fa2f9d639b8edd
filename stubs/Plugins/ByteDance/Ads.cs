// Stand-in for the ByteDance ad SDK's video ad classes and their interaction listeners, and the
// ad types that src's listener interfaces name but nothing here loads.
// Show*VideoAd plays the video to its end: the callbacks run on the next frame through
// UnityDispatcher, in the order OnAdShow, OnVideoComplete, (reward ads) OnRewardVerify(true,
// amount, name), OnAdClose. A full-screen video writes "[Ads] full-screen video plays" to standard error.
namespace ByteDance.Union
{
    public interface IRewardAdInteractionListener
    {
        void OnAdShow();
        void OnVideoComplete();
        void OnRewardVerify(bool rewardVerify, int rewardAmount, string rewardName);
        void OnAdClose();
    }

    public interface IFullScreenVideoAdInteractionListener
    {
        void OnAdShow();
        void OnVideoComplete();
        void OnAdClose();
    }

    public class RewardVideoAd
    {
        readonly AdSlot slot;
        IRewardAdInteractionListener listener;

        internal RewardVideoAd(AdSlot slot) { this.slot = slot; }

        public void SetRewardAdInteractionListener(IRewardAdInteractionListener listener) { this.listener = listener; }

        public void ShowRewardVideoAd()
        {
            IRewardAdInteractionListener l = listener;
            if (l == null) return;
            UnityDispatcher.PostTask(l.OnAdShow);
            UnityDispatcher.PostTask(l.OnVideoComplete);
            UnityDispatcher.PostTask(() => l.OnRewardVerify(true, slot.rewardAmount, slot.rewardName));
            UnityDispatcher.PostTask(l.OnAdClose);
        }
    }

    // The express (template) variant of the reward video: loaded through LoadExpressRewardAd.
    public sealed class RewardVideoExpressAd : RewardVideoAd
    {
        internal RewardVideoExpressAd(AdSlot slot) : base(slot) { }
    }

    public sealed class FullScreenVideoAd
    {
        IFullScreenVideoAdInteractionListener listener;

        public void SetFullScreenVideoAdInteractionListener(IFullScreenVideoAdInteractionListener listener) { this.listener = listener; }

        public void ShowFullScreenVideoAd()
        {
            IFullScreenVideoAdInteractionListener l = listener;
            if (l == null) return;
            System.Console.Error.WriteLine("[Ads] full-screen video plays");
            UnityDispatcher.PostTask(l.OnAdShow);
            UnityDispatcher.PostTask(l.OnVideoComplete);
            UnityDispatcher.PostTask(l.OnAdClose);
        }
    }

    // Named by src's listener interfaces; no load here makes them.
    public sealed class BannerAd { }
    public sealed class DrawFeedAd { }
    public sealed class FeedAd { }
    public sealed class InteractionAd { }
    public sealed class NativeAd { }
    public sealed class SplashAd { }
}
