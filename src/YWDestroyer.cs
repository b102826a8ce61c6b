using UnityEngine;

public class YWDestroyer : MonoBehaviour
{
    public float m_DestroyDelay = 2.0f;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    void OnEnable()
    {
        // Runs every time the object is enabled, so a pooled object re-arms its delayed destroy.
        Invoke("DestroyMe", m_DestroyDelay);
    }

    void DestroyMe()
    {
        // Destroys the whole GameObject, not just this component.
        Destroy(gameObject);
    }
}
