using System.Threading;
using Xunit;

namespace fenrilia.Tests
{
    public class TimerTests
    {
        [Fact]
        public void PeriodicTimerTicksUntilStoppedAndOneShotTicksOnce()
        {
            var periodic = new Multimedia.Timer { Mode = Multimedia.TimerMode.Periodic, Period = 20 };
            int ticks = 0;
            periodic.Tick += delegate { Interlocked.Increment(ref ticks); };
            periodic.Start();
            Thread.Sleep(300);
            periodic.Stop();
            int seen = ticks;
            Thread.Sleep(100);
            // 300 ms at a 20 ms period is about 15 ticks. The range allows for scheduling delay.
            Assert.InRange(seen, 5, 20);
            // No tick may arrive after Stop returns.
            Assert.Equal(seen, ticks);

            var oneShot = new Multimedia.Timer { Mode = Multimedia.TimerMode.OneShot, Period = 20 };
            int once = 0;
            oneShot.Tick += delegate { Interlocked.Increment(ref once); };
            oneShot.Start();
            Thread.Sleep(200);
            // 200 ms covers ten periods, yet a one-shot timer ticks only once.
            Assert.Equal(1, once);
        }
    }
}
