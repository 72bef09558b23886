/*
 * Checks that the request controller raises its idle event once the last pending request is gone,
 * that Clear cancels a pending idle event, and that a second request under a Guid already in use
 * is ignored.
 */
using System;
using System.Threading;
using Xunit;

namespace Seagull.BtSystem.Server.Tests
{
    public class BtRequestsControllerTests
    {
        [Fact]
        public void IdleTimeoutIsRaisedOnceAfterTheLastRequestIsRemoved()
        {
            // The constructor argument is the idle period, and 100 is short enough that the sleeps
            // below outlast it.
            var controller = new BtRequestsController<string>(100);
            int raised = 0;
            controller.IdleTimeout += (sender, e) => Interlocked.Increment(ref raised);
            Guid first = Guid.NewGuid(), second = Guid.NewGuid();
            controller.Add(first, "a");
            controller.Add(second, "b");

            controller.Remove(first);
            Thread.Sleep(300);
            // One request is still pending, so no idle event is raised even after several periods.
            Assert.Equal(0, raised);

            controller.Remove(second);
            Thread.Sleep(600);
            // Only one event follows the last removal, although 600 covers several periods.
            Assert.Equal(1, raised);
        }

        [Fact]
        public void ClearEndsTheIdlePeriod()
        {
            var controller = new BtRequestsController<string>(100);
            int raised = 0;
            controller.IdleTimeout += (sender, e) => Interlocked.Increment(ref raised);
            Guid request = Guid.NewGuid();
            controller.Add(request, "a");
            controller.Remove(request);

            // Clear after the idle period has begun stops the pending event.
            controller.Clear();
            Thread.Sleep(400);

            Assert.Equal(0, raised);
        }

        [Fact]
        public void ASecondRequestUnderTheSameGuidIsRefused()
        {
            var controller = new BtRequestsController<string>(0);
            Guid request = Guid.NewGuid();

            controller.Add(request, "first");
            // The duplicate Add throws nothing and leaves the first value in place.
            controller.Add(request, "second");

            Assert.Equal("first", controller.Get(request));
            controller.Remove(request);
            Assert.False(controller.Contains(request));
            // After removal Get returns null rather than throwing.
            Assert.Null(controller.Get(request));
        }
    }
}
