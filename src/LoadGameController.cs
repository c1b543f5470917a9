/*
 * Manages the list of save slots shown on the load screen. LoadGameInformation holds the slot
 * records and a running slot counter; LoadGameController reads it from LoadStatesInformations.dat
 * in persistentDataPath with the serializer from Global.CreateSharpSerializer, spawns a button per
 * record, adds new slots and writes the list back. Deleting goes through a confirmation screen
 * before the slot's files are removed. LoadGame and new-game code hand the chosen slot to static
 * GameController fields before fading to the Gameplay scene.
 */
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using Polenter.Serialization;
using UnityEngine;
using UnityEngine.UI;

[System.Serializable]
public class LoadGameInformation
{

    public LoadGameInformation()
    {

    }


    [System.Serializable]
    public class LoadState
    {

        public LoadState() { }

        [XmlElement]
        public string Name { get; set; }

        [XmlElement]
        public string SlotName { get; set; }
    }

    /// <summary>
    /// Reads XML with DTD processing ignored and no external resolver; XmlSerializer needs the
    /// public parameterless constructors on both types.
    /// </summary>
    public static LoadGameInformation Deserialize(string text)
    {
        System.IO.TextReader reader = new System.IO.StringReader(text);
        System.Xml.Serialization.XmlSerializer deserializer = new System.Xml.Serialization.XmlSerializer(typeof(LoadGameInformation));
        System.Xml.XmlReaderSettings settings = new System.Xml.XmlReaderSettings { DtdProcessing = System.Xml.DtdProcessing.Ignore, XmlResolver = null };
        return (LoadGameInformation)deserializer.Deserialize(System.Xml.XmlReader.Create(reader, settings));
    }



    public static string Serialize(LoadGameInformation loadGameInformation)
    {
        System.IO.TextWriter writer = new System.IO.StringWriter();
        System.Xml.Serialization.XmlSerializer serializer = new System.Xml.Serialization.XmlSerializer(typeof(LoadGameInformation));
        serializer.Serialize(writer, loadGameInformation);

        return writer.ToString();
    }

    public List<LoadState> LoadStates { get; set; }
    /// <summary>
    /// Only ever increases, so slot names stay unique after deletions.
    /// </summary>
    public int LastSlotNumber { get; set; }
}


public class LoadGameController : MonoBehaviour
{

    public GameObject loadGameButtonPrefab;
    LoadGameInformation loadGameInformations;

    public GameObject DeleteSaveScreen;

    //used fo deleting
    LoadGameInformation.LoadState LoadStateToDelete;
    GameObject LoadButtonGameObjectToDelete;




    /// <summary>
    /// A missing file yields an empty list so AddNewLoadSlot can run; with a file, buttons are
    /// built only when it holds at least one slot.
    /// </summary>
    public void Start()
    {
        loadGameInformations = LoadStates();

        if (loadGameInformations == null)
        {
            loadGameInformations = new LoadGameInformation
            {
                LastSlotNumber = 0,
                LoadStates = new List<LoadGameInformation.LoadState>()
            }

            ;

        }
        else if (loadGameInformations.LoadStates != null && loadGameInformations.LoadStates.Count > 0)
        {
            GenerateLoadGameButtons();

        }
    }



    /// <summary>
    /// Buttons follow list order, so the newest slots, inserted at index 0, come first.
    /// </summary>
    void GenerateLoadGameButtons()
    {


        foreach (var item in loadGameInformations.LoadStates)
        {
            var loadbuttonGameObject = Instantiate(loadGameButtonPrefab);

            loadbuttonGameObject.transform.localScale = Vector3.one;

            loadbuttonGameObject.transform.SetParent(transform);

            LoadGameButton loadGameButton = loadbuttonGameObject.GetComponent<LoadGameButton>();


            loadGameButton.SetNameAndSlotName(item);
        }


    }





    public void LoadGame(string slotName)
    {
        GameController.saveSlot = slotName;
        GameController.LoadGame = true;

        // First throws InvalidOperationException if no slot has this name.
        GameController.userNick = loadGameInformations.LoadStates.First(x => x.SlotName == slotName).Name;

        Global.instance.fader.FadeToScene("Gameplay");
    }


    LoadGameInformation LoadStates() {

        if (System.IO.File.Exists(Application.persistentDataPath + "/LoadStatesInformations.dat"))
        {
            using System.IO.FileStream file = System.IO.File.Open(Application.persistentDataPath + "/LoadStatesInformations.dat", System.IO.FileMode.Open);
            var serializer = Global.CreateSharpSerializer();

            return (LoadGameInformation)serializer.Deserialize(file);

        }

        return null;

    }

    /// <summary>
    /// An empty nick becomes a default name from the next counter value: with LastSlotNumber 3, an
    /// empty nick gives Name "Knight 4" and SlotName "SLOT4", and the counter ends at 4. The change
    /// stays in memory until SaveSlots runs.
    /// </summary>
    public  LoadGameInformation.LoadState AddNewLoadSlot(string nick) {

        if (nick.Equals(string.Empty)) {

            nick = "Knight " + (loadGameInformations.LastSlotNumber + 1); 

        }

        LoadGameInformation.LoadState newState = new LoadGameInformation.LoadState {
            Name = nick, SlotName = "SLOT" + (++loadGameInformations.LastSlotNumber)
        };

        loadGameInformations.LoadStates.Insert(0, newState);

        return newState;

    }


    public void SaveSlots()
    {

        
            // File.Create overwrites the previous list.
            System.IO.FileStream file = System.IO.File.Create(Application.persistentDataPath + "/LoadStatesInformations.dat");

            var serializer = Global.CreateSharpSerializer();

            serializer.Serialize(loadGameInformations, file);

            file.Close();

     
    }

    /// <summary>
    /// Only remembers the pending slot and its button and opens the confirmation screen; DeleteSlot
    /// does the work.
    /// </summary>
    public void DeleteGameSlot(LoadGameInformation.LoadState state, GameObject LoadButtonGameObject) {

        LoadStateToDelete = state;
        LoadButtonGameObjectToDelete = LoadButtonGameObject;

        DeleteSaveScreen.SetActive(true);

    }


    public void DeleteSlot()
    {
        // The pattern ends in an underscore, so deleting SLOT1 matches files starting with SLOT1_
        // but not those starting with SLOT10_.
        string[] FilesInDirectory = System.IO.Directory.GetFiles(Application.persistentDataPath + "/", LoadStateToDelete.SlotName + "_*", System.IO.SearchOption.TopDirectoryOnly);

        for (int i = 0; i < FilesInDirectory.Length;i++)
        {
            Debug.Log(FilesInDirectory[i]);
            System.IO.File.Delete(FilesInDirectory[i]);
        }

        loadGameInformations.LoadStates.Remove(LoadStateToDelete);

        //after deletion of save we have to save new save list
        SaveSlots();

        //remove load button
        Destroy(LoadButtonGameObjectToDelete);
    }



}
