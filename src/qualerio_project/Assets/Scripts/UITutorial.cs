/*
 * Holds the tutorial UI panels, one child per tutorial id under a single root. Instance creates
 * the root from a prefab under /Canvas when it is missing, and Awake records the instance and
 * hides every panel. Init fills the chosen panel's text from the tutorial config table and shows
 * it unless PlayerPrefs marks it as seen. Close stores that mark and hides the root.
 */
using UnityEngine;
using UnityEngine.UI;

public class UITutorial : MonoBehaviour {

    private Transform _transform;
    private string _id;

    private static string _tutorialRootPath = "/Canvas/UITutorial(Clone)";

    #region 单例

    private static UITutorial _instance;
    public static UITutorial Instance
    {
        get
        {
            if (GameObject.Find(_tutorialRootPath) == null)
            {
                
                GameObject root = GameObject.Find("/Canvas");//UI有自己的特殊性，不能用Mono单例
                GameObject prefab = Resources.Load<GameObject>(GlobalConfig.PrefabPath + "UITutorial");
                // When the prefab is active, Instantiate runs Awake on the new object, which sets
                // _instance before this getter returns it.
                Instantiate(prefab, root.transform);
            }

            return _instance;
        }
    }

    void Awake()
    {
        _instance = this;
        
        _transform = transform;

        HideAll();
        InitComponent();
    }

    #endregion

    
    private void InitComponent()
    {
        for (int i = 0; i < _transform.childCount; i++)
        {
            Transform item = _transform.GetChild(i);
        }
    }

    public void Init(string id)
    {
        _id = id;

        switch (_id)
        {
            case "0101":
                Init0101();
                break;
            default:
                InitDefault();
                break;
        }

        // HasShowed reads "Tutorial" plus the id, so once Close has stored 1 for an id, its panel
        // stays hidden on later Init calls.
        if(HasShowed() == false)
            FindCurrentTutorialGO().SetActive(true);
    }

    private Text FindTextComponent(string goName)
    {
        // The child path is the id followed by goName, e.g. "0501/Content1". Find returns null if
        // that child is missing, and the chained call then throws.
        return _transform.Find(_id + "/" + goName).GetComponentInChildren<Text>();
    }

    private GameObject FindCurrentTutorialGO()
    {
        return _transform.Find(_id).gameObject;
    }

    private void HideAll()
    {
        Transform gp = GameObject.Find(_tutorialRootPath).transform;
        for (int i = 0; i < gp.childCount; i++)
        {
            gp.GetChild(i).gameObject.SetActive(false);
        }
    }

    private void Init0101()
    {
        FindTextComponent("Content1").text = ConfigTableController<ConfigTableTutorial>.Instance.GetConfigByID("L01011").content;
        FindTextComponent("Content2").text = ConfigTableController<ConfigTableTutorial>.Instance.GetConfigByID("L01012").content;
    }

    private void InitDefault()
    {
        // For id "0501", the row looked up is "L05011".
        FindTextComponent("Content1").text = ConfigTableController<ConfigTableTutorial>.Instance.GetConfigByID("L" + _id + "1").content;
    }

    public void EnableGrayMask(bool isEnable,bool isTransparent = false)
    {
        
    }

    public void Close()
    {
        Debug.LogWarning("Tutorial:Close");
        PlayerPrefs.SetInt(TutorialKey,1);
        _transform.gameObject.SetActive(false);
    }

    private bool HasShowed()
    {
        // A missing key and any stored value other than 1 both count as not shown.
        if (PlayerPrefs.HasKey(TutorialKey) == false)
            return false;

        int num = PlayerPrefs.GetInt(TutorialKey);

        if (num == 1)
            return true;
        else
            return false;
    }

    private string TutorialKey
    {
        get
        {
            return "Tutorial" + _id;
        }
    }
}
