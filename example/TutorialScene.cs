using UnityEngine;

/// <summary>Scene 1, the tutorial: a full-screen main image stepping through intro, tutorial and outro art, the Skip button over it and the fade image on top.</summary>
public static class TutorialScene
{
    public static void Build()
    {
        var main = Parts.Image("MainImage", null, 0, 0, 19.2f, 10.8f, Color.white);
        var skip = Parts.Image("Skip", main.transform, 7.5f, -4.5f, 3, 1, Color.white, Parts.Art("SkipButton"));
        Parts.Text("Label", skip.transform, 7.5f, -4.5f, "Skip");
        var fade = Parts.Fade();
        var master = main.gameObject.AddComponent<TutorialMaster>();
        master.IntroImages = new[] { Parts.Art("Intro0"), Parts.Art("Intro1") };
        master.TutorialImages = new[] { Parts.Art("Tutorial0"), Parts.Art("Tutorial1"), Parts.Art("Tutorial2") };
        master.OutroImages = new[] { Parts.Art("Outro0") };
        master.MainImage = main;
        master.FadeImage = fade;
        master.SkipTutorialButton = skip.gameObject;
        skip.gameObject.AddComponent<SkipTutorialScript>().script = master;
    }
}
