using System;
using Object = UnityEngine.Object;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Plays the engine's host: loads the scene named by the first argument (Village, Mine or World0),
/// runs a few seconds of frames and prints what the scene shows.
/// </summary>
public static class Program
{
    public static void Main(string[] args)
    {
        string scene = args.Length > 0 ? args[0] : "Village";
        Scenes.AddAssets();
        Scenes.Register();
        SceneManager.LoadScene(scene);
        EngineHost.RunSeconds(3);
        Console.WriteLine("Scene: " + SceneManager.GetActiveScene().name);
        Console.WriteLine("Gold: " + Shown("MoneyText"));
        if (scene != "Village")
        {
            foreach (var ore in GameObject.Find("Map").GetComponentsInChildren<Ore>())
                Console.WriteLine(ore.name + ": ore " + ore._idOreLoot + " (" + ore.GetComponent<MeshRenderer>().material + ")");
            foreach (GameControllerEarth area in Object.FindObjectsOfType(typeof(GameControllerEarth)))
                Console.WriteLine(area.name + " spawned: " + (area.transform.childCount == 0 ? "nothing"
                    : string.Join(", ", area.transform.Cast<Transform>().Select(t => t.name))));
            Console.WriteLine("Player at " + GameObject.FindGameObjectWithTag("Player").transform.position);
        }
        else
        {
            Console.WriteLine("Village: " + Shown("LevelText") + ", score " + GameObject.Find("LevelSlider").GetComponent<Slider>().value);
            foreach (var panel in Object.FindObjectOfType<MinesShowController>()._minePanelMine.Where(p => p.gameObject.activeSelf))
                Console.WriteLine(panel.name + ": " + (panel.transform.GetChild(2).gameObject.activeSelf ? "open"
                    : panel.transform.GetChild(0).gameObject.activeSelf ? "locked" : "can open") + ", mine level " + MinesShowUIController.Instance.GetMinesLvl((byte)(panel.name.Last() - '0')));
            Console.WriteLine("Village quest: " + (Object.FindObjectOfType<QuestManagerVillage>()._curentQuest + 1));
        }
        var inventory = Object.FindObjectOfType<SingletonInventory>().PlayerInventory;
        inventory.updateItemList();
        Console.WriteLine("Inventory: " + (inventory.ItemsInInventory.Count == 0 ? "empty"
            : string.Join(", ", inventory.ItemsInInventory.Select(i => i.itemName + " x" + i.itemValue))));
    }

    private static string Shown(string textName) => GameObject.Find(textName).GetComponent<Text>().text;
}
