using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Player controller: input, jump, gravity, hook firing, being pulled by the other player's hook,
/// and dropping or picking up guns.
/// </summary>
public class Player : MonoBehaviour
{
    public float Speed = 10.0f;
    public float JumpSpeed = 100.0f;
    public float GrapplingSpeed = 10.0f;
    public bool isSliding;
    public bool processHIDInput;
    private float _timeSinceFire = Constants.fireTime;
    public Vector3 HookOffset = new Vector3(0, 3, 0);
    private Vector3 _hookPosition = new Vector3();
    private Vector3 _grapplingTarget = new Vector3();
    private Vector3 _grapplingDirection = new Vector3();
    private Vector3 _playerPullDirection = new Vector3();
    private Vector3 _moveDirection = new Vector3();
    private bool _Right = true;
    public bool Fat;
    private bool _grappling;
    private bool _hanging;
    private bool _firstRotationSinceGrab = true;
    private Vector3 _firstRotation = new Vector3();
    private bool _facingRight = true;
    private bool _lastFrameFacingRight = true;
    private float _lastYPos;

    public bool _playerPull;
    public bool MouseShoot;

    private float _startGrappling;


    private AudioSource jumpSound;
    private AudioSource gunFireSound;
    private AudioSource gunReleaseSound;
    private AudioSource dropHookSound;
    private AudioSource voPickupHookSound;
    private AudioSource voPickupHookSound2;
    private AudioSource pickupHookSound;
    private bool pickupSecondaryDone;

    private Animator _animator;
    private CharacterController _controller;
    public GameObject PrefabHook;
    public GameObject PrefabHookModel;
    public Transform HandJoint;
    public Transform ShoulderJoint;
    public GameObject DropGunPrefab;
    public int PlayerNR = 1;
    private GameObject _equipedHook;
    private GameObject _equipedHookModel;
    private Hook _hook;
    private Camera _camera;

    private Hook _otherHook;
    private Player _otherPlayer;

    void Awake()
    {
        // AudioSource order: jump, fire, release, drop, two first-pickup voice lines, pickup.
        AudioSource[] audioSources = GetComponents<AudioSource>();
        jumpSound = audioSources[0];
        gunFireSound = audioSources[1];
        gunReleaseSound = audioSources[2];
        dropHookSound = audioSources[3];
        voPickupHookSound = audioSources[4];
        voPickupHookSound2 = audioSources[5];
        pickupHookSound = audioSources[6];
    }

    // Start is called before the first frame update
    void Start()
    {
        isSliding = false;
        processHIDInput = true;

        _camera = FindObjectOfType<Camera>();
        _controller = GetComponent<CharacterController>();
        _animator = GetComponent<Animator>();
        _initialZPos = transform.position.z;
        _InitialZScale = transform.localScale.z;

        // Finds the partner by a differing PlayerNR; both players must have distinct numbers set
        // before Start.
        GameObject[] objs = GameObject.FindGameObjectsWithTag("Player");
        for (int i = 0; i < objs.Length; ++i)
        {
            if (objs[i].GetComponent<Player>().PlayerNR != this.PlayerNR)
            {
                _otherPlayer = objs[i].GetComponent<Player>();
                break;
            }
        }
        if (_otherPlayer == null)
        {
            Debug.LogError("Couldn't find other player, make sure there are two players!");
        }

        pickupSecondaryDone = false;
    }

    //Called when the hook collided with a hookable
    public void HookHit()
    {
        _grappling = true;
    }

    public void HookFail() { }

    //Called by the other player's hook
    public void PlayerHookGrab(Hook hook, Vector3 direction, bool pullOtherPlayer)
    {
        _playerPullDirection = direction;
        _otherHook = hook;
        _grappling = true;

        // While pulled, input movement and jumping are ignored and movement follows -direction.
        _playerPull = true;
        _hanging = false;
        _animator.SetBool("Hanging", _hanging);
    }

    //Call to stop grappling, hang determines if we should keep hanging afterwards
    public void StopGrappling(bool hang)
    {
        _grappling = false;
        _playerPull = false;

        //If we're actually hooking something, we reel the hook and deactivate it
        if (_hook) { _hook.StopGrappling(); }

        //If we should hang, we stop moving and hang
        if (hang)
        {
            _moveDirection = new Vector3();
            _hanging = true;
        }

        gunReleaseSound.Play();
    }

    //Jump
    void Jump()
    {
        // A zero-length ray checks nothing overhead, so this condition holds for any jump.
        if (!Physics.Raycast(transform.position + HookOffset, Vector3.up, 0))
        {
            _moveDirection.y = JumpSpeed;
            jumpSound.Play();
            _animator.SetTrigger("JumpT");
        }
    }

    //Just check the _hanging bool
    public bool IsHanging() { return _hanging; }

    //Equip a hook
    public void EquipHook(bool pPlaySound)
    {
        if (_equipedHook == null)
        {
            if(pPlaySound)
            {
                // Each player's voice line plays only once per session; the flags live on the
                // persistent manager.
                if(PlayerNR == 1)
                {
                    if (!PersistentGameMgr.Instance.voGunPickup1Done)
                    {
                        voPickupHookSound.Play();
                        PersistentGameMgr.Instance.voGunPickup1Done = true;
                    } else
                    {
                        pickupHookSound.Play();
                    }
                }
                if (PlayerNR == 2)
                {
                    if (!PersistentGameMgr.Instance.voGunPickup2Done)
                    {
                        voPickupHookSound2.Play();
                        PersistentGameMgr.Instance.voGunPickup2Done = true;
                    }
                    else
                    {
                        pickupHookSound.Play();
                    }
                }
            }

            //--------------------
            //Hook model
            //--------------------
            _equipedHookModel = Instantiate(PrefabHookModel);
            _equipedHookModel.transform.parent = HandJoint;
            //Odd values because I forgot to put our character in mesh mode :/
            if (Fat)
            {
                _equipedHookModel.transform.localPosition = new Vector3(-5.1f, -91.7f, -65.2f);
                _equipedHookModel.transform.localRotation = Quaternion.Euler(30.908f, 1.458f, -159.2f);
            }
            else
            {
                _equipedHookModel.transform.localPosition = new Vector3(-91.4f, -49.1f, -129.3f);
                _equipedHookModel.transform.localRotation = Quaternion.Euler(-30.839f, -278.953f, -452.858f);
            }
            // Model transform values match the hand joint's scale; the Fat and normal rigs need
            // separate offsets.
            _equipedHookModel.transform.localScale = new Vector3(200, 200, 200);
            //We need to destroy collider and rigidbody, as the collision confuses
            Destroy(_equipedHookModel.GetComponent<Rigidbody>());
            Destroy(_equipedHookModel.GetComponent<BoxCollider>());

            //--------------------
            //Not visible components
            //--------------------
            _equipedHook = Instantiate(PrefabHook);
            _equipedHook.transform.parent = transform;
            // The hook root sits at twice the hook's Y offset above the player.
            _equipedHook.transform.localPosition = new Vector3(HookOffset.x, HookOffset.y * 2, HookOffset.z);
            //Turn the hook around so it doesn't shoot backwards.
            _equipedHook.transform.localRotation = Quaternion.Euler(0, 90, 0);
            _equipedHook.transform.localScale = new Vector3(2, 2, 2);
            _hook = _equipedHook.GetComponentInChildren<Hook>();
        }
    }

    //Unequip a hook
    public void UnequipHook()
    {
        Destroy(_equipedHook);
        Destroy(_equipedHookModel);
        _equipedHook = null;
        _hook = null;
    }

    //Actually drop the hook, if we are not grappling
    void DropHook()
    {
        if (_grappling) return;

        // The dropped gun is thrown 2 units sideways and up; near a level edge it is thrown inward
        // instead.
        GameObject droppedObject = Instantiate(DropGunPrefab);
        droppedObject.transform.position = transform.position;

        //need to check the situation where the player is standing near the outer edges
        float minXedge = GameObject.Find("WinCondition").GetComponent<wincondition>().minXedge;
        float maxXedge = GameObject.Find("WinCondition").GetComponent<wincondition>().maxXedge;

        bool dirGotCorrected = false;
        bool cornerfix = false;

        // If both edge checks pass, the left-edge rule wins and the gun goes right.
        if (((droppedObject.transform.position.x + 2.0f) > maxXedge))
        {
            dirGotCorrected = false;
            cornerfix = true;
        }
        if (((droppedObject.transform.position.x - 2.0f) < minXedge))
        {
            dirGotCorrected = true;
            cornerfix = true;
        }

        bool launchDir = false;
        if (cornerfix == true)
        {
            launchDir = dirGotCorrected;
        }
        else
        {
            launchDir = _Right;
        }
        //--------------

        if (launchDir)
        {
            droppedObject.transform.position += new Vector3(2, 1, 0);
        }
        else
        {
            droppedObject.transform.position += new Vector3(-2, 1, 0);
        }

        droppedObject.GetComponent<Rigidbody>().AddForce(((launchDir) ? new Vector3(1, 1, 0) : new Vector3(-1, 1, 0)) * 200);
        UnequipHook();
        dropHookSound.Play();

    }

    // Update is called once per frame
    void Update()
    {

        //Move animation
        _animator.SetBool("OnGround", _controller.isGrounded);

        //Only jump if this player controls it and is not mid-grapple
        if (_controller.isGrounded && processHIDInput && !_playerPull && Input.GetButtonDown("Jump" + PlayerNR))
        {
            Jump();
        }

        //Standard move state has horizontal movement and gravity
        if (!_grappling && !_hanging)
        {
            if (processHIDInput)
            {
                //We can't move horizontally when we are influenced by the other player's hook
                if (!_playerPull)
                {
                    _moveDirection.x = (Input.GetAxis("Horizontal" + PlayerNR)) * Speed;
                    _animator.SetBool("Walk", Mathf.Abs(Input.GetAxis("Horizontal" + PlayerNR)) > 0.1f && _controller.isGrounded);
                }
                else
                {
                    _moveDirection.x = 0;
                    _moveDirection.y = 0;
                }
            }

            if (!_controller.isGrounded)
            {
                // Gravity is 4 times normal, about 39.2 units per second squared.
                _moveDirection.y -= 4.0f * 9.81f * Time.deltaTime;
            }

            if (isSliding)
            {
                _moveDirection.y -= 4.0f * 9.81f * Time.deltaTime * 2.0f;
                // Sliding forces a fixed leftward speed of 10 units per second.
                _moveDirection.x = -10.0f;
            }
        }

        if (_grappling)
        {
            // While pulled, moves opposite the pull direction; otherwise along the hook's
            // direction.
            _moveDirection = ((_playerPull) ? -_playerPullDirection : _hook.Direction) * GrapplingSpeed;

            //Check for ground collision with raycast
            RaycastHit hit;
            // Anything within 1 unit ahead ends the grapple and leaves the player hanging.
            if (Physics.Raycast(transform.position + HookOffset, (_playerPull ? -_playerPullDirection : _hook.Direction), out hit, 1))
            {
                if (_playerPull)
                {
                    _otherHook.StopGrappling();
                }

                FollowCamera.Shake(0.17f);
                StopGrappling(true);
            }
        }



        // Movement is kept on the 2D plane; FixedUpdate also pins Z.
        _moveDirection.z = 0;
        _controller.Move(_moveDirection * Time.deltaTime);

        //if moving horizontally, we switch the direction
        if (_moveDirection.x > 0.1f)
        {
            _Right = true;
        }
        if (_moveDirection.x < -0.1f)
        {
            _Right = false;
        }

        Vector3 scale = transform.localScale;

        // Facing is shown by flipping Z scale, keeping its original magnitude.
        if (_Right)
        {
            scale.z = _InitialZScale;
        }
        else
        {
            scale.z = -_InitialZScale;
        }

        transform.localScale = scale;

        //Hanging screen
        if (_hanging)
        {
            //Jump
            if (Input.GetButtonDown("Jump" + PlayerNR))
            {
                _hanging = false;
                Jump();
            }

            //Drop
            if (Input.GetButtonDown("Drop" + PlayerNR))
            {
                _hanging = false;
            }

            //Hanging animation
            _animator.SetBool("Hanging", _hanging);
        }
        else if (Input.GetButtonDown("Drop" + PlayerNR) && _equipedHook != null)
        {
            DropHook();
        }


        // _lastYPos holds the height of the frame before, so this ends a grapple that has not
        // moved up or down since then, once 2 seconds have passed since firing.
        if (_grappling && !_hanging)
        {
            //Make sure we can still grab it if we're stuck in it.
            if (_timeSinceFire > 2.0f)
            {
                if (_lastYPos == transform.position.y)
                {
                    StopGrappling(true);
                }
            }
        }
        _lastYPos = transform.position.y;

        if (Input.GetKeyDown(KeyCode.Escape) && PlayerNR == 1)
        {
            SceneManager.LoadScene("menumain");
            Cursor.visible = true;
        }
    }

    private void LateUpdate()
    {
        //Aim the arm and fire the hook
        // Mouse aim uses the player's screen position; the vector from it to the cursor is the
        // aim.
        Vector3 playerPos = _camera.WorldToScreenPoint(transform.position);

        Vector3 mPos = new Vector3(Input.mousePosition.x, Input.mousePosition.y, 0);

        mPos -= playerPos;
        mPos.z = 0;

        if (!isSliding && _equipedHook != null)
        {
            float stickX = Input.GetAxis("RStickHorizontal" + PlayerNR);
            float stickY = Input.GetAxis("RStickVertical" + PlayerNR);
            //Switch direction based on mouse/stick
            Vector2 shootDir = new Vector2();
            if (MouseShoot)
            {
                shootDir.x = (_Right ? 1.0f : -1.0f) * mPos.x;
                shootDir.y = -mPos.y;
            }
            else
            {
                shootDir.x = (_Right ? 1.0f : -1.0f) * stickX;
                shootDir.y = stickY;
            }
            //Rotate arm towards stick
            float angle = Mathf.Atan2(shootDir.y, shootDir.x);
            ShoulderJoint.localRotation = Quaternion.Euler((angle * Mathf.Rad2Deg) - 90, 0, 0);

            //If fire is pressed and no other hook is active, we can attempt to shoot it
            _timeSinceFire += Time.deltaTime;
            // Fires at most once every 1.5 seconds, only grounded, with no hook out, and trigger
            // above 0.25.
            if (_timeSinceFire > Constants.fireTime)
            {
                if (!_hook.Active && !_grappling && _controller.isGrounded && (Input.GetAxis("Fire" + PlayerNR)) > 0.25f)
                {
                    if (_Right)
                        shootDir.x *= -1;

                    _hook.StartGrappling(-shootDir.normalized);
                    gunFireSound.Play();
                    _timeSinceFire = 0;
                }
            }
        }
    }

    void FixedUpdate()
    {
        Vector3 temp = transform.position;
        temp.z = _initialZPos;
        transform.position = temp;
    }

    private void OnControllerColliderHit(ControllerColliderHit hit)
    {
        // Walking into a dropped gun equips it; EquipHook ignores this if a hook is already held,
        // but the gun is still destroyed.
        DroppedGun otherGun = hit.gameObject.GetComponent<DroppedGun>();
        if (otherGun != null)
        {
            EquipHook(true);
            Destroy(otherGun.gameObject);
        }
    }

    private float _initialZPos;
    private float _InitialZScale;
}
