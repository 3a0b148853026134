using System.Collections.Generic;

/// <summary>
/// What the casts of a battle leave on the ground, until it dies away; moving ones are moved by
/// their caster's WarnComponent.
/// </summary>
public class BulletComponent : IData, IComp, UpdateAble
{
    public List<CastEntity> casts = new List<CastEntity>();

    public void Add(CastEntity cast)
    {
        casts.Add(cast);
    }

    public void frameUpdate(float delta)
    {
        foreach (var cast in casts.ToArray())
        {
            if (cast.config == null || cast.config.ProjectileType != 2)
            {
                cast.frameUpdate(delta);
            }
        }
        casts.RemoveAll(cast => cast.isDead);
    }

    public void secondUpdate()
    {
    }
}
