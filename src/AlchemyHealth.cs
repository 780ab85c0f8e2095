/*
 * Object that loses one point per hit and grants skill progress on each hit. At zero it adds its
 * loot to the inventory, removes itself and adds _addDungeonScore to the current mine's score.
 */
using UnityEngine;

public class AlchemyHealth : MonoBehaviour
{
    public byte _currentHealth;
    public byte _maxHealth;
    [SerializeField] private byte _idLoot;
    public byte _needSkill;

    [SerializeField] private byte _addDungeonScore;
    [SerializeField] private byte _addSkills;

    public void Start()
    {
        _currentHealth = _maxHealth;
    }

    public void TakeDamage()
    {
        _currentHealth--;
        SkillsController.Instance.UseSkill(_addSkills);
        // _currentHealth is a byte, so <= 0 holds only at exactly 0; the rewards come in order:
        // loot, then removal, then mine score.
        if (_currentHealth <= 0)
        {
            GiveLoot();
            Die();
            SingletonOre.Instance.MinesShowUIController.AddMine(_addDungeonScore);
        }
    }

    void Die()
    {
        SingletonMob.Instance.ShowEffectDieMob(transform.position);
        SliderSingletonController.Instance.HideSlider();
        gameObject.SetActive(false);
        Destroy(gameObject);
    }

    public void GiveLoot()
    {
        SingletonInventory.Instance.AddItem(_idLoot, 1);
    }
}
