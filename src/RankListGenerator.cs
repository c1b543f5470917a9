/*
 * Fills the leaderboard list: whenever Leaderboard raises canGenerateNewRank, the rows below this
 * object are replaced by one RankPlayer row for each of Leaderboard.highscores, numbered from 1.
 */
using System.Collections.Generic;
using UnityEngine;

public class RankListGenerator : MonoBehaviour
{
    public RankPlayer rankPlayerPrefab;

    private List<RankPlayer> rows = new List<RankPlayer>();

    private void Update()
    {
        Leaderboard leaderboard = Global.instance.leaderboard;
        if (!leaderboard.canGenerateNewRank)
        {
            return;
        }

        foreach (var row in rows)
        {
            Destroy(row.gameObject);
        }
        rows.Clear();

        for (int i = 0; i < leaderboard.highscores.Count; i++)
        {
            RankPlayer row = Instantiate(rankPlayerPrefab);
            row.transform.SetParent(transform);
            row.transform.localScale = Vector3.one;
            row.RankData(leaderboard.highscores[i], i + 1);
            row.UpdateTexts();
            rows.Add(row);
        }
        leaderboard.canGenerateNewRank = false;
    }
}
