using System;
using System.Threading;
using QUAVADOR.DotNetUtils;
using QUAVADOR.DotNetUtils.Component;
using Xunit;

namespace QUAVADOR.Tests;

public class BackgroundWorkTests
{
    private static CompletedEventArgs Run(WorkerAsync worker, string taskId, object argument)
    {
        CompletedEventArgs done = null;
        var signal = new ManualResetEventSlim();
        CompletedEventHandler handler = (s, e) => { if (e.TaskId == taskId) { done = e; signal.Set(); } };
        worker.Completed += handler;
        worker.RunWorking(taskId, argument);
        Assert.True(signal.Wait(5000), "no Completed for " + taskId);
        worker.Completed -= handler;
        return done;
    }

    [Fact]
    public void WorkerAsync_RunsOnceAtATimeReportsAndCompletes()
    {
        var worker = new WorkerAsync();
        var gate = new ManualResetEventSlim();
        int progress = 0;
        worker.ProgressChanged += (s, e) => progress = e.ProgressPercentage;
        worker.Working += (s, e) => { gate.Wait(5000); worker.ReportProgress(50); e.Result = (int)e.Argument * 2; };
        CompletedEventArgs done = null;
        var signal = new ManualResetEventSlim();
        worker.Completed += (s, e) => { done = e; signal.Set(); };

        worker.RunWorking(21);
        Assert.Throws<InvalidOperationException>(() => worker.RunWorking(1));
        gate.Set();

        Assert.True(signal.Wait(5000));
        Assert.Equal(42, done.Result);
        Assert.False(worker.IsRunning());
        ComponentTests.WaitFor(() => progress == 50, 2000);
        Assert.Equal(50, progress);
    }

    [Fact]
    public void WorkerAsync_PassesErrorsAndCancellation()
    {
        var worker = new WorkerAsync();
        worker.Working += (s, e) =>
        {
            if ((string)e.Argument == "fail") throw new ApplicationException("boom");
            worker.CancelWorking();
            e.Cancel = worker.IsCanceled();
        };

        Assert.Equal("boom", Run(worker, "__DefaultTaskId", "fail").Error.Message);
        CompletedEventArgs cancelled = Run(worker, "__DefaultTaskId", "cancel");
        Assert.True(cancelled.Cancelled);
        Assert.False(worker.IsCanceled());
    }

    [Fact]
    public void WorkerAsyncMulticast_RunsAFinishedIdAgain()
    {
        var worker = new WorkerAsyncMulticast();
        worker.Working += (s, e) => e.Result = e.TaskId + e.Argument;
        Assert.Equal("a1", Run(worker, "a", 1).Result);
        Assert.Equal("a2", Run(worker, "a", 2).Result);
        Assert.False(worker.IsRunning("a"));
    }

    [Fact]
    public void WorkerAsyncMulticast_CancelWorkingReachesTheRunningId()
    {
        var worker = new WorkerAsyncMulticast();
        var started = new ManualResetEventSlim();
        worker.Working += (s, e) => { started.Set(); e.Cancel = SpinWait.SpinUntil(() => worker.IsCanceled(e.TaskId), 3000); };
        var thread = new Thread(() => { started.Wait(5000); worker.CancelWorking(); });
        thread.Start();

        Assert.True(Run(worker, "a", null).Cancelled);
        Assert.False(worker.IsCanceled("a"));
    }

    [Fact]
    public void TimerLoopTask_RepeatsWithoutOverlapUntilStopped()
    {
        var task = new TimerLoopTask();
        int calls = 0, running = 0, overlaps = 0;
        Assert.True(task.Start(5, (sender, arg) =>
        {
            if (Interlocked.Increment(ref running) > 1) overlaps++;
            Interlocked.Increment(ref calls);
            Thread.Sleep(20);
            Interlocked.Decrement(ref running);
            throw new Exception("ignored");
        }));
        Assert.False(task.Start(5, (s, a) => { }));

        ComponentTests.WaitFor(() => calls >= 3);
        task.Stop(true);
        int stoppedAt = calls;
        Thread.Sleep(100);

        Assert.True(stoppedAt >= 3);
        Assert.Equal(stoppedAt, calls);
        Assert.Equal(0, overlaps);
        Assert.False(task.IsRuning);
    }

    [Fact]
    public void ThreadTimeoutCallback_CallsOnceWithValuesThenIsDisposable()
    {
        object[] got = null;
        int calls = 0;
        var cb = new ThreadTimeoutCallback(v => { got = v; calls++; }, 50, new object[] { "x", 1 });
        ComponentTests.WaitFor(() => cb.Disposable);
        Assert.Equal(new object[] { "x", 1 }, got);
        Thread.Sleep(150);
        Assert.Equal(1, calls);
    }

    [Fact]
    public void TimeoutCallback_FiresFromTheWindowsMessageLoop()
    {
        int calls = 0;
        // Mono starts a Forms timer only on a thread that has its message queue already, as a UI thread has.
        System.Windows.Forms.Application.DoEvents();
        var cb = new TimeoutCallback(v => calls++, 20, null);
        for (int i = 0; i < 200 && !cb.Disposable; i++)
        {
            System.Windows.Forms.Application.DoEvents();
            Thread.Sleep(10);
        }
        Assert.Equal(1, calls);
        Assert.True(cb.Disposable);
    }
}
