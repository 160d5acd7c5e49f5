using UnityEngine;

public class CameraController : MonoBehaviour
{
    
    /// <summary>
    /// Assigned in the Inspector; no code in this class reads it.
    /// </summary>
    public GameObject player;

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
