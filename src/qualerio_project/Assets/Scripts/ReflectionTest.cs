/*
 * Test scaffolding for JSON output, reflection and enumerators. Start writes a JsonUtility dump
 * and stores an enumerator. MoveNext later steps that enumerator by hand and also runs a fresh
 * copy as a coroutine.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System.Reflection;
using System;

public class ReflectionTest : MonoBehaviour {

    private IEnumerator _enumerator;

    void Start()
    {
        jsonT jsonTest2 = new jsonT();
        jsonTest2.stringDict.Add("key", "value");
        // JsonUtility does not serialize Dictionary fields, so the written JSON holds only name.
        FileUtil.Wirte(JsonUtility.ToJson(jsonTest2),"jsonTest2.txt");
        _enumerator = testEnumerator();
    }
     
    public void ReflectionOutput(object obj)
    {
        // Type.GetType returns null when the name is not found, and t.Name then throws. obj must
        // be an ObstacleData whose public instance fields are all int, since any other field type
        // fails the unboxing cast.
        Type t = Type.GetType("ObstacleData");
        Debug.Log(t.Name);
        FieldInfo[] arg = t.GetFields(
             BindingFlags.Instance |
             BindingFlags.Public);

        foreach (FieldInfo item in arg)
        {
            int intValue = (int)item.GetValue(obj);
            Debug.Log(intValue);
        }
    }

    public void MoveNext()
    {
        // The first call logs "1" and leaves the delegate returned by action in Current, so the
        // delegate's type is what gets logged.
        _enumerator.MoveNext();
        Debug.Log(_enumerator.Current.GetType());
        StartCoroutine(testEnumerator());
    }

    IEnumerator testEnumerator()
    {
        Debug.Log("1");
        yield return action(5);
        Debug.Log("2");
        yield return "IEnumerator2";
        Debug.Log("3");
        yield return "IEnumerator3";
        Debug.Log("4");
        yield return "IEnumerator4";
        Debug.Log("5");
    }

    private static Action<int> action(int index2)
    {
        return (int index) => {
            Debug.Log(index + index2);
        };
    }

    public void Update()
    {

    }

    public Action ac(Action callback)
    {
        return new Action(callback);
    }
}

[Serializable]
public class jsonT
{
    public string name = "1";
    public Dictionary<string, string> stringDict = new Dictionary<string, string>();
}
[Serializable]
public class jsonTestBase
{
    public string name = "jsonTestBase";
}
[Serializable]
public class jsonTest1:jsonTestBase
{
    public string lastName = "jsonTest1";
}
[Serializable]
public class jsonTest2 : jsonTestBase
{
    public string forName = "jsonTest2";
}
