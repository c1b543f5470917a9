/*
 * Keeps the bestiary: the names of monsters the player has defeated, saved to a file under the
 * persistent data folder, plus the monster descriptions read from an XML text asset. Awake loads
 * both, and the other methods rely on them being set. AddMonsterTooListIfNotDefeated appends a new
 * name and rewrites the whole file. GenerateMonsterInformationList rebuilds the on-screen entries
 * by matching each saved name to its description and its photo sprite.
 */
using System.Collections.Generic;
using System.IO;
using System.Xml.Serialization;
using Polenter.Serialization;
using UnityEngine;
using System.Linq;
using Debug = UnityEngine.Debug;
using System;

public class BestiaryWindowController : MonoBehaviour
{
    public TextAsset MonstersXML;
    public MonsterDisplayInformation monsterInformationPrefab;
    public Transform containerMonsterInformation;
    private MonstersInformations monstersInformations;
    private DefeatedMonsters defeatedMonsters;
    private List<MonsterDisplayInformation> monstersInformationsGameObjects;
    
    private Sprite[] monsterPhotoSprites;

    private void Awake()
    {
        monstersInformationsGameObjects = new List<MonsterDisplayInformation>();
        monstersInformations = new MonstersInformations();

        monstersInformations = LoadMonsterInformations();
        defeatedMonsters = LoadDefeatedMonsters();
    }

    private DefeatedMonsters LoadDefeatedMonsters()
    {
        // A missing file means nothing has been defeated yet, so an empty list is returned
        // instead.
        if (File.Exists(Application.persistentDataPath
                + "/DefeatedMonstersList.dat"))
        {
            using FileStream file = File.Open(Application.persistentDataPath
                + "/DefeatedMonstersList.dat", FileMode.Open);
            SharpSerializer serializer = Global.CreateSharpSerializer();
            var dataToLoad = (DefeatedMonsters)serializer.Deserialize(file);
            foreach (var monsterData in dataToLoad.MonsterData)
            {
                Debug.Log(monsterData);
            }
            
            return  dataToLoad;
        }

        return new DefeatedMonsters();
    }

    public void SaveDefeatedMonsters()
    {
        if (defeatedMonsters == null)
        {
            Debug.Log("NO monsters to save");
            return;
        }

        // File.Create truncates any earlier file, so each save writes out the full list rather
        // than appending.
        FileStream file = File.Create(Application.persistentDataPath
                + "/DefeatedMonstersList.dat");

        SharpSerializer serializer = Global.CreateSharpSerializer();

        serializer.Serialize(defeatedMonsters, file);
        file.Close();
    }

    private MonstersInformations LoadMonsterInformations()
    {
        return MonstersInformations.Deserialize(MonstersXML.text);
    }

    public void AddMonsterTooListIfNotDefeated(string monsterName)
    {
        // Duplicates and empty names are skipped, so each name appears at most once in the saved
        // list.
        if (defeatedMonsters.MonsterData.Contains(monsterName) || monsterName == String.Empty)
        {
            return;
        }

        defeatedMonsters.MonsterData.Add(monsterName);
        // The file is rewritten at once, so a new defeat is kept even if the game closes before
        // any later save.
        SaveDefeatedMonsters();
        Debug.Log("Added monster to list: " + monsterName);
    }

    public void GenerateMonsterInformationList()
    {
        // Photo sprites come from the Resources folder on the first build of the list and are
        // reused after that.
        if (monsterPhotoSprites == null)
        {
            LoadMonsterPhotoSprites();
        }

        ClearMonsterList();

        for (var i = 0; i < defeatedMonsters.MonsterData.Count; i++)
        {
            // FirstOrDefault leaves the data or the photo null when nothing matches; for a saved
            // name "Bat" the photo must be a sprite named "Bat Photo".
            var monsterData = monstersInformations.MonsterData.FirstOrDefault(x => x.Name == defeatedMonsters.MonsterData[i]);

            var monsterInformation = Instantiate(monsterInformationPrefab);
            monsterInformation.monsterData = monsterData;
            monsterInformation.monsterPhoto = monsterPhotoSprites.FirstOrDefault(x => x.name == defeatedMonsters.MonsterData[i] + " Photo");
            monsterInformation.transform.SetParent(containerMonsterInformation);
            // Moving each new entry to the first sibling puts monsters later in the saved list
            // above earlier ones.
            monsterInformation.transform.SetAsFirstSibling();
            // SetParent keeps the world scale by default, so the local scale is reset to keep the
            // prefab's size inside the container.
            monsterInformation.transform.localScale = Vector3.one;

            monstersInformationsGameObjects.Add(monsterInformation);
        }
    }

    private void ClearMonsterList()
    {
        for (int i = 0; i < monstersInformationsGameObjects.Count; i++)
        {
            // Entries already destroyed elsewhere compare equal to null in Unity and are skipped.
            if (monstersInformationsGameObjects[i] != null)
            {
                Destroy(monstersInformationsGameObjects[i].gameObject);
            }
        }

        monstersInformationsGameObjects.Clear();
    }

    private void LoadMonsterPhotoSprites()
    {
        monsterPhotoSprites = Resources.LoadAll<Sprite>("monstersPhotos");
    }
}
