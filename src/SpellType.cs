/// <summary>
/// Spell choices. PlayerController maps key i to value i + 1, so NONE stays at 0.
/// </summary>
public enum SpellType
{
    NONE,
    FIRE,
    WATER,
    EARTH,
    AIR,
    ICE,
    LIGHTNING
}
