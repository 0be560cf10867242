// Stand-in for Unity's UI (UnityEngine.UI): Dropdown. Setting value to a new index raises onValueChanged.
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine.UI
{
    public class Dropdown : Selectable
    {
        public class DropdownEvent : UnityEvent<int>
        {
        }

        public class OptionData
        {
            public OptionData()
            {
            }

            public OptionData(string text)
            {
                this.text = text;
            }

            public string text { get; set; }
        }

        private int current;

        public List<OptionData> options { get; set; } = new List<OptionData>();
        public DropdownEvent onValueChanged { get; set; } = new DropdownEvent();

        public int value
        {
            get { return current; }
            set
            {
                if (current == value)
                {
                    return;
                }
                current = value;
                onValueChanged.Invoke(value);
            }
        }

        public void RefreshShownValue()
        {
        }
    }
}
