/// <summary>
/// JSON container node made by a WrapperFactory; nothing in the game uses one.
/// </summary>
public interface IJsonWrapper
{
}
