// Stand-in for the Tracking analytics SDK (Reyun): records each call in `events` and writes it to
// standard error. There is no device here, so getDeviceId answers "unknown", as the SDK does when
// it cannot read one.
using System;
using System.Collections.Generic;
using System.Globalization;

public class Tracking
{
    public static Tracking Instance { get; } = new Tracking();

    /// <summary>What the game told the tracker, one line a call, e.g. "setEvent event_1".</summary>
    public readonly List<string> events = new List<string>();

    public void init(string appKey, string channelId) => Record("init " + appKey + " " + channelId);

    public string getDeviceId() => "unknown";

    public void register(string account) => Record("register " + account);

    public void setEvent(string eventName) => Record("setEvent " + eventName);

    /// <summary>A payment: order number, payment type, currency and amount.</summary>
    public void setryzf(string transactionId, string paymentType, string currencyType, float currencyAmount) =>
        Record("setryzf " + transactionId + " " + paymentType + " " + currencyType + " " + currencyAmount.ToString(CultureInfo.InvariantCulture));

    void Record(string line)
    {
        events.Add(line);
        Console.Error.WriteLine("[Tracking] " + line);
    }
}
