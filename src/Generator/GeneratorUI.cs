/*
 * Switches between named UI panels: Awake indexes the panels by GameObject name, ChangePanel shows
 * the matching one and hides the rest, and the title text doubles as the shown panel's key.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;


namespace Generator
{
    public class GeneratorUI : MonoBehaviour
    {
        public GameObject[] panels;
        public static GeneratorUI instance;
        private Dictionary<string, GameObject> panelRegister;
        public Text title;


        void Awake()
        {
            instance = this;
            panelRegister = new Dictionary<string, GameObject>();

            // Duplicate panel names make Add throw.
            for (int i = 0; i < panels.Length; i++)
                panelRegister.Add(panels[i].name, panels[i]);
        }

        public void ChangeMenu(string menu)
		{
			ChangePanel(menu);
			
		}
		
		public void RefreshMenu()
		{
			// Toggling off then on reruns the panel's OnDisable and OnEnable, and throws if the
			// title text isn't a panel name.
			panelRegister[title.text].SetActive(false);
			panelRegister[title.text].SetActive(true);
		}
		
		void ChangePanel(string panel)
        {
            foreach (KeyValuePair<string, GameObject> kvp in panelRegister)
            {
                // An unknown name hides every panel and leaves the title unchanged.
                if (kvp.Key == panel)
                {
                    title.text = kvp.Key;
                    kvp.Value.SetActive(true);
                }
                else
                    kvp.Value.SetActive(false);
            }
        }
    }
}
