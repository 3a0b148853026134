/// <summary>
/// Driven by UpdateSystem: frameUpdate every frame, secondUpdate once a second.
/// </summary>
public interface UpdateAble
{
    void frameUpdate(float delta);

    void secondUpdate();
}
