// Stand-in for TextMeshPro's UI text (TMPro.TextMeshProUGUI): a Graphic that holds its text.
namespace TMPro
{
    public class TextMeshProUGUI : UnityEngine.UI.Graphic
    {
        public string text = "";
    }
}
