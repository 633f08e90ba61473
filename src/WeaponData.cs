/// <summary>
/// A hero's weapon record.
/// </summary>
public class WeaponData
{
    public int playerId;
    public int itemId;
}
