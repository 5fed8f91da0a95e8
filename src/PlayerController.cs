/*
 * Moves a Rigidbody player from Input System callbacks and keeps two animator skins in step.
 * Movement input is stored and applied each physics step with MovePosition. Jump and dash add
 * velocity-change forces, and repair adds a fixed amount to a nearby machine that needs it. Every
 * action is ignored once the player is dead or the match has ended; all but dash are also ignored
 * while an attack is shown. The gameManager property must be set before any input arrives.
 */
using Framework;
using UnityEngine;
using UnityEngine.InputSystem;

public class PlayerController : MonoBehaviour, InputMaster.IPlayerActions
{
    public float Speed = 5f;
    public float JumpHeight = 2f;
    public float DashForce = 50f;

    public LayerMask Ground;
    public LayerMask Machine;

    private Rigidbody _body;
    [SerializeField] private Transform _groundChecker;

    private float _groundDistance;

    private Vector3 _inputs = Vector3.zero;
    private Vector3 _lastInputsNormalized = Vector3.zero;
    private bool _isGrounded = true;

    private float _machineDistance = 1f;

    [SerializeField] LayerWeightAuto frontSkin;
    [SerializeField] LayerWeightAuto backSkin;


    public int playerId { get; set; }
    public GameManager gameManager { get; set; }

    public bool dead { get; private set; }

    void Awake()
    {
        this.dead = false;
        this._body = GetComponent<Rigidbody>();
        // The ground check sphere is 0.05 larger than the checker's collider radius, so a radius
        // of 0.2 checks 0.25.
        this._groundDistance = this._groundChecker.GetComponent<SphereCollider>().radius + 0.05f;
    }

    void FixedUpdate()
    {
        // Jump and dash forces still act on the body alongside this. The walking offset per step
        // is speed × input × step, so 5 × 1 × 0.02 moves 0.1 units.
        _body.MovePosition(_body.position + _inputs * Speed * Time.fixedDeltaTime);
    }

    private void UpdateIsGrounded()
    {
        this._isGrounded = (null != this._groundChecker) && Physics.CheckSphere(_groundChecker.position, _groundDistance, Ground, QueryTriggerInteraction.Ignore);
    }


    public void OnDeviceLostEvent()
    {
        // Hiding the mesh and disabling the capsule takes the player out of sight and out of
        // collisions while its device is gone.
        GetComponent<MeshRenderer>().enabled = false;
        GetComponent<CapsuleCollider>().enabled = false;
    }

    public void OnDeviceRegainedEvent()
    {
        GetComponent<MeshRenderer>().enabled = true;
        GetComponent<CapsuleCollider>().enabled = true;
    }

    public void OnJump(InputAction.CallbackContext context)
    {
        if (this.dead) {
            return;
        }

        if (gameManager.MatchEnd() || gameManager.AttackDisplayed())
        {
            return;
        }
        if (!context.performed)
            return;

        this.UpdateIsGrounded();

        if (this._isGrounded)
        {
            // From v² = 2gh, this is the take-off speed for the wanted height. With the default
            // height of 2 and gravity of -9.81, v = √39.24 ≈ 6.26, applied as a direct change in
            // velocity.
            this._body.AddForce(Vector3.up * Mathf.Sqrt(JumpHeight * -2f * Physics.gravity.y), ForceMode.VelocityChange);

            GM.Get<AudioManager>().PlaySound("jump");

            this.SetWalk(false);
        }

    }

    public void OnMovement(InputAction.CallbackContext context)
    {
        if (context.performed)
        {
            if (this.dead)
            {
                return;
            }

            if (gameManager.MatchEnd() || gameManager.AttackDisplayed())
            {
                return;
            }

            Vector2 inputs = context.ReadValue<Vector2>();
            // Stick axes map onto world axes: stick up drives +x and stick right drives -z.
            _inputs.x = inputs.y;
            _inputs.z = -inputs.x;

            // The last direction is kept after the stick is released, so a dash still has a
            // heading.
            this._lastInputsNormalized = _inputs.normalized;

            // The front-facing animation is used unless the player moves toward +x.
            this.SetFront((this._inputs.x <= 0));
            this.SetWalk(true);
        }
        else if (context.canceled)
        {
            _inputs = Vector3.zero;
            SetWalk(false);
        }
    }

    public void OnDash(InputAction.CallbackContext context)
    {
        if (this.dead) {
            return;
        }

        if (gameManager.MatchEnd())
        {
            return;
        }
        if (!context.performed)
            return;

        // A dash before any movement input has a zero direction, so it adds no force, though the
        // sound still plays.
        Vector3 dash = _lastInputsNormalized * DashForce;

        _body.AddForce(dash, ForceMode.VelocityChange);

        GM.Get<AudioManager>().PlaySound("dash");
    }

    public void OnRepair(InputAction.CallbackContext context)
    {
        if (this.dead )
        {
            return;
        }
        if (gameManager.MatchEnd() || gameManager.AttackDisplayed())
        {
            return;
        }
        if (!context.performed)
            return;

        // The repair probe is a 1-unit sphere around the ground checker. Only the first
        // overlapping machine collider is used, and it must carry a Machine component.
        if (Physics.CheckSphere(_groundChecker.position, _machineDistance, this.Machine, QueryTriggerInteraction.Ignore))
        {
            Collider[] cols = Physics.OverlapSphere(_groundChecker.position, _machineDistance, this.Machine, QueryTriggerInteraction.Ignore);

            if (cols[0].gameObject.GetComponent<Machine>().NeedRepair())
            {
                // Each press adds 2 to the repair level. A machine attacked at 50 needs at least
                // 25 presses to reach 100, plus more to make up for the drain.
                cols[0].gameObject.GetComponent<Machine>().Repair(2.0f);
                GM.Get<AudioManager>().PlaySound("repair");
            }

        }
    }

    public void Die()
    {
        this.dead = true;
        SetDead(this.dead);
    }

    public void UpdateSkin(RuntimeAnimatorController newController) {
        this.frontSkin.UpdateController(newController);
        this.backSkin.UpdateController(newController);
    }

    private void SetWalk(bool walk)
    {
        this.frontSkin.SetBool("walk", walk);
        this.backSkin.SetBool("walk", walk);
    }

    private void SetFront(bool front)
    {
        this.frontSkin.SetBool("front", front);
        this.backSkin.SetBool("front", front);
    }

    private void SetDead(bool dead)
    {
        this.frontSkin.SetBool("dead", dead);
        this.backSkin.SetBool("dead", dead);
    }
}
