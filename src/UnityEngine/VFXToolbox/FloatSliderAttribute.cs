/*
 * Stores a slider's float range for an inspector property, swapping the bounds when given in
 * descending order so m_ValueMin never exceeds m_ValueMax.
 */
using UnityEngine;

namespace UnityEngine.VFXToolbox {
    public class FloatSliderAttribute : PropertyAttribute {
        public float m_ValueMin;
        public float m_ValueMax;

        public FloatSliderAttribute(float min, float max) {
            if (min < max) {
                m_ValueMin = min;
                m_ValueMax = max;
            }
            else {
                m_ValueMin = max;
                m_ValueMax = min;
            }
        }
    }

}
