/*
 * Keeps the player's chests as a list of chest classes, saved in PlayerPrefs as JSON under
 * "SaveCheast". On Start the list is loaded, and one prefab instance per entry is created under a
 * parent transform with an id, class, sprite, name and menu reference, and kept in
 * _allChestOptions. AddCheast and DelOneCheast change that set of instances, and SaveCheast then
 * rebuilds the saved class list from it. Once the chests are loaded, the instances decide what
 * gets saved, not CheastSaveLoad. The info methods toggle one shared panel, and HideInfo also
 * calls HideTarget on every chest.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Newtonsoft.Json;

public class CheastInventory : MonoBehaviour
{
    /// <summary>
    /// Indexed by chest class; every stored or added class must be a valid index here and in
    /// _nameCheast.
    /// </summary>
    public Sprite[] _spriteCheast;
    [SerializeField] private GameObject _cheastPrefab;
    [SerializeField] private Transform _respCheast;
    [SerializeField] private string[] _nameCheast;

    [SerializeField] private CheastMenu _cheastMenu;

    [SerializeField] private GameObject _ShowInfo;

    [SerializeField] public List<byte> CheastSaveLoad = new List<byte>();

    [SerializeField] private List<ChestOptions> _allChestOptions = new List<ChestOptions>();

    private void Start()
    {
        // A missing save reads as an empty string and keeps the empty list.
        string loadCheast = PlayerPrefs.GetString("SaveCheast");
        if (loadCheast.Length != 0)
        {
            // A JSON null deserializes to null, which LoadCheast checks for; text that is not a
            // JSON byte list makes DeserializeObject throw.
            CheastSaveLoad = JsonConvert.DeserializeObject<List<byte>>(loadCheast);
        }
        LoadCheast();
    }

    
    public void LoadCheast()
    {
        // Every saved class comes back as a chest; the list index becomes the chest id.
        if (CheastSaveLoad != null)
        {
            for (int i = 0; i < CheastSaveLoad.Count; i++)
            {
                {
                    GameObject myCheast = Instantiate(_cheastPrefab, transform.position, transform.rotation);
                    myCheast.transform.SetParent(_respCheast.transform);
                    // Set after SetParent, which keeps world scale by default and so can change
                    // the local scale.
                    myCheast.GetComponent<RectTransform>().localScale = new Vector3(1f, 1f, 1f);
                    // Ids follow list order, e.g. three saved chests get ids 0, 1 and 2; the byte
                    // cast wraps after 255.
                    myCheast.GetComponent<ChestOptions>().CheastID = (byte)i;
                    myCheast.GetComponent<ChestOptions>().CheastClass = CheastSaveLoad[i];
                    myCheast.GetComponent<ChestOptions>().SpriteCheast.sprite = _spriteCheast[CheastSaveLoad[i]];
                    myCheast.GetComponent<ChestOptions>().NameCheast = _nameCheast[CheastSaveLoad[i]];
                    myCheast.GetComponent<ChestOptions>().CheastMenu = _cheastMenu;
                    _allChestOptions.Add(myCheast.GetComponent<ChestOptions>());
                    
                }
            }
        }
    }


    public void DelOneCheast(byte id)
    {
        // ToList iterates a copy, so removing from _allChestOptions inside the loop is allowed;
        // every chest with a matching id is removed.
        foreach (var i in _allChestOptions.ToList())
        {
            if (i.CheastID == id)
            {
                i.DelCheast();
                _allChestOptions.Remove(i);
            }
        }
        // The remaining chests keep their ids until the next load, which renumbers them from 0.
        SaveCheast();
    }

    public void SaveCheast()
    {
        if (CheastSaveLoad != null)
        {
            CheastSaveLoad.Clear();
        }
        
        foreach (var i in _allChestOptions)
        {
            CheastSaveLoad.Add(i.CheastClass);
        }
        
        string jsonSaveString = JsonConvert.SerializeObject(CheastSaveLoad);
        PlayerPrefs.SetString("SaveCheast", jsonSaveString);
    }
    
        
    /// <summary>
    /// Int entry point that narrows to byte; values above 255 wrap, e.g. 257 becomes class 1.
    /// </summary>
    public void AddCheast222(int cheastClass)
    {
        AddCheast((byte) cheastClass);
    }
    
    
    public void AddCheast(byte cheastClass)
    {
       GameObject myCheast = Instantiate(_cheastPrefab, transform.position, transform.rotation);
       myCheast.transform.SetParent(_respCheast.transform);
       myCheast.GetComponent<RectTransform>().localScale = new Vector3(1f, 1f, 1f);
        
       if (_allChestOptions.Count >= 1)
       {
         // A new chest takes the last chest's id plus one, e.g. ids 0, 1, 4 give 5. With an empty
         // list, the instance keeps whatever id the prefab already has.
         byte newID = _allChestOptions[_allChestOptions.Count - 1].CheastID;
         myCheast.GetComponent<ChestOptions>().CheastID = (byte)(newID + 1);
       }
       

        myCheast.GetComponent<ChestOptions>().CheastClass = cheastClass;
        myCheast.GetComponent<ChestOptions>().SpriteCheast.sprite = _spriteCheast[cheastClass];
        myCheast.GetComponent<ChestOptions>().NameCheast = _nameCheast[cheastClass];
        myCheast.GetComponent<ChestOptions>().CheastMenu = _cheastMenu;
        _allChestOptions.Add(myCheast.GetComponent<ChestOptions>());
        SaveCheast();

    }

    public void HideAllTarget()
    {
        foreach (var i in _allChestOptions)
        {
            i.HideTarget();
        }
    }
    
    public void ShowInfo()
    {
        if (_ShowInfo.activeSelf == false)
        {
            _ShowInfo.SetActive(true);
        }
    }
    /// <summary>
    /// Unlike HideInfo2, this also calls HideTarget on every chest.
    /// </summary>
    public void HideInfo()
    {
        if (_ShowInfo.activeSelf)
        {
            _ShowInfo.SetActive(false);
        }
        HideAllTarget();
    }

    public void HideInfo2()
    {
        if (_ShowInfo.activeSelf)
        {
            _ShowInfo.SetActive(false);
        }
    }
    
}
