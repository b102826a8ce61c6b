/// <summary>
/// A row that belongs to one player (a ranking entry), by the player's character id.
/// </summary>
public interface IUserIdInterface
{
    uint GetUserId();
}
