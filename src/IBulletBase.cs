/// <summary>
/// Contract for a bullet object to react when it hits something.
/// </summary>
public interface IBulletBase
{
    public void BulletHit();
}
