using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Simple movement with no speed clamp or game stats.
/// </summary>
public class PlayerMovement : MonoBehaviour
{
    private float _runSpeed = 2.5f;
    
    private Rigidbody2D _rb;

    private float _horizontal;
    private float _vertical;

    // Start is called before the first frame update
    void Start()
    {
        _rb = GetComponent<Rigidbody2D>();
    }

    // Update is called once per frame
    void Update()
    {
        // Raw axes give only -1, 0 or 1, with no smoothing.
        _horizontal = Input.GetAxisRaw("Horizontal");
        _vertical = Input.GetAxisRaw("Vertical");
    }

    private void FixedUpdate()
    {
        // Velocity is set outright each physics step, so external forces do not carry over.
        _rb.velocity = new Vector2(_horizontal * _runSpeed, _vertical * _runSpeed);
    }
}
