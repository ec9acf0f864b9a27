/*
 * Tests CrossModuleCommunication<T>: Publish reaches the subscribers of that event type on their
 * chosen DispatchThread, and Ask gathers one reply per plugin name from query subscribers.
 * Subscriptions are made per event type, so giving each test its own event class keeps tests from
 * reaching one another's subscribers.
 */
using System.Collections.Generic;
using System.Threading;
using WelbeLio.App;
using WelbeLio.BaseClasses;
using Xunit;

namespace WelbeLio.Tests
{
    public class PublishedXME : ICrossModuleEvent { public string EventTarget { get; set; } }
    public class UnrelatedXME : ICrossModuleEvent { public string EventTarget { get; set; } }
    public class AnsweredXME : ICrossModuleEvent { public string EventTarget { get; set; } }
    public class TwiceAnsweredXME : ICrossModuleEvent { public string EventTarget { get; set; } }
    public class UnansweredXME : ICrossModuleEvent { public string EventTarget { get; set; } }

    public class CrossModuleCommunicationTests
    {
        [Fact]
        public void PublishReachesEachDispatchThreadOfThatEventTypeOnly()
        {
            // With no UI dispatcher set, the UIThread subscriber is expected to run before Publish
            // returns, which is why received already holds ui:x at the assert.
            AppCore.UIDispatcher = null;
            var received = new List<string>();
            var background = new ManualResetEvent(false);
            CrossModuleCommunication<PublishedXME>.Subscribe(e => received.Add("same:" + e.EventTarget));
            CrossModuleCommunication<PublishedXME>.Subscribe(e => received.Add("ui:" + e.EventTarget), DispatchThread.UIThread);
            CrossModuleCommunication<PublishedXME>.Subscribe(e => background.Set(), DispatchThread.BackgroundThread);
            CrossModuleCommunication<UnrelatedXME>.Subscribe(e => received.Add("unrelated"));

            CrossModuleCommunication<PublishedXME>.Publish(new PublishedXME { EventTarget = "x" });

            // The order of entries follows the order of subscription, and the unrelated subscriber
            // adds nothing.
            Assert.Equal(new[] { "same:x", "ui:x" }, received);
            // Background delivery is asynchronous, so the test waits up to 5000 ms for the signal
            // instead of checking received.
            Assert.True(background.WaitOne(5000));
        }

        [Fact]
        public void AskGathersOneReplyPerPlugin()
        {
            CrossModuleCommunication<AnsweredXME>.SubscribeForQuery("A", q => "a:" + q.EventTarget);
            CrossModuleCommunication<AnsweredXME>.SubscribeForQuery("B", q => "b:" + q.EventTarget);
            CrossModuleCallbackData[] replies = null;

            CrossModuleCommunication<AnsweredXME>.Ask(new AnsweredXME { EventTarget = "q" }, r => replies = r);

            // Reading replies right after Ask means the callback is expected to run before Ask
            // returns.
            Assert.Equal(2, replies.Length);
            Assert.Contains(replies, r => r.PluginName == "A" && (string)r.PluginReply == "a:q");
            Assert.Contains(replies, r => r.PluginName == "B" && (string)r.PluginReply == "b:q");
        }

        [Fact]
        public void AskRefusesAPluginSubscribedTwiceAndAnswersEmptyWithoutSubscribers()
        {
            CrossModuleCommunication<TwiceAnsweredXME>.SubscribeForQuery("A", q => 1);
            CrossModuleCommunication<TwiceAnsweredXME>.SubscribeForQuery("A", q => 2);
            CrossModuleCallbackData[] replies = null;

            // Two query subscriptions under plugin name A make Ask throw before it calls back, so
            // replies stays null.
            Assert.Throws<CrossModuleQueryException>(() => CrossModuleCommunication<TwiceAnsweredXME>.Ask(new TwiceAnsweredXME(), r => replies = r));
            Assert.Null(replies);

            CrossModuleCommunication<UnansweredXME>.Ask(new UnansweredXME(), r => replies = r);
            // Without query subscribers the callback still runs, and gets an empty array rather
            // than null.
            Assert.Empty(replies);
        }

        [Fact]
        public void PluginFilterPublishesItselfOnEachChange()
        {
            var filter = new PlugInFilter();
            int published = 0;
            CrossModuleCommunication<PlugInFilter>.Subscribe(f => { if (f == filter) published++; });

            filter.PluginTitle = "Title";
            filter.CurrentItem = new FilterItem();
            filter.FilterItemList.Add(new FilterItem());
            filter.ButtonState = true;
            filter.ButtonCommandHandler = new DelegateCommand(() => { }, StateManager.LockType.None);

            // One publish per change: the title, the current item, an item added to
            // FilterItemList, the button state and the command.
            Assert.Equal(5, published);
        }
    }
}
