/*
 * One row of the load-game list: shows a saved game's name and passes load or delete clicks to the
 * LoadGameController on its parent. SetNameAndSlotName must run first, since both clicks read
 * loadState.
 */
using UnityEngine;
using UnityEngine.UI;

public class LoadGameButton : MonoBehaviour
{
    public Text nameText;

    private LoadGameInformation.LoadState loadState;

    public void SetNameAndSlotName(LoadGameInformation.LoadState state)
    {
        loadState = state;
        nameText.text = state.Name;
    }

    public void LoadGame()
    {
        transform.parent.GetComponent<LoadGameController>().LoadGame(loadState.SlotName);
    }

    public void DeleteGame()
    {
        transform.parent.GetComponent<LoadGameController>().DeleteGameSlot(loadState, gameObject);
    }
}
