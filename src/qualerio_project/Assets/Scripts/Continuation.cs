/*
 * Runs coroutine-style routines that GameTimerManager steps once per frame, and lets them nest.
 * Start registers a root routine there. The other factories make continuations that a routine
 * yields, and the outer Update then steps the yielded one itself, resuming only once it is done.
 * Any other yielded value, null included, waits one step. ExitContinuation marks a continuation
 * and the chain it waits on as done.
 */
using System.Collections;

/// <summary>
/// 由 GameTimerManager 每帧推进的流程；yield 一个 Continuation 时，等它结束再继续
/// </summary>
public class Continuation
{
    private IEnumerator _routine;
    private Continuation _waitFor;

    public bool IsDone { get; private set; }

    private Continuation(IEnumerator routine)
    {
        _routine = routine;
    }

    public static Continuation Start(IEnumerator routine)
    {
        Continuation cont = new Continuation(routine);
        GameTimerManager.Instance.Run(cont);
        return cont;
    }

    public static Continuation WaitForNextContinuation(IEnumerator routine)
    {
        return new Continuation(routine);
    }

    public static Continuation WaitForSeconds(float seconds, GameTimer timer)
    {
        // The deadline is fixed at creation: if timer.time is 4 and seconds is 2, the routine
        // keeps yielding until the timer reaches 6.
        return new Continuation(WaitUntil(timer.time + seconds, timer));
    }

    private static IEnumerator WaitUntil(float time, GameTimer timer)
    {
        while (timer.time < time)
        {
            yield return null;
        }
    }

    public static void ExitContinuation(Continuation cont)
    {
        for (; cont != null; cont = cont._waitFor)
        {
            cont.IsDone = true;
        }
    }

    public void Update()
    {
        if (IsDone)
            return;

        if (_waitFor != null)
        {
            _waitFor.Update();
            if (_waitFor.IsDone == false)
                return;
            _waitFor = null;
        }

        if (_routine.MoveNext())
            _waitFor = _routine.Current as Continuation;
        else
            IsDone = true;
    }
}
