using UnityEngine;

/// <summary>
/// Player logic: input, speed tiers, contact damage, eating, and feeding the health and evolution
/// bars each frame.
/// </summary>
public class CharacterController : MonoBehaviour
{
    //runspeed multiplier for dynamic changes
    private float _runSpeed = 3f;

    private Rigidbody2D _rb;

    private float _horizontal;
    private float _vertical;

    private int _health;
    private int _maxHealth;
    private int _evolutionPoints;
    private int _maxEvolutionPoints;

    private int _hits;
    private float _contactTime;
    private bool _tier2;
    private bool _tier3;

    public GameObject healthBar;
    public GameObject evolutionBar;

    private SpriteRenderer _spriteRenderer;

    // Start is called before the first frame update
    void Start()
    {
        //hardcoded for now, can make this dynamic
        _spriteRenderer = GetComponentInChildren<SpriteRenderer>();

        _maxHealth = 100;
        _health = _maxHealth;

        // we separate food collected from the evolution level.
        _maxEvolutionPoints = 10;

        _rb = GetComponent<Rigidbody2D>();

        healthBar.GetComponent<HealthBar>().SetMaxHealth(_maxHealth);
        evolutionBar.GetComponent<EvolutionBar>().SetMaxEvolution(_maxEvolutionPoints);
    }

    // Update is called once per frame
    void Update()
    {
        // this system is temporary and very hardcoded with stats, this is place holder for testing.
        if ((_evolutionPoints >= 5) && (!_tier2) && (!_tier3))
        {
            // Tier 2 is granted at 5 points and adds one to run speed, so 3 becomes 4.
            _tier2 = true;
            _runSpeed++;
        }
        else if ((_evolutionPoints >= 10) && (!_tier3))
        {
            // Reached only on a later frame after tier 2 is set, so tier 3 needs 10 points and
            // gives speed 5; both checks still run once per frame.
            _tier3 = true;
            _runSpeed++;
        }

        _horizontal = Input.GetAxisRaw("Horizontal");
        _vertical = Input.GetAxisRaw("Vertical");

        healthBar.GetComponent<HealthBar>().SetHealth(_health);
        evolutionBar.GetComponent<EvolutionBar>().SetEvolution(_evolutionPoints);

        //do sprite flipping here.
        if (_horizontal < 0)
        {
            // Scale x of -1 mirrors the whole object, children included; zero input keeps the last
            // facing.
            gameObject.transform.localScale = new Vector3(-1, 1, 1);
        }
        else if (_horizontal > 0)
        {
            gameObject.transform.localScale = new Vector3(1, 1, 1);
        }

        //deal damage while enemy is on colliding.
        if (_hits > 0)
        {
            // Contact damage repeats every full second of touching, on top of the 10 dealt on
            // first contact.
            _contactTime += Time.deltaTime;
            if (_contactTime >= 1)
            {
                TakeDamage(10);
                _contactTime = 0;
            }
        }

        if (Input.GetKeyDown(KeyCode.Escape))
        {
            Application.Quit();
        }
    }

    private void FixedUpdate()
    {
       // Above run speed, the velocity is only clamped and input is ignored for that step;
       // otherwise input fully replaces velocity.
       if (_rb.velocity.magnitude > _runSpeed)
        {
            _rb.velocity = _rb.velocity.normalized * _runSpeed;
        }
        else
        {
            // Diagonal input gives speed times root two, about 4.24 at speed 3.
            _rb.velocity = new Vector2(_horizontal * _runSpeed, _vertical * _runSpeed);
        } 

        //eat here
        if (Input.GetMouseButton(0))
        {
            // Mouse state is polled per physics step, so holding the button eats whatever is in
            // the trigger.
            Eat();
        }
    }

    /// <summary>
    /// Health never goes below 0.
    /// </summary>
    public void TakeDamage(int damage)
    {
        _health -= damage;
        if (_health < 0)
        {
            _health = 0;
        }
    }

    /// <summary>
    /// Heals 20 up to the max and adds one evolution point up to the max, then destroys the current
    /// target.
    /// </summary>
    public void Eat()
    {
        // did not adapt food for player, enemies will work the same
        if (_target != null)
        {
            // for now, use food to heal, cap out at maxhealth.
            if (_health < _maxHealth)
            {
                _health = _health + 20;
                if (_health > _maxHealth)
                {
                    _health = _maxHealth;
                }
            }

            if(_evolutionPoints < _maxEvolutionPoints)
            {
                _evolutionPoints++;
                if (_evolutionPoints > _maxEvolutionPoints)
                {
                    _evolutionPoints = _maxEvolutionPoints;
                }
            }

            // Destroy takes effect only at the end of the frame, so the target is dropped at once and
            // a second Eat does nothing until an enemy is in the trigger again.
            Destroy(_target);
            _target = null;
        }
    }

    private GameObject _target;

    private void OnTriggerStay2D(Collider2D collision)
    {
        // for the food system when the enemy has effectively taken over. anything that goes into trigger is considered as food.
        if (collision.gameObject.tag == "Enemy")
        {
            // Keeps the last enemy seen until it leaves the trigger.
            _target = collision.gameObject;
        }
        
    }

    private void OnTriggerExit2D(Collider2D collision)
    {
        if (collision.gameObject == _target)
        {
            _target = null;
        }
    }
    private void OnCollisionEnter2D(Collision2D collision)
    {
        if (collision.gameObject.tag == "Enemy")
        {
            TakeDamage(10);
            _hits++;
        }
    }

    private void OnCollisionExit2D(Collision2D collision)
    {
        if (collision.gameObject.tag == "Enemy")
        {
            _hits--;
        }
    }
}
