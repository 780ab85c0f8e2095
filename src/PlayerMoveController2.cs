/*
 * Drives the player from CnControls axes. Each frame, while not attacking, the normalized input
 * sets the rigidbody's velocity on the x/z plane and is remembered as lastMove. The animator then
 * gets the raw axes, the moving flag and the last direction. ShootLaser spawns a projectile and
 * locks movement for attackTime seconds through attackTimerCounter, which Update counts down
 * before clearing the attack state.
 */
using CnControls;
using UnityEngine;

public class PlayerMoveController2 : MonoBehaviour
{
    [SerializeField] private Animator anim;

    [SerializeField] private Rigidbody myRigitbody;

    [SerializeField] private float _moveSpeed = 1;

    public Vector3 lastMove = new Vector3(0f,0f,-1f);

    public Transform distanceBullet;
    public Transform AttackPlayer;

    private bool playerMoving;
    
    private Vector3 moveInput;
    private bool attacking;

    public float attackTime;
    private float attackTimerCounter;
    
    // Update is called once per frame
    void Update()
    {

        playerMoving = false;

        // While attacking, the velocity is left untouched, so the body keeps whatever velocity it
        // already had.
        if (attacking == false)
        {
            // Normalizing keeps diagonal speed equal to straight speed, e.g. (1,0,1) becomes about
            // (0.71,0,0.71).
            moveInput = new Vector3(CnInputManager.GetAxisRaw("Horizontal"), 0f,
                CnInputManager.GetAxisRaw("Vertical")).normalized;
            if (moveInput != Vector3.zero)
            {
                myRigitbody.velocity = new Vector3(moveInput.x * _moveSpeed, 0f, moveInput.z * _moveSpeed);
                playerMoving = true;
                lastMove = moveInput;
            }
            else
            {
                myRigitbody.velocity = Vector3.zero;
            }
        }

        if (attackTimerCounter > 0)
        {
            attackTimerCounter -= Time.deltaTime;
        }
        
        if (attackTimerCounter <= 0)
        {
            attacking = false;
            anim.SetBool("Attack",false);
        }
        
        anim.SetFloat("MoveX", CnInputManager.GetAxisRaw("Horizontal"));
        anim.SetFloat("MoveY", CnInputManager.GetAxisRaw("Vertical"));
        anim.SetBool("PlayerMoving", playerMoving);

        anim.SetFloat("LastMoveX", lastMove.x);
        // LastMoveY takes the z component, since movement happens on the x/z plane.
        anim.SetFloat("LastMoveY", lastMove.z);
    }

    public void SetAnumLastMove(float x, float y)
    {
        lastMove = new Vector3(x, 0f, y);
        anim.SetFloat("LastMoveX", x);
        anim.SetFloat("LastMoveY", y);
    }

    public void AttackUse()
    {
        anim.SetTrigger("AttackT");
    }

    public void ShootLaser()
    {
        Instantiate(distanceBullet, AttackPlayer.position, AttackPlayer.rotation);
        attackTimerCounter = attackTime;
        attacking = true;
    }
}
