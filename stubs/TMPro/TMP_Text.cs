// Stands in for TextMesh Pro's text components: TMP_Text (abstract) and TextMeshProUGUI keep their text.
using UnityEngine;
using UnityEngine.UI;

namespace TMPro
{
    public abstract class TMP_Text : MaskableGraphic
    {
        [SerializeField] protected string m_text = "";

        public virtual string text
        {
            get => m_text;
            set => m_text = value;
        }
    }

    public class TextMeshProUGUI : TMP_Text
    {
    }
}
