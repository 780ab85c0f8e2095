/*
 * Fills a spawn zone the first time its renderer becomes visible: a 0–99 roll picks a chest, a
 * dungeon, a boss, herbs, a timed mob wave or nothing, with prefabs drawn from MobsRespLevels and
 * every spawn parented under this object. The resp flag then blocks new rolls while a coroutine
 * checks the player's distance every two seconds. Past 40 units it stops the wave, destroys child
 * mobs and clears resp, so the next sighting rolls again.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class GameControllerEarth : MonoBehaviour
{
    public Collider Resp;
    public float timeResp = 1.0f;
    public byte MaxEnemy;
    public bool resp;
    public byte EnemyToMap;
    private byte EnemyResp;

    private Transform _player;

    void OnBecameVisible()
    {
        if (resp == false)
        {
            // Int Range excludes 100, which gives 0–15 chest, 16–20 dungeon, 21–25 boss, 26–40
            // herbs, 41–90 mob wave and 91–99 nothing.
            int respReason = Random.Range(0, 100);
            if (respReason <= 15)
            {
                RespChest();
            }
            else if(respReason <= 20){
                RespDungeon();
            }
            else if(respReason <= 25){
                RespBoss();
            }
            else if(respReason <= 40){
                RespHerbs();
            }
            else if (respReason <= 90){
                // One prefab index serves the whole wave, and MaxEnemy becomes 1 to 3.
                EnemyResp = (byte)Random.Range(0, MobsRespLevels.Instance.MobsLevel.Count);
                MaxEnemy = (byte)Random.Range(1, 4);
                StartCoroutine("RespUpdate");
            }
            // Set even when the roll spawned nothing, so the zone stays quiet until the player
            // leaves.
            resp = true;

            StartCheckPlayer();
        }
    }

    private void RespMob(){
      StartRespMob();
    }

    public void KilledEnemy(){

    }
    IEnumerator RespUpdate()
    {
        while (true)
        {
            // Waits before each spawn and checks the count after it, so at least one mob appears;
            // with MaxEnemy 3 and EnemyToMap 0, mobs appear at timeResp, 2×timeResp and
            // 3×timeResp.
            yield return new WaitForSeconds(timeResp);
            RespMob();

            if (EnemyToMap >= MaxEnemy)
                break;
        }
    }
    public void StartRespMob(){

      // Random x and z within the collider's world bounding box, placed at the height of the
      // collider's transform.
      float x = Random.Range(Resp.bounds.min.x, Resp.bounds.max.x);
      float z = Random.Range(Resp.bounds.min.z, Resp.bounds.max.z);

      Vector3 _RespPosition = new Vector3(x, Resp.transform.position.y, z);

        GameObject _Mob =
        Instantiate(MobsRespLevels.Instance.MobsLevel[EnemyResp],
        _RespPosition, 
        transform.rotation);

        AiMobEvil3 _AiMobEvil3 = _Mob.GetComponent<AiMobEvil3>();
        _AiMobEvil3.walkZone = Resp;
        
        // Parenting lets KillAllMob find the mob among this object's children.
        _Mob.transform.SetParent(gameObject.transform);

      EnemyToMap++;
    }
    public void RespChest(){
        if (MobsRespLevels.Instance.RaresLevel.Count == 0)
            return;

        float x = Random.Range(Resp.bounds.min.x, Resp.bounds.max.x);
        float z = Random.Range(Resp.bounds.min.z, Resp.bounds.max.z);

        Vector3 _RespPosition = new Vector3(x, Resp.transform.position.y, z);
        GameObject _Chest = 
        Instantiate(MobsRespLevels.Instance.RaresLevel[0], 
        _RespPosition, 
        transform.rotation);

        _Chest.transform.SetParent(gameObject.transform);
    }
    public void RespDungeon(){

        if(MobsRespLevels.Instance.DungeonsLevel.Count == 0)
        return;

        EnemyResp = (byte)Random.Range(0, MobsRespLevels.Instance.DungeonsLevel.Count);

        GameObject _Dung =
        Instantiate(MobsRespLevels.Instance.DungeonsLevel[EnemyResp],
        transform.position,
        transform.rotation);

        _Dung.transform.SetParent(gameObject.transform);
        // Centers the dungeon on this object horizontally while keeping the prefab's local height.
        _Dung.transform.localPosition = new Vector3(0, _Dung.transform.localPosition.y, 0);
    }
    
        public void RespBoss(){

            if(MobsRespLevels.Instance.BossLevel.Count == 0)
            return;

            // Always spawns the first boss prefab.
            EnemyResp = 0;
            MaxEnemy = 1;

            float x = Random.Range(Resp.bounds.min.x, Resp.bounds.max.x);
            float z = Random.Range(Resp.bounds.min.z, Resp.bounds.max.z);

            Vector3 _RespPosition = new Vector3(x, Resp.transform.position.y, z);
            GameObject _Boss =
            Instantiate(MobsRespLevels.Instance.BossLevel[EnemyResp],
            _RespPosition,
            transform.rotation);

            AiMobEvil3 _AiMobEvil3 = _Boss.GetComponent<AiMobEvil3>();
            _AiMobEvil3.walkZone = Resp;

        _Boss.transform.SetParent(gameObject.transform);

        EnemyToMap++;
    }

    public void KillAllMob(){
        // Only children with AiMobEvil3 are destroyed, and other spawned objects remain.
        foreach (AiMobEvil3 _mob in GetComponentsInChildren<AiMobEvil3>())
            Destroy(_mob.gameObject);
        EnemyToMap = 0;
    }

    void StartCheckPlayer(){
        _player = GameObject.FindGameObjectWithTag("Player").transform;
        StartCoroutine("PlayerCheckCur");

    }

    IEnumerator PlayerCheckCur()
    {
        while (resp)
        {
            yield return new WaitForSeconds(2.0f);

            // Checked every two seconds, so the despawn can lag the player's exit by up to that
            // long.
            if(Vector3.Distance(transform.position, _player.position) > 40){
                
                StopCoroutine("RespUpdate");
                KillAllMob();
                resp = false;

                break;
            }
        }
    }

    public void RespHerbs(){
        // Herbs spawn all at once, 1 to 3 copies of one randomly chosen prefab, with no timer or
        // count.
        EnemyResp = (byte)Random.Range(0, MobsRespLevels.Instance.HerbsLevel.Count);
        MaxEnemy = (byte)Random.Range(1, 4);
        for (int i = 0; i < MaxEnemy; i++)
            StartRespHerbs();
    }

    public void StartRespHerbs(){

      float x = Random.Range(Resp.bounds.min.x, Resp.bounds.max.x);
      float z = Random.Range(Resp.bounds.min.z, Resp.bounds.max.z);

      Vector3 _RespPosition = new Vector3(x, Resp.transform.position.y, z);

      GameObject _Mob =
      Instantiate(MobsRespLevels.Instance.HerbsLevel[EnemyResp],
      _RespPosition,
      transform.rotation);

      _Mob.transform.SetParent(gameObject.transform);
    }
}
