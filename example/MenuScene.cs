using UnityEngine;
using UnityEngine.UI;

/// <summary>Scene 0, the main menu: Play, Credits, the volume slider, the credits panel and the fade image on top.</summary>
public static class MenuScene
{
    public static void Build()
    {
        var play = Parts.Image("Play", null, 0, 1, 4, 1, Color.white, Parts.Art("PlayButton"));
        Parts.Text("Label", play.transform, 0, 1, "Play");
        var credits = Parts.Image("Credits", null, 0, -0.5f, 4, 1, Color.white, Parts.Art("CreditsButton"));
        Parts.Text("Label", credits.transform, 0, -0.5f, "Credits");
        var volume = Parts.Ui("Volume", null, 0, -2, 4, 0.5f).AddComponent<Slider>();
        volume.value = AudioListener.volume;
        var panel = Parts.Image("CreditsPanel", null, 0, 0, 19.2f, 10.8f, Color.white, Parts.Art("CreditsPanel"));
        Parts.Text("Names", panel.transform, 0, 0, "Credits");
        panel.gameObject.AddComponent<BackFromCredits>().Credits = panel.gameObject;
        credits.gameObject.AddComponent<QuitScript>().Credits = panel.gameObject;
        var fade = Parts.Fade();
        var script = play.gameObject.AddComponent<PlayScript>();
        script.FadeImage = fade;
        script.VolumeSlider = volume;
    }
}
