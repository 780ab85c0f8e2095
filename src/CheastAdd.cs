/*
 * Plays the chest-reward sequence. StartChest records the area, level and chest class, sets the
 * chest sprite from the inventory's sprite array, and runs a coroutine. That coroutine shows the
 * panel, then after three seconds shows the chest and its click target. ClickOpen hides the target
 * and starts a second coroutine that later shows a signal object, adds the chest to the inventory,
 * calls NextLvl with the stored area and level, and closes the panel.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class CheastAdd : MonoBehaviour
{
    [SerializeField] private GameObject _cheastPanel;
    [SerializeField] private SpriteRenderer _cheastAdd;

    [SerializeField] private GameObject ClickCheast;
    [SerializeField] private CheastInventory CheastInventory;

    private byte addChest;

    private byte _loadArea;
    private byte _loadLevel;
    [SerializeField] private GameController _gameController;
    [SerializeField] private GameObject _signalCheas;
    // Start is called before the first frame update
    void Start()
    {
       
    }

    // Update is called once per frame
    void Update()
    {
       

    }

    public void StartChest(byte loadArea, byte loadLevel,byte idCheast)
    {
        _loadArea = loadArea;
        _loadLevel = loadLevel;
        addChest = idCheast;
        // idCheast indexes the inventory's sprite array directly, so it must be below that array's
        // length.
        _cheastAdd.sprite = CheastInventory._spriteCheast[idCheast];
        StartCoroutine(CheastAddAnim());
        
    }

    private IEnumerator CheastAddAnim()
    {
        _cheastPanel.SetActive(true);
        yield return new WaitForSeconds(3f);
        _cheastAdd.gameObject.SetActive(true);

        ClickCheast.SetActive(true);
    }

    public void ClickOpen()
    {
        ClickCheast.SetActive(false);
        StartCoroutine(ClickOpenAnim());
    }

    private IEnumerator ClickOpenAnim()
    {
        // The chest reaches the inventory only at the end, five seconds after the click (2 s, then
        // 3 s).
        yield return new WaitForSeconds(2f);
        _cheastAdd.gameObject.SetActive(false);
        yield return new WaitForSeconds(3f);
        _signalCheas.SetActive(true);
        CheastInventory.AddCheast(addChest);
        NextLvl(_loadArea, _loadLevel);
        _cheastPanel.SetActive(false);
    }
    
    public void NextLvl(byte LoadArea, byte loadLevel)
    {
        switch (LoadArea)
        {
            case 0:
                break;
            case 1:
                break;
            case 2:
                break;
            case 3:

                break;
        }

    }

}
