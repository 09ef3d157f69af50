/*
 * Base for tutorials run as Continuation coroutines. The constructor binds the id and sets up
 * UITutorial, and subclasses start _mainCont in Start. Exit stops _mainCont and destroys _copyGO
 * and _tmpGO. The Wait helpers poll WorkFlow.I.LevelCache once per update.
 */
using System.Collections;
using UnityEngine;

namespace QUALERIO
{
    public class TutorialBase
    {
        protected Continuation _mainCont;
        protected GameObject _copyGO;
        protected GameObject _3dTutorialGO;
        protected GameObject _tmpGO;
        protected string _id = string.Empty;

        public TutorialBase(string id)
        {
            _id = id;
            // Init is virtual and runs from the constructor, so an override executes before the
            // derived class's constructor body.
            Init();
        }

        public bool IsCompleted { get; protected set; }

        protected virtual void Init()
        {
            IsCompleted = false;
            UITutorial.Instance.Init(_id);
            UITutorial.Instance.EnableGrayMask(true, false);
        }

        public virtual void Start()
        {
        }

        public virtual void Exit()
        {
            // The IsCompleted guard makes any further Exit call do nothing, whether it comes from
            // the tutorial itself or from TutorialMgr replacing it.
            if (IsCompleted)
                return;

            Continuation.ExitContinuation(_mainCont);
            CleanUpOnExit();
            IsCompleted = true;
        }

        protected void CleanUpOnExit()
        {
            UITutorial.Instance.EnableGrayMask(false, false);
            Utils.DestroyGameObject(_copyGO);
            Utils.DestroyGameObject(_tmpGO);
        }

        protected IEnumerator WaitForUI(string id, bool IsWaitAUpdate = false)
        {
            // Loops until the id matches, so it never finishes if that id never appears.
            while (WorkFlow.I.LevelCache != id)
            {
                yield return Continuation.WaitForNextContinuation(GameTimerManager.Instance.WaitForNextUpdate(1));
            }

            if (IsWaitAUpdate)
            {
                yield return Continuation.WaitForNextContinuation(GameTimerManager.Instance.WaitForNextUpdate(1));
            }
        }

        protected IEnumerator WaitForCurUIIsNot(string id)
        {
            while (WorkFlow.I.LevelCache == id)
            {
                yield return Continuation.WaitForNextContinuation(GameTimerManager.Instance.WaitForNextUpdate(1));
            }
        }

        protected GameObject CopyObject(GameObject target, float offsetX, float offsetY)
        {
            Transform targetTransform = target.transform;
            Transform rootTransform = UITutorial.Instance.transform;
            GameObject copy = Object.Instantiate(target);
            Transform copyTransform = copy.transform;
            copy.SetActive(true);
            copyTransform.parent = rootTransform;
            copyTransform.localScale = targetTransform.localScale;
            copyTransform.localRotation = targetTransform.localRotation;
            // The copy's position is the target's world position expressed in the UITutorial
            // root's local space, so the copy lands over the original.
            copyTransform.localPosition = rootTransform.InverseTransformPoint(targetTransform.position);
            return copy;
        }
    }
}
