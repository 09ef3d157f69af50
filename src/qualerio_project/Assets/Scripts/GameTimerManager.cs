/*
 * Advances a shared game clock each frame and steps every registered Continuation once, dropping
 * those that have finished.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class GameTimer
{
    public float time;
}

public class GameTimerManager : MonoSingleton<GameTimerManager>
{
    public GameTimer Mgr = new GameTimer();
    private List<Continuation> _continuations = new List<Continuation>();

    public void Run(Continuation cont)
    {
        _continuations.Add(cont);
    }

    void Update()
    {
        Mgr.time += Time.deltaTime;
        // Looping over a copy lets a continuation start another during its step. The new one is
        // not in the copy, so it is first stepped on the next frame.
        foreach (Continuation cont in _continuations.ToArray())
        {
            cont.Update();
        }
        _continuations.RemoveAll(cont => cont.IsDone);
    }

    public IEnumerator WaitForNextUpdate(int count)
    {
        for (int i = 0; i < count; i++)
        {
            yield return null;
        }
    }
}
