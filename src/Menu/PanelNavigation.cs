using UnityEngine;

namespace Menu
{
    //PanelNavigation is a simple class for switching between different panels,
    //sequentially disabling one and enabling the next
    public class PanelNavigation : MonoBehaviour
    {
        public GameObject[] panels;

        private void Start()
        {
            panels[0].SetActive(true);
            Time.timeScale = 1;
        }

        public void SelectPanel(GameObject desiredPanel)
        {
            foreach (var panel in panels)
            {
                panel.SetActive(panel == desiredPanel);
            }

            desiredPanel.SetActive(true);
        }
    }
}
