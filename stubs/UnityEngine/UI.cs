// Stand-in for Unity's UI and TextMeshPro components (Unity is not rebuilt here): they hold the
// values that the scripts and the player set; nothing is drawn.
using System.Collections.Generic;
using UnityEngine;

namespace UnityEngine.UI
{
    public class Selectable : MonoBehaviour
    {
        public bool interactable { get; set; } = true;
    }

    /// <summary>Keeps its value between minValue and maxValue as Unity's does: 0 and 1, as nothing sets them.</summary>
    public class Slider : Selectable
    {
        float current;
        public float value { get => current; set => current = Mathf.Clamp01(value); }
    }

    public class Toggle : Selectable
    {
        public bool isOn { get; set; }
    }

    public class Image : MonoBehaviour
    {
        public Sprite sprite { get; set; }
        public float fillAmount { get; set; } = 1f;
    }
}

namespace TMPro
{
    public class TMP_Text : MonoBehaviour
    {
        public string text { get; set; } = "";
    }

    public class TextMeshProUGUI : TMP_Text { }

    public class TMP_InputField : UnityEngine.UI.Selectable
    {
        public string text { get; set; } = "";
    }

    public class TMP_Dropdown : UnityEngine.UI.Selectable
    {
        public class OptionData
        {
            public OptionData(string text) { this.text = text; }
            public string text { get; set; }
        }

        public int value { get; set; }
        public List<OptionData> options { get; set; } = new List<OptionData>();
        public void ClearOptions() => options.Clear();
    }
}

// Namespaces that the scripts import without using any of their types.
namespace UnityEngine.UIElements { internal class Placeholder { } }
namespace UnityEngine.SocialPlatforms.Impl { internal class Placeholder { } }
