using UnityEngine;

/// <summary>Scene 6, a single image: the full-screen picture chosen by the previous scene and the fade image over it.</summary>
public static class SingleImageScene
{
    public static void Build()
    {
        var image = Parts.Image("Image", null, 0, 0, 19.2f, 10.8f, Color.white);
        image.gameObject.AddComponent<SingleImageSceneScript>().Fade = Parts.Fade();
    }
}
