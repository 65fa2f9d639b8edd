/*
 * Binds a UI slider to a GlobalClock's localTimeScale in both directions and writes a label
 * showing the key, the blend sign, the local scale and the resulting timeScale.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Chronos.Example
{
    [RequireComponent(typeof(Slider))]
    public class ExampleSlider : MonoBehaviour
    {
        public GlobalClock clock;
        public Text text;

        Slider slider {
            // Looks up the component on every access; RequireComponent keeps a Slider present.
            get { return GetComponent<Slider>(); }
        }

        private void Start()
        {
            slider.onValueChanged.AddListener(OnValueChanged);
        }

        public void OnValueChanged(float value)
        {
            clock.localTimeScale = value;
        }

        private void Update()
        {
            // Copies the clock back into the slider each frame, so changes made elsewhere show on
            // the slider.
            slider.value = clock.localTimeScale;

            string sign;
            float absClockScale = clock.localTimeScale;
            // Picks the sign: "=" with no parent, "x" for multiplicative blending, otherwise "+"
            // or "-" with the magnitude. For example, an additive local scale of -0.5 shows as "-
            // 0.5".
            if (clock.parent == null) {
                sign = "=";
            }
            else if (clock.parentBlend == ClockBlend.Multiplicative) {
                sign = "x";
            }
            else
            {
                sign = clock.localTimeScale >= 0 ? "+" : "-";
                absClockScale = Mathf.Abs(absClockScale);
            }

            text.text = string.Format("{0} ({1} {2:0.0} = {3:0.0})",
                clock.key,
                sign, absClockScale,
                clock.timeScale);
        }
    }
}
