// Stand-in for TextMeshPro's TextMeshProUGUI, written for this project: the UI text component.
namespace TMPro
{
    public class TextMeshProUGUI : TMP_Text
    {
    }
}
