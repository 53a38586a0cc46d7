/*
 * The physics layers a flying effect tells apart when it touches something: the player's side,
 * the enemies and the walls.
 */
public class LayerInfo
{
    public const int Friend = DEFINE.AVATAR_LAYER;
    public const int Mercenary = 12;
    public const int Emy = Monster.MONSTER_LAYER;
    public const int Wall = DEFINE.AIR_WALL;
}
