/*
 * Runs the tutorial with id "0501". After a 0.7 second wait on the game timer, it waits until
 * WorkFlow.I.LevelCache is "0501", then exits, which stops the main continuation and cleans up.
 */
using System.Collections;

namespace QUALERIO
{
    public class Tutorial0501 : TutorialBase
    {
        public Tutorial0501() : base("0501")
        {
        }

        public override void Start()
        {
            base.Start();
            _mainCont = Continuation.Start(Main());
        }

        public override void Exit()
        {
            base.Exit();
        }

        private IEnumerator Main()
        {
            yield return Continuation.WaitForNextContinuation(Task());
            Exit();
        }

        private IEnumerator Task()
        {
            yield return Continuation.WaitForSeconds(0.7f, GameTimerManager.Instance.Mgr);
            yield return Continuation.WaitForNextContinuation(WaitForUI("0501", false));
        }
    }
}
