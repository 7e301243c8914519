/*
 * Moves a grappling hook out from its owning Player's hook point, probes half a unit ahead each
 * frame with a raycast, and reports hits and misses back to that Player. Player calls
 * StartGrappling to launch the hook and, through its own StopGrappling, StopGrappling to reel it
 * in. While Active, Update advances, tests and draws the rope, and on a hit it re-aims Direction,
 * which the Player reads to move itself.
 */
using UnityEngine;

public class Hook : MonoBehaviour
{
    public float HookSpeed = 1;
    public float MaxLength = 10;
    public bool Active = false;
    public Vector3 HookPosition;
    public Vector3 StartPosition;
    public Vector3 TargetPosition;
    public Vector3 Direction;

    private Player _player;
    private Material _material;
    private bool _hooking;
    private bool _playerPull;
    private float _hookTime;
    private float _progress;

    void Start()
    {
        // The Hook sits two levels below the Player, because Player parents the hook prefab to
        // itself and then finds this component with GetComponentInChildren.
        _player = transform.parent.parent.GetComponent<Player>();
        if (_player == null)
        {
            Debug.LogError("Couldn't find Player parent on Hook!");
        }

        _material = GetComponent<MeshRenderer>().material;
    }

    public void StartGrappling(Vector3 direction)
    {
        Active = true;
        _hooking = true;
        StartPosition = _player.transform.position + _player.HookOffset;
        HookPosition = StartPosition;
        TargetPosition = Vector3.zero;
        Direction = direction;
    }

    public void StopGrappling()
    {
        Active = false;
        _playerPull = false;
        _player._playerPull = false;
        _progress = 0;
        _hookTime = 0;
        // Collapsing the y scale to zero and recentring hides the rope, because Update only
        // redraws it while Active.
        Vector3 scale = transform.localScale;
        scale.y = 0;
        transform.localScale = scale;
        transform.localPosition = Vector3.zero;
    }

    public bool IsPullingPlayer()
    {
        return _playerPull;
    }

    void Update()
    {
        if (Active)
        {
            //Clip if too far
            if (Vector3.Distance(HookPosition, StartPosition) > MaxLength)
            {
                // Player.StopGrappling calls this hook's StopGrappling, so the hook is reset there
                // before HookFail runs.
                _player.StopGrappling(false);
                _player.HookFail();
                return;
            }

            //Debug for raycast
            Debug.DrawLine(HookPosition, HookPosition + Direction * 1, Color.cyan, 5, false);

            //Raycast
            RaycastHit hit;
            if (Physics.Raycast(HookPosition, Direction, out hit, 0.5f))
            {
                GameObject go = hit.collider.gameObject;

                TargetPosition = hit.point;
                // Re-aiming from the player's hook point to the hit point gives the Player its
                // pull direction. The else branch no longer runs on a hit, so the tip stays where
                // it struck.
                Direction = (TargetPosition - (_player.transform.position + _player.HookOffset)).normalized;

                if (go)
                {
                    if (_player.Fat && go.tag == "Player")
                    {
                        Player otherPlayer = go.GetComponent<Player>();
                        _playerPull = true;
                        _player._playerPull = true;
                        // The direction runs from this player toward the other, with both ends
                        // shifted by this player's HookOffset. The grabbed player moves along its
                        // negation, toward the shooter.
                        otherPlayer.PlayerHookGrab(this, ((otherPlayer.transform.position + _player.HookOffset) - (_player.transform.position + _player.HookOffset)).normalized, true);
                    }
                    else if (go.tag == "Hookable")
                    {
                        _player.HookHit();
                    }
                    else
                    {
                        _player.HookFail();
                        StopGrappling();
                        return;
                    }
                }
            }
            else
            {
                //Hook speed
                _hookTime += ((_playerPull ? -1 : 1) * Time.deltaTime * HookSpeed);
                // While a player is being pulled, _hookTime counts down, so the tip travels back
                // toward StartPosition. For example, with HookSpeed 1 it moves 0.5 units back in
                // half a second.
                HookPosition = StartPosition + Direction * _hookTime;
            }

            //Draw
            Vector3 displacement = (HookPosition - (_player.transform.position + _player.HookOffset));
            float distance = displacement.magnitude;
            float angle = Mathf.Atan2(displacement.y, displacement.x);

            // Subtracting 90 degrees turns the mesh's local y axis onto the displacement angle in
            // the x-y plane.
            transform.rotation = Quaternion.Euler(new Vector3(0, 0, (angle * Mathf.Rad2Deg) - 90));

            Vector3 scale = transform.localScale;
            // A rope distance of 5 gives a y scale of 5 * 1.2 + 0.5 = 6.5.
            scale.y = (distance * 1.2f) + 0.5f;
            transform.localScale = scale;

            _material.SetFloat("_Distance", distance);
        }

        //Rope visibility
        _material.SetInt("_Active", Active ? 1 : 0);
    }
}
