/*
 * Holds an enemy's health and handles hits: each hit angers its AI, shows a hurt effect and uses
 * skill 2, and the first hit that brings health to zero or below destroys the enemy, rolls loot
 * and adds its dungeon score. Awake seeds health from MaxHealth, and Start caches the AI that
 * TakeDamage needs.
 */
using UnityEngine;

public class EnemyHealthManager : MonoBehaviour
{
   [SerializeField] private byte _addDungeonScore;
   public int MaxHealth;
   private AiMobEvil3 _aiMobEvil3;

   public ushort RateLoot1;
   public GameObject Loot1;
   public ushort RateLoot2;
   public GameObject Loot2;
   public ushort RateLoot3;
   public GameObject Loot3;

   public int currentHealth;
   bool isDead = false;
    
   public int StartingHealth
   {
      get => MaxHealth;
      set { }
   }
   public int CurrentHealth
   {
      get => currentHealth;
      set => currentHealth = value;
   }
    
    void Awake(){
        CurrentHealth = StartingHealth;
    }

    void Start(){
        _aiMobEvil3 = GetComponent<AiMobEvil3>();
    }

   public void TakeDamage(int amount)
   {
      CurrentHealth -= amount;
      _aiMobEvil3.MobAngry();
      DamageEffect();

      SkillsController.Instance.UseSkill(2);

      // isDead blocks a second death pass from hits that land before the deferred Destroy takes
      // effect.
      if (CurrentHealth <= 0 && !isDead)
      {
         Die();
         GiveLoot();
         SingletonOre.Instance.MinesShowUIController.AddMine(_addDungeonScore);
      }
   }
    void Die(){
      isDead = true;
      SingletonMob.Instance.ShowEffectDieMob(transform.position);
      SliderSingletonController.Instance.HideSlider();
      Destroy(gameObject);
    }

   public void GiveLoot(){
      // One roll from 0 to 9999 serves all three drops, so rates are out of 10000: with RateLoot1
      // = 2500, Loot1 drops for 2501 of those values, about 25%.
      ushort ChanceCoin = (ushort)Random.Range(0, 10000);

      if(Loot1 != null && ChanceCoin <= RateLoot1){
      Instantiate(Loot1, transform.position, transform.rotation);
      }
      if(Loot2 != null && ChanceCoin <= RateLoot2){
      Instantiate(Loot2, transform.position, transform.rotation);
      }
      if(Loot3 != null && ChanceCoin <= RateLoot3){
      Instantiate(Loot3, transform.position, transform.rotation);
      }
   }
   public void DamageEffect(){
        SingletonMob.Instance.ShowEffectHurtMob(transform.position);
   }
}
