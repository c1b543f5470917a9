/*
 * Fills a monster card's texts and picture from its MonsterData once, at Start, so monsterData
 * must be assigned by code before Start runs.
 */
using UnityEngine;
using UnityEngine.UI;

public class MonsterDisplayInformation : MonoBehaviour
{
    [HideInInspector]
    public MonsterData monsterData;
    public Sprite monsterPhoto;
    public Text nameText;
    public Text descriptionText;
    public Text lifeText;
    public Text attackText;
    public Text defenceText;
    public Image monsterImage;

    private void Start()
    {
        nameText.text = monsterData.Name;
        descriptionText.text = monsterData.Description;
        // All MonsterData values are already strings, so they are shown exactly as read.
        lifeText.text = monsterData.Health;
        attackText.text = monsterData.Attack;
        defenceText.text = monsterData.Defence;
        monsterImage.sprite = monsterPhoto;
    }
}
