/*
 * The games of AppsData.gamesInfo; each value is the index of its row there.
 */
public enum Games
{
    icy_jump,
    cloud_rider,
    goblin_racer,
    dark_tower,
    freddy_adventure,
    bouncy_birds,
    trip,
    caveman_chuck,
    vege_run
}
