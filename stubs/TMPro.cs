// Stand-in for TextMesh Pro's UI text (TMPro): it holds the text and colour that the scripts set;
// nothing is drawn.
using UnityEngine;

namespace TMPro
{
    public class TextMeshProUGUI : Component
    {
        public string text = "";
        public Color color;
    }
}
