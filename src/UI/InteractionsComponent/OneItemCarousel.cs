using System;
using UnityEngine;
using UnityEngine.UI;

namespace UI.InteractionsComponent
{
    /// <summary>
    /// Shows one option at a time; left and right step through the options, wrapping at the ends.
    /// </summary>
    public class OneItemCarousel : MonoBehaviour
    {
        [SerializeField] private Text valueText;

        private string[] options;
        private int index;

        /// <summary>
        /// Raised with the newly shown option after a step.
        /// </summary>
        public event Action<string> OnValueChanged;

        /// <summary>
        /// An index of -1 (the value is not among the options) shows nothing until the first step.
        /// </summary>
        public void Setup(string[] options, int index)
        {
            this.options = options;
            this.index = index;
            ShowValue();
        }

        public void SelectLeft()
        {
            Select(-1);
        }

        public void SelectRight()
        {
            Select(1);
        }

        private void Select(int dir)
        {
            index = MathUtils.CycleIndex(options.Length, index, dir);
            ShowValue();
            if (OnValueChanged != null)
            {
                OnValueChanged(options[index]);
            }
        }

        private void ShowValue()
        {
            valueText.text = index >= 0 ? options[index] : string.Empty;
        }
    }
}
