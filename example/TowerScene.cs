/// <summary>Builder of a scene that is not made yet: it loads empty.</summary>
public static class TowerScene
{
    public static void Build()
    {
    }
}
