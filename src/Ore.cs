/*
 * A minable ore that takes damage and can be highlighted with an extra material. When it breaks,
 * it hides itself and asks SingletonOre for the death effect, a loot drop and a mined-count
 * increment. HP is filled to its maximum lazily on the first hit, using a formula based on the
 * loot ID. Loot IDs above 19 are offset by 25, for both HP and the loot drop.
 */
using UnityEngine;

public class Ore : MonoBehaviour 
{
    public byte _idOreLoot;
    public short HPcurrent;


    [SerializeField]
    private Material _lightMaterial;
    private Material _curMaterial;
    private bool _lightBool;
    public bool _newOre;

    public void uronOre(short uron)
    {
        // _newOre marks that HP has been initialised; an ore that starts with it set to true keeps
        // its serialized HPcurrent.
        if (!_newOre)
        {
            HPcurrent = GetMaxHP();
            _newOre = true;
        }
            HPcurrent -= uron;

        if (HPcurrent <= 0)
        {
            gameObject.SetActive(false);
            SingletonOre.Instance.ShowEffectDieOre(transform.position);

            if(_idOreLoot <= 19)
            {
                SingletonOre.Instance.RespLoot(_idOreLoot, transform.position, transform.parent);
            }
            else
            {
                // IDs above 19 are shifted by 25 here, and SingletonOre subtracts 25 again to pick
                // the material.
                SingletonOre.Instance.RespLoot((byte)(_idOreLoot + 25), transform.position, transform.parent);
            }

            SingletonOre.Instance.MinesShowUIController.AddMine(1);

            LightObj(false);
        }
        else if(HPcurrent % 4 == 0)
        {
            SingletonOre.Instance.ShowEffectClickBreakingOre(transform.position, _curMaterial);
        }
    }

    public void LightObj(bool lightOn)
    {
        if (lightOn)
        {
            // Stores the base material so that turning the highlight off can restore a
            // single-material array.
            _curMaterial = GetComponent<MeshRenderer>().material;
            GetComponent<MeshRenderer>().materials = new Material[] { _curMaterial, _lightMaterial };
            _lightBool = true;
        }
        else
        {
            GetComponent<MeshRenderer>().materials = new Material[] { _curMaterial};
            _lightBool = false;
        }
    }

    public bool GetLightBool()
    {
        return _lightBool;
    }

    public short GetMaxHP()
    {
        if (_idOreLoot <= 19)
        {
            // For example, ID 3 gives 3*2+7 = 13 HP, and ID 20 gives (20+25)*2+7 = 97.
            return System.Convert.ToInt16(_idOreLoot * 2 + 7);
        }
        else
        {
            return System.Convert.ToInt16((_idOreLoot + 25) * 2 + 7);
        }
    }

}
