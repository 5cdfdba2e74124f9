// Stand-in for Unity's UI package: the text, image, slider and button components, each printing
// the change a player sees.
namespace UnityEngine.UI
{
    public class Text : Behaviour
    {
        string mText;

        public string text
        {
            get => mText;
            set => PlayerLoop.Set(ref mText, value, name, "text");
        }
    }

    public class Image : Behaviour
    {
        Sprite mSprite;

        public Sprite sprite
        {
            get => mSprite;
            set => PlayerLoop.Set(ref mSprite, value, name, "sprite");
        }
    }

    public class Slider : Behaviour
    {
        float mMaxValue, mValue;

        public float maxValue
        {
            get => mMaxValue;
            set => PlayerLoop.Set(ref mMaxValue, value, name, "maxValue");
        }

        /// <summary>
        /// Unity clamps this value to the slider's range; this property hands it straight to
        /// PlayerLoop.Set.
        /// </summary>
        public float value
        {
            get => mValue;
            set => PlayerLoop.Set(ref mValue, value, name, "value");
        }
    }

    public class Button : Behaviour
    {
        bool mInteractable = true;

        public bool interactable
        {
            get => mInteractable;
            set => PlayerLoop.Set(ref mInteractable, value, name, "interactable");
        }
    }
}
