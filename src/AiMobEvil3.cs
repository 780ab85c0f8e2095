/*
 * Drives an enemy that wanders inside an optional zone while it has no target, and chases and
 * attacks a target Transform once one is set. Update picks one of two modes by whether player is
 * null. In wander mode it alternates walking phases, which push the Rigidbody along one of four
 * axis directions picked by ChooseDirection, with standing phases timed by waitTime. In chase mode
 * it moves the transform straight toward player and starts the AttackPlayer coroutine inside
 * AttackDistance. MobAngry sets player, and straying past distanceExitAtack with a zone clears it
 * again. AttackPlayer and EnemyHurtPlayer share the Attack flag with Update, which starts and
 * stops the coroutine by its string name.
 */
using UnityEngine;
using System.Collections;
public class AiMobEvil3 : MonoBehaviour
{
    [SerializeField] private Animator _animEnemy;
    [SerializeField] private Rigidbody _rigidbodyEnemy;
    [SerializeField] private SpriteRenderer _spriteEnemy;
    /// <summary>
    /// distanceMob selects the chase branch that finds the target by the "Player" object name and
    /// makes each attack also launch _attackPrefab.
    /// </summary>
    [SerializeField] private bool distanceMob;
    private float distance;
    /// <summary>
    /// ASPD is the wait in seconds between attack hits in AttackPlayer.
    /// </summary>
    public float ASPD = 1;
    public float AttackDistance = 1.5f;
    /// <summary>
    /// Distance beyond which a chasing mob with a walkZone drops its target; as a byte it ranges
    /// from 0 to 255.
    /// </summary>
    public byte distanceExitAtack = 20;
    public float speed = 1.5f;
    /// <summary>
    /// True while the AttackPlayer coroutine is meant to run; Update checks it so StartCoroutine is
    /// called only once per approach.
    /// </summary>
    private bool Attack;
    public bool canMove;

    public float moveSpeed;

    public bool isWalking;
    public float walkTime;
    private float walkCounter;

    public float waitTime;
    private float waitCounter;

    /// <summary>
    /// Index chosen by ChooseDirection: 0 is +z, 1 is +x, 2 is -z, 3 is -x.
    /// </summary>
    private byte WalkDirection;

    //Makes the character wander around intead of running back and forth forever.
    public Collider walkZone;
    /// <summary>
    /// Corners of walkZone's world-space bounds, read once in Start; a walk ends when the position
    /// passes the min or max coordinate matching its direction.
    /// </summary>
    private Vector3 minWalkPoint;
    private Vector3 maxWalkPoint;
    private bool hasWalkZone;

    public float timeBetweenMove;
    public float timeToMove;
    private float timeToMoveCounter;
    private Vector3 moveDirection;

    public Transform player;

    [SerializeField] private PlayerHealth _playerHealth;
    [SerializeField] private byte _mobDamage = 10;
    [SerializeField] private GameObject _attackPrefab;

    // Use this for initialization
    void Start()
    {
        // Countdown read by Movexx, started at a random value between timeToMove * 0.75 and
        // timeBetweenMove * 1.25; with 2 and 4 it falls between 1.5 and 5.
        timeToMoveCounter = Random.Range(timeToMove * 0.75f, timeBetweenMove * 1.25f);

        // Without a walkZone, hasWalkZone stays false, so wandering is bounded only by walkTime
        // and not by position.
        if (walkZone != null)
        {
            minWalkPoint = walkZone.bounds.min;
            maxWalkPoint = walkZone.bounds.max;
            hasWalkZone = true;
        }
    }

    // Update is called once per frame
    void Update()
    {
        // Wander mode runs only while no target is set.
        if (player == null)
        {
            if (canMove)
            {


                // A walking phase ends when walkCounter runs out or, with a zone, when the mob
                // crosses the zone edge in its direction; both set waitCounter so a standing phase
                // follows.
                if (isWalking)
                {
                    _animEnemy.SetBool("Walk", true);
                    walkCounter -= Time.deltaTime;
                    switch (WalkDirection)
                    {
                        case 0:
                            _rigidbodyEnemy.velocity = new Vector3(0, 0, moveSpeed);
                            if (hasWalkZone)
                            {
                                if (transform.position.z > maxWalkPoint.z)
                                {
                                    isWalking = false;
                                    waitCounter = waitTime;
                                }
                            }
                            break;
                        case 1:
                            // The sprite faces right when unflipped; only the x directions change
                            // facing, so z moves keep the last facing.
                            if (_spriteEnemy.flipX)
                            {
                                _spriteEnemy.flipX = false;
                            }
                            _rigidbodyEnemy.velocity = new Vector3(moveSpeed, 0);
                            if (hasWalkZone)
                            {
                                if (transform.position.x > maxWalkPoint.x)
                                {
                                    isWalking = false;
                                    waitCounter = waitTime;
                                }
                            }
                            break;
                        case 2:
                            _rigidbodyEnemy.velocity = new Vector3(0, 0, -moveSpeed);
                            if (hasWalkZone)
                            {
                                if (transform.position.z < minWalkPoint.z)
                                {
                                    isWalking = false;
                                    waitCounter = waitTime;
                                }
                            }
                            break;
                        case 3:
                            if (!_spriteEnemy.flipX)
                            {
                                _spriteEnemy.flipX = true;
                            }
                            _rigidbodyEnemy.velocity = new Vector3(-moveSpeed, 0);
                            if (hasWalkZone)
                            {
                                if (transform.position.x < minWalkPoint.x)
                                {
                                    isWalking = false;
                                    waitCounter = waitTime;
                                }
                            }
                            break;
                    }
                    // With walkTime 2 at 60 fps the walk ends after about 120 frames, unless the
                    // zone edge is reached first.
                    if (walkCounter < 0)
                    {
                        isWalking = false;
                        waitCounter = waitTime;
                    }
                }
                else
                {
                    
                    // In the standing phase velocity is zeroed each frame, and ChooseDirection
                    // starts the next walk once waitCounter drops below zero.
                    _animEnemy.SetBool("Walk", false);
                    waitCounter -= Time.deltaTime;
                    _rigidbodyEnemy.velocity = Vector2.zero;
                    if (waitCounter < 0)
                    {
                        ChooseDirection();
                    }
                }
            }
            else
            {
                // With canMove false the mob is held still and the chase code below is skipped for
                // this frame.
                _rigidbodyEnemy.velocity = Vector2.zero;
                return;
            }

        }

        // Chase mode runs whenever a target is set.
        if (player != null)
        {
            if (!distanceMob)
            {

                _animEnemy.SetBool("Walk", true);

                _rigidbodyEnemy.velocity.Normalize();

                if (player == null)
                {
                    player = GameController.Instance.GetPlayerPosition();
                }
                // This local distance is what the move and attack tests below use.
                float distance = Vector3.Distance(transform.position, player.position);

                // Chasing moves the transform directly by speed * deltaTime toward the target
                // rather than through velocity, and a mob that falls back out of range stops its
                // running attack.
                if (distance >= AttackDistance)
                {
                    if (Attack)
                    {
                        Attack = false;
                        StopCoroutine("AttackPlayer");
                    }
                    Vector3 targetDir = player.position - transform.position;
                    targetDir.Normalize();
                    float step = speed * Time.deltaTime;
                    transform.position = transform.position + targetDir * step;
                    moveDirection = targetDir;
                }


                // At exactly AttackDistance this test and the one above both hold, so the mob
                // still steps closer and starts the attack.
                if (distance <= AttackDistance && Attack == false)
                {
                    Attack = true;
                    StartCoroutine("AttackPlayer");
                }

                // Past distanceExitAtack the mob steps toward walkZone's centre; a mob with no zone
                // has no home and keeps the chase.
                if (distance > distanceExitAtack && walkZone != null)
                {
                    _animEnemy.SetBool("Walk", false);
                    Vector3 targetDir = walkZone.transform.position - transform.position;
                    targetDir.Normalize();
                    float step = speed * Time.deltaTime;
                    transform.position = transform.position + targetDir * step;
                    moveDirection = targetDir;
                    // Clearing player makes the next frame run wander mode; the chase resumes only
                    // when player is assigned again, for example by MobAngry.
                    if (walkZone != null)
                    {
                        player = null;
                    }
                }
            }
            else
            {

                _animEnemy.SetBool("Walk", true);

                _rigidbodyEnemy.velocity.Normalize();

                if (player == null)
                {
                    // This branch looks up the target by the scene object name "Player", through
                    // its Collider2D.
                    player = GameObject.Find("Player").GetComponent<Collider2D>().transform;
                }
                float distance = Vector3.Distance(transform.position, player.position);

                if (distance >= AttackDistance)
                {
                    if (Attack)
                    {
                        Attack = false;
                        StopCoroutine("AttackPlayer");
                    }
                    Vector3 targetDir = player.position - transform.position;
                    targetDir.Normalize();
                    float step = speed * Time.deltaTime;
                    transform.position = transform.position + targetDir * step;
                    moveDirection = targetDir;
                }


                if (distance <= AttackDistance && Attack == false)
                {
                    Attack = true;
                    StartCoroutine("AttackPlayer");
                }

                // Same exit rule as in the melee branch.
                if (distance > distanceExitAtack && walkZone != null)
                {
                    _animEnemy.SetBool("Walk", false);
                    Vector3 targetDir = walkZone.transform.position - transform.position;
                    targetDir.Normalize();
                    float step = speed * Time.deltaTime;
                    transform.position = transform.position + targetDir * step;
                    moveDirection = targetDir;
                    if (walkZone != null)
                    {
                        player = null;
                    }
                }
            }
        }

    }
    /// <summary>
    /// Random.Range with int arguments excludes 4, so each of the four directions is equally
    /// likely; the walk then lasts walkTime seconds.
    /// </summary>
    public void ChooseDirection()
    {
        _animEnemy.SetBool("Walk", true);
        WalkDirection = (byte)UnityEngine.Random.Range(0, 4);
        isWalking = true;
        walkCounter = walkTime;
    }


    /// <summary>
    /// Counts timeToMoveCounter down and, once it is below zero, sets moveDirection to a random
    /// vector whose vertical part points down at or above maxWalkPoint.y and up below it.
    /// </summary>
    public void Movexx()
    {
        if (transform.position.y >= maxWalkPoint.y)
        {
            timeToMoveCounter -= Time.deltaTime;
            if (timeToMoveCounter < 0f)
            {
                moveDirection = new Vector3(UnityEngine.Random.Range(-1f, 1f) * moveSpeed, -1f * moveSpeed, 0f);
            }
        }
        else if (transform.position.y <= maxWalkPoint.y)
        {
            timeToMoveCounter -= Time.deltaTime;
            if (timeToMoveCounter < 0f)
            {
                moveDirection = new Vector3(UnityEngine.Random.Range(-1f, 1f) * moveSpeed, 1f * moveSpeed, 0f);
            }

        }
        else if (transform.position.x >= maxWalkPoint.x)
        {
            timeToMoveCounter -= Time.deltaTime;
            if (timeToMoveCounter < 0f)
            {
                moveDirection = new Vector3(-1f * moveSpeed, UnityEngine.Random.Range(1f, -1f) * moveSpeed, 0f);
            }

        }
        else if (transform.position.x <= maxWalkPoint.x)
        {
            timeToMoveCounter -= Time.deltaTime;
            if (timeToMoveCounter < 0f)
            {
                moveDirection = new Vector3(1f * moveSpeed, UnityEngine.Random.Range(1f, -1f) * moveSpeed, 0f);
            }

        }
    }

    /// <summary>
    /// Gives the mob a target through GameController when it has none, which switches Update into
    /// chase mode.
    /// </summary>
    public void MobAngry()
    {
        if (player == null)
        {
            player = GameController.Instance.GetPlayerPosition();
        }
    }

    /// <summary>
    /// Loops while Attack stays true: waits ASPD seconds, plays the attack animation, damages the
    /// player and, for distanceMob, fires a projectile.
    /// </summary>
    IEnumerator AttackPlayer()
    {
        if (player)
        {

            while (Attack == true)
            {
                yield return new WaitForSeconds(ASPD);
                if (distance >= AttackDistance)
                {
                    break;
                }
                _animEnemy.SetTrigger("Attack");
                EnemyHurtPlayer();
                if (distanceMob)
                {
                    // The projectile spawns at the mob, turns to face the target and flies at 5
                    // units per second along the direction to it.
                    GameObject shuriken = Instantiate(_attackPrefab, transform.position, transform.rotation);
                    shuriken.transform.LookAt(player.transform);
                    Vector3 targetDir = player.position - transform.position;
                    targetDir.Normalize();
                    shuriken.GetComponent<Rigidbody>().velocity = targetDir * 5;
                }

                // player == false uses Unity's object truth test, so a destroyed target also ends
                // the loop.
                if (player == false)
                {
                    Attack = false;
                    break;
                }
            }

        }
    }

    /// <summary>
    /// The PlayerHealth is fetched through SingletonMob on first use and cached in the field.
    /// </summary>
    private void EnemyHurtPlayer()
    {
        if (_playerHealth == null)
        {
            _playerHealth = SingletonMob.Instance.PlayerHealth;
        }
        _playerHealth.HurtPlayer(_mobDamage);
        // Attacks stop once the player has no HP left.
        if (_playerHealth._playerCurHP <= 0)
        {
            Attack = false;
            StopCoroutine("AttackPlayer");
        }
    }

    /// <summary>
    /// Plays the attack animation without dealing damage.
    /// </summary>
    public void animAttack()
    {
        _animEnemy.SetTrigger("Attack");
    }
}
