/*
 * Tests the DOTweenCYInstruction coroutine waits. Each test starts a tween on the shared m_Target
 * and runs the wait inside a Waiter coroutine. It then advances time and checks that m_Done stays
 * false until the awaited tween event has happened. Waits that end on an explicit call (rewind,
 * kill, play) get one or two frames afterwards so the coroutine can resume and see the change.
 */
using System.Collections;
using DG.Tweening;
using UnityEngine;
using Xunit;

public class TweenWaitTests : GameTest
{
    /// <summary>
    /// Waiter sets m_Done only after the nested wait yields back, so the flag marks the moment the
    /// instruction finished.
    /// </summary>
    class Waiter : MonoBehaviour
    {
        public bool m_Done;

        public IEnumerator Run(IEnumerator wait)
        {
            yield return wait;
            m_Done = true;
        }
    }

    readonly Transform m_Target = new GameObject("Target").transform;

    /// <summary>
    /// Each wait runs on its own new GameObject, so no coroutine is shared between waits.
    /// </summary>
    static Waiter Start(IEnumerator wait)
    {
        var waiter = new GameObject("Waiter").AddComponent<Waiter>();
        waiter.StartCoroutine(waiter.Run(wait));
        return waiter;
    }

    [Fact]
    public void CompletionWaitsForTheTweensEnd()
    {
        var tween = m_Target.DOLocalMoveX(100, 1);
        var waiter = Start(new DOTweenCYInstruction.WaitForCompletion(tween));
        // At 0.9 s of a 1 s tween the wait is still pending, and 0.2 s more passes the tween's
        // end.
        Wait(0.9f);
        Assert.False(waiter.m_Done);
        Wait(0.2f);
        Assert.True(waiter.m_Done);
        Assert.Equal(100, m_Target.localPosition.x);
    }

    [Fact]
    public void RewindWaitsUntilThePlayedTweenIsBackAtItsStart()
    {
        // SetAutoKill(false) keeps the tween alive after it finishes, so it can still be rewound.
        var tween = m_Target.DOLocalMoveX(100, 1).SetAutoKill(false);
        var waiter = Start(new DOTweenCYInstruction.WaitForRewind(tween));
        Wait(0.5f);
        Assert.False(waiter.m_Done);
        tween.Rewind();
        Wait(Host.FrameTime);
        Assert.True(waiter.m_Done);
        Assert.Equal(0, m_Target.localPosition.x);
    }

    [Fact]
    public void KillWaitsForTheKillEvenOfEndlessLoops()
    {
        // A loop count of -1 repeats forever, so the tween never completes and only Kill can end
        // this wait.
        var tween = m_Target.DOLocalMoveX(100, 1).SetLoops(-1, LoopType.Yoyo);
        var waiter = Start(new DOTweenCYInstruction.WaitForKill(tween));
        Wait(5);
        Assert.False(waiter.m_Done);
        tween.Kill();
        Wait(Host.FrameTime);
        Assert.True(waiter.m_Done);
    }

    [Fact]
    public void ElapsedLoopsWaitsForThatManyLoops()
    {
        var tween = m_Target.DOLocalMoveX(100, 1).SetLoops(3);
        var waiter = Start(new DOTweenCYInstruction.WaitForElapsedLoops(tween, 2));
        // Two 1 s loops end at 2 s, so the wait is pending at 1.9 s and done at 2.1 s.
        Wait(1.9f);
        Assert.False(waiter.m_Done);
        Wait(0.2f);
        Assert.True(waiter.m_Done);
    }

    [Fact]
    public void PositionWaitsUntilThePositionAcrossLoopsIsPassed()
    {
        var tween = m_Target.DOLocalMoveX(100, 1).SetLoops(3);
        var waiter = Start(new DOTweenCYInstruction.WaitForPosition(tween, 1.5f));
        Wait(1.7f);
        Assert.False(waiter.m_Done);
        Wait(0.1f);
        Assert.True(waiter.m_Done);
    }

    [Fact]
    public void StartWaitsUntilAPausedTweenPlays()
    {
        var tween = m_Target.DOLocalMoveX(100, 1).Pause();
        var waiter = Start(new DOTweenCYInstruction.WaitForStart(tween));
        Wait(1);
        Assert.False(waiter.m_Done);
        tween.Play();
        // Two frames after Play give the coroutine time to see that the tween has started.
        Wait(2 * Host.FrameTime);
        Assert.True(waiter.m_Done);
    }
}
