// Stand-in for the ByteDance (Pangle / 穿山甲) ad SDK's Unity side: SDK, AdNative, AdSlot.
// A plain ad service: every load is answered at once (before the Load call returns) through the
// listener interfaces in src/ByteDance/Union; an ad slot without a code id gets OnError(40006, ...).
// Showing an ad plays it to its end; see the ad classes (Ads.cs) and the Java side (JavaSide.cs).
namespace ByteDance.Union
{
    public static class SDK
    {
        public static AdNative CreateAdNative() => new AdNative();
    }

    public sealed class AdSlot
    {
        internal string codeId;
        internal float expressWidth, expressHeight;
        internal string rewardName = "";
        internal int rewardAmount;
        internal int adCount = 1;

        public sealed class Builder
        {
            readonly AdSlot slot = new AdSlot();

            public Builder SetCodeId(string codeId) { slot.codeId = codeId; return this; }
            public Builder SetExpressViewAcceptedSize(float width, float height) { slot.expressWidth = width; slot.expressHeight = height; return this; }
            public Builder SetRewardName(string name) { slot.rewardName = name; return this; }
            public Builder SetRewardAmount(int amount) { slot.rewardAmount = amount; return this; }
            public Builder SetAdCount(int count) { slot.adCount = count; return this; }
            public AdSlot Build() => slot;
        }
    }

    public sealed class AdNative
    {
        const int NoCodeId = 40006;

        static bool Invalid(AdSlot slot) => string.IsNullOrEmpty(slot.codeId);

        public void LoadExpressRewardAd(AdSlot slot, IRewardVideoExpressAdListener listener)
        {
            if (Invalid(slot)) { listener.OnError(NoCodeId, "code id is empty"); return; }
            listener.OnRewardVideoAdLoad(new RewardVideoExpressAd(slot));
            listener.OnRewardVideoCached();
        }

        public void LoadFullScreenVideoAd(AdSlot slot, IFullScreenVideoAdListener listener)
        {
            if (Invalid(slot)) { listener.OnError(NoCodeId, "code id is empty"); return; }
            listener.OnFullScreenVideoAdLoad(new FullScreenVideoAd());
            listener.OnFullScreenVideoCached();
        }

        // Express (template) ads: the listener gets the Java list of TTNativeExpressAd objects
        // (adCount of them), which the game drives through the Java bridge (see JavaSide.cs).
        public void LoadNativeExpressAd(AdSlot slot, INativeExpressAdListener listener)
        {
            if (Invalid(slot)) { listener.OnError(NoCodeId, "code id is empty"); return; }
            listener.onNativeExpressAdLoad(JavaSide.NewExpressAdList(slot));
        }
    }
}
