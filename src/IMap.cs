/// <summary>
/// Declares no members, so implementing it requires no methods or properties.
/// </summary>
public interface IMap
{
}
