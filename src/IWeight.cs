/// <summary>
/// A config row drawn by its weight.
/// </summary>
public interface IWeight
{
    int Weight { get; }
}
