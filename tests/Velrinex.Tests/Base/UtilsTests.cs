using System;
using System.Collections.Generic;
using System.Threading;
using Velrinex.Client.Common.Utils;
using Velrinex.Client.Common.Utils.Helpers;
using Xunit;
using Timer = Velrinex.Client.Common.Utils.Timer.Timer;

namespace Velrinex.Tests.Base
{
    public class UtilsTests
    {
        [Fact]
        public void OneShotTimerFiresOnceAndDisablesItself()
        {
            using var fired = new ManualResetEventSlim();
            var count = 0;
            var timer = new Timer(20) { AutoReset = false };
            timer.Elapsed += (s, e) => { Interlocked.Increment(ref count); fired.Set(); };

            timer.Start();

            // Waiting up to 5 seconds, rather than a fixed sleep, lets slow machines pass.
            Assert.True(fired.Wait(TimeSpan.FromSeconds(5)));
            // 100 ms is five 20 ms intervals, long enough for a wrongly repeating timer to fire
            // again.
            Thread.Sleep(100);
            Assert.Equal(1, count);
            Assert.False(timer.Enabled);
        }

        [Fact]
        public void TimerRefusesAnIntervalOfZero()
        {
            var timer = new Timer(50);
            Assert.Throws<ArgumentException>(() => timer.Interval = 0);
        }

        [Fact]
        public void ExceptionDataKeepsEqualValuesOnceAndMovesOthersAside()
        {
            var e = new Exception().WithData(new { id = 4 });

            // The same key with an equal value is kept once. A different value goes under another
            // key, so the count is 2 and "id" still holds 4.
            e.AddData("id", 4);
            e.AddData("id", 5);

            Assert.Equal(2, e.Data.Count);
            Assert.Equal(4, e.Data["id"]);
        }

        [Fact]
        public void ConcurrentListCanBeChangedWhileItIsEnumerated()
        {
            var list = new ConcurrentList<int> { 1, 2, 3 };
            var seen = new List<int>();

            // Items added during the loop are not seen by this enumeration, yet all six end up in
            // the list.
            foreach (var item in list)
            {
                seen.Add(item);
                list.Add(item + 10);
            }

            Assert.Equal(new[] { 1, 2, 3 }, seen);
            Assert.Equal(6, list.Count);
        }
    }
}
