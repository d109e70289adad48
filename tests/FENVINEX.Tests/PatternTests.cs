/*
 * Exercises the pattern components by wiring their Out_ events to local lists, feeding values
 * through their In_ methods and asserting the exact contents and order of what was emitted. Joins,
 * splits and converters run synchronously, so results are checked right after the calls. The
 * Asynchronizer test instead waits on a CountdownEvent for handlers run on other threads. The
 * Synchronizer test installs a recording SynchronizationContext only while the components are
 * constructed.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using FENVINEX.Patterns;
using Xunit;

namespace FENVINEX.Tests
{
    public class PatternTests
    {
        [Fact]
        public void JoinToCustomType_ThreeInputs_EmitsWhenAllArrivedAndAgainWithLatestValues()
        {
            var join = new JoinToCustomType<string, string, string, Tuple<string, string, string>>();
            var outputs = new List<Tuple<string, string, string>>();
            join.Out_Output += outputs.Add;

            join.In_Input1("a1");
            join.In_Input2("b1");
            // Two of three inputs have arrived, so nothing may be emitted yet. Input 3 then
            // completes the set and emits (a1,b1,c1), and replacing input 1 emits again with the
            // kept b1 and c1.
            Assert.Empty(outputs);
            join.In_Input3("c1");
            join.In_Input1("a2");

            Assert.Equal(new[] { Tuple.Create("a1", "b1", "c1"), Tuple.Create("a2", "b1", "c1") }, outputs);
        }

        [Fact]
        public void JoinToTuple_KeepsEmitting_AutoResetEmitsOncePerPair_ManualResetWaitsAfterReset()
        {
            var plain = new JoinToTuple<string, int>();
            var auto = new AutoResetJoinToTuple<string, int>();
            var manual = new ManualResetJoinToTuple<string, int>();
            var plainOut = new List<Tuple<string, int>>();
            var autoOut = new List<Tuple<string, int>>();
            var manualOut = new List<Tuple<string, int>>();
            plain.Out_Output += plainOut.Add;
            auto.Out_Output += autoOut.Add;
            manual.Out_Output += manualOut.Add;

            // The same sequence a, 1, 2 goes through all three variants, typed as their common
            // base. The plain join emits (a,1) and (a,2). The auto-reset join emits only (a,1)
            // because the pair is consumed. The manual-reset join keeps emitting like the plain
            // one until Reset.
            foreach (var join in new JoinToCustomType<string, int, Tuple<string, int>>[] { plain, auto, manual })
            {
                join.In_Input1("a");
                join.In_Input2(1);
                join.In_Input2(2);
            }
            // After Reset the manual join waits for both inputs again: 3 alone emits nothing, and
            // b then completes (b,3). The argument given to Reset has no effect on the expected
            // outputs.
            manual.Reset("ignored");
            manual.In_Input2(3);
            manual.In_Input1("b");

            Assert.Equal(new[] { Tuple.Create("a", 1), Tuple.Create("a", 2) }, plainOut);
            Assert.Equal(new[] { Tuple.Create("a", 1) }, autoOut);
            Assert.Equal(new[] { Tuple.Create("a", 1), Tuple.Create("a", 2), Tuple.Create("b", 3) }, manualOut);
        }

        [Fact]
        public void JoinToCustomType_OutputWithoutMatchingConstructor_Throws()
        {
            // Construction itself is expected to throw when the output type, here Uri, offers no
            // constructor taking the input types, for both the two-input and the three-input form.
            Assert.Throws<InvalidOperationException>(() => new JoinToCustomType<string, string, Uri>());
            Assert.Throws<InvalidOperationException>(() => new JoinToCustomType<string, string, string, Uri>());
        }

        [Fact]
        public void JoinToMultipleArguments_EmitsBothArgumentsOncePerPair()
        {
            var join = new JoinToMultipleArguments<string, int>();
            var outputs = new List<string>();
            join.Out_Output += (s, t) => outputs.Add(s + t);

            join.In_Input1("a");
            join.In_Input1("b");
            join.In_Input2(1);
            join.In_Input2(2);

            // Input 1 is overwritten from a to b before any pair exists. After b1 is emitted both
            // slots count as consumed, so 2 arriving alone emits nothing, leaving the single
            // output b1.
            Assert.Equal(new[] { "b1" }, outputs);
        }

        [Fact]
        public void Split_ByTypeReadsDistinctPropertiesOrPassesInputOn_FactoriesAndArgumentsInOrder()
        {
            var outputs = new List<object>();
            // A Tuple of two strings is split into Item1 then Item2, so x and y arrive in that
            // order.
            var byProperty = new Split<Tuple<string, string>, string, string>();
            byProperty.Out_Output1 += outputs.Add;
            byProperty.Out_Output2 += outputs.Add;
            // For a string input, the string output receives the input itself and the int output
            // receives 3 for abc, its Length.
            var byIdentity = new Split<string, string, int>();
            byIdentity.Out_Output1 += outputs.Add;
            byIdentity.Out_Output2 += i => outputs.Add(i);
            // Explicit factories replace the default mapping: ab gives 2 * 10 = 20 and ab?.
            var byFactory = new Split<string, int, string>(s => s.Length * 10, s => s + "?");
            byFactory.Out_Output1 += i => outputs.Add(i);
            byFactory.Out_Output2 += outputs.Add;
            var plain = new Split();
            plain.Out_Output1 += () => outputs.Add("first");
            plain.Out_Output2 += () => outputs.Add("second");
            var two = new SplitArguments<string, int>();
            two.Out_Output1 += outputs.Add;
            two.Out_Output2 += i => outputs.Add(i);
            var three = new SplitArguments<string, int, bool>();
            three.Out_Output1 += outputs.Add;
            three.Out_Output2 += i => outputs.Add(i);
            three.Out_Output3 += b => outputs.Add(b);

            byProperty.In_Input(Tuple.Create("x", "y"));
            byIdentity.In_Input("abc");
            byFactory.In_Input("ab");
            plain.In_Input();
            two.In_Input("s", 2);
            three.In_Input("r", 3, true);

            // The expected list fixes the order across components and, within each one, output 1
            // before output 2 and then 3.
            Assert.Equal(new object[] { "x", "y", "abc", 3, 20, "ab?", "first", "second", "s", 2, "r", 3, true }, outputs);
        }

        [Fact]
        public void ConvertToStream_SendsEachItemThenTheEndValueThenEndOfStream()
        {
            var outputs = new List<string>();
            // The constructor argument is sent as one extra value after the items, and
            // Out_EndOfStream follows it.
            var stream = new ConvertToStream<string>("<end>");
            stream.Out_NextValue += outputs.Add;
            stream.Out_EndOfStream += () => outputs.Add("ended");
            var empty = new ConvertToStream<int>();
            var emptyOutputs = new List<int>();
            empty.Out_NextValue += emptyOutputs.Add;

            stream.In_Input(new[] { "a", "b" });
            // No end value is given here, so the single expected 0 is default(int), sent even
            // though the array is empty.
            empty.In_Input(new int[0]);

            Assert.Equal(new[] { "a", "b", "<end>", "ended" }, outputs);
            Assert.Equal(new[] { 0 }, emptyOutputs);
        }

        [Fact]
        public void Converters_WrapTriggerAndStreamTheirInput()
        {
            var outputs = new List<object>();
            var enumerable = new ConvertToEnumerable<string>();
            enumerable.Enumerable += items => outputs.Add(string.Join(",", items));
            var trigger = new ConvertToTrigger<int>();
            trigger.Out_Output += () => outputs.Add("triggered");
            var standardEvent = new ConvertStandardEventToStreamArgs.StandardEventToStream();
            standardEvent.Out_Output += args => outputs.Add(args.Sender);
            standardEvent.Out_Output += args => outputs.Add(args.Args);

            // SingleItem wraps one item so the joined text is just only. The trigger drops its 7
            // and fires with no arguments. The event converter packs sender and args into one
            // object read back through Sender and Args.
            enumerable.SingleItem("only");
            trigger.In_Input(7);
            standardEvent.In_Input("sender", EventArgs.Empty);
            // Nothing is wired to the terminator, so the call only has to complete without adding
            // to outputs.
            new Terminator<string>().In_Input("dropped");

            Assert.Equal(new object[] { "only", "triggered", "sender", EventArgs.Empty }, outputs);
        }

        [Fact]
        public void Asynchronizer_RaisesOnAnotherThread_LockedRunsOneAtATime()
        {
            int callerThread = Thread.CurrentThread.ManagedThreadId;
            var typed = new Asynchronizer<int>(ThreadOptions.IsBackgroundThread, LockOptions.LockedThread);
            var plain = new Asynchronizer(ThreadOptions.IsIndipendantThread, LockOptions.UnlockedThread);
            int running = 0, maxRunning = 0, otherThreads = 0;
            // Three typed inputs and one plain input give four Signal calls, which matches the
            // count of 4.
            var done = new CountdownEvent(4);
            typed.Out_Output += i =>
            {
                int now = Interlocked.Increment(ref running);
                maxRunning = Math.Max(maxRunning, now);
                // The sleep keeps each typed handler running long enough that overlapping handlers
                // would push maxRunning above 1. LockedThread is expected to hold it at 1.
                Thread.Sleep(30);
                if (Thread.CurrentThread.ManagedThreadId != callerThread) Interlocked.Increment(ref otherThreads);
                Interlocked.Decrement(ref running);
                done.Signal();
            };
            plain.Out_Output += () =>
            {
                if (Thread.CurrentThread.ManagedThreadId != callerThread) Interlocked.Increment(ref otherThreads);
                done.Signal();
            };

            typed.In_Input(1);
            typed.In_Input(2);
            typed.In_Input(3);
            plain.In_Input();

            Assert.True(done.Wait(5000));
            Assert.Equal(1, maxRunning);
            // All four handlers, typed and plain, must have run on a thread other than the test
            // thread.
            Assert.Equal(4, otherThreads);
        }

        /// <summary>
        /// Counts Send calls and runs the callback inline on the calling thread, so outputs keep
        /// call order and can be asserted right away.
        /// </summary>
        private class RecordingContext : SynchronizationContext
        {
            public int Sends;

            public override void Send(SendOrPostCallback d, object state)
            {
                Sends++;
                d(state);
            }
        }

        [Fact]
        public void Synchronizer_RaisesThroughTheContextCapturedAtCreation()
        {
            var outputs = new List<string>();
            var context = new RecordingContext();
            SynchronizationContext before = SynchronizationContext.Current;
            // The context is current only while the two synchronizers are built and is restored
            // before Process runs. Two Sends therefore show that each synchronizer uses the
            // context captured at construction.
            SynchronizationContext.SetSynchronizationContext(context);
            var typed = new Synchronizer<string>();
            var plain = new Synchronizer();
            SynchronizationContext.SetSynchronizationContext(before);
            typed.Result += outputs.Add;
            plain.Result += () => outputs.Add("plain");

            typed.Process("typed");
            plain.Process();

            Assert.Equal(new[] { "typed", "plain" }, outputs);
            Assert.Equal(2, context.Sends);
        }
    }
}
