/// <summary>
/// An empty interface: implementers gain a type tag but no required members.
/// </summary>
public interface IGiftLogic
{
}
