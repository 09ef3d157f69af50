using UnityEngine;

public class rigibodyState : MonoBehaviour {
    public Rigidbody2D r2d;
    // Use this for initialization
    void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}

    void OnGUI()
    {
        GUILayout.Label(r2d.IsSleeping().ToString());
    }
}
