/// <summary>
/// Marks a class that holds the game's saved data.
/// </summary>
public interface IData
{
}
