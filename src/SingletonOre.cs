/*
 * Shared services for ores: a death effect with sound, a breaking effect that takes on the ore's
 * material, and loot drops from a fixed pool of transforms reused in rotation. RespLoot sets the
 * loot ID, picks a material by ID, then moves and activates the next pool item. Once more drops
 * are active than the pool holds, the earliest ones are moved again.
 */
using UnityEngine;

public class SingletonOre : MonoBehaviour
{
    public static SingletonOre Instance;

	[SerializeField]
	private ParticleSystem _effect;
	[SerializeField]
	private ParticleSystem _effectBreakingOre;
	[SerializeField]
	private Transform _positionObj;
	[SerializeField]
	private Transform _positionBreakingOre;
	[SerializeField]
	private AudioSource _soundDelOre;
    [SerializeField]
    private Transform _hideOreDark;

    [SerializeField]
    private Transform[] _oreLoot;
	[SerializeField]
	private LoadMaterialThisLvl _loadMaterialThisLvl;

	private byte _idOreLottGo;
	private Transform _curlootOreResp;

    [SerializeField]
    public Transform _camera;

    [SerializeField]
    public MinesShowUIController MinesShowUIController;

	public void Awake()
	{
        Instance = this;
	}

    public void ShowEffectDieOre(Vector3 position)
	{ 
		_positionObj.localPosition = position;
        _effect.Play();
        _soundDelOre.Play();
    }

    public void ShowEffectClickBreakingOre(Vector3 position, Material material)
    {
        if(material != _effectBreakingOre.GetComponent<Renderer>().material)
        {
            _effectBreakingOre.GetComponent<Renderer>().material = material;
        }

        _positionBreakingOre.localPosition = position;
        _effectBreakingOre.Play();
        _soundDelOre.Play();
    }

	public void RespLoot(byte id ,Vector3 position, Transform parent)
	{
		_curlootOreResp = GetOre();
		_curlootOreResp.GetComponent<Loot>().SetIdOre(id);

        if (id <= 19)
        {
            // IDs 0 to 19 index MaterialDB directly. Shifted IDs from Ore subtract 25 again; for
            // example, 45 maps back to 20.
            _curlootOreResp.GetComponent<MeshRenderer>().material = _loadMaterialThisLvl.MaterialDB[id];
        }
        else
        {
            _curlootOreResp.GetComponent<MeshRenderer>().material = _loadMaterialThisLvl.MaterialDB[id-25];
        }

        _curlootOreResp.localPosition = position;
        _curlootOreResp.gameObject.SetActive(true);
    }

    private Transform GetOre()
	{
		// The increment happens before the read, so the first call returns element 1, and element
		// 0 comes only after the wrap; with three items the order is 1, 2, 0, 1.
		_idOreLottGo++;

		if(_idOreLottGo >= _oreLoot.Length)
		{
			_idOreLottGo = 0;
		}
		return _oreLoot[_idOreLottGo];
	}
}
