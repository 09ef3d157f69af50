/*
 * Starts the tutorial that matches a loaded level id and keeps at most one tutorial active.
 */
using UnityEngine;
using QUALERIO;

public class TutorialMgr : MonoSingleton<TutorialMgr>
{
    private TutorialBase _curTutorial = null;

    public bool NeedPlayTutorial(string id)
    {
        // Returns true for every id, so each listed level starts its tutorial on every load.
        return true;
    }

    public void OnLoadLevel(string id)
    {
        if (NeedPlayTutorial(id))
        {
            // An id not listed here starts nothing and leaves any current tutorial running.
            switch (id)
            {
                case "101":
                    StartTutorial(new Tutorial0101());
                    break;
                case "202":
                    StartTutorial(new Tutorial0202());
                    break;
                case "301":
                    StartTutorial(new Tutorial0301());
                    break;
                case "401":
                    StartTutorial(new Tutorial0401());
                    break;
                case "501":
                    StartTutorial(new Tutorial0501());
                    break;
            }
        }
    }

    private void StartTutorial(TutorialBase tutorial)
    {
        // The new tutorial is constructed before this method runs. Its Init therefore happens
        // before the old tutorial's Exit and cleanup.
        if(_curTutorial != null)
        {
            _curTutorial.Exit();
        }

        _curTutorial = tutorial;
        _curTutorial.Start();
    }
}
