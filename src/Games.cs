/*
 * The games of AppsData.gamesInfo; each value is the index of its row there.
 */
public enum Games
{
    dark_tower = 3
}
