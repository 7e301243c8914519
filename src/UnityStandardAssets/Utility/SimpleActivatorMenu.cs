/*
 * Cycles through the objects array so that only one is active at a time, and writes the active
 * object's name into the GUIText.
 */
using UnityEngine;

namespace UnityStandardAssets.Utility
{
	public class SimpleActivatorMenu : MonoBehaviour
	{
		// An incredibly simple menu which, when given references
		// to gameobjects in the scene
		public GUIText camSwitchButton;
		public GameObject[] objects;


		private int m_CurrentActiveObject;

		private void OnEnable()
		{
			// Resets the index and label only; the objects' active states are left as they are.
			m_CurrentActiveObject = 0;
            camSwitchButton.text = objects[m_CurrentActiveObject].name;
        }

		public void NextCamera()
		{
			// Wraps to the start: with 3 objects, index 2 goes to 0.
			int nextactiveobject = m_CurrentActiveObject + 1 >= objects.Length ? 0 : m_CurrentActiveObject + 1;

			for (int i = 0; i < objects.Length; i++)
			{

                objects[i].SetActive(i == nextactiveobject);
                    
			}

            m_CurrentActiveObject = nextactiveobject;
            camSwitchButton.text = objects[m_CurrentActiveObject].name;
        }
	}
}
