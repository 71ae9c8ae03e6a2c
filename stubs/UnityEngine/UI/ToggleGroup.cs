// Stands in for the engine's UnityEngine.UI.ToggleGroup: keeps at most one of its active toggles on (exactly one
// unless allowSwitchOff). Its members are the active, enabled toggles whose group it is.
using System.Collections.Generic;
using System.Linq;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class ToggleGroup : UIBehaviour
    {
        [SerializeField]
        private bool m_AllowSwitchOff;

        public bool allowSwitchOff
        {
            get { return m_AllowSwitchOff; }
            set { m_AllowSwitchOff = value; }
        }

        Toggle[] Members()
        {
            return FindObjectsOfType<Toggle>().Where(t => t.group == this && t.IsActive()).ToArray();
        }

        public void NotifyToggleOn(Toggle toggle)
        {
            foreach (Toggle other in Members())
            {
                if (other != toggle)
                {
                    other.isOn = false;
                }
            }
        }

        public bool AnyTogglesOn()
        {
            return Members().Any(t => t.isOn);
        }

        public IEnumerable<Toggle> ActiveToggles()
        {
            return Members().Where(t => t.isOn);
        }

        // As the engine does at start: with switching off forbidden, one toggle is on.
        protected override void Start()
        {
            base.Start();
            Toggle[] members = Members();
            Toggle first = members.FirstOrDefault(t => t.isOn);
            if (first == null && !m_AllowSwitchOff && members.Length > 0)
            {
                members[0].isOn = true;
            }
            else if (first != null)
            {
                NotifyToggleOn(first);
            }
        }
    }
}
