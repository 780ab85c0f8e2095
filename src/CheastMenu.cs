/*
 * Opens whichever chest was last selected in the chest inventory. A ChestOptions click stores the
 * chest's class and ID here, and ButtonUse then opens that class, hides the info panel and removes
 * the chest by ID. Class 0 rolls ore rewards into the inventory and fills the reward slots of the
 * chest info panel. Class 1 only writes counts into those slots. Class 2 and any other value do
 * nothing. Both reward paths play the sound, fill slots from index 0 and then call OpenCheast on
 * the panel.
 */
using UnityEngine;
using UnityEngine.UI;

public class CheastMenu : MonoBehaviour
{
    public Text _CheastItem;
    public byte CheastClass;
    public byte CheastID;
    public CheastInventory CheastInventory_;

    [SerializeField] private AudioSource _sound;
    [SerializeField]
    private CheastInfo _cheastInfo;
    [SerializeField]
    private OreImageItem _oreImageItem;

    [SerializeField]
    private SingletonInventory _singletonInventory;

    public void ButtonUse()
    {
        // Uses the class stored by the last selection, and runs before the chest is removed.
        OpenCheas(CheastClass);
        CheastInventory_.HideInfo();
        CheastInventory_.DelOneCheast(CheastID);
    }

    public void OpenCheas(byte CheastClass)
    {
        switch (CheastClass)
        {
            case 0:
                ADSChest();
                break;
            case 1:
                OpenCheast1();
                break;
            case 2:
                break;
        }
    }

    public void ADSChest()
    {
        _sound.Play();
        // The int Random.Range excludes its upper bound, so this gives 3 or 4 rewards, filling
        // panel slots 0 to 3.
        byte _number = (byte)Random.Range(3, 5);
        for (byte i = 0; i < _number; i++)
        {
            // Ore IDs run from 1 to 5 and counts from 2 to 5. The ID minus one indexes the sprite
            // array, so ore 1 uses sprite 0.
            byte _randomOre = (byte)Random.Range(1, 6);
            byte _Count = (byte)Random.Range(2, 6);

            _singletonInventory.AddItem(_randomOre, _Count);
            _cheastInfo.ImageOre[i].sprite = _oreImageItem.ItemOreImage[_randomOre - 1];
            _cheastInfo.TextOre[i].text = _Count.ToString();
            _cheastInfo.Obj[i].SetActive(true);
        }
        _cheastInfo.OpenCheast();
    }

    public void OpenCheast1()
    {
        _sound.Play();
        // Gives 3 to 6 entries, so the panel arrays need at least six slots.
        int _number = Random.Range(3, 7);
        for (byte i = 0; i < _number; i++)
        {
            // Values run from 3 to 10 and are shown as text only; nothing is added to the
            // inventory.
            byte _randomAmountPayment = (byte)Random.Range(3, 11);

            _cheastInfo.TextOre[i].text = _randomAmountPayment.ToString();
            _cheastInfo.Obj[i].SetActive(true);
        }
        _cheastInfo.OpenCheast();
    }
}
